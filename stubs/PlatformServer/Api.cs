// Stands in for the platform's API handlers: each path the SDK (WeldarenFunc) requests, answered
// from and applied to the in-memory State.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Weldaren;

namespace PlatformServer
{
	public partial class Server
	{
		void InitApi()
		{
			Settings set = state.settings;

			// crypt / account
			_api["/crypt/commonkey/https"] = c => CommonKey(c);
			// the SDK sends no client_pub_key (WeldarenFunc.CryptCommonKeyRsa), so the RSA step is refused
			_api["/crypt/commonkey/rsa"] = c => throw new Refuse(BadRequest, c.S("client_pub_key") == "" ? "公開鍵がありません" : "RSAの鍵交換には対応していません", "client_pub_key");
			_api["/account/auth"] = c =>
			{
				string id = c.S("login_id");
				User u = state.users.Values.FirstOrDefault(x => x.login_id == id);
				if (u == null || u.password != c.p.GetValueOrDefault("password")) throw new Refuse(FailureAuth, "ログインIDまたはパスワードが違います");
				return Login(c, u, Token(16));
			};
			_api["/account/reauth"] = c =>
			{
				string cog = c.S("cog_key");
				return Login(c, _cog_keys.GetValueOrDefault(cog) ?? throw new Refuse(FailureCogAuth, "認証に失敗しました"), cog);
			};
			_api["/account/oauth"] = c => throw new Refuse(FailureAuth, c.S("sp_name") + "と連携したアカウントがありません");

			// profile
			_api["/profile"] = c => Profile(c.Target("unique_id"));
			_api["/profile/modify"] = Do(c =>
			{
				User me = c.me;
				if (c.Has("unique_id") && c.S("unique_id") != me.unique_id) Rename(c);
				if (c.Has("nickname")) me.nickname = c.Text("nickname", true);
				if (c.Has("comment")) me.comment = c.Text("comment");
				foreach (string f in new[] { "icon_id", "icon_l_id" }.Where(c.Has))
				{
					Resource r = state.resources.FirstOrDefault(x => x.resource_id == c.L(f) && x.resource_type == 1) ?? throw new Refuse(BadRequest, "アイコンがありません", f);
					if (f == "icon_id") state.SetIcon(me, r.resource_id);
					else { me.icon_l_id = r.resource_id; me.icon_l = r.resource_url; }
				}
				foreach (string f in new[] { "timeline_skin_id", "profile_skin_id", "timeline_privacy", "profile_privacy", "find_search" }.Where(c.Has))
				{
					long v = c.L(f);
					if (f.EndsWith("skin_id") && v != 0 && !state.resources.Any(x => x.resource_id == v && x.resource_type == 2)) throw new Refuse(BadRequest, "スキンがありません", f);
					typeof(User).GetField(f).SetValue(me, v);
				}
				me.profile_at = DateTime.Now;
			});
			_api["/profile/unique_id"] = c =>
			{
				Rename(c);
				return J("unique_id", c.me.unique_id, "key", c.session.key);
			};
			Both("/profile/content", "user_contents", c =>
			{
				User u = c.Target("unique_id");
				return u.contents.Values.Where(x => x.visible == 1 || u == c.me).Select(x => J("content_id", x.content_id, "character_name", x.character_name,
					"online", x.online_privacy == 1 || u == c.me ? x.online : 0, "comment", x.comment, "online_privacy", x.online_privacy, "visible", x.visible));
			});
			_api["/profile/content/modify"] = Do(c =>
			{
				UserContent uc = c.me.contents.GetValueOrDefault(c.S("content_id")) ?? throw new Refuse(BadRequest, "コンテンツがありません", "content_id");
				uc.character_name = c.Text("character_name");
				uc.comment = c.Text("comment");
				uc.online_privacy = c.L("online_privacy");
				uc.visible = c.L("visible");
				c.me.contents_at = DateTime.Now;
			});

			// contents and invites
			Both("/content", "contents", c => state.contents);
			Both("/content/invite/available", "content_invites", c => c.me.friends.Keys
				.Where(f => !f.contents.ContainsKey(c.session.content_id) && !state.invites.Any(i => i.from == c.me && i.to == f && i.content_id == c.session.content_id))
				.Select(f => J("unique_id", f.unique_id, "nickname", f.nickname, "icon", f.icon)));
			_api["/content/invite"] = Do(c =>
			{
				User to = c.Target("unique_id");
				string content = Content(c);
				if (!c.me.friends.ContainsKey(to)) throw new Refuse(DisallowPrivacy, "カプトモではありません");
				if (state.invites.Any(i => i.from == c.me && i.to == to && i.content_id == content)) throw new Refuse(BadRequest, "招待済みです", "unique_id");
				state.invites.Add(new Invite { from = c.me, to = to, content_id = content, message = c.Text("message"), at = DateTime.Now });
				state.AddNotice(to, 101, c.me, c.me.nickname + "さんからゲームの招待が届きました", DateTime.Now);
			});
			Both("/content/invite", "content_invites", c => state.invites.Where(i => i.to == c.me && i.at >= c.D("from_datetime")).Select(i => J("unique_id", i.from.unique_id,
				"nickname", i.from.nickname, "icon", i.from.icon, "content_id", i.content_id, "message", i.message, "created_at", T(i.at))));
			_api["/content/invite/remove"] = Do(c =>
			{
				User from = c.Target("unique_id");
				string content = c.S("content_id");
				if (state.invites.RemoveAll(i => i.from == from && i.to == c.me && i.content_id == content) == 0) throw new Refuse(BadRequest, "招待がありません", "unique_id");
			});
			_api["/content/invite/user"] = Do(c =>
			{
				User from = c.Target("unique_id");
				string content = Content(c);
				if (from == c.me || !state.invite_uses.Add((from, c.me, content))) throw new Refuse(BadRequest, "この招待コードは使えません", "unique_id");
				state.invites.RemoveAll(i => i.from == from && i.to == c.me && i.content_id == content);
				AddContent(c.me, content);
			});
			_api["/content/achievement"] = c =>
			{
				string content = c.S("content_id");
				return J("achievement", state.invite_uses.Count(x => x.from == c.me && x.content_id == content).ToString());
			};

			// friends
			Both("/friend", "friends", c => c.me.friends.Where(kv => Updated(kv.Key, kv.Value) >= c.D("from_datetime")).Select(kv => FriendJson(kv.Key, kv.Value)),
				c => J("limit", set.friend_limit));
			_api["/friend/modify"] = Do(c =>
			{
				Friend f = MyFriend(c);
				f.labelname = c.Text("labelname");
				f.memo = c.Text("memo");
				f.updated_at = DateTime.Now;
			});
			_api["/friend/attribute"] = Do(c =>
			{
				Friend f = MyFriend(c);
				f.attribute = c.L("attribute");
				if (f.attribute < 0 || f.attribute > 3) throw new Refuse(BadRequest, "属性の値が不正です", "attribute");
				f.updated_at = DateTime.Now;
			});
			_api["/friend/tag"] = Do(c =>
			{
				Friend f = MyFriend(c);
				for (long i = 0, n = c.L("count"); i < n; i++)
				{
					long tag = c.L("tag_id" + i);
					if (!c.me.tags.ContainsKey(tag)) throw new Refuse(BadRequest, "タグがありません", "tag_id" + i);
					f.tags[tag] = new TagMark { alive = c.L("alive" + i), at = DateTime.Now };
				}
			});
			Both("/friend/tag/free", "friend_tag_frees", c => c.me.friends.SelectMany(kv => kv.Value.tags.Where(t => t.Value.at >= c.D("from_datetime"))
				.Select(t => J("unique_id", kv.Key.unique_id, "tag_id", t.Key, "alive", t.Value.alive, "updated_at", T(t.Value.at)))));
			Both("/friend/tag/content", "friend_tag_contents", c => c.me.friends.Where(kv => Max(kv.Key.contents_at, kv.Value.accord_at) >= c.D("from_datetime"))
				.SelectMany(kv => kv.Key.contents.Values.Where(x => x.visible == 1).Select(x => J("unique_id", kv.Key.unique_id, "tag_id", state.contents.First(ct => ct.content_id == x.content_id).tag_id,
				"character_name", x.character_name, "online", x.online_privacy == 1 ? x.online : 0, "updated_at", T(Max(kv.Key.contents_at, kv.Value.accord_at))))));

			// friend requests and ignores
			Both("/friend/request/receive", "friend_request_receives", c => state.requests.Where(r => r.to == c.me && r.updated_at >= c.D("from_datetime"))
				.Select(r => J("unique_id", r.from.unique_id, "nickname", r.from.nickname, "icon", r.from.icon, "message", r.message, "status", r.status,
				"request_at", T(r.request_at), "updated_at", T(r.updated_at))));
			Both("/friend/request/send", "friend_request_sends", c => state.requests.Where(r => r.from == c.me).Select(r => J("unique_id", r.to.unique_id,
				"nickname", r.to.nickname, "icon", r.to.icon, "message", r.message, "request_at", T(r.request_at), "updated_at", T(r.updated_at))));
			_api["/friend/request"] = Do(c =>
			{
				User to = c.Target("unique_id");
				string message = c.Text("message");
				c.L("cause");
				if (to == c.me || c.me.friends.ContainsKey(to) || state.requests.Any(r => r.from == c.me && r.to == to || r.from == to && r.to == c.me)) throw new Refuse(BadRequest, "申請できない相手です", "unique_id");
				if (to.ignores.ContainsKey(c.me)) throw new Refuse(DisallowPrivacy, "申請できない相手です");
				if (c.me.friends.Count >= set.friend_limit) throw new Refuse(BadRequest, "カプトモの上限に達しています", "unique_id");
				state.requests.Add(new Request { from = c.me, to = to, message = message, request_at = DateTime.Now, updated_at = DateTime.Now });
				state.AddNotice(to, 301, c.me, c.me.nickname + "さんからカプトモ申請が届きました", DateTime.Now);
			});
			_api["/friend/request/cancel"] = Do(c =>
			{
				User to = c.Target("unique_id");
				if (state.requests.RemoveAll(r => r.from == c.me && r.to == to) == 0) throw new Refuse(BadRequest, "申請がありません", "unique_id");
			});
			// reply 1 accepts, 2 rejects this request, 3 puts the sender on the "later" (ignore) list
			_api["/friend/request/reply"] = Do(c =>
			{
				User from = c.Target("unique_id");
				Request req = state.requests.FirstOrDefault(r => r.from == from && r.to == c.me) ?? throw new Refuse(BadRequest, "申請がありません", "unique_id");
				long reply = c.L("reply");
				if (reply < 1 || reply > 3) throw new Refuse(BadRequest, "返答の値が不正です", "reply");
				state.requests.Remove(req);
				if (reply == 1)
				{
					state.MakeFriends(from, c.me, DateTime.Now);
					state.AddNotice(from, 302, c.me, c.me.nickname + "さんとカプトモになりました", DateTime.Now);
				}
				else if (reply == 3)
				{
					c.me.ignores[from] = new Ignore { message = req.message, at = DateTime.Now };
				}
			});
			Both("/user/ignore", "ignores", c => c.me.ignores.Select(kv => J("unique_id", kv.Key.unique_id, "nickname", kv.Key.nickname, "icon", kv.Key.icon,
				"message", kv.Value.message, "ignore_at", T(kv.Value.at))));
			_api["/user/ignore/remove"] = Do(c =>
			{
				if (!c.me.ignores.Remove(c.Target("unique_id"))) throw new Refuse(BadRequest, "拒否リストにありません", "unique_id");
			});
			// keyword_type 1 finds by unique_id, others by a part of the nickname
			Both("/user/search", "users", c =>
			{
				long type = c.L("keyword_type");
				string word = c.Text("keyword", true);
				return state.users.Values.Where(u => u != c.me && u.find_search == 1 && (type == 1 ? u.unique_id == word : u.nickname.Contains(word)))
					.Select(u => J("unique_id", u.unique_id, "nickname", u.nickname, "icon", u.icon));
			});

			// tags
			Both("/tag", "tags", c => c.me.tags_at >= c.D("from_datetime") ? c.me.tags.Select(t => J("tag_id", t.Key, "tag_name", t.Value)) : Enumerable.Empty<object>());
			_api["/tag/modify"] = Do(c =>
			{
				for (long i = 0, n = c.L("count"); i < n; i++)
				{
					long tag = c.L("tag_id" + i);
					if (tag < 1 || tag > 10) throw new Refuse(BadRequest, "タグの番号が不正です", "tag_id" + i);
					c.me.tags[tag] = c.Text("tag_name" + i, true);
				}
				c.me.tags_at = DateTime.Now;
			});
			_api["/tag/visible/list"] = c =>
			{
				List<Dictionary<string, object>> tags = VisibleTags(c.me).Select(t => J("tag_id", t.Key, "tag_name", t.Value, "own_visible", c.me.visible.GetValueOrDefault(t.Key, 1))).ToList();
				return J("total", tags.Count, "tags", tags);
			};
			_api["/tag/visible/modify"] = Do(c =>
			{
				long tag = c.L("tag_id");
				if (!VisibleTags(c.me).ContainsKey(tag)) throw new Refuse(BadRequest, "タグがありません", "tag_id");
				c.me.visible[tag] = c.L("visible");
			});

			// stamps and resources
			Both("/stamp", "stamps", c => state.stamps.Where(s => s.alive == 1).Select(s => J("stamp_id", s.stamp_id, "stamp", s.stamp, "comment", s.comment,
				"begin", T(_started.AddDays(-1)), "end", T(_started.AddYears(1)), "alive", s.alive)));
			Both("/resource/preset", "resources", c =>
			{
				long type = c.L("resource_type");
				return state.resources.Where(r => type == 0 || r.resource_type == type);
			});
			_api["/resource/user/upload"] = c =>
			{
				c.L("resource_type");
				string url = StoreImage(Upload(c, "data"));
				return J("resource_id", ++state.resource_seq, "resource_url", url);
			};
			_api["/resource/user/upload/icon"] = c =>
			{
				User me = c.me;
				me.icon_l = StoreImage(Upload(c, "data_l"));
				me.icon_l_id = ++state.resource_seq;
				me.icon = StoreImage(Upload(c, "data"));
				me.icon_id = ++state.resource_seq;
				me.profile_at = DateTime.Now;
				return J("icon_l_id", me.icon_l_id, "icon_l_url", me.icon_l, "icon_id", me.icon_id, "icon_url", me.icon);
			};
			Uri self = new Uri(base_url);
			Both("/resource/wsserver", "wsservers", c => new[] { J("host", self.Host, "port", self.Port, "path", "ws", "loadaverage", 0,
				"connections", Conns().Count, "last_life_datetime", T(DateTime.Now)) });

			// notify
			_api["/notify"] = c =>
			{
				User me = c.me;
				List<Post> timeline = Scope(me, null).ToList();
				return J("friend_total", me.friends.Count(kv => Updated(kv.Key, kv.Value) >= c.D("friend_from_datetime")),
					"friend_tag_content_total", me.friends.Where(kv => Max(kv.Key.contents_at, kv.Value.accord_at) >= c.D("friend_tag_content_from_datetime")).Sum(kv => kv.Key.contents.Values.Count(x => x.visible == 1)),
					"friend_tag_free_total", me.friends.Values.Sum(f => f.tags.Values.Count(t => t.at >= c.D("friend_tag_free_from_datetime"))),
					"friend_request_receive_total", state.requests.Count(r => r.to == me && r.updated_at >= c.D("friend_request_receive_from_datetime")),
					"tag_total", me.tags_at >= c.D("tag_from_datetime") ? me.tags.Count : 0,
					"content_invite_total", state.invites.Count(i => i.to == me && i.at >= c.D("content_invite_from_datetime")),
					"last_post_id", timeline.Count > 0 ? timeline.Max(p => p.post_id) : 0,
					"app_notify_total", me.notices.Count(n => n.notify_id > me.read_notice_id),
					"stamp_total", state.stamps.Count(s => s.alive == 1), "stamp_update", 0,
					"content_total", state.contents.Count, "content_update", 0,
					"resource_preset_total", state.resources.Count, "resource_preset_update", 0,
					"profile_update", me.profile_at >= c.D("profile_from_datetime") ? 1 : 0,
					"next_datetime", T(DateTime.Now.AddMilliseconds(set.notify_interval)), "interval", set.notify_interval);
			};
			_api["/notify/device/register"] = Do(c => c.me.device_key = c.S("device_key"));
			_api["/notify/device/remove"] = Do(c => c.me.device_key = "");
			_api["/notify/device/setting"] = c => c.me.device.ToDictionary(kv => kv.Key, kv => (object)kv.Value);
			_api["/notify/device/setting/modify"] = Do(c =>
			{
				foreach (string k in c.me.device.Keys.ToList())
				{
					c.me.device[k] = c.L(k, c.me.device[k]);
				}
			});
			Both("/notify/app", "notifies", c => c.me.notices.Select(n => J("notify_id", n.notify_id, "content_id", n.content_id, "message", n.message, "param", n.param,
				"unique_id", n.from?.unique_id ?? "", "nickname", n.from?.nickname ?? "事務局", "icon", n.from?.icon ?? "", "notify_type", n.notify_type, "view_type", n.view_type,
				"updated_at", T(n.at))));
			_api["/notify/app/read"] = Do(c => c.me.read_notice_id = Math.Max(c.me.read_notice_id, c.L("notify_id")));

			InitTimeline();
			InitChat();
		}

