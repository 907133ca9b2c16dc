/*
 * Plain data holders for group members, Wsserver entries, content invites, posts, likes, comments,
 * resources and stamps, all derived from CCBasicType. Several come as an Info type that files
 * items in dictionaries and a Result type that holds the same item type in a flat List with total
 * and count. Data types carry one item's fields. Copy constructors and Clone overrides make deep
 * copies: they first put empty collections in place, then Generator.replicate walks the public
 * fields and rebuilds nested collections and item objects instead of sharing them. WeldarenUuid
 * keeps one random identifier per process, created on first request.
 */
using System;
using System.Collections.Generic;
using Weldaren.PfLib.Utility;

namespace Weldaren
{
    /// <summary>
    /// group_members is two levels of string keys ending in CCGroupMemberData, while total and
    /// count map a string key to a number.
    /// </summary>
    public class CCGroupMemberInfo : CCBasicType
    {
        public Dictionary<string, long> total;
        public Dictionary<string, long> count;
        public Dictionary<string, Dictionary<string, CCGroupMemberData>> group_members;

        /// <summary>
        /// All three dictionaries start empty, so callers can add entries without null checks.
        /// </summary>
        public CCGroupMemberInfo()
        {
            this.total = new Dictionary<string, long>();
            this.count = new Dictionary<string, long>();
            this.group_members = new Dictionary<string, Dictionary<string, CCGroupMemberData>>();
        }

        /// <summary>
        /// Deep copy: replicate clears each fresh dictionary and refills it from info. An entry in
        /// group_members becomes a new inner dictionary holding new CCGroupMemberData objects. A
        /// field that is null in info ends up null here, because replicate overwrites the allocated
        /// dictionary with null.
        /// </summary>
        public CCGroupMemberInfo(CCGroupMemberInfo info)
        {
            this.total = new Dictionary<string, long>();
            this.count = new Dictionary<string, long>();
            this.group_members = new Dictionary<string, Dictionary<string, CCGroupMemberData>>();

            // Destination comes first and source second. Reversing them would copy this object's
            // empty state into info.
            Generator.replicate<CCGroupMemberInfo, CCGroupMemberInfo>(this, info);
        }

        /// <summary>
        /// Returns object, so callers must cast the result back to CCGroupMemberInfo.
        /// </summary>
        public override object Clone()
        {
            object ret = new CCGroupMemberInfo();

            ((CCGroupMemberInfo)ret).total = new Dictionary<string, long>();
            ((CCGroupMemberInfo)ret).count = new Dictionary<string, long>();
            ((CCGroupMemberInfo)ret).group_members = new Dictionary<string, Dictionary<string, CCGroupMemberData>>();

            // The object type argument only satisfies the class constraint. replicate reads the
            // runtime types through GetType, so the fields of CCGroupMemberInfo are still matched.
            Generator.replicate<object, CCGroupMemberInfo>(ret, this);
            return ret;
        }
    }
    
    /// <summary>
    /// Flat counterpart of CCGroupMemberInfo, with single numbers for total and count and a List of
    /// members.
    /// </summary>
    public class CCResultGroupMemberInfo : CCBasicType
    {
        public long total;
        public long count;
        public List<CCGroupMemberData> group_members;

        /// <summary>
        /// Unlike the copy constructor, this leaves group_members null. Code that adds to the list
        /// of a freshly built instance must create the list first.
        /// </summary>
        public CCResultGroupMemberInfo()
        {
        }

