/*
 * Holds request command names, fixed SDK version strings for Android, and a sync status of ok,
 * wait or error.
 */
using UnityEngine;

using VelbeTix;

namespace Weldaren {
public enum WeldarenRequestCommand {
	kLogin,
	kGetProfileInfo,
	kGetFriendInfo,
	kSearchFriend,
}

public static class WeldarenVersion {
	public const string _sdk_version_major = "0000";
	public const string _sdk_version_minor = "0012";
	public const string _os_name = "android";
	public const string _sdk_version_suffix_f = "SUAF";
	public const string _sdk_version_suffix_s = "SUAS";
}

public enum WeldarenSyncStatusResult {
	kOk,
	kWait,
	kError,
}

}; // Weldaren