		/// <summary>
		/// Registers path/total and path/list over one list: the total counts it, the list pages it
		/// by offset and count.
		/// </summary>
		void Both(string path, string name, Func<Call, IEnumerable<object>> items, Func<Call, Dictionary<string, object>> extra = null)
		{
			_api[path + "/total"] = c => Merge(J("total", (long)items(c).Count()), extra?.Invoke(c));
			_api[path + "/list"] = c =>
			{
				List<object> all = items(c).ToList();
				List<object> page = all.Skip((int)c.L("offset")).Take((int)c.L("count", 100)).ToList();
				return Merge(J("total", (long)all.Count, "count", (long)page.Count, name, page), extra?.Invoke(c));
			};
		}

		/// <summary>
		/// A handler whose answer has no fields of its own.
		/// </summary>
		static Func<Call, Dictionary<string, object>> Do(Action<Call> act)
		{
			return c => { act(c); return null; };
		}

		static Dictionary<string, object> Merge(Dictionary<string, object> a, Dictionary<string, object> b)
		{
			foreach (KeyValuePair<string, object> kv in b ?? new Dictionary<string, object>())
			{
				a[kv.Key] = kv.Value;
			}
			return a;
		}

		static DateTime Max(DateTime a, DateTime b)
		{
			return a > b ? a : b;
		}