        /// <summary>
        /// The list is allocated before copying. If info.group_members is null, replicate sets it
        /// back to null.
        /// </summary>
        public CCResultGroupMemberInfo(CCResultGroupMemberInfo info)
        {
            this.group_members = new List<CCGroupMemberData>();
            Generator.replicate<CCResultGroupMemberInfo, CCResultGroupMemberInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCResultGroupMemberInfo();

            ((CCResultGroupMemberInfo)ret).group_members = new List<CCGroupMemberData>();

            // Each list element is rebuilt with Activator.CreateInstance, so the clone's members
            // are new objects, not shared with this instance.
            Generator.replicate<object, CCResultGroupMemberInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Has no copy constructor or Clone. Copies are made by replicate from outside, which needs
    /// this parameterless constructor to create each element.
    /// </summary>
    public class CCGroupMemberData : CCBasicType
    {
        public string unique_id;
        public string nickname;
        public string icon;

        public CCGroupMemberData()
        {
        }
    }

    /// <summary>
    /// Holds Wsserver entries in a List together with a total.
    /// </summary>
    public class CCWsserverInfo : CCBasicType
    {
        public long total;
        public List<CCWsserverData> wsservers;

        public CCWsserverInfo()
        {
            this.wsservers = new List<CCWsserverData>();
        }

        /// <summary>
        /// replicate copies total directly and rebuilds wsservers element by element, creating a
        /// new CCWsserverData for each non-null entry.
        /// </summary>
        public CCWsserverInfo(CCWsserverInfo info)
        {
            this.wsservers = new List<CCWsserverData>();
            Generator.replicate<CCWsserverInfo, CCWsserverInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCWsserverInfo();

            ((CCWsserverInfo)ret).wsservers = new List<CCWsserverData>();

            Generator.replicate<object, CCWsserverInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Every field is a string, a long or a DateTime. replicate therefore copies each one directly,
    /// and a copy of this type never recurses further.
    /// </summary>
    public class CCWsserverData : CCBasicType
    {
        public string host;
        public long port;
        public string path;
        public long loadaverage;
        public long connections;
        public DateTime last_life_datetime;

        public CCWsserverData()
        {
        }

        /// <summary>
        /// The fields are values or strings, so after this call the copy shares nothing mutable
        /// with info.
        /// </summary>
        public CCWsserverData(CCWsserverData info)
        {
            Generator.replicate<CCWsserverData, CCWsserverData>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCWsserverData();
            Generator.replicate<object, CCWsserverData>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Invites are keyed by string. A copy keeps the same keys and builds a new
    /// CCContentInviteAvailableData for each non-null value.
    /// </summary>
    public class CCContentInviteAvailableInfo : CCBasicType
    {
        public long total;
        public long count;
        public Dictionary<string, CCContentInviteAvailableData> content_invites;

        /// <summary>
        /// content_invites starts empty, so Clone and the copy constructor only replace an empty
        /// dictionary.
        /// </summary>
        public CCContentInviteAvailableInfo()
        {
            this.content_invites = new Dictionary<string, CCContentInviteAvailableData>();
        }

        public CCContentInviteAvailableInfo(CCContentInviteAvailableInfo info)
        {
            this.content_invites = new Dictionary<string, CCContentInviteAvailableData>();
            Generator.replicate<CCContentInviteAvailableInfo, CCContentInviteAvailableInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCContentInviteAvailableInfo();

            ((CCContentInviteAvailableInfo)ret).content_invites = new Dictionary<string, CCContentInviteAvailableData>();

            Generator.replicate<object, CCContentInviteAvailableInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// List form of CCContentInviteAvailableInfo. Its items share the CCContentInviteAvailableData
    /// type, so an item can be moved between the two forms without conversion.
    /// </summary>
    public class CCResultContentInviteAvailableInfo : CCBasicType
    {
        public long total;
        public long count;
        public List<CCContentInviteAvailableData> content_invites;

        public CCResultContentInviteAvailableInfo()
        {
            // Unlike some other Result types, this default constructor already allocates the list.
            this.content_invites = new List<CCContentInviteAvailableData>();
        }

        public CCResultContentInviteAvailableInfo(CCResultContentInviteAvailableInfo info)
        {
            this.content_invites = new List<CCContentInviteAvailableData>();
            Generator.replicate<CCResultContentInviteAvailableInfo, CCResultContentInviteAvailableInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCResultContentInviteAvailableInfo();

            ((CCResultContentInviteAvailableInfo)ret).content_invites = new List<CCContentInviteAvailableData>();

            Generator.replicate<object, CCResultContentInviteAvailableInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Same field names and types as CCGroupMemberData, but a separate type. replicate would match
    /// these fields by name if asked to copy one into the other.
    /// </summary>
    public class CCContentInviteAvailableData : CCBasicType
    {
        public string unique_id;
        public string nickname;
        public string icon;

        public CCContentInviteAvailableData()
        {
        }

        /// <summary>
        /// Strings are copied by reference, which is enough because they cannot be changed in
        /// place.
        /// </summary>
        public CCContentInviteAvailableData(CCContentInviteAvailableData info)
        {
            Generator.replicate<CCContentInviteAvailableData, CCContentInviteAvailableData>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCContentInviteAvailableData();
            Generator.replicate<object, CCContentInviteAvailableData>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Besides the invite list, carries a single achievement string that is copied as-is.
    /// </summary>
    public class CCContentInviteInfo : CCBasicType
    {
        public long total;
        public long count;
        public string achievement;
        public List<CCContentInviteData> content_invites;

        public CCContentInviteInfo()
        {
            this.content_invites = new List<CCContentInviteData>();
        }

        /// <summary>
        /// total, count and achievement are copied directly. content_invites is cleared and
        /// refilled with new CCContentInviteData objects.
        /// </summary>
        public CCContentInviteInfo(CCContentInviteInfo info)
        {
            this.content_invites = new List<CCContentInviteData>();
            Generator.replicate<CCContentInviteInfo, CCContentInviteInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCContentInviteInfo();

            ((CCContentInviteInfo)ret).content_invites = new List<CCContentInviteData>();

            Generator.replicate<object, CCContentInviteInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// created_at is a DateTime, a value type, so copies carry their own timestamp value.
    /// </summary>
    public class CCContentInviteData : CCBasicType
    {
        public string unique_id;
        public string nickname;
        public string icon;
        public string content_id;
        public string message;
        public DateTime created_at;

        public CCContentInviteData()
        {
        }

        public CCContentInviteData(CCContentInviteData info)
        {
            Generator.replicate<CCContentInviteData, CCContentInviteData>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCContentInviteData();
            Generator.replicate<object, CCContentInviteData>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// posts files CCPostData under a string key and then a long key, all_posts under a single
    /// string key. last_post_id and count map a string key to a number.
    /// </summary>
    public class CCPostInfo : CCBasicType
    {
        public Dictionary<string, long> last_post_id;
        public Dictionary<string, long> count;
        public Dictionary<string, Dictionary<long, CCPostData>> posts;
        public Dictionary<string, CCPostData> all_posts;

        /// <summary>
        /// All four maps start empty.
        /// </summary>
        public CCPostInfo()
        {
            this.last_post_id = new Dictionary<string, long>();
            this.count = new Dictionary<string, long>();
            this.posts = new Dictionary<string, Dictionary<long, CCPostData>>();
            this.all_posts = new Dictionary<string, CCPostData>();
        }

        /// <summary>
        /// Each dictionary is rebuilt independently. If one CCPostData object appears in both posts
        /// and all_posts, the copy holds two separate objects, so editing one does not change the
        /// other.
        /// </summary>
        public CCPostInfo(CCPostInfo info)
        {
            this.last_post_id = new Dictionary<string, long>();
            this.count = new Dictionary<string, long>();
            this.posts = new Dictionary<string, Dictionary<long, CCPostData>>();
            this.all_posts = new Dictionary<string, CCPostData>();

            Generator.replicate<CCPostInfo, CCPostInfo>(this, info);
        }

        /// <summary>
        /// Same deep copy as the copy constructor, returned as object.
        /// </summary>
        public override object Clone()
        {
            object ret = new CCPostInfo();

            ((CCPostInfo)ret).last_post_id = new Dictionary<string, long>();
            ((CCPostInfo)ret).count = new Dictionary<string, long>();
            ((CCPostInfo)ret).posts = new Dictionary<string, Dictionary<long, CCPostData>>();
            ((CCPostInfo)ret).all_posts = new Dictionary<string, CCPostData>();

            Generator.replicate<object, CCPostInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Flat form of posts, with a single last_post_id, total and count.
    /// </summary>
    public class CCResultPostInfo : CCBasicType
    {
        public long last_post_id;
        public long total;
        public long count;
        public List<CCPostData> posts;

        /// <summary>
        /// posts stays null here. Only the copy constructor and Clone allocate it.
        /// </summary>
        public CCResultPostInfo()
        {
        }

        public CCResultPostInfo(CCResultPostInfo info)
        {
            this.posts = new List<CCPostData>();
            Generator.replicate<CCResultPostInfo, CCResultPostInfo>(this, info);
        }

        /// <summary>
        /// If this.posts is null, the clone's posts is set back to null despite the allocation.
        /// </summary>
        public override object Clone()
        {
            object ret = new CCResultPostInfo();

            ((CCResultPostInfo)ret).posts = new List<CCPostData>();

            Generator.replicate<object, CCResultPostInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Every field is a long, a string or a DateTime, so replicate copies a post without recursing.
    /// is_like, privacy and alive are plain long values, not booleans.
    /// </summary>
    public class CCPostData : CCBasicType
    {
        public long post_id;
        public string content_id;
        public string post;
        public long stamp_id;
        public string stamp;
        public string stamp_comment;
        public string image;
        public string image_pixel_size;
        public string position;
        public string unique_id;
        public string nickname;
        public string icon;
        public long is_like;
        public long last_like_id;
        public long likes_total;
        public long last_comment_id;
        public long privacy;
        public long alive;
        public DateTime created_at;
        public DateTime updated_at;

        public CCPostData()
        {
        }
    }

    /// <summary>
    /// likes has three levels: string, then long, then long, ending in CCPostLikeData. last_like_id
    /// and count stop one level earlier with a long value.
    /// </summary>
    public class CCPostLikeInfo : CCBasicType
    {
        public Dictionary<string, Dictionary<long, long>> last_like_id;
        public Dictionary<string, Dictionary<long, long>> count;
        public Dictionary<string, Dictionary<long, Dictionary<long, CCPostLikeData>>> likes;

        public CCPostLikeInfo()
        {
            this.last_like_id = new Dictionary<string, Dictionary<long, long>>();
            this.count = new Dictionary<string, Dictionary<long, long>>();
            this.likes = new Dictionary<string, Dictionary<long, Dictionary<long, CCPostLikeData>>>();
        }

        /// <summary>
        /// Trace of a copy: the outer likes dictionary is cleared. Each value, a
        /// Dictionary&lt;long, Dictionary&lt;long, CCPostLikeData&gt;&gt;, is created fresh and
        /// replicated. That step creates each inner dictionary, which in turn gets a new
        /// CCPostLikeData per non-null value.
        /// </summary>
        public CCPostLikeInfo(CCPostLikeInfo info)
        {
            this.last_like_id = new Dictionary<string, Dictionary<long, long>>();
            this.count = new Dictionary<string, Dictionary<long, long>>();
            this.likes = new Dictionary<string, Dictionary<long, Dictionary<long, CCPostLikeData>>>();

            Generator.replicate<CCPostLikeInfo, CCPostLikeInfo>(this, info);
        }

        /// <summary>
        /// Allocates the three maps on the clone and fills them through replicate, like the copy
        /// constructor.
        /// </summary>
        public override object Clone()
        {
            object ret = new CCPostLikeInfo();

            ((CCPostLikeInfo)ret).last_like_id = new Dictionary<string, Dictionary<long, long>>();
            ((CCPostLikeInfo)ret).count = new Dictionary<string, Dictionary<long, long>>();
            ((CCPostLikeInfo)ret).likes = new Dictionary<string, Dictionary<long, Dictionary<long, CCPostLikeData>>>();

            Generator.replicate<object, CCPostLikeInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// List of likes with a single last_like_id, total and count.
    /// </summary>
    public class CCResultPostLikeInfo : CCBasicType
    {
        public long last_like_id;
        public long total;
        public long count;
        public List<CCPostLikeData> likes;

        public CCResultPostLikeInfo()
        {
        }

        /// <summary>
        /// likes is allocated only here and in Clone, not in the default constructor.
        /// </summary>
        public CCResultPostLikeInfo(CCResultPostLikeInfo info)
        {
            this.likes = new List<CCPostLikeData>();
            Generator.replicate<CCResultPostLikeInfo, CCResultPostLikeInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCResultPostLikeInfo();

            ((CCResultPostLikeInfo)ret).likes = new List<CCPostLikeData>();

            Generator.replicate<object, CCResultPostLikeInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// Parameterless constructor required because replicate creates these objects with
    /// Activator.CreateInstance.
    /// </summary>
    public class CCPostLikeData : CCBasicType
    {
        public long like_id;
        public string unique_id;
        public string nickname;
        public string icon;
        public DateTime created_at;
        public CCPostLikeData()
        {
        }
    }

    /// <summary>
    /// Same three-level layout as CCPostLikeInfo, with CCPostCommentData as the leaf.
    /// </summary>
    public class CCPostCommentInfo : CCBasicType
    {
        public Dictionary<string, Dictionary<long, long>> last_comment_id;
        public Dictionary<string, Dictionary<long, long>> count;
        public Dictionary<string, Dictionary<long, Dictionary<long, CCPostCommentData>>> comments;

        public CCPostCommentInfo()
        {
            this.last_comment_id = new Dictionary<string, Dictionary<long, long>>();
            this.count = new Dictionary<string, Dictionary<long, long>>();
            this.comments = new Dictionary<string, Dictionary<long, Dictionary<long, CCPostCommentData>>>();
        }

        /// <summary>
        /// Deep copy. Comment keys are long values, copied as-is, and each comment object is
        /// recreated.
        /// </summary>
        public CCPostCommentInfo(CCPostCommentInfo info)
        {
            this.last_comment_id = new Dictionary<string, Dictionary<long, long>>();
            this.count = new Dictionary<string, Dictionary<long, long>>();
            this.comments = new Dictionary<string, Dictionary<long, Dictionary<long, CCPostCommentData>>>();

            Generator.replicate<CCPostCommentInfo, CCPostCommentInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCPostCommentInfo();

            ((CCPostCommentInfo)ret).last_comment_id = new Dictionary<string, Dictionary<long, long>>();
            ((CCPostCommentInfo)ret).count = new Dictionary<string, Dictionary<long, long>>();
            ((CCPostCommentInfo)ret).comments = new Dictionary<string, Dictionary<long, Dictionary<long, CCPostCommentData>>>();

            Generator.replicate<object, CCPostCommentInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// replicate matches fields by exact name and type, so last_coment_id is only copied into a
    /// field with that same spelling.
    /// </summary>
    public class CCResultPostCommentInfo : CCBasicType
    {
        public long last_coment_id;
        public long total;
        public long count;
        public List<CCPostCommentData> comments;

        /// <summary>
        /// comments stays null until the copy constructor or Clone allocates it.
        /// </summary>
        public CCResultPostCommentInfo()
        {
        }

        public CCResultPostCommentInfo(CCResultPostCommentInfo info)
        {
            this.comments = new List<CCPostCommentData>();
            Generator.replicate<CCResultPostCommentInfo, CCResultPostCommentInfo>(this, info);
        }

        /// <summary>
        /// Allocates comments on the clone and fills it through replicate.
        /// </summary>
        public override object Clone()
        {
            object ret = new CCResultPostCommentInfo();

            ((CCResultPostCommentInfo)ret).comments = new List<CCPostCommentData>();

            Generator.replicate<object, CCResultPostCommentInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// alive is a long stored with each comment and copied by value.
    /// </summary>
    public class CCPostCommentData : CCBasicType
    {
        public long comment_id;
        public string comment;
        public string unique_id;
        public string nickname;
        public string icon;
        public long alive;
        public DateTime created_at;
        public CCPostCommentData()
        {
        }
    }

    /// <summary>
    /// Resources are keyed by long. Copies keep the keys and create new CCResourceData values.
    /// </summary>
    public class CCResourceInfo : CCBasicType
    {
        public long total;
        public long count;
        public Dictionary<long, CCResourceData> resources;

        public CCResourceInfo()
        {
            this.resources = new Dictionary<long, CCResourceData>();
        }

        /// <summary>
        /// Allocates resources, then replicate clears and refills it.
        /// </summary>
        public CCResourceInfo(CCResourceInfo info)
        {
            this.resources = new Dictionary<long, CCResourceData>();

            Generator.replicate<CCResourceInfo, CCResourceInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCResourceInfo();

            ((CCResourceInfo)ret).resources = new Dictionary<long, CCResourceData>();

            Generator.replicate<object, CCResourceInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// List form of resources. This default constructor does allocate the list.
    /// </summary>
    public class CCResultResourceInfo : CCBasicType
    {
        public long total;
        public long count;
        public List<CCResourceData> resources;

        public CCResultResourceInfo()
        {
            this.resources = new List<CCResourceData>();
        }

        /// <summary>
        /// Copies total and count, then rebuilds each resource.
        /// </summary>
        public CCResultResourceInfo(CCResultResourceInfo info)
        {
            this.resources = new List<CCResourceData>();
            Generator.replicate<CCResultResourceInfo, CCResultResourceInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCResultResourceInfo();

            ((CCResultResourceInfo)ret).resources = new List<CCResourceData>();

            Generator.replicate<object, CCResultResourceInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// resource_type is a plain long, so comparing it with a ResourceType value requires a cast.
    /// </summary>
    public class CCResourceData : CCBasicType
    {
        /// <summary>
        /// Only one named value: kIcon is 1.
        /// </summary>
        public enum ResourceType { kIcon = 1 }

        public long resource_id;
        public long resource_type;
        public string resource_tag;
        public string resource_url;
        public long alive;

        public CCResourceData()
        {
        }
    }

    /// <summary>
    /// Stamps are keyed by long, together with total and count.
    /// </summary>
    public class CCStampInfo : CCBasicType
    {
        public long total;
        public long count;
        public Dictionary<long, CCStampData> stamps;

        public CCStampInfo()
        {
            this.stamps = new Dictionary<long, CCStampData>();
        }

        /// <summary>
        /// Copies total and count and rebuilds the stamps dictionary with new CCStampData values.
        /// </summary>
        public CCStampInfo(CCStampInfo info)
        {
            this.stamps = new Dictionary<long, CCStampData>();

            Generator.replicate<CCStampInfo, CCStampInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCStampInfo();

            ((CCStampInfo)ret).stamps = new Dictionary<long, CCStampData>();

            Generator.replicate<object, CCStampInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// List form of stamps. This default constructor allocates the list.
    /// </summary>
    public class CCResultStampInfo : CCBasicType
    {
        public long total;
        public long count;
        public List<CCStampData> stamps;

        public CCResultStampInfo()
        {
            this.stamps = new List<CCStampData>();
        }

        /// <summary>
        /// Fills a fresh list with new CCStampData copies of info's entries.
        /// </summary>
        public CCResultStampInfo(CCResultStampInfo info)
        {
            this.stamps = new List<CCStampData>();
            Generator.replicate<CCResultStampInfo, CCResultStampInfo>(this, info);
        }

        public override object Clone()
        {
            object ret = new CCResultStampInfo();

            ((CCResultStampInfo)ret).stamps = new List<CCStampData>();

            Generator.replicate<object, CCResultStampInfo>(ret, this);
            return ret;
        }
    }

    /// <summary>
    /// begin and end are DateTime values, copied by value along with the other fields.
    /// </summary>
    public class CCStampData : CCBasicType
    {
        public long stamp_id;
        public string stamp;
        public string comment;
        public DateTime begin;
        public DateTime end;
        public long alive;

        public CCStampData()
        {
        }
    }

    /// <summary>
    /// Gives out one identifier shared by every caller for the life of the process.
    /// </summary>
    public class WeldarenUuid
    {
        /// <summary>
        /// new Guid() equals Guid.Empty, which GetUuid treats as "not yet generated".
        /// </summary>
        private static Guid _uuid = new Guid();
        public WeldarenUuid() { }
        public static string GetUuid()
        {
            // Only the first call generates a random Guid. Later calls find a non-empty value and
            // reuse it.
            if (Guid.Empty.Equals(_uuid))
            {
                _uuid = Guid.NewGuid();
            }
            // Default Guid formatting gives 32 hex digits in hyphen-separated groups, and the
            // string is the same for every call.
            return _uuid.ToString();
        }
    }
}
