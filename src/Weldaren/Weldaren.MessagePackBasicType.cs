/*
 * Declares public-field data records for authentication results, update counters and time offsets,
 * app notifications, content, profiles, friends, friend requests, ignores, user searches and tags.
 * Most derive from CCBasicType and share one pattern: a default constructor that allocates any
 * collection field, a copy constructor that allocates the same collection and then calls
 * Generator.replicate(this, source), and a Clone override that builds a fresh instance and calls
 * Generator.replicate(result, this). Collection records mostly come in pairs. One type keeps its
 * items in a Dictionary, and a matching Result type keeps the same item type in a List. Several
 * Result and profile types declare no constructor, so their collection field is null until
 * something assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	/// <summary>
	/// Authentication result made only of strings, so its copy constructor and Clone need no
	/// collection set-up before Generator.replicate runs.
	/// </summary>
	public class CCResultAuthInfo:CCBasicType
	{
		public string unique_id;
		public string nickname;
		public string key;
		public string cog_key;	// The app_cog_key. Use only 24HR events.
		public string message;
		
		/// <summary>
		/// Leaves every string null; the fields are expected to be filled by assignment or by
		/// Generator.replicate.
		/// </summary>
		public CCResultAuthInfo(){
		}
		
		/// <summary>
		/// Generator.replicate takes the target first and the source second, so this new instance
		/// is filled from info; the same argument order is used by every copy constructor in this
		/// file.
		/// </summary>
		public CCResultAuthInfo(CCResultAuthInfo info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		/// <summary>
		/// Returns object to match the CCBasicType override, so callers must cast the result back
		/// to CCResultAuthInfo.
		/// </summary>
		public override object Clone(){
			CCResultAuthInfo result = new CCResultAuthInfo();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}
	
	/// <summary>
	/// Holds one update counter per area plus the next polling time and interval; unlike the
	/// collection records it has no Dictionary or List to allocate.
	/// </summary>
	public class CCNotify:CCBasicType
	{
		public long friend_total;			        // The update total of related users.
        public long friend_tag_content_total;       // The update total in "friend tag content".
        public long friend_tag_free_total;          // The update total in "friend tag free".
        public long friend_request_receive_total;   // The update total in "friend request receive".
        public long tag_total;				        // The update total of "my visibule tags".
        public long content_invite_total;	        // The update total in "content invites".
        public long last_post_id;				    // The seq number of "Post" table.
        public long app_notify_total;               // The update total in "app notify".
        public long stamp_total;                    // The update total related to "add new stamp" in "stamp shop".
        public long stamp_update;                   // The update total related to "stamp update" in "my stamp selection".
        public long content_total;                  // The update total in "my content".
        public long content_update;                 // The update total related to "content update" in "details of related users".
        public long resource_preset_total;          // The update total related to "resource preset item(bg,stamp,icon)".
        public long resource_preset_update;         // The update total related to "resource preset item(icon)".
        public long profile_update;                 // The update total related to "profile update information".
		public System.DateTime next_datetime;       // The time for acquiring update information next time.
		public long interval;						// The interval millisecond for Notify.

		/// <summary>
		/// next_datetime starts at the epoch rather than DateTime's default of year 1, so an
		/// unfilled record already holds a time long past.
		/// </summary>
		public CCNotify(){
			this.next_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
		}
		
		/// <summary>
		/// Unlike the default constructor, this one does not set the epoch first; next_datetime and
		/// every counter come only from Generator.replicate reading info.
		/// </summary>
		public CCNotify(CCNotify info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		/// <summary>
		/// Clone goes through the default constructor, so next_datetime holds the epoch until
		/// Generator.replicate overwrites it from this instance.
		/// </summary>
		public override object Clone(){
			CCNotify result = new CCNotify();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Ten "from" timestamps, one for each CCNotify area except posts and app notifications, all of
	/// type DateTime.
	/// </summary>
	public class CCNotifyTime:CCBasicType
	{
		public System.DateTime friend_from_datetime;			    // The offset datetime of related users.
        public System.DateTime friend_tag_content_from_datetime;    // The offset datetime in "friend tag content".
        public System.DateTime friend_tag_free_from_datetime;       // The offset datetime in "friend tag free".
        public System.DateTime friend_request_receive_from_datetime;// The offset datetime in "friend request receive".
        public System.DateTime tag_from_datetime;				    // The offset datetime of "my visibule tags".
        public System.DateTime content_invite_from_datetime;        // The offset datetime in "content invites".
		public System.DateTime stamp_from_datetime;					// The offset datetime for "stamps".
        public System.DateTime content_from_datetime;               // The offset datetime in "my content".
		public System.DateTime resource_preset_from_datetime;		// The offset datetime for "preset resource(icons)".
		public System.DateTime profile_from_datetime;               // The offset datetime related to "profile update information".

		/// <summary>
		/// Every one of the ten offsets starts at the same epoch value. A field added to this class
		/// without a line here would instead keep DateTime's default of 0001-01-01, so new offsets
		/// need an assignment in this constructor as well.
		/// </summary>
		public CCNotifyTime(){
			this.friend_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
            this.friend_tag_content_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
            this.friend_tag_free_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
            this.friend_request_receive_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
			this.tag_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
            this.content_invite_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
			this.stamp_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
            this.content_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
			this.resource_preset_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
			this.profile_from_datetime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
		}
		
		/// <summary>
		/// As in CCNotify, the copy constructor skips the epoch defaults and takes every offset
		/// from info through Generator.replicate.
		/// </summary>
		public CCNotifyTime(CCNotifyTime info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone(){
			CCNotifyTime result = new CCNotifyTime();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

    /// <summary>
    /// Six long settings with no base class, constructors or Clone, so copying one means assigning
    /// each field by hand.
    /// </summary>
    public class CCDeviceSettingInfo
    {
        public long all;
        public long profile;
        public long friend;
        public long timeline;
        public long chat;
        public long game;
    }

    /// <summary>
    /// App notifications kept in a Dictionary with long keys, alongside total and count values that
    /// are not checked against the number of entries.
    /// </summary>
    public class CCAppNotifyInfo:CCBasicType
    {
        public long total;
        public long count;
        public Dictionary<long, CCAppNotifyData> notifications;
        
        public CCAppNotifyInfo(){
            notifications = new Dictionary<long, CCAppNotifyData>();
        }
        
        /// <summary>
        /// The Dictionary is allocated before Generator.replicate, so the new instance holds its
        /// own empty map rather than a null field when copying starts.
        /// </summary>
        public CCAppNotifyInfo(CCAppNotifyInfo info){
            notifications = new Dictionary<long, CCAppNotifyData>();
            Weldaren.PfLib.Utility.Generator.replicate(this, info);
        }
        
        /// <summary>
        /// result.notifications is assigned a new Dictionary after the default constructor has
        /// already created one, so replication always starts from an empty map.
        /// </summary>
        public override object Clone(){
            CCAppNotifyInfo result = new CCAppNotifyInfo();
            result.notifications = new Dictionary<long, CCAppNotifyData>();
            Weldaren.PfLib.Utility.Generator.replicate(result, this);
            return result;
        }

    }

    /// <summary>
    /// List form of the app-notify container; its constructors and Clone follow the same
    /// allocate-then-replicate order as CCAppNotifyInfo.
    /// </summary>
    public class CCResultAppNotifyInfo : CCBasicType
    {
        public long total;
        public long count;
        public List<CCAppNotifyData> notifies;
        
        public CCResultAppNotifyInfo(){
            notifies = new List<CCAppNotifyData>();
        }
        
        public CCResultAppNotifyInfo(CCResultAppNotifyInfo info){
            notifies = new List<CCAppNotifyData>();
            Weldaren.PfLib.Utility.Generator.replicate(this, info);
        }
        
        public override object Clone(){
            CCResultAppNotifyInfo result = new CCResultAppNotifyInfo();
            result.notifies = new List<CCAppNotifyData>();
            Weldaren.PfLib.Utility.Generator.replicate(result, this);
            return result;
        }
    }

    /// <summary>
    /// Plain record without CCBasicType or Clone, stored as the value type in both app-notify
    /// containers; updated_at is a DateTime here, while the friend records keep their timestamps as
    /// strings.
    /// </summary>
    public class CCAppNotifyData
    {
        public long notify_id;
        public string content_id;
        public string message;
        public string param;
        public string unique_id;
        public string nickname;
        public string icon;
        public long notify_type;
        public long view_type;
        public System.DateTime updated_at;
    }

    /// <summary>
    /// Content records kept in a Dictionary with string keys; the constructors and Clone allocate
    /// it before Generator.replicate, following the same pattern as the other keyed containers.
    /// </summary>
    public class CCContentInfo : CCBasicType
    {
        public long total;
        public long count;
        public Dictionary<string, CCContentData> contents;

        public CCContentInfo()
        {
            this.contents = new Dictionary<string, CCContentData>();
        }

        public CCContentInfo(CCContentInfo info)
        {
            this.contents = new Dictionary<string, CCContentData>();
            Weldaren.PfLib.Utility.Generator.replicate(this, info);
        }

        public override object Clone()
        {
            CCContentInfo result = new CCContentInfo();
            result.contents = new Dictionary<string, CCContentData>();
            Weldaren.PfLib.Utility.Generator.replicate(result, this);
            return result;
        }

    }

    /// <summary>
    /// List form of the content container; it has no base class, no constructor and no Clone, so
    /// contents is null until assigned.
    /// </summary>
    public class CCResultContentInfo
    {
        /// <summary>
        /// Being const, this value is fixed into this class at compile time from
        /// WeldarenCommon.MAX_COUNT, so changing that constant needs this code rebuilt to take
        /// effect here.
        /// </summary>
        public const long MAX_COUNT = WeldarenCommon.MAX_COUNT;
        public long total;
        public long count;
        public List<CCContentData> contents;
    }

    /// <summary>
    /// Single content entry, used both as the Dictionary value in CCContentInfo and as the List
    /// item in CCResultContentInfo.
    /// </summary>
    public class CCContentData:CCBasicType
    {
        public string content_id;
        public long svid;
        public string content_name;
        public long tag_id;
        public string tag_name;
        public string comment;
        public string appdata;	// For application... (Its content must be correct Base64.)
        public long alive; // 0:delete, 1:live


		public CCContentData(){
		}

		public CCContentData(CCContentData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone(){
			CCContentData result = new CCContentData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
    }

	/// <summary>
	/// Profile record with no constructor or Clone override, so user_contents stays null until it
	/// is assigned; the icon appears in three string fields, icon_l, icon and icon_s.
	/// </summary>
	public class CCProfileInfo:CCBasicType 
	{
		public string unique_id;
		public string nickname;
		public string icon_l;
		public string icon;
		public string icon_s;
		public string comment;
		public long timeline_skin_id;
		public string timeline_skin_url;
		public long profile_skin_id;
		public string profile_skin_url;
		public long content_total; 
		public long timeline_privacy; 
		public long profile_privacy; 
		public long find_search;
		public long friends_total; 
		public long tags_total; 
		public long friend_tags_total; 
		public long ignores_total; 
		public Dictionary<string, CCUserContentsData> user_contents;
	}

	/// <summary>
	/// Carries the same fields as CCProfileInfo except user_contents, plus the numeric icon_l_id
	/// and icon_id next to their string icons.
	/// </summary>
	public class CCProfileData:CCBasicType 
	{
		public string unique_id;
		public string nickname;
		public string icon_l;
		public long icon_l_id;
		public string icon;
		public long icon_id;
		public string icon_s;
		public string comment;
		public long timeline_skin_id;
		public string timeline_skin_url;
		public long profile_skin_id;
		public string profile_skin_url;
        public long content_total;
		public long timeline_privacy; 
		public long profile_privacy; 
		public long find_search;
		public long friends_total; 
		public long tags_total; 
		public long friend_tags_total; 
		public long ignores_total;
	}

	/// <summary>
	/// User contents kept in a Dictionary with string keys, allocated in both constructors and
	/// again in Clone before Generator.replicate.
	/// </summary>
	public class CCUserContents:CCBasicType 
	{
		public long total;
		public long count;
		public Dictionary<string, CCUserContentsData> user_contents;

		public CCUserContents(){
			this.user_contents = new Dictionary<string,CCUserContentsData>();
		}

		public CCUserContents(CCUserContents info){
			this.user_contents = new Dictionary<string, CCUserContentsData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone(){
			CCUserContents result= new CCUserContents();
			result.user_contents = new Dictionary<string, CCUserContentsData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// List form of CCUserContents with no constructor, so user_contents is null until assigned.
	/// </summary>
	public class CCResultUserContents:CCBasicType 
	{
		public long total;
		public long count;
		public List<CCUserContentsData> user_contents;
	}

	/// <summary>
	/// One user content entry, shared as the value type of CCUserContents, CCResultUserContents and
	/// CCProfileInfo.user_contents.
	/// </summary>
	public class CCUserContentsData:CCBasicType 
	{
		public string content_id;
		public string character_name;
		public long online;
		public string comment;
		public long online_privacy;
		public long visible;

		public CCUserContentsData(){
		}

		public CCUserContentsData(CCUserContentsData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone(){
			CCUserContentsData result = new CCUserContentsData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}

	}

	/// <summary>
	/// Friends kept in a Dictionary with string keys; besides total and count it carries limit,
	/// which no code here compares with the entry count.
	/// </summary>
	public class CCFriendInfo:CCBasicType 
	{
		public long total;
		public long limit;
		public long count;
		public Dictionary<string, CCFriendData> friends;
		
		public CCFriendInfo(){
			this.friends = new Dictionary<string,CCFriendData>();
		}
		
		public CCFriendInfo(CCFriendInfo info){
			this.friends = new Dictionary<string,CCFriendData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendInfo result = new CCFriendInfo();
			result.friends = new Dictionary<string,CCFriendData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// List form of CCFriendInfo with the same three counters and no constructor, so friends is
	/// null until assigned.
	/// </summary>
	public class CCResultFriendInfo:CCBasicType 
	{
		public long total;
		public long limit;
		public long count;
		public List<CCFriendData> friends;
	}

	/// <summary>
	/// accord_at and updated_at are strings, so any ordering or comparison of them needs parsing
	/// first.
	/// </summary>
	public class CCFriendData:CCBasicType 
	{
		public string unique_id;
		public string nickname;
		public string labelname;
		public string memo;
		public string icon; 
		public string comment; 
		public long attribute; 
		public long alive;		// 0:delete, 1:live
        public string accord_at;
		public string updated_at;

		public CCFriendData(){
		}
		
		public CCFriendData(CCFriendData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendData result = new CCFriendData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}

	}

	/// <summary>
	/// Two-level map from a string key to a long-keyed Dictionary of entries. The constructors and
	/// Clone allocate only the outer map, so each inner Dictionary must be created before anything
	/// is added under a new outer key.
	/// </summary>
	public class CCFriendTagContent:CCBasicType 
	{
		public long total;
		public long count;
		public Dictionary<string, Dictionary<long, CCFriendTagContentData>> friend_tag_contents;

		public CCFriendTagContent(){
			this.friend_tag_contents = new Dictionary<string, Dictionary<long, CCFriendTagContentData>>();
		}

		public CCFriendTagContent(CCFriendTagContent info){
			this.friend_tag_contents = new Dictionary<string, Dictionary<long, CCFriendTagContentData>>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone(){
			CCFriendTagContent result = new CCFriendTagContent();
			result.friend_tag_contents = new Dictionary<string, Dictionary<long, CCFriendTagContentData>>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Flat List form of the two-level map in CCFriendTagContent; each entry keeps unique_id and
	/// tag_id itself.
	/// </summary>
	public class CCResultFriendTagContent:CCBasicType 
	{
		public long total;
		public long count;
		public List<CCFriendTagContentData> friend_tag_contents;
	}

	public class CCFriendTagContentData:CCBasicType 
	{
		public string unique_id;
		public long tag_id;
		public string character_name;
		public long online; 
		public string updated_at;
		
		public CCFriendTagContentData(){
		}
		
		public CCFriendTagContentData(CCFriendTagContentData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendTagContentData result= new CCFriendTagContentData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Same two-level layout as CCFriendTagContent: only the outer Dictionary is allocated, and
	/// each inner long-keyed map is created as outer keys are added.
	/// </summary>
	public class CCFriendTagFree:CCBasicType 
	{
		public long total;
		public long count;
		public Dictionary<string, Dictionary<long, CCFriendTagFreeData>> friend_tag_frees;
		
		public CCFriendTagFree(){
			this.friend_tag_frees = new Dictionary<string, Dictionary<long, CCFriendTagFreeData>>();
		}
		
		public CCFriendTagFree(CCFriendTagFree info){
			this.friend_tag_frees = new Dictionary<string, Dictionary<long, CCFriendTagFreeData>>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendTagFree result = new CCFriendTagFree();
			result.friend_tag_frees = new Dictionary<string, Dictionary<long, CCFriendTagFreeData>>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Flat List form of CCFriendTagFree with no constructor, so friend_tag_frees is null until
	/// assigned.
	/// </summary>
	public class CCResultFriendTagFree:CCBasicType 
	{
		public long total;
		public long count;
		public List<CCFriendTagFreeData> friend_tag_frees;
	}

	public class CCFriendTagFreeData:CCBasicType 
	{
		public string unique_id;
		public long tag_id;
		public long alive;
		public string updated_at;
		
		public CCFriendTagFreeData(){
		}
		
		public CCFriendTagFreeData(CCFriendTagFreeData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendTagFreeData result = new CCFriendTagFreeData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}

	}

	/// <summary>
	/// Received friend requests kept in a Dictionary with string keys, allocated before each
	/// Generator.replicate call.
	/// </summary>
	public class CCFriendRequestReceive:CCBasicType 
	{
		public long total;
		public long count;
		public Dictionary<string, CCFriendRequestReceiveData> friend_request_receives;

		public CCFriendRequestReceive(){
			this.friend_request_receives = new Dictionary<string, CCFriendRequestReceiveData>();
		}
		
		public CCFriendRequestReceive(CCFriendRequestReceive info){
			this.friend_request_receives = new Dictionary<string, CCFriendRequestReceiveData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendRequestReceive result = new CCFriendRequestReceive();
			result.friend_request_receives = new Dictionary<string, CCFriendRequestReceiveData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	public class CCResultFriendRequestReceive:CCBasicType 
	{
		public long total;
		public long count;
		public List<CCFriendRequestReceiveData> friend_request_receives;
	}

	/// <summary>
	/// Unlike CCFriendRequestSendData it carries a status value; both timestamps are strings.
	/// </summary>
	public class CCFriendRequestReceiveData:CCBasicType 
	{
		public string unique_id;
		public string nickname;
		public string icon; 
		public string message; 
		public long status; 
		public string request_at; 
		public string updated_at; 

		public CCFriendRequestReceiveData(){
		}
		
		public CCFriendRequestReceiveData(CCFriendRequestReceiveData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendRequestReceiveData result = new CCFriendRequestReceiveData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Sent friend requests kept in a Dictionary with string keys, following the same constructor
	/// and Clone order as the received side.
	/// </summary>
	public class CCFriendRequestSend:CCBasicType 
	{
		public long total;
		public long count;
		public Dictionary<string, CCFriendRequestSendData> friend_request_sends;
		
		public CCFriendRequestSend(){
			this.friend_request_sends = new Dictionary<string, CCFriendRequestSendData>();
		}

		public CCFriendRequestSend(CCFriendRequestSend info){
			this.friend_request_sends = new Dictionary<string, CCFriendRequestSendData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCFriendRequestSend result = new CCFriendRequestSend();
			result.friend_request_sends = new Dictionary<string, CCFriendRequestSendData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	public class CCResultFriendRequestSend:CCBasicType 
	{
		public long total;
		public long count;
		public List<CCFriendRequestSendData> friend_request_sends;
	}

	/// <summary>
	/// Same fields as CCFriendRequestReceiveData except status.
	/// </summary>
	public class CCFriendRequestSendData:CCBasicType 
	{
		public string unique_id;
		public string nickname;
		public string icon; 
		public string message; 
		public string request_at; 
		public string updated_at;

		public CCFriendRequestSendData (){
		}

		
		public CCFriendRequestSendData(CCFriendRequestSendData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}

		public override object Clone(){
			CCFriendRequestSendData result = new CCFriendRequestSendData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Pairs a tag id with an alive flag and has only the standard constructor and Clone pattern.
	/// </summary>
	public class CCTagAliveData:CCBasicType 
	{
		public long tag_id;
		public long alive;
		
		public CCTagAliveData(){
		}
		
		public CCTagAliveData(CCTagAliveData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCTagAliveData result = new CCTagAliveData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}

	}

	/// <summary>
	/// Search results kept in a List inside the main type itself; unlike the other collections here
	/// there is no Dictionary form and no Result counterpart.
	/// </summary>
	public class CCUserSearch:CCBasicType 
	{
		public long total;
		public long count;
		public List<CCUserSearchData> users;
		
		public CCUserSearch(){
			this.users = new List<CCUserSearchData>();
		}
		
		public CCUserSearch(CCUserSearch info){
			this.users = new List<CCUserSearchData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCUserSearch result = new CCUserSearch();
			result.users = new List<CCUserSearchData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	public class CCUserSearchData:CCBasicType 
	{
		public string unique_id;
		public string nickname;
		public string icon;
		
		public CCUserSearchData(){
		}
		
		public CCUserSearchData(CCUserSearchData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCUserSearchData result = new CCUserSearchData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Ignored users kept in a Dictionary with string keys, allocated in both constructors and
	/// again in Clone.
	/// </summary>
	public class CCUserIgnore:CCBasicType 
	{
		public long total;
		public long count;
		public Dictionary<string, CCUserIgnoreData> ignores;
		
		public CCUserIgnore(){
			this.ignores = new Dictionary<string,CCUserIgnoreData>();
		}
		
		public CCUserIgnore(CCUserIgnore info){
			this.ignores = new Dictionary<string,CCUserIgnoreData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCUserIgnore result = new CCUserIgnore();
			result.ignores = new Dictionary<string,CCUserIgnoreData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// List form of CCUserIgnore with no constructor, so ignores is null until assigned.
	/// </summary>
	public class CCResultUserIgnore:CCBasicType 
	{
		public long total;
		public long count;
		public List<CCUserIgnoreData> ignores;
	}

	/// <summary>
	/// ignore_at is a string, like the timestamps of the friend records.
	/// </summary>
	public class CCUserIgnoreData:CCBasicType 
	{
		public string unique_id;
		public string nickname;
		public string icon;
		public string message;
		public string ignore_at;

		public CCUserIgnoreData(){
		}
		
		public CCUserIgnoreData(CCUserIgnoreData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCUserIgnoreData result = new CCUserIgnoreData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}

	}

	/// <summary>
	/// Tags kept in a List with only a total, with no count field, unlike most containers here.
	/// </summary>
	public class CCTagInfo:CCBasicType 
	{
		public long total;
		public List<CCTagData> tags;
		
		public CCTagInfo(){
			this.tags = new List<CCTagData>();
		}
		
		public CCTagInfo(CCTagInfo info){
			this.tags = new List<CCTagData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCTagInfo result = new CCTagInfo();
			result.tags = new List<CCTagData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	public class CCTagData:CCBasicType 
	{
		public long tag_id;
		public string tag_name;
		
		public CCTagData(){
		}
		
		public CCTagData(CCTagData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCTagData result = new CCTagData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Visible tags kept in a Dictionary with long keys, allocated before each Generator.replicate
	/// call.
	/// </summary>
	public class CCVisibleTagInfo:CCBasicType 
	{
		public long total;
		public Dictionary<long, CCVisibleTagData> tags;

		public CCVisibleTagInfo(){
			this.tags = new Dictionary<long,CCVisibleTagData>();
		}
		
		public CCVisibleTagInfo(CCVisibleTagInfo info){
			this.tags = new Dictionary<long,CCVisibleTagData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCVisibleTagInfo result = new CCVisibleTagInfo();
			result.tags = new Dictionary<long,CCVisibleTagData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// Unlike the other Result types, this one allocates its List in both constructors and
	/// overrides Clone, so its tags field is never null after construction.
	/// </summary>
	public class CCResultVisibleTagInfo:CCBasicType 
	{
		public long total;
		public List<CCVisibleTagData> tags;

		public CCResultVisibleTagInfo(){
			this.tags = new List<CCVisibleTagData>();
		}
		
		public CCResultVisibleTagInfo(CCResultVisibleTagInfo info){
			this.tags = new List<CCVisibleTagData>();
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCResultVisibleTagInfo result = new CCResultVisibleTagInfo();
			result.tags = new List<CCVisibleTagData>();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

	/// <summary>
	/// own_visible is the only field beyond the tag id and name in CCTagData.
	/// </summary>
	public class CCVisibleTagData:CCBasicType 
	{
		public long tag_id;
		public string tag_name;
		public long own_visible;
		
		public CCVisibleTagData(){
		}
		
		public CCVisibleTagData(CCVisibleTagData info){
			Weldaren.PfLib.Utility.Generator.replicate(this, info);
		}
		
		public override object Clone(){
			CCVisibleTagData result = new CCVisibleTagData();
			Weldaren.PfLib.Utility.Generator.replicate(result, this);
			return result;
		}
	}

}
