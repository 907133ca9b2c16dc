/*
 * Keeps this object across scene loads, loads the language table, and initializes Platform with
 * two child components. It then fills in the quit dialog strings; the table must load first, or
 * GetText returns the keys themselves.
 */
using System;
using UnityEngine;

public class Singleton : MonoBehaviour
{
	public void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		TextManager.LoadLanguage("ja_JP_a");
		PlatformUtilObject platformUtil = GetComponentInChildren<PlatformUtilObject>();
		NetworkStatusObject networkStatus = GetComponentInChildren<NetworkStatusObject>();
		Platform.Init(platformUtil, networkStatus);
		Platform.PlatformUtil.quitDlgTitle = TextManager.GetText("Dialog.QuitTitle");
		Platform.PlatformUtil.quitDlgMess = TextManager.GetText("Dialog.QuitMess");
		Platform.PlatformUtil.quitDlgYes = TextManager.GetText("Dialog.QuitYes");
		Platform.PlatformUtil.quitDlgNo = TextManager.GetText("Dialog.QuitCancel");
	}
}
