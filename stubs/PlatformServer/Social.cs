// Stands in for the platform's timeline and chat services: posts with likes and comments, and
// one-to-one and group chats whose new messages are pushed over the WebSocket.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PlatformServer
{
	public partial class Server
	{
		/// <summary>
		/// Privacy 0 only the owner, 1 friends, 2 friends of friends, 3 everyone.
		/// </summary>
		static bool Visible(Post p, User viewer)
		{
			return p.owner == viewer || p.privacy == 3 || p.privacy >= 1 && viewer.friends.ContainsKey(p.owner)
				|| p.privacy >= 2 && viewer.friends.Keys.Any(f => f.friends.ContainsKey(p.owner));
		}

		/// <summary>
		/// The posts of one user, or with no user those of the viewer and the viewer's friends.
		/// </summary>
		IEnumerable<Post> Scope(User viewer, User owner)
		{
			return state.posts.Where(p => (owner == null ? p.owner == viewer || viewer.friends.ContainsKey(p.owner) : p.owner == owner) && Visible(p, viewer));
		}

		IEnumerable<Post> Scope(Call c)
		{
			string id = c.S("unique_id");
			return Scope(c.me, id == "" ? null : c.Target("unique_id"));
		}

		static List<T> Window<T>(Call c, IEnumerable<T> items, Func<T, long> id)
		{
			long from = c.L("offset_id"), count = c.L("count", 100);
			return items.Where(x => id(x) >= from && id(x) < from + count).ToList();
		}

		Post FindPost(Call c, bool mine)
		{
			long id = c.L("post_id");
			Post p = state.posts.FirstOrDefault(x => x.post_id == id);
			if (p == null || !mine && p.owner.unique_id != c.S("unique_id")) throw new Refuse(BadRequest, "投稿がありません", "post_id");
			if (mine ? p.owner != c.me : !Visible(p, c.me)) throw new Refuse(DisallowPrivacy, "この投稿は操作できません");
			return p;
		}

		Dictionary<string, object> PostJson(Post p, User viewer)
		{
			Stamp s = state.stamps.FirstOrDefault(x => x.stamp_id == p.stamp_id);
			return J("post_id", p.post_id, "content_id", p.content_id, "post", p.post, "stamp_id", p.stamp_id, "stamp", s?.stamp ?? "", "stamp_comment", s?.comment ?? "",
				"image", p.image, "image_pixel_size", "", "position", p.position, "unique_id", p.owner.unique_id, "nickname", p.owner.nickname, "icon", p.owner.icon,
				"is_like", p.likes.Any(l => l.user == viewer) ? 1L : 0L, "last_like_id", p.like_seq, "likes_total", (long)p.likes.Count, "last_comment_id", p.comment_seq,
				"privacy", p.privacy, "alive", p.alive, "created_at", T(p.created_at), "updated_at", T(p.updated_at));
		}

		void InitTimeline()
		{
			_api["/timeline/post"] = c =>
			{
				Post p = new Post { post_id = state.posts.Count + 1, owner = c.me, content_id = c.session.content_id, post = c.Text("post"), stamp_id = c.L("stamp_id"),
					image = c.S("image"), position = c.S("position"), privacy = c.L("privacy", 3), created_at = DateTime.Now, updated_at = DateTime.Now };
				if (p.stamp_id != 0 && !state.stamps.Any(s => s.stamp_id == p.stamp_id)) throw new Refuse(BadRequest, "スタンプがありません", "stamp_id");
				if (p.privacy < 0 || p.privacy > 3) throw new Refuse(BadRequest, "公開範囲が不正です", "privacy");
				if (p.post == "" && p.stamp_id == 0 && p.image == "") throw new Refuse(BadRequest, "投稿が空です", "post");
				state.posts.Add(p);
				foreach (User f in c.me.friends.Keys.Where(f => Visible(p, f)))
				{
					state.AddNotice(f, 501, c.me, c.me.nickname + "さんが投稿しました", p.created_at);
				}
				return J("post_id", p.post_id);
			};
			_api["/timeline/post/like"] = Do(c =>
			{
				Post p = FindPost(c, false);
				bool liked = p.likes.Any(l => l.user == c.me);
				if (c.L("like") == 0)
				{
					p.likes.RemoveAll(l => l.user == c.me);
				}
				else if (!liked)
				{
					p.likes.Add(new Like { like_id = ++p.like_seq, user = c.me, at = DateTime.Now });
					if (p.owner != c.me) state.AddNotice(p.owner, 502, c.me, c.me.nickname + "さんがいいねしました", DateTime.Now);
				}
			});
			_api["/timeline/post/privacy/modify"] = Do(c =>
			{
				Post p = FindPost(c, true);
				p.privacy = c.L("privacy");
				if (p.privacy < 0 || p.privacy > 3) throw new Refuse(BadRequest, "公開範囲が不正です", "privacy");
			});
			_api["/timeline/post/delete"] = Do(c => FindPost(c, true).alive = 0);
			_api["/timeline/post/comment"] = c =>
			{
				Post p = FindPost(c, false);
				Comment cm = new Comment { comment_id = ++p.comment_seq, user = c.me, comment = c.Text("comment", true), at = DateTime.Now };
				p.comments.Add(cm);
				if (p.owner != c.me) state.AddNotice(p.owner, 503, c.me, c.me.nickname + "さんがコメントしました", cm.at);
				return J("comment_id", cm.comment_id);
			};
			_api["/timeline/post/comment/delete"] = Do(c =>
			{
				Post p = FindPost(c, false);
				long id = c.L("comment_id");
				Comment cm = p.comments.FirstOrDefault(x => x.comment_id == id) ?? throw new Refuse(BadRequest, "コメントがありません", "comment_id");
				if (cm.user != c.me && p.owner != c.me) throw new Refuse(DisallowPrivacy, "このコメントは削除できません");
				cm.alive = 0;
			});
			_api["/timeline/last_id"] = c => J("last_post_id", Scope(c).Select(p => p.post_id).DefaultIfEmpty(0).Max());
			_api["/timeline/post/list"] = c =>
			{
				List<Post> all = Scope(c).ToList();
				List<Post> page = Window(c, all, p => p.post_id);
				return J("last_post_id", all.Select(p => p.post_id).DefaultIfEmpty(0).Max(), "total", (long)all.Count, "count", (long)page.Count, "posts", page.Select(p => PostJson(p, c.me)));
			};
			_api["/timeline/post/like/last_id"] = c => J("last_like_id", FindPost(c, false).likes.Select(l => l.like_id).DefaultIfEmpty(0).Max());
			_api["/timeline/post/like/list"] = c =>
			{
				Post p = FindPost(c, false);
				List<Like> page = Window(c, p.likes, l => l.like_id);
				return J("last_like_id", p.likes.Select(l => l.like_id).DefaultIfEmpty(0).Max(), "total", (long)p.likes.Count, "count", (long)page.Count,
					"likes", page.Select(l => J("like_id", l.like_id, "unique_id", l.user.unique_id, "nickname", l.user.nickname, "icon", l.user.icon, "created_at", T(l.at))));
			};
			_api["/timeline/post/comment/last_id"] = c => J("last_comment_id", FindPost(c, false).comment_seq);
			_api["/timeline/post/comment/list"] = c =>
			{
				Post p = FindPost(c, false);
				List<Comment> page = Window(c, p.comments, x => x.comment_id);
				return J("last_comment_id", p.comment_seq, "last_coment_id", p.comment_seq, "total", (long)p.comments.Count, "count", (long)page.Count,
					"comments", page.Select(x => J("comment_id", x.comment_id, "comment", x.comment, "unique_id", x.user.unique_id, "nickname", x.user.nickname,
					"icon", x.user.icon, "alive", x.alive, "created_at", T(x.at))));
			};
		}

		// chat --------------------------------------------------------------------------------

		/// <summary>
		/// id_type 1 is the one-to-one room with the friend whose unique_id is id, 2 the group id.
		/// </summary>
		Room RoomOf(Call c, bool create)
		{
			long type = c.L("id_type");
			if (type == 1)
			{
				User other = c.Target("id");
				if (!c.me.friends.ContainsKey(other)) throw new Refuse(DisallowPrivacy, "カプトモではありません");
				return state.Direct(c.me, other, create);
			}
			if (type != 2) throw new Refuse(BadRequest, "チャットの種類が不正です", "id_type");
			string id = c.S("id");
			Room room = state.rooms.FirstOrDefault(r => r.id_type == 2 && r.id == id) ?? throw new Refuse(BadRequest, "グループがありません", "id");
			return room.members.ContainsKey(c.me) ? room : throw new Refuse(DisallowPrivacy, "グループのメンバーではありません");
		}

		Room Group(Call c, bool owner)
		{
			string id = c.S("group_id");
			Room room = state.rooms.FirstOrDefault(r => r.id_type == 2 && r.id == id) ?? throw new Refuse(BadRequest, "グループがありません", "group_id");
			if (!room.members.TryGetValue(c.me, out Member m) || m.status >= 2 || owner && room.owner != c.me) throw new Refuse(DisallowPrivacy, "この操作はできません");
			return room;
		}

		static List<User> Present(Room room)
		{
			return room.members.Where(kv => kv.Value.status >= 0 && kv.Value.status < 2).Select(kv => kv.Key).ToList();
		}

		Dictionary<string, object> ChatJson(Room room, Chat chat, User viewer)
		{
			Stamp s = state.stamps.FirstOrDefault(x => x.stamp_id == chat.stamp_id);
			return J("chat_id", chat.chat_id, "id_type", room.id_type, "id", RoomId(room, viewer), "unique_id", chat.from?.unique_id ?? "", "nickname", chat.from?.nickname ?? "",
				"icon", chat.from?.icon ?? "", "chat_type", chat.from == null ? 2L : 1L, "message", chat.message, "stamp_id", chat.stamp_id, "stamp", s?.stamp ?? "",
				"stamp_comment", s?.comment ?? "", "image", chat.image, "image_pixel_size", "", "position", chat.position, "platform_id", chat.platform_id,
				"content_id", chat.content_id, "created_at", T(chat.created_at));
		}

		static string RoomId(Room room, User viewer)
		{
			return room.id_type == 1 ? room.members.Keys.First(u => u != viewer).unique_id : room.id;
		}

		/// <summary>
		/// A group event as a message without a sender.
		/// </summary>
		void Announce(Room room, string text)
		{
			Chat chat = new Chat { message = text, created_at = DateTime.Now };
			state.AddChat(room, chat);
			PushChat(room, chat);
		}

		/// <summary>
		/// Adds friends of the caller to a group as invited (status 0).
		/// </summary>
		void Invite(Call c, Room room, List<User> users)
		{
			if (users.Any(u => !c.me.friends.ContainsKey(u))) throw new Refuse(DisallowPrivacy, "カプトモ以外は招待できません");
			users = users.Where(u => !Present(room).Contains(u)).ToList();
			if (Present(room).Count + users.Count > state.settings.member_limit) throw new Refuse(BadRequest, "メンバーの上限を超えます", "count");
			foreach (User u in users)
			{
				room.members[u] = new Member();
				state.AddNotice(u, 401, c.me, c.me.nickname + "さんから「" + room.group_name + "」に招待されました", DateTime.Now);
			}
			Announce(room, c.me.nickname + "さんが" + string.Join("、", users.Select(u => u.nickname)) + "さんを招待しました");
		}

		static List<User> Ids(Call c)
		{
			List<User> users = new List<User>();
			for (long i = 0, n = c.L("count"); i < n; i++)
			{
				users.Add(c.Target("id" + i));
			}
			return users;
		}

		void InitChat()
		{
			_api["/chat/send"] = c =>
			{
				Room room = RoomOf(c, true);
				if (room.members[c.me].status >= 2 && room.id_type == 2) throw new Refuse(DisallowPrivacy, "このグループには送信できません");
				Chat chat = new Chat { from = c.me, message = c.Text("message"), stamp_id = c.L("stamp_id"), image = c.S("image"), position = c.S("position"),
					content_id = c.session.content_id, platform_id = c.session.platform_id, created_at = DateTime.Now };
				if (chat.message == "" && chat.stamp_id == 0 && chat.image == "") throw new Refuse(BadRequest, "メッセージが空です", "message");
				foreach (Member m in room.members.Values.Where(m => room.id_type == 1 || m == room.members[c.me]))
				{
					m.status = Math.Max(m.status, 1);
				}
				state.AddChat(room, chat);
				PushChat(room, chat);
				return J("chat_id", chat.chat_id);
			};
			_api["/chat/last_id"] = c => J("last_chat_id", (long)(RoomOf(c, false)?.chats.Count ?? 0));
			_api["/chat/list"] = c =>
			{
				Room room = RoomOf(c, false);
				List<Chat> page = room == null ? new List<Chat>() : Window(c, room.chats, x => x.chat_id);
				return J("last_chat_id", (long)(room?.chats.Count ?? 0), "count", (long)page.Count, "chats", page.Select(x => ChatJson(room, x, c.me)));
			};
			_api["/chat/read"] = Do(c =>
			{
				Member m = RoomOf(c, false)?.members[c.me] ?? throw new Refuse(BadRequest, "チャットがありません", "id");
				m.read = Math.Max(m.read, c.L("chat_id"));
				m.status = m.status == 0 ? 1 : m.status;
			});
			_api["/chat/group/new"] = c =>
			{
				Room room = state.NewGroup(c.me, c.Text("group_name", true), c.L("group_skin_id"));
				string message = c.Text("message");
				Invite(c, room, Ids(c));
				state.rooms.Add(room);
				if (message != "")
				{
					Chat chat = new Chat { from = c.me, message = message, content_id = c.session.content_id, platform_id = c.session.platform_id, created_at = DateTime.Now };
					state.AddChat(room, chat);
					PushChat(room, chat);
				}
				return J("group_id", room.id);
			};
			_api["/chat/group/modify"] = Do(c =>
			{
				Room room = Group(c, false);
				if (c.Has("group_name")) room.group_name = c.Text("group_name", true);
				if (c.Has("group_skin_id")) room.group_skin_id = c.L("group_skin_id");
				Announce(room, c.me.nickname + "さんがグループを「" + room.group_name + "」に変更しました");
			});
			_api["/chat/group/member/add"] = Do(c =>
			{
				Room room = Group(c, false);
				Invite(c, room, c.Has("unique_id") ? new List<User> { c.Target("unique_id") } : Ids(c));
			});
			Both("/chat/group/member", "group_members", c => Present(Group(c, false)).Select(u => J("unique_id", u.unique_id, "nickname", u.nickname, "icon", u.icon)));
			_api["/chat/group/member/reject"] = Do(c =>
			{
				Room room = Group(c, true);
				User u = c.Target("unique_id");
				if (u == c.me || !Present(room).Contains(u)) throw new Refuse(BadRequest, "メンバーではありません", "unique_id");
				room.members[u].status = 3;
				Announce(room, u.nickname + "さんが退室させられました");
			});
			_api["/chat/group/member/leave"] = Do(c =>
			{
				Room room = Group(c, false);
				room.members[c.me].status = 2;
				Announce(room, c.me.nickname + "さんが退室しました");
			});
			_api["/chat/group/resign"] = Do(c =>
			{
				Room room = Group(c, true);
				Announce(room, "グループは解散しました");
				foreach (Member m in room.members.Values)
				{
					m.status = 4;
				}
			});
			_api["/chat/group/remove"] = Do(c =>
			{
				Room room = RoomOf(c, false) ?? throw new Refuse(BadRequest, "チャットがありません", "id");
				if (room.id_type == 1) room.members[c.me].status = -1;
				else room.members.Remove(c.me);
			});
			// status -1 hides a one-to-one room until its next message; 0 invited, 1 in, 2 left, 3 kicked, 4 dissolved
			Both("/chat/group", "groups", c => state.rooms.Where(r => r.members.TryGetValue(c.me, out Member m) && m.status >= 0 && r.updated_at >= c.D("from_datetime"))
				.OrderBy(r => r.updated_at).Select(r =>
				{
					User head = r.id_type == 1 ? r.members.Keys.First(u => u != c.me) : r.owner;
					return J("id_type", r.id_type, "id", RoomId(r, c.me), "status", r.members[c.me].status, "group_name", r.id_type == 1 ? head.nickname : r.group_name,
						"group_skin_id", r.group_skin_id, "owner_unique_id", head.unique_id, "owner_nickname", head.nickname, "owner_icon", head.icon,
						"last_chat_id", (long)r.chats.Count, "read_chat_id", r.members[c.me].read, "member_total", (long)Present(r).Count,
						"member_limit", state.settings.member_limit, "updated_at", T(r.updated_at));
				}));
		}
	}
}
