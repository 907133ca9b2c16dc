/*
 * Drives the web-view scene. `Awake` gathers components from the "Singleton" object, and `Start`
 * opens the direct URL and queues `StartTop`. Each frame, `Update` either runs the Weldaren menu
 * while `mainWebView` flags it, or checks login, session and web-view errors and swaps the active
 * coroutine by name. `StartTop` and `StartShop` watch the page URL and request each other when it
 * enters or leaves "/Shops". `StartShop` also initializes the shop and handles purchase results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

using Weldaren;


public class WebViewControl : MonoBehaviour {
    MainWebView mainWebView;
    Connect connectControl;
    WeldarenControl weldarenControl;

    float updateTimer = 0;
    /// <summary>
    /// `updateRoutine` names the running page coroutine, and `changeRoutine` names a requested one.
    /// `Update` stops the old coroutine, starts the new one and clears the request.
    /// </summary>
    string updateRoutine = null;
    string changeRoutine = null;

    /// <summary>
    /// Local copy of the menu state, so the SDK is started once per opening rather than every
    /// frame.
    /// </summary>
    bool IsOpenWeldaren = false;
    /// <summary>
    /// Latches after a logout or session dialog opens so the dialog is not reopened every frame;
    /// only `Awake` resets it.
    /// </summary>
    bool IsError = false;

    string shopUrl;

    void Awake()
    {
        // Requires an object named "Singleton" with these components in its children. `Awake` runs
        // before `Start`, so `Start` can already use `mainWebView`.
        GameObject singleton = GameObject.Find("Singleton");
        weldarenControl = singleton.GetComponentInChildren<WeldarenControl>();
        mainWebView = singleton.GetComponentInChildren<MainWebView>();
        connectControl = singleton.GetComponentInChildren<Connect>();
        IsOpenWeldaren = false;
        IsError = false;
    }

    void Start()
    {
        UserConfig.Log("Game - WebViewControl - Start() " + mainWebView.pageUrlDirect);
        mainWebView.SetProgress(true);
        mainWebView.SetWebViewVisible(false);
        this.OpenWebView(URLID.DIRECT_URL, Callback);

        // Set after opening the page; the first `Update` outside the menu starts `StartTop`.
        changeRoutine = "StartTop";
    }

    /// <summary>
    /// Accepts every status without acting, and returns `CONTINUE` for all of them.
    /// </summary>
    WEBVIEW_CB_RESULT Callback(BaseWebView webview, WEBVIEW_CB status, object obj)
    {
        UserConfig.Log("Callback status =" + status);
        switch (status)
        {
            case WEBVIEW_CB.BUILD_URL:
                break;
            case WEBVIEW_CB.JS_CMD:
                break;
            case WEBVIEW_CB.LOAD_FINISHED:
                break;
        }
        return WEBVIEW_CB_RESULT.CONTINUE;
    }

    void Update()
    {
        // While the menu is flagged, error checks and coroutine swaps are skipped. Already running
        // coroutines keep running.
        if (mainWebView.IsOpenWeldaren)
        {
            if (!this.IsOpenWeldaren)
            {
                UserConfig.Log("Weldaren MENU Open");
                this.IsOpenWeldaren = true;

                mainWebView.SetWebViewVisible(false);
                weldarenControl.sdk.setStartView(WeldarenViewType.kHome);
                weldarenControl.sdk.start();
            }

            if (IsOpenWeldaren)
            {
                if (!weldarenControl.sdk.isWeldarenMode())
                {
                    //キャップリンクメニュー変数が表示中かどうかをみている
                    UserConfig.Log("Weldaren MENU Close");
                    // Clearing both flags sends the next frame back to the error checks and shows
                    // the web view again.
                    this.IsOpenWeldaren = false;
                    mainWebView.IsOpenWeldaren = false;
                    mainWebView.SetWebViewVisible(true);
                }
            }
        }
        else
        {
            if (!IsError)
            {
                // Checks run in order (login, then session, then web-view error), so at most one
                // problem is handled per frame.
                if (!weldarenControl.sdk._weldarenManager.IsLogin())
                {
                    UserConfig.Log("Dialog - WebViewControl - Logout");
                    Platform.OpenDialog(errorDialog, UserConfig.sdkName, "Dialog.LogoutMess", "Dialog.LogoutRetry");
                    IsError = true;
                }
                else if (!weldarenControl.sdk._weldarenManager.IsLoginSession())
                {
                    UserConfig.Log("Dialog - WebViewControl - Logout");
                    Platform.OpenDialog(errorDialog, "Dialog.SessionErrorTitle", "Dialog.SessionErrorMess", "Dialog.SessionErrorRetry");
                    IsError = true;
                }
                else if (mainWebView.isWebViewError)
                {
                    UserConfig.Log("Game:Error:" + mainWebView.getErrorType());
                    // The flag is cleared before dispatch, so each error is handled once.
                    mainWebView.isWebViewError = false;
                    switch (mainWebView.getErrorType())
                    {
                        // Timeout and any unlisted type close the web view and fade to Title over
                        // 0.5 s using a black 1x1 texture.
                        case MainWebView.ERROR_TYPE.TIME_OUT:
                        default:
                            mainWebView.CloseWebViewFromClient();
                            LoadTransition.Load("Title", 0.5f, new Texture2D(1, 1), Color.black);
                            break;
                        case MainWebView.ERROR_TYPE.DIFF_APP_VER:
                            // Points the direct URL at the error page with `errno=110`, then
                            // reloads the Game scene.
                            mainWebView.pageUrlDirect = UserConfig.htmlPath + "Errors/index&errno=110";
                            LoadTransition.Load("Game", 0.5f, new Texture2D(1, 1), Color.black);
                            break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(changeRoutine))
            {
                try
                {
                    if (!string.IsNullOrEmpty(updateRoutine))
                    {
                        // String-based `StopCoroutine` works here because every page coroutine is
                        // started by name.
                        StopCoroutine(updateRoutine);
                    }
                    updateRoutine = changeRoutine;
                    StartCoroutine(updateRoutine);
                    // Cleared only after `StartCoroutine` succeeds, so if it throws, the request
                    // stays pending and is retried next frame.
                    changeRoutine = null;
                }
                catch (System.Exception e)
                {
                    UserConfig.LogError("error: Update - " + e.Message);
                }
            }
        }
        updateTimer += Time.deltaTime;
    }

    /// <summary>
    /// OK falls through to OKNO, and both close the dialog and the web view and return to Title.
    /// CANCEL does nothing, so `IsError` stays set and no new dialog appears.
    /// </summary>
    void errorDialog(PLATFORM_DIALOG_STATUS stat)
    {
        switch (stat)
        {

            case PLATFORM_DIALOG_STATUS.NONE:
            default:
                break;

            case PLATFORM_DIALOG_STATUS.OK:

            case PLATFORM_DIALOG_STATUS.OKNO:
                Platform.CloseDialog();
                mainWebView.CloseWebViewFromClient();
                LoadTransition.Load("Title", 0.5f, new Texture2D(1, 1), Color.black);
                break;

            case PLATFORM_DIALOG_STATUS.CANCEL:
                break;
        }
    }

    /// <summary>
    /// Forwards GUI events to the SDK while its mode is active. Debug builds also draw a 100x50
    /// "web" button at the bottom-left.
    /// </summary>
    void OnGUI()
    {
        //キャップリンク
        if (weldarenControl.sdk.isWeldarenMode()) {            
            weldarenControl.sdk.onGui();
        }

        if (Debug.isDebugBuild)
            GUI.Button(new Rect(0, Screen.height - 50, 100, 50), "web");
    }

    /// <summary>
    /// Repeats `Update`'s name-based swap once per frame, but clears `changeRoutine` before
    /// starting, so a failed start is not retried.
    /// </summary>
    IEnumerator UpdateMain()
    {
        while (true)
        {
            UserConfig.Log("UpdateMain");
            if (!string.IsNullOrEmpty(changeRoutine))
            {
                try
                {
                    if (!string.IsNullOrEmpty(updateRoutine))
                    {
                        StopCoroutine(updateRoutine);
                    }

                    updateRoutine = changeRoutine;
                    changeRoutine = null;

                    StartCoroutine(updateRoutine);
                }
                catch (System.Exception e)
                {
                    UserConfig.LogError("error: Update - " + e.Message);
                }
            }
            yield return null;
        }
    }

    //トップ
    IEnumerator StartTop()
    {
        UserConfig.Log("Start - Top");
        yield return null;
        UserConfig.Log("Start - Wait");
        // Polls each frame until the first page load completes, and only then shows the view.
        while(!mainWebView.IsPageFinished())
        {
            yield return null;
        }
        UserConfig.Log("Start - finished");
        mainWebView.SetVisible(true);
        while (true)
        {
            string str = mainWebView.PageUrl;
            if (!string.IsNullOrEmpty(str))
            {
                // Any URL containing "/Shops" saves `shopUrl` and requests `StartShop`. `Update`
                // then stops this coroutine by name.
                if (str.IndexOf("/Shops") >= 0)
                {
                    shopUrl = str;
                    changeRoutine = "StartShop";
                    yield return 0;
                }
            }
            yield return null;
        }
    }
    
    //ショップ
    IEnumerator StartShop()
    {
        UserConfig.Log("Start - Shop");
        yield return null;
        while (!mainWebView.IsPageFinished())
        {
            yield return null;
        }
        //Shop初期化
        yield return StartCoroutine(ShopInfo.InitInApp(UserConfig.GetSID()));
        //前回切断からのエラー
        if (ShopInfo.connectContainer.errorType == Connect.ErrorTypeID.SessionTimeOut)
        {
            // Sets the error flags so `Update` closes the web view and returns to Title. This
            // coroutine then ends without requesting another.
            mainWebView.isWebViewError = true;
            mainWebView.errorType = MainWebView.ERROR_TYPE.TIME_OUT;
            yield break;
        }
        while (true)
        {
            // A non-zero purchase result is handled once and reset to 0. Only results 2 and 3
            // reload the page.
            if(ShopInfo.active != 0)
            {
                switch (ShopInfo.active)
                {
                    // 販売取り消し
                    case -1:
                        break;
                    // 読み込み失敗
                    case 1:
                        break;
                    // 販売成功
                    case 2:
                        //PARTYTRACK
                        {
                            // Reports the selected item's name, count and price as a JPY payment.
                            // `selectShopListNo` must index into the parsed list.
                            List<ShopObject.ShopItem> itemList = JsonMapper.ToObject<List<ShopObject.ShopItem>>(ShopObject.jsonShopList);
                            int no = ShopObject.selectShopListNo;
                            Partytrack.sendPayment(itemList[no].name, itemList[no].num, "JPY", itemList[no].price);
                        }
                        break;
                    // 販売失敗
                    case 3:
                        break;
                }
                if (ShopInfo.active == 2 || ShopInfo.active == 3)
                    mainWebView.ReloadPage();
                //終了処理
                ShopInfo.active = 0;
            }
            string str = mainWebView.PageUrl;
            if (!string.IsNullOrEmpty(str))
            {
                // Leaving the shop pages requests `StartTop`, which `Update` starts in place of
                // this coroutine.
                if (str.IndexOf("/Shops") < 0)
                {
                    changeRoutine = "StartTop";
                    yield return 0;
                }
            }
            yield return null;
        }
    }


    /// <summary>
    /// Does nothing when that URL id is already current; otherwise passes the callback and `obj` on
    /// to `Open`.
    /// </summary>
    public void OpenWebView(URLID urlID, WebViewCallback callback = null, object obj = null)
    {
        if (mainWebView.currentUrlID == urlID)
            return;
        mainWebView.Open(urlID, callback, obj);
    }
}
