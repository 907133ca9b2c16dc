/*
 * Declares chat records: a chat message, the system-message detail it can carry, a chat group
 * entry, and keyed and list containers for messages and groups. The keyed containers allocate
 * their outer Dictionary in both constructors and again in Clone before Generator.replicate copies
 * from the source, in the same pattern as the other record types. The Result types and
 * CCSystemChatData declare no constructor, so their List fields stay null until assigned. Messages
 * are nested three maps deep and groups two maps deep, and only the outermost map is ever created
 * here.
 */
using System;
using System.Collections.Generic;


namespace Weldaren
{
	/// <summary>
	/// Messages nested as long key, then string key, then long key. Only the outer Dictionary is
	/// allocated, so both inner levels must be created before a message is stored under new keys.
	/// </summary>
	public class CCChatInfo : CCBasicType
	{
		public long last_chat_id;
		public long count;
		public Dictionary<long, Dictionary<string, Dictionary<long, CCChatData>>> chats;

		public CCChatInfo()
		{
			this.chats = new Dictionary<long, Dictionary<string, Dictionary<long, CCChatData>>>();
		}

		public CCChatInfo(CCChatInfo info)
		{
			this.chats = new Dictionary<long, Dictionary<string, Dictionary<long, CCChatData>>>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone()
		{
			CCChatInfo result = new CCChatInfo();
			result.chats = new Dictionary<long, Dictionary<string, Dictionary<long, CCChatData>>>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}

	}

	/// <summary>
	/// Flat List form of CCChatInfo with last_chat_id and count, and no constructor, so chats is
	/// null until assigned.
	/// </summary>
	public class CCResultChatInfo : CCBasicType
	{
		public long last_chat_id;
		public long count;
		public List<CCChatData> chats;
	}

	/// <summary>
	/// One chat message. created_at is a DateTime, and systemMessage is not created by either
	/// constructor, so it is null unless a source sets it.
	/// </summary>
	public class CCChatData : CCBasicType
	{
		public long chat_id;
		public long id_type;
		public string id;
		public string unique_id;
		public string nickname;
		public string icon;
		public long chat_type;
		public string message;
		public long stamp_id;
		public string stamp;
		public string stamp_comment;
		public string image;
		public string image_pixel_size;
		public string position;
		public string platform_id;
		public string content_id;
		public DateTime created_at;
		public CCSystemChatData systemMessage;

		public CCChatData() { }

		public CCChatData(CCChatData info)
		{
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone()
		{
			CCChatData result = new CCChatData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// System-message detail with no constructor or Clone override; message is a List of strings
	/// that stays null until assigned, and resign is a bool rather than the long flags used
	/// elsewhere.
	/// </summary>
	public class CCSystemChatData : CCBasicType
	{
		public string group_name;
		public string group_skin_id;
		public string owner_unique_id;
		public string add;
		public string kick;
		public string leave;
		public bool resign;
		public List<string> message;
	}

	/// <summary>
	/// Groups nested as a long key, then a string key. Only the outer Dictionary is allocated, so
	/// each inner map must be created before a group is added under a new outer key.
	/// </summary>
	public class CCChatGroup : CCBasicType
	{
		public long total;
		public long count;
		public Dictionary<long, Dictionary<string, CCChatGroupData>> groups;

		public CCChatGroup()
		{
			groups = new Dictionary<long, Dictionary<string, CCChatGroupData>>();
		}

		public CCChatGroup(CCChatGroup info)
		{
			this.groups = new Dictionary<long, Dictionary<string, CCChatGroupData>>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone()
		{
			CCChatGroup result = new CCChatGroup();
			result.groups = new Dictionary<long, Dictionary<string, CCChatGroupData>>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Flat List form of CCChatGroup with no constructor, so groups is null until assigned.
	/// </summary>
	public class CCResultChatGroup : CCBasicType
	{
		public long total;
		public long count;
		public List<CCChatGroupData> groups;
	}

	/// <summary>
	/// Chat group entry whose fields carry their own comments; it follows the same copy-constructor
	/// and Clone pattern as CCChatData.
	/// </summary>
	public class CCChatGroupData : CCBasicType
	{

		public long id_type;						    // Chat ID type
		public string id;								// Chat ID
		public long status;								// 0:Not enter , 1:Now enter
		public string group_name;						// Chat group name
		public long group_skin_id;						// Chat group skin
		public string owner_unique_id;                  // A unique id of chat group owner
		public string owner_nickname;					// Nickname of chat group owner 
		public string owner_icon;						// Icon file name of chat group owner
		public long last_chat_id;						// Last chat ID
		public long read_chat_id;						// Glance it last chat ID
		public long member_total;						// The number of persons who belong a group
		public long member_limit;						// Restriction number of persons who belong to chat
		public DateTime updated_at;				        // The latest time of invite

		public CCChatGroupData() { }

		public CCChatGroupData(CCChatGroupData info)
		{
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone()
		{
			CCChatGroupData result = new CCChatGroupData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}
}
