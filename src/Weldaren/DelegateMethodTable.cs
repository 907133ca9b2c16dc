/*
 * Lists Weldaren view kinds, from login and friends through timeline, chat, settings and menus,
 * and declares delegates for async results and for procedures taking any arguments.
 */
using System.Collections.Generic;

namespace Weldaren {
/// <summary>
/// kDefault is 0 and each later name counts up by one, ending with kJumpTable.
/// </summary>
public enum WeldarenViewType {
	kDefault,
	kLogin,
	kHome,
	kProfile,
	kFriend,
	kFriendProfile,
	kFriendProfileResult,
	kFriendSearch,
	kFriendSearchResult,
	kFriendRequestSend,
	kFriendHidden,
	kFriendBlock,
	kFriendRequest,
	kFriendReserve,
	kFriendIgnore,
	kFriendAccept,
	kTimeline,
	kTimelineComment,
	kTimelineLike,
	kTimelinePost,
	kTimelineUser,
	kChat,
	kChatFriend,
	kChatGroup,
	kChatSelectFriend,
	kInviteGame,
	kInviteGameSend,
	kInvitationCode,
	kSettings,
	kSettingsPublicity,
	kSettingsFindSearch,
	kSettingsSaveId,
	kSettingsShowTag,
	kHelp,
	kAbout,
	kChatMember,
	kChatAddFriend,
	kChatBlock,
	kChatSave,
	kChatKick,
	kChatLeave,
	kChatDissolve,
	kChatDelete,
	kChatReport,
	kChatReport1,
	kContent,
	kContentSettings,
	kFriendContent,
	kFriendAttribute,
	kFriendTag,
	kTagSettings,
	kSelectIcon,
	kSelectStamp,
	kLoginFacebook,
	kLoginTwitter,
	kInviteFacebook,
	kInviteTwitter,
	kExit,
	kLogout,
	kLeftMenu,
	kRightMenu,
	kRightMenu2,
	kLoginWait,
	kMessage,
	kError,
	kJumpTable,
};

/// <summary>
/// Gets only the CCState.
/// </summary>
public delegate void	DelegateResultAsync(CCState sync);
/// <summary>
/// Also gets a list of JSON strings with the state.
/// </summary>
public delegate void	DelegateMultiResultAsync(CCState sync, List<string> json_list);
/// <summary>
/// A params object array lets callers pass any number of arguments; the method returns a bool.
/// </summary>
internal delegate bool	DelegateProcMethod(params object[] args);
	
};
