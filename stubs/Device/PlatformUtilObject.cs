// Stand-in for the phone's native bridge (dialogs, progress, fades, browser, device ids): traces each call.
// The open dialog is answered by the player's `dialog ok|cancel` line.
using UnityEngine;

public enum PLATFORM_DIALOG_STATUS
{
	NONE,
	OPEN,
	OK,
	CANCEL,
	OKNO
}

public enum PLATFORM_PROGRESS_INDEX
{
	WAIT_NOW,
	MIDDLE,
	WEB_VIEW_LOAD
}

public delegate void DialogCallback(PLATFORM_DIALOG_STATUS status);

public delegate void FadeCallback();

public class PlatformUtilObject : MonoBehaviour
{
	public string quitDlgTitle;
	public string quitDlgMess;
	public string quitDlgYes;
	public string quitDlgNo;
	PLATFORM_DIALOG_STATUS dialogStatus = PLATFORM_DIALOG_STATUS.NONE;
	DialogCallback dialogCallback;

	public void Init()
	{
		Engine.Trace("device init");
	}

	public bool IsRooted()
	{
		return false;
	}

	public string GetAppVersion()
	{
		return "1.0.0";
	}

	public string GetUniqID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public string GetLocalStragePath()
	{
		return Application.persistentDataPath;
	}

	public void OpenBrowser(string url)
	{
		Engine.Trace("browser " + url);
	}

	public void ShowProgress(PLATFORM_PROGRESS_INDEX index)
	{
		Engine.Trace("progress show " + index);
	}

	public void HideProgress(PLATFORM_PROGRESS_INDEX index)
	{
		Engine.Trace("progress hide " + index);
	}

	public void FadeOn(Color col, float fromAlpha, float toAlpha, float d, FadeCallback callback)
	{
		Engine.Trace("fade on " + fromAlpha + "->" + toAlpha);
		if (callback != null)
		{
			callback();
		}
	}

	public void FadeOff()
	{
		Engine.Trace("fade off");
	}

	public int GetDialogStatus()
	{
		return (int)dialogStatus;
	}

	public void OpenDialog(DialogCallback callback, string title, string msg, string button1, string button2)
	{
		Engine.Trace("dialog \"" + title + "\" \"" + msg + "\" [" + button1 + (button2 != null ? "|" + button2 : string.Empty) + "]");
		dialogStatus = PLATFORM_DIALOG_STATUS.OPEN;
		dialogCallback = callback;
	}

	// The player's `dialog ok|cancel`: the dialog closes and its callback gets the answer.
	public static bool Answer(bool ok)
	{
		PlatformUtilObject obj = Platform.PlatformUtil;
		if (obj == null || obj.dialogStatus != PLATFORM_DIALOG_STATUS.OPEN)
		{
			return false;
		}
		obj.dialogStatus = PLATFORM_DIALOG_STATUS.NONE;
		if (obj.dialogCallback != null)
		{
			obj.dialogCallback(ok ? PLATFORM_DIALOG_STATUS.OK : PLATFORM_DIALOG_STATUS.CANCEL);
		}
		return true;
	}

	public void CloseDialog()
	{
		dialogStatus = PLATFORM_DIALOG_STATUS.NONE;
	}

	public void StoreRequest(System.Collections.Generic.List<string> itemCodes)
	{
		Engine.Trace("store request " + string.Join(",", itemCodes));
	}

	public void SetBadge(int num)
	{
		Engine.Trace("badge " + num);
	}
}
