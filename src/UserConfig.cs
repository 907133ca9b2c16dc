/*
 * Holds app-wide settings and session state in static fields, which the static constructor fills
 * once from device info and fixed endpoint values. The constructor runs before any member is first
 * used. So it sets the PlayerPrefsEnc keys and clears the cached cookies before GetSID or SetSID
 * can read or write stored preferences. GetSID loads the session id from encrypted prefs on
 * demand, SetSID writes it to both prefs and the cache, and the three Log methods put a local
 * timestamp in front of each message.
 */
using UnityEngine;
using LitJson;

public static class UserConfig {
	/// <summary>
	/// Prefs key under which SetSID stores the session id and GetSID reads it back.
	/// </summary>
	public const string PrefsCookieSID = "cookie_sid";
	/// <summary>
	/// Keeps this default of true when no OS version token can be parsed; otherwise the static
	/// constructor sets it from the version check.
	/// </summary>
	public static bool support = true;
    public static string htmlPath;
    public static string dataPath;
    public static string loginPath;

    public static string username;
    public static string os;
    /// <summary>
    /// Numeric parts of the first space-separated OS token that begins with a digit; stays null if
    /// no token does.
    /// </summary>
    public static int[] version;
    public static string osDisp;
    public static string versionDisp;
    public static string deviceName;

    public static string productPrefix = string.Empty;
    public static string assetBundle;
    public static string deviceToken;
    public static string appVersion;

    public static int assetBundleVersion;
    public static string cdnImageVersion;
    public static bool showLogos = false;
    
    public static string maintenanceUrl;
    public static bool maintenanceMode = false;

    public static string sdkName = "WELDAREN";
    public static string applicationName = "SHOPAPP";

    public static string weldarenHostName = "203.0.113.10";
    public static string weldarenHttpPort = "8080";
    public static string weldarenHttpsPort = "443";
    public static bool weldarenCrypt;
    public static string weldarenContentId = "WELDAREN_CONTENT_ID";

    /// <summary>
    /// PartyTrack
    /// </summary>
    public static int partyTrackAppId = 0;
    public static string partyTrackAppKey = "PARTYTRACK_APP_KEY";

    private static string oid;
    private static string nickname;
    private static string weldarenId;
    private static string accessHash;

	public static string cookie_sid;
	public static string cookie_u;
	public static string cookie_g;

	public static string uid;
	public static string guid;
	
    public static string password;
    public static bool del_cookie;
    public static int net_error = 0;

    /// <summary>
    /// Read-only outside the class; Nickname, WeldarenId and AccessHash change only through the
    /// setters below.
    /// </summary>
    public static string OID { get { return oid; } }
    public static string Nickname { get { return nickname; } }
    public static string WeldarenId { get { return weldarenId; } }
    public static string AccessHash { get { return accessHash; } }

    public static void SetNickname(string str)
    {
        nickname = str;
    }

    public static void SetWeldarenId(string str)
    {
        weldarenId = str;
    }

    public static void SetAccessHash(string str)
    {
        accessHash = str;
    }
	
	public static string GetSID()
	{
		// A null or empty cache falls back to the encrypted prefs on every call until a non-empty
		// value is cached.
		if (string.IsNullOrEmpty(cookie_sid))
		{
			cookie_sid = PlayerPrefsEnc.GetString(PrefsCookieSID);
	    }
		return cookie_sid;
	}
	
	public static void SetSID(string s)
	{
		// Writes to prefs before caching, so the id outlives the process and later GetSID calls
		// return the same value.
		PlayerPrefsEnc.SetString(PrefsCookieSID, s);
		cookie_sid = s;
	}
	
	static UserConfig()
	{
        deviceName = SystemInfo.deviceName;
        os = SystemInfo.operatingSystem;
        Log("OS: " + os + "\nmodel: " + SystemInfo.deviceModel + "\nname: " + SystemInfo.deviceName + "\ntype: " + SystemInfo.deviceType + "\nident: " + SystemInfo.deviceUniqueIdentifier);
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]");
        // The first token that starts with a digit is taken as the version, and the loop stops
        // there.
        foreach (var i in os.Split(' '))
        {
            var m = regex.Match(i);
            if (m.Success)
            {
                versionDisp = i;
                Log("OSversion:" + versionDisp);
                // Each dot-separated part keeps only its leading digits, and a part with none
                // parses as 0; for example "4.1.2" gives {4,1,2}.
                version = System.Array.ConvertAll(i.Split('.'), v => { int n; int.TryParse(System.Text.RegularExpressions.Regex.Match(v, "^[0-9]+").Value, out n); return n; });
                break;
            }
        }
        username = SystemInfo.deviceUniqueIdentifier;
        if (version != null)
            support = version[0] > 2 || (version[0] == 2 && version.Length > 1 && version[1] >= 3);
        Log("Device:Android " + support.ToString());
        osDisp = "android";
		// sec for playerprefs
		PlayerPrefsEnc.keys = new string[5]{
			"PREFS_KEY_1",
			"PREFS_KEY_2",
			"PREFS_KEY_3",
			"PREFS_KEY_4",
			"PREFS_KEY_5"
		};
		// end of sec for playerprefs
		
	 	htmlPath = "http://www.test.jp/test/";
		productPrefix = string.Empty;
		
        maintenanceUrl = string.Empty;
        maintenanceMode = false;

        // Ids and cookies start as null, so the first GetSID call reads the session id from prefs.
        uid = null;
		guid = null;
		cookie_sid = null;
		cookie_u = null;
		cookie_g = null;

        assetBundle = "res/assetbundle/a/";
		
		// These come after the earlier htmlPath value and the field defaults, so they are the
		// values in effect once the constructor ends.
		htmlPath = "https://app.shop.example/";
		loginPath = "https://app.shop.example/";
		dataPath = "https://app.shop.example/";
		productPrefix = string.Empty;
		
		weldarenHostName = "frontapi.weldaren.jp";
		weldarenHttpPort = "80";
		weldarenHttpsPort = "443";
	}

    public static void Log(object str)
    {
        string[] fname = new string[] { string.Empty };
        string fileName = fname[fname.Length - 1];
        string lineNumber = string.Empty;

        // Header reads "[yyyy/MM/dd HH:mm:ss] : - " because fileName and lineNumber are always
        // empty here, so only the local time adds information.
        string header = "[" + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "] " + fileName + ":" + lineNumber + " - ";
        if (Debug.isDebugBuild)
            Debug.Log(header + str);
        else
            Debug.Log(header + str);
    }

    public static void LogWarning(object str)
    {
        string[] fname = new string[] { string.Empty };
        string fileName = fname[fname.Length - 1];
        string lineNumber = string.Empty;

        // Same header format as Log, but written at warning level.
        string header = "[" + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "] " + fileName + ":" + lineNumber + " - ";
        if (Debug.isDebugBuild)
            Debug.LogWarning(header + str);
        else
            Debug.LogWarning(header + str);
    }

    public static void LogError(object str)
    {
        string[] fname = new string[] { string.Empty };
        string fileName = fname[fname.Length - 1];
        string lineNumber = string.Empty;

        // Same header format as Log, but written at error level.
        string header = "[" + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "] " + fileName + ":" + lineNumber + " - ";
        if (Debug.isDebugBuild)
            Debug.LogError(header + str);
        else
            Debug.LogError(header + str);
    }
}
