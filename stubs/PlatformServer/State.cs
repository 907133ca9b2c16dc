// Stands in for the platform's data store: users, friends, requests, chats, posts, stamps,
// presets, contents, invites and notices, held in memory and seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PlatformServer
{
	public class User
	{
		public string unique_id, login_id, password, nickname, comment = "", icon = "", icon_l = "", device_key = "";
		public long icon_id, icon_l_id, timeline_skin_id, profile_skin_id, timeline_privacy = 3, profile_privacy = 1, find_search = 1;
		public DateTime profile_at, contents_at, tags_at;
		public Dictionary<User, Friend> friends = new Dictionary<User, Friend>();
		public Dictionary<string, UserContent> contents = new Dictionary<string, UserContent>();
		public SortedDictionary<long, string> tags = new SortedDictionary<long, string>();
		public Dictionary<long, long> visible = new Dictionary<long, long>();
		public Dictionary<User, Ignore> ignores = new Dictionary<User, Ignore>();
		public List<Notice> notices = new List<Notice>();
		public long read_notice_id;
		public Dictionary<string, long> device = new Dictionary<string, long> { { "all", 1 }, { "profile", 1 }, { "friend", 1 }, { "timeline", 1 }, { "chat", 1 }, { "game", 1 } };
	}

	public class Friend
	{
		public string labelname = "", memo = "";
		public long attribute = 1;
		public DateTime accord_at, updated_at;
		public Dictionary<long, TagMark> tags = new Dictionary<long, TagMark>();
	}

	public class TagMark { public long alive; public DateTime at; }
	public class Ignore { public string message; public DateTime at; }

	public class Request
	{
		public User from, to;
		public string message;
		public long status = 1;
		public DateTime request_at, updated_at;
	}

	public class Member { public long status, read; }

	public class Room
	{
		public long id_type;
		public string id, group_name = "";
		public long group_skin_id;
		public User owner;
		public Dictionary<User, Member> members = new Dictionary<User, Member>();
		public List<Chat> chats = new List<Chat>();
		public DateTime updated_at;
	}

	public class Chat
	{
		public long chat_id, stamp_id;
		public User from;
		public string message = "", image = "", position = "", content_id = "", platform_id = "";
		public DateTime created_at;
	}

	public class Post
	{
		public long post_id, stamp_id, privacy = 3, alive = 1;
		public User owner;
		public string content_id = "", post = "", image = "", position = "";
		public DateTime created_at, updated_at;
		public List<Like> likes = new List<Like>();
		public List<Comment> comments = new List<Comment>();
		public long like_seq, comment_seq;
	}

	public class Like { public long like_id; public User user; public DateTime at; }
	public class Comment { public long comment_id, alive = 1; public User user; public string comment; public DateTime at; }
	public class Invite { public User from, to; public string content_id, message; public DateTime at; }

	public class Notice
	{
		public long notify_id, notify_type, view_type;
		public User from;
		public string content_id = "", message = "", param = "";
		public DateTime at;
	}

	public class Stamp { public long stamp_id, alive; public string stamp, comment; }
	public class Resource { public long resource_id, resource_type, alive; public string resource_tag, resource_url; }
	public class Content { public long svid, tag_id, alive; public string content_id, content_name, tag_name, comment, appdata; }
	public class UserContent { public long online, online_privacy, visible; public string content_id, character_name, comment; }

	public class Settings
	{
		public long notify_interval, heartbeat_seconds, friend_limit, member_limit, max_text;
		public string auth_message;
		public List<long> platforms;
		public List<string> ng_words;
	}

	public class State
	{
		public Settings settings;
		public Dictionary<string, User> users = new Dictionary<string, User>();
		public List<Request> requests = new List<Request>();
		public List<Room> rooms = new List<Room>();
		public List<Post> posts = new List<Post>();
		public List<Invite> invites = new List<Invite>();
		public HashSet<(User from, User to, string content_id)> invite_uses = new HashSet<(User, User, string)>();
		public List<Stamp> stamps;
		public List<Resource> resources;
		public List<Content> contents;
		public long room_seq, notice_seq, resource_seq = 1000;

		/// <summary>
		/// Seed items get times a minute apart in file order, ending a little before now.
		/// </summary>
		public static State Load(string path, string img_url)
		{
			JsonSerializerOptions opt = new JsonSerializerOptions { IncludeFields = true };
			JsonNode seed = JsonNode.Parse(File.ReadAllText(path));
			State st = new State();
			DateTime t = DateTime.Now.AddDays(-1);
			Func<DateTime> next = () => t = t.AddMinutes(1);
			st.settings = seed["settings"].Deserialize<Settings>(opt);
			st.stamps = seed["stamps"].Deserialize<List<Stamp>>(opt);
			st.resources = seed["resources"].Deserialize<List<Resource>>(opt);
			st.contents = seed["contents"].Deserialize<List<Content>>(opt);
			st.stamps.ForEach(s => s.stamp = img_url + s.stamp);
			st.resources.ForEach(r => r.resource_url = img_url + r.resource_url);
			foreach (JsonNode n in seed["users"].AsArray())
			{
				User u = new User { unique_id = (string)n["unique_id"], login_id = (string)n["login_id"], password = (string)n["password"],
					nickname = (string)n["nickname"], comment = (string)n["comment"] ?? "", profile_at = next(), contents_at = t, tags_at = t };
				st.SetIcon(u, (long?)n["icon_id"] ?? 0);
				foreach (KeyValuePair<string, JsonNode> tag in (n["tags"] ?? new JsonObject()).AsObject())
				{
					u.tags[long.Parse(tag.Key)] = (string)tag.Value;
				}
				foreach (UserContent uc in n["contents"]?.Deserialize<List<UserContent>>(opt) ?? new List<UserContent>())
				{
					u.contents[uc.content_id] = uc;
				}
				st.users[u.unique_id] = u;
			}
			foreach (JsonNode n in seed["users"].AsArray())
			{
				foreach (JsonNode i in n["ignores"]?.AsArray() ?? new JsonArray())
				{
					st.users[(string)n["unique_id"]].ignores[st.users[(string)i]] = new Ignore { message = "", at = next() };
				}
			}
			foreach (JsonNode n in seed["friends"].AsArray())
			{
				User a = st.users[(string)n["a"]], b = st.users[(string)n["b"]];
				st.MakeFriends(a, b, next());
				a.friends[b].labelname = (string)n["a_labelname"] ?? "";
				a.friends[b].attribute = (long?)n["a_attribute"] ?? 1;
				foreach (JsonNode tag in n["a_tags"]?.AsArray() ?? new JsonArray())
				{
					a.friends[b].tags[(long)tag] = new TagMark { alive = 1, at = t };
				}
			}
			foreach (JsonNode n in seed["requests"].AsArray())
			{
				st.requests.Add(new Request { from = st.users[(string)n["from"]], to = st.users[(string)n["to"]], message = (string)n["message"], request_at = next(), updated_at = t });
			}
			foreach (JsonNode n in seed["rooms"].AsArray())
			{
				List<User> members = n["members"].AsArray().Select(m => st.users[(string)m]).ToList();
				Room room = n["group_name"] == null ? st.Direct(members[0], members[1], true) : st.NewGroup(members[0], (string)n["group_name"], 0);
				if (room.id_type == 2) st.rooms.Add(room);
				foreach (User m in members)
				{
					room.members[m] = new Member { status = 1 };
				}
				foreach (JsonNode c in n["chats"].AsArray())
				{
					st.AddChat(room, new Chat { from = st.users[(string)c["from"]], message = (string)c["message"] ?? "", stamp_id = (long?)c["stamp_id"] ?? 0, created_at = next() });
				}
			}
			foreach (JsonNode n in seed["posts"].AsArray())
			{
				Post p = new Post { post_id = st.posts.Count + 1, owner = st.users[(string)n["owner"]], post = (string)n["post"] ?? "",
					stamp_id = (long?)n["stamp_id"] ?? 0, privacy = (long?)n["privacy"] ?? 3, created_at = next(), updated_at = t };
				foreach (JsonNode l in n["likes"]?.AsArray() ?? new JsonArray())
				{
					p.likes.Add(new Like { like_id = ++p.like_seq, user = st.users[(string)l], at = next() });
				}
				foreach (JsonNode c in n["comments"]?.AsArray() ?? new JsonArray())
				{
					p.comments.Add(new Comment { comment_id = ++p.comment_seq, user = st.users[(string)c["from"]], comment = (string)c["comment"], at = next() });
				}
				st.posts.Add(p);
			}
			foreach (JsonNode n in seed["invites"].AsArray())
			{
				st.invites.Add(new Invite { from = st.users[(string)n["from"]], to = st.users[(string)n["to"]], content_id = (string)n["content_id"], message = (string)n["message"], at = next() });
			}
			foreach (JsonNode n in seed["notices"].AsArray())
			{
				st.AddNotice(st.users[(string)n["to"]], (long)n["notify_type"], n["from"] == null ? null : st.users[(string)n["from"]], (string)n["message"], next());
			}
			return st;
		}

		public void SetIcon(User u, long id)
		{
			Resource r = resources.FirstOrDefault(x => x.resource_id == id && x.resource_type == 1);
			if (r != null)
			{
				u.icon_id = u.icon_l_id = id;
				u.icon = u.icon_l = r.resource_url;
			}
		}

		public string ResourceUrl(long id)
		{
			return resources.FirstOrDefault(x => x.resource_id == id)?.resource_url ?? "";
		}

		public void MakeFriends(User a, User b, DateTime at)
		{
			a.friends[b] = new Friend { accord_at = at, updated_at = at };
			b.friends[a] = new Friend { accord_at = at, updated_at = at };
		}

		/// <summary>
		/// The one-to-one room of two users; its id is the pair, each side sees the other's id.
		/// </summary>
		public Room Direct(User a, User b, bool create)
		{
			Room room = rooms.FirstOrDefault(r => r.id_type == 1 && r.members.ContainsKey(a) && r.members.ContainsKey(b));
			if (room == null && create)
			{
				room = new Room { id_type = 1, id = "", updated_at = DateTime.Now };
				room.members[a] = new Member { status = 1 };
				room.members[b] = new Member { status = 1 };
				rooms.Add(room);
			}
			return room;
		}

		/// <summary>
		/// A group of its owner alone, not yet listed in rooms.
		/// </summary>
		public Room NewGroup(User owner, string name, long skin)
		{
			Room room = new Room { id_type = 2, id = "G" + (++room_seq), group_name = name, group_skin_id = skin, owner = owner, updated_at = DateTime.Now };
			room.members[owner] = new Member { status = 1 };
			return room;
		}

		public void AddChat(Room room, Chat chat)
		{
			chat.chat_id = room.chats.Count + 1;
			room.chats.Add(chat);
			room.updated_at = chat.created_at;
			if (chat.from != null && room.members.ContainsKey(chat.from))
			{
				room.members[chat.from].read = chat.chat_id;
			}
		}

		public void AddNotice(User to, long type, User from, string message, DateTime at)
		{
			to.notices.Add(new Notice { notify_id = ++notice_seq, notify_type = type, from = from, message = message, at = at });
		}
	}
}