		Dictionary<string, object> CommonKey(Call c)
		{
			Client(c);
			string temp = Token(16), common = WeldarenBase64.SafeBase64Encode(RandomNumberGenerator.GetBytes(32));
			_temp_keys[temp] = common;
			return J("temp_key", temp, "common_key", common);
		}

		/// <summary>
		/// The platform must be one the seed lists, the content (when given) one the platform holds.
		/// </summary>
		void Client(Call c)
		{
			if (!state.settings.platforms.Contains(c.L("platform_id"))) throw new Refuse(UnknownPlatform, "対象プラットフォームは存在しません");
			if (c.S("content_id") != "") Content(c);
		}

		string Content(Call c)
		{
			string id = c.S("content_id");
			return state.contents.Any(x => x.content_id == id && x.alive == 1) ? id : throw new Refuse(DisabledContent, "無効なコンテンツです", "content_id");
		}

		/// <summary>
		/// A session: its common key is the one the temp_key was given with.
		/// </summary>
		Dictionary<string, object> Login(Call c, User u, string cog)
		{
			Client(c);
			string common = _temp_keys.GetValueOrDefault(c.p.GetValueOrDefault("temp_key", "")) ?? throw new Refuse(ExpiredKey, "キーの有効期限切れです");
			Session s = new Session { key = Token(16), user = u, common_key = common, content_id = c.S("content_id"), platform_id = c.S("platform_id") };
			// one session a user and content: a new sign-in ends the older one, whose requests then get 41003 (a duplicate login)
			foreach (Session old in sessions.Values.Where(x => x.user == u && x.content_id == s.content_id))
			{
				old.expired = true;
			}
			sessions[s.key] = s;
			_cog_keys[cog] = u;
			if (s.content_id != "")
			{
				AddContent(u, s.content_id);
			}
			return J("unique_id", u.unique_id, "nickname", u.nickname, "key", s.key, "cog_key", cog, "message", state.settings.auth_message);
		}

