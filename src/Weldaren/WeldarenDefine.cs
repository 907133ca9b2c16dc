namespace Weldaren
{
	/// <summary>
	/// Chat id types: a one-to-one chat has the friend's unique_id as its id, a group chat its group id.
	/// </summary>
	public static class WeldarenDefine
	{
		public const long CHAT_ID_TYPE_P = 1;
		public const long CHAT_ID_TYPE_GROUP = 2;
	}

	public enum WeldarenChatType : long { kFriend = WeldarenDefine.CHAT_ID_TYPE_P }

	public class CCChatRoomData
	{
		public enum ChatType : long { kUnityChat = WeldarenDefine.CHAT_ID_TYPE_P }
	}

	/// <summary>
	/// A friend's attribute, as the attribute screen lists them: hidden, friend, close friend, blocked.
	/// </summary>
	public enum WeldarenAttributeType { kHidden = 0, kFriend = 1, kBlock = 3 }

	// "later" (kBackNumber) puts the sender on the later-users (ignore) list, as the requests screen says; a reject drops the request.
	public enum WeldarenFriendRequestReplyType { KAccept = 1, kReject = 2, kBackNumber = 3 }

	public enum WeldarenFriendRequestStatusType { kRequest = 1 }

	public enum WeldarenFriendSearchType { kUniqueId = 1, kNickname = 2 }

	/// <summary>
	/// A free tag on a friend: alive 1 is set, 0 released.
	/// </summary>
	public enum WeldarenTagAliveType { kRelease = 0, kSet = 1 }

	/// <summary>
	/// Codes the screens give their own errors: a profile saved with nothing changed, a refused
	/// login, an empty nickname.
	/// </summary>
	public enum WeldarenError : long { kNotify = NetworkCode.NOT_CHANGE, kLoginFailure = NetworkCode.FailureAuth, kNickName = NetworkCode.NgName }

	/// <summary>
	/// Codes the server refuses a profile's or a friend's text with.
	/// </summary>
	public enum ApiErrorCode : long { kErrCommonNickname = 42027, kErrCommonComment = 42028 }
}