		void AddContent(User u, string content)
		{
			if (!u.contents.ContainsKey(content))
			{
				u.contents[content] = new UserContent { content_id = content, character_name = u.nickname, comment = "", online = 1, online_privacy = 1, visible = 1 };
				u.contents_at = DateTime.Now;
			}
		}

		void Rename(Call c)
		{
			string id = c.S("unique_id");
			if (!Regex.IsMatch(id, "^[0-9A-Za-z_]{4,20}$") || state.users.ContainsKey(id)) throw new Refuse(BadRequest, "このIDは使えません", "unique_id");
			state.users.Remove(c.me.unique_id);
			c.me.unique_id = id;
			state.users[id] = c.me;
			c.me.profile_at = DateTime.Now;
		}

		byte[] Upload(Call c, string name)
		{
			byte[] png = null;
			try
			{
				png = WeldarenBase64.SafeBase64Decode(c.p.GetValueOrDefault(name, ""));
			}
			catch (FormatException)
			{
			}
			if (png == null || png.Length < 8 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') throw new Refuse(BadRequest, "画像がPNGではありません", name);
			return png;
		}

		Dictionary<string, object> Profile(User u)
		{
			return J("unique_id", u.unique_id, "nickname", u.nickname, "icon_l", u.icon_l, "icon_l_id", u.icon_l_id, "icon", u.icon, "icon_id", u.icon_id, "icon_s", u.icon,
				"comment", u.comment, "timeline_skin_id", u.timeline_skin_id, "timeline_skin_url", state.ResourceUrl(u.timeline_skin_id),
				"profile_skin_id", u.profile_skin_id, "profile_skin_url", state.ResourceUrl(u.profile_skin_id), "content_total", (long)u.contents.Count,
				"timeline_privacy", u.timeline_privacy, "profile_privacy", u.profile_privacy, "find_search", u.find_search, "friends_total", (long)u.friends.Count,
				"tags_total", (long)u.tags.Count, "friend_tags_total", (long)u.friends.Values.Sum(f => f.tags.Values.Count(t => t.alive == 1)), "ignores_total", (long)u.ignores.Count);
		}

		/// <summary>
		/// A friend entry changes with the relation and with the friend's own profile.
		/// </summary>
		static DateTime Updated(User f, Friend rel)
		{
			return Max(rel.updated_at, f.profile_at);
		}

		static Dictionary<string, object> FriendJson(User f, Friend rel)
		{
			return J("unique_id", f.unique_id, "nickname", f.nickname, "labelname", rel.labelname, "memo", rel.memo, "icon", f.icon, "comment", f.comment,
				"attribute", rel.attribute, "alive", 1L, "accord_at", T(rel.accord_at), "updated_at", T(Updated(f, rel)));
		}

		Friend MyFriend(Call c)
		{
			return c.me.friends.GetValueOrDefault(c.Target("unique_id")) ?? throw new Refuse(BadRequest, "カプトモではありません", "unique_id");
		}

		/// <summary>
		/// Free tags and the tags of the user's games.
		/// </summary>
		Dictionary<long, string> VisibleTags(User u)
		{
			Dictionary<long, string> tags = u.tags.ToDictionary(t => t.Key, t => t.Value);
			foreach (Content ct in state.contents.Where(x => u.contents.ContainsKey(x.content_id)))
			{
				tags[ct.tag_id] = ct.tag_name;
			}
			return tags;
		}
	}
}
