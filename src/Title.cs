/*
 * Runs the title flow as a chain of coroutines paired with OnGUI draw methods. It loads the title
 * images and an additive preload scene, fades through three logos, and shows a start button. It
 * shows the rules only when their text has changed, then takes an ID and password and logs in.
 * SetUpdateJob starts the next coroutine by name and SetDrawJob swaps the delegate that OnGUI
 * calls. The two sides talk through shared fields: drawStep and isTapButton carry presses from
 * draw code to coroutines, updateStep and updateTimer carry the server login result, and fade
 * drives a black overlay. When both the sdk login and the server login succeed, the Game scene is
 * loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MiniJSON;


public class Title : MonoBehaviour {
	/// <summary>
	/// Signature of the per-frame GUI routine that OnGUI invokes; only the one stored in drawJob
	/// runs.
	/// </summary>
	private delegate void DrawJob();

	// ------------------------------------------------------------
	// Field
	// ------------------------------------------------------------
public string OSID;
	// from external class referrences
	AssetBundleControl assetBundleControl;
	SoundControl soundControl;
	WeldarenControl weldarenControl;
	MainWebView mainWebView;
	
	/// <summary>
	/// When set, UpdateLoginCheck first points mainWebView at a dummy login path built from
	/// UserConfig.username and starts loading Game.
	/// </summary>
	bool Conference = false;
	
	AsyncOperation loadAsync;
	/// <summary>
	/// Server login request created by CheckNativeLoginServer and polled every frame after that;
	/// OnDestroy disposes it if it is still held.
	/// </summary>
	WWW www;
	
	/// <summary>
	/// Names the field that the open keyboard's text is copied into ("Id", "Pw" or "Db"). It is
	/// emptied when the keyboard goes inactive or another button is pressed, which stops the
	/// copying.
	/// </summary>
	private string KeyboardId = string.Empty;
	private bool isKeyboard;
    private TouchScreenKeyboard Keyboard;

	bool  dispStartButton	 = false;
	public float textRuleHeightSize 	= 3000.0f;
	public float textAccountHeightSize = 700.0f;
    public float textRuleFontSize 		= 10.0f;
    public float textAccountFontSize 	= 10.0f;

	/// <summary>
	/// Handle of the sdk login request; null means none is in flight, so the next CheckLogin call
	/// starts one.
	/// </summary>
	Weldaren.WeldarenSyncStatus 	sdkLoginStatus	    = null;
	readonly string 		statusUrl 		= "api/get_server_status";
	/// <summary>
	/// Appended to UserConfig.loginPath to form the server login URL.
	/// </summary>
	readonly string 		startUrl 		= "api/login";
	string 					textId 			= string.Empty;
	string 					textPw 			= string.Empty;
	string 					textDb 			= string.Empty;

	public		GUIStyle	buttonStyle;
    
  	/// <summary>
  	/// Scroll position shared by the rule view and the account guide; UpdateLoginCheck zeroes it
  	/// before the guide is shown.
  	/// </summary>
  	private 	float		scroll_var		= 0f;
  	
  	long 		usedSize = 0;
  	/// <summary>
  	/// Password-memory switch: when off, a successful login stores an empty password and an empty
  	/// textDb, and saves 0 under LoginTg.
  	/// </summary>
  	bool		togglePw = false;
  	
	/// <summary>
	/// During the server login, 0 means the request is pending, 1 success, -1 a timeout over 60
	/// seconds, and -2 a reply that was missing, malformed or lacked a required key.
	/// </summary>
	int 		updateStep;
	float 		updateTimer;
	string 		updateJob;
	
	/// <summary>
	/// Handshake between DrawLoginCheck and UpdateLoginCheck: the coroutine sets 0 and waits, and
	/// the login button sets 1 to start a login. Case 4 draws the account guide, whose back button
	/// returns to 0.
	/// </summary>
	int 		    drawStep;
	float			drawTimer;
	DrawJob			drawJob;
	
	// from textFile
	private string[] tblTitle = {
		"maker",
		"cog_anniversary",
		"anniversary",
		"login",
		"login_button"
	};
	
	/// <summary>
	/// Resources paths loaded into texGui at the same index; draw code uses the indices directly,
	/// so reordering this table changes which image each element shows.
	/// </summary>
	private string[] tblTexGui = {
		"Material/login_button2",
		"Material/cog_button",
		"Material/kado_maru",
		"Material/scroll_bar",
		"Material/userpolicy_title",
		"Material/agree_button",
		"Material/account_title",
		"Material/back_button",
    	"Material/account_button",
    	"Material/idloss_wordlink",
    	"Material/progressbar01_up",
    	"Material/progressbar01_bg"
	};
	
	// from texture
	public Texture2D[] texTitle;
	
	/// <summary>
	/// One-pixel texture that _drawFade recolours to black with alpha fade and stretches over the
	/// screen.
	/// </summary>
	private Texture2D   texFill;
    private Texture2D[] texGui;

    private string 		infoRule 		= string.Empty;
    private string 		infoAccount 	= string.Empty;
    private string 		infoTimestamp 	= string.Empty;
	
	/// <summary>
	/// Index into texTitle for the full-screen image: 0 to 2 are the logos, 3 is the title, and
	/// texTitleNo+1 is the start button image.
	/// </summary>
	private int 		texTitleNo		= 0;
	/// <summary>
	/// Overlay alpha, from 0 (clear) to 1 (fully black).
	/// </summary>
	private float 		fade			= 0f;
	
	private bool		isTapButton = false;
	private bool		initLoad = false;
	
	// ////////////////////////////////////////
	// MonoBehaviour デフォルトメソッド
	// ////////////////////////////////////////
	
	private void SetUpdateJob(string job, int step = 0){
		// Timer and step are reset before the coroutine starts, so each job begins from zero; a
		// null or empty name only resets them. Coroutines that are already running are not
		// stopped.
		updateTimer = 0;
		updateStep = step;
		updateJob = job;
		if(!string.IsNullOrEmpty(updateJob))	{ StartCoroutine(updateJob); }
	}
	private void SetDrawJob(DrawJob job, int step = 0){
		drawStep = step;
		drawJob	= job;
	}
	
	// 初回処理.
	private void Awake() {
		// Every controller is looked up under the "Singleton" object, which must exist before this
		// scene's Awake runs.
		var mainobj		 = GameObject.Find("Singleton");
		assetBundleControl 	 = mainobj.GetComponentInChildren<AssetBundleControl>();
		soundControl 		 = mainobj.GetComponentInChildren<SoundControl>();
		weldarenControl 	 	 = mainobj.GetComponentInChildren<WeldarenControl>();
		mainWebView 		 = mainobj.GetComponentInChildren<MainWebView>();

		texTitle = new Texture2D[tblTitle.Length];
        texGui 	 = new Texture2D[tblTexGui.Length];
		texFill  = new Texture2D(1, 1);

		// 空き容量を取得
		usedSize = Caching.spaceOccupied;

		// ログイン情報があれば読み出してセット
		textId = PlayerPrefsEnc.GetString("LoginId");
		textPw = PlayerPrefsEnc.GetString("LoginPw");
		textDb = PlayerPrefsEnc.GetString("LoginDb");
		// A missing LoginTg key defaults to 1, so password memory starts out on.
		togglePw = (PlayerPrefsEnc.GetInt("LoginTg", 1) == 1)? true: false;

		// The stored auth ID and key are removed here and only written back by CheckLogin after a
		// successful sdk login.
		PlayerPrefsEnc.DeleteKey("UId");
		PlayerPrefsEnc.DeleteKey("UKy");
		
		sdkLoginStatus = null;
	}
	
	// b初回更新直前処理.
	void Start() {
		SetUpdateJob(null, 0);
		SetDrawJob(null, 0);
		
		initLoad = false;
		
		// The GUI textures and localized texts are loaded before DrawLoad is installed, because
		// the draw methods index texGui without null checks of their own.
		for (int i=0; i<tblTexGui.Length; i++) {
            texGui[i] = Resources.Load(tblTexGui[i]) as Texture2D;
		}

		// ルール
		infoRule 		= (Resources.Load("text/localize_ja_JP_a_rule") as TextAsset).text;

		// アカウント引継ぎ
		infoAccount 	= (Resources.Load("text/localize_ja_JP_a_account") as TextAsset).text;

		dispStartButton = false;
		
		soundControl.StopBgm();

		SetUpdateJob("UpdateLoad");
		SetDrawJob(DrawLoad);
	}
	
	void OnDestroy() {
		if (www != null) {
			www.Dispose();
			www = null;
		}
		Resources.UnloadUnusedAssets();
	}

	void Update() {
	}

	// 描画処理.
	private void OnGUI() {
		// Any exception thrown by the current draw job, including calling a null drawJob, is
		// logged, and drawing resumes on the next GUI event.
		try	{ drawJob(); }
		catch (Exception e)	{ Debug.Log("error: Draw - " + e.Message); }
	}
	
	/// <summary>
	/// Timeout retry: closing the dialog restarts from UpdateLoginCheck with the input form.
	/// </summary>
	void timeoutDialog(PLATFORM_DIALOG_STATUS stat){
		switch(stat){
			case PLATFORM_DIALOG_STATUS.OK	:{
				Platform.CloseDialog();
				soundControl.StopBgm();
				SetUpdateJob("UpdateLoginCheck");
				SetDrawJob(DrawWait);
			} break;
		}
	}
	/// <summary>
	/// Maintenance retry: closing the dialog restarts from UpdateLoad, which skips reloading images
	/// once initLoad is set.
	/// </summary>
	void maintDialog(PLATFORM_DIALOG_STATUS stat){
		switch(stat){
			case PLATFORM_DIALOG_STATUS.OK	:{
				Platform.CloseDialog();
				soundControl.StopBgm();
				SetUpdateJob("UpdateLoad");
				SetDrawJob(DrawLoad);
			} break;
		}
	}
	

	// ////////////////////////////////////////
	// Title独自更新処理
	// ////////////////////////////////////////
	IEnumerator UpdateLoad(){
		// The images and the preload scene are loaded only on the first pass; a retry after
		// maintenance only recomputes the button layout.
		Platform.ShowProgress(PLATFORM_PROGRESS_INDEX.WAIT_NOW);
		// タイトルの表示用画像の読み込み
		if(!initLoad){
			for (int i=0; i<tblTitle.Length; i++) {
				// ScreenControl.suffixName is appended to every base name, so all five images are
				// read as <name><suffix>.png from StreamingAssets.
				string data = tblTitle[i] + ScreenControl.suffixName;
				string url = Application.streamingAssetsPath + "/" + data + ".png";
				
				UserConfig.Log(url);
				
				// This local www shadows the field of the same name.
				using (WWW www = new WWW(url)) {
					yield return www;
                    texTitle[i] = www.texture;
				}
			}
			// The async progress is copied into mainWebView.loadProgress each frame, where
			// DrawLoad reads it for the bar.
			loadAsync = Application.LoadLevelAdditiveAsync("PreLoad");
			while(loadAsync.progress < 1.0f){
				mainWebView.loadProgress = loadAsync.progress;
				yield return null;
			}
			initLoad = true;
		}
		// ロゴ画像サイズに合わせてボタンの座標を再設定
		try {
			// The button size comes from the start button image (texTitle[4]); if that image is
			// missing, the NullReferenceException is caught and 280 x 62 is used instead.
			ScreenControl.bsw = texTitle[4].width;
			ScreenControl.bsh = texTitle[4].height;
		}	catch (NullReferenceException e)		{
			Debug.Log("error: OnGUI - " + e.Message);
			ScreenControl.bsw = 280;
			ScreenControl.bsh = 62;
		}
		// Centers the button horizontally in scaled GUI units: with a 640 pixel screen, bsw 280
		// and aspectRatio 2, (640 - 560) / 2 / 2 = 20.
		ScreenControl.bpx = (Screen.width - ScreenControl.bsw*ScreenControl.aspectRatio) / 2 / ScreenControl.aspectRatio;
		yield return null;
		Platform.HideProgress(PLATFORM_PROGRESS_INDEX.WAIT_NOW);
		SetUpdateJob("UpdateLogo");
		yield return 0;
	}
	/// <summary>
	/// Shows texTitle 0 to 2 in turn; each fades in at speed 2 (about half a second), holds for up
	/// to one second, and then fades out.
	/// </summary>
	IEnumerator UpdateLogo(){
		SetDrawJob(DrawLogo);
		for (int i=0; i<3; i++) {
			texTitleNo = i;
			updateTimer = 0f;
			yield return StartCoroutine(_fadeIn(2f));
				while (updateTimer < 1f) {
					// Holding Fire1 ends the hold early but not the fades.
					if (Input.GetButton("Fire1")) break;
					updateTimer += Time.deltaTime;
					yield return null;
				}
			yield return StartCoroutine(_fadeOut(2f));
		}
		SetUpdateJob("UpdateTitle");
		yield return 0;
	}
	/// <summary>
	/// The start button appears only after the title has faded in; the coroutine then waits until
	/// DrawTitle sets isTapButton.
	/// </summary>
	IEnumerator UpdateTitle() {
		dispStartButton = false;
		isTapButton = false;
		texTitleNo = 3;
		SetDrawJob(DrawTitle);
		yield return StartCoroutine(_fadeIn(2f));
			dispStartButton = true;
			soundControl.PlayBgm(SoundControl.BGM.MAIN);
			while (!isTapButton) yield return null;
		soundControl.PlaySe(SoundControl.SE.DECIDE2);
		
		// ゲームルールの確認
		string ruleHash1 = PlayerPrefsEnc.Md5(infoRule);
		// The rules are shown only when the MD5 of the current rule text differs from the hash
		// saved on the last agreement, including when no hash was ever saved.
		string ruleHash2 = PlayerPrefsEnc.GetString("RuleTxtHash");
		if (ruleHash1 == ruleHash2) {
			SetUpdateJob("UpdateLoginCheck");
		} else {
			SetUpdateJob("UpdateRule");
		}
		yield return 0;
	}
	/// <summary>
	/// Waits for the agree button in DrawRule, then saves the rule text hash so the same text is
	/// not shown again.
	/// </summary>
	IEnumerator UpdateRule() {
		isTapButton = false;
		texTitleNo = 3;
		SetDrawJob(DrawRule);
		while (!isTapButton) yield return null;
		soundControl.PlaySe(SoundControl.SE.DECIDE2);
		{
			string ruleHash1 = PlayerPrefsEnc.Md5(infoRule);
			PlayerPrefsEnc.SetString("RuleTxtHash", ruleHash1);
		}
		SetUpdateJob("UpdateLoginCheck");
		yield return 0;
	}
	
	/// <summary>
	/// Loops until the game is loaded: it waits for the login button, logs in to the sdk, then logs
	/// in to the server, and goes back to the input form when the sdk login fails.
	/// </summary>
	IEnumerator UpdateLoginCheck() {
		if(Conference) {
			Debug.Log("***** Conference: " + UserConfig.username);
			mainWebView.pageUrlDirect = UserConfig.htmlPath + "Api/dummy_login/osid:" + UserConfig.username;
			LoadTransition.Load("Game", 0.5f, new Texture2D(1,1), Color.black);
			SetDrawJob(DrawWait);				
			yield return 0;
		}
		SetDrawJob(DrawLoginCheck);
		// ログインチェック
		while(true){
			drawStep = 0;
			// Input stays on the form until DrawLoginCheck changes drawStep.
			while(drawStep == 0){
				yield return null;
			}

            // Any on-screen keyboard is closed before the login starts, and the reference is
            // dropped once the keyboard reports done.
            if(Keyboard != null)
            {
            	if ( Keyboard.active )
                	Keyboard.active = false ;
                if ( Keyboard.done)
                    Keyboard = null;
            }
			
			if(drawStep == 4){
				// 引継ぎ案内
				scroll_var = 0;
				while(drawStep != 4){
					yield return null;
				}
				continue;
			}
			
			// Weldarenログイン
			UserConfig.Log("WELDAREN login");
			Platform.ShowProgress(PLATFORM_PROGRESS_INDEX.WAIT_NOW);
			Weldaren.WeldarenSyncStatusResult s;
			// CheckLogin is called once per frame until it returns anything other than kWait.
			while(true){
				s = CheckLogin();
				if(s != Weldaren.WeldarenSyncStatusResult.kWait){ break; }
				yield return null;
			}
			// On kError, CheckLogin has already cleared sdkLoginStatus, so the next attempt sends
			// a fresh request.
			if(s == Weldaren.WeldarenSyncStatusResult.kError){
				// ログオン失敗
				Platform.HideProgress(PLATFORM_PROGRESS_INDEX.WAIT_NOW);
				continue;	// ログインチェック
			}
			// サーバーログイン
			UserConfig.Log("server login");
			
			// updateTimer starts at 0 so that the first CheckNativeLoginServer call sends the
			// request; the timer then grows by each frame's deltaTime.
			updateStep = 0;
			updateTimer = 0;
			while(updateStep == 0){
				CheckNativeLoginServer();
				updateTimer += Time.deltaTime;
				yield return null;
			}
			Platform.HideProgress(PLATFORM_PROGRESS_INDEX.WAIT_NOW);
			
			UserConfig.Log("server login stat: " + updateStep);
			
			// Step -2 opens the maintenance dialog and step -1 the timeout dialog; their callbacks
			// choose where the flow restarts.
			switch (updateStep){
				case -2:{
					Platform.OpenDialog(maintDialog, "Dialog.ConnectMaintTitle", "Dialog.ConnectMaintMess", "Dialog.ConnectMaintRetry");
				}break;
				case -1:{
					Platform.OpenDialog(timeoutDialog, "Dialog.ConnectErrorTitle", "Dialog.ConnectErrorMess", "Dialog.ConnectErrorRetry");
				}break;
			}
			// After a failure this coroutine only idles, and the dialog callback starts the next
			// job.
			if(updateStep < 0){
				while(true){ yield return null; }			// ダイアログの反応待ち
			}
			LoadTransition.Load("Game", 0.5f, new Texture2D(1,1), Color.black);
			SetDrawJob(DrawWait);				
			yield return 0;
		}
	}

	
	// 通常ログインの監視
	Weldaren.WeldarenSyncStatusResult CheckLogin() {
		// ログイン開始
		if(sdkLoginStatus == null){
			// The request is sent only when no handle exists; later calls just poll the same
			// handle.
			sdkLoginStatus = weldarenControl.sdk.request( Weldaren.WeldarenRequestCommand.kLogin, new string[] { textId, textPw }) ;
			updateTimer = 0;
		}
		
		Weldaren.WeldarenSyncStatusResult ret = Weldaren.WeldarenSyncStatusResult.kWait;
		if(sdkLoginStatus != null){
			ret = sdkLoginStatus.getStatus();
			switch(ret){
			case Weldaren.WeldarenSyncStatusResult.kOk: {
				// ログイン成功時はID、PASSを固定化
				PlayerPrefsEnc.SetString("LoginId", textId);
				// The ID is always saved; the password and textDb are saved only when password
				// memory is on.
				PlayerPrefsEnc.SetString("LoginPw", (togglePw)? textPw: string.Empty);
				PlayerPrefsEnc.SetString("LoginDb", (togglePw)? textDb: string.Empty);
				PlayerPrefsEnc.SetInt("LoginTg", (togglePw)? 1: 0);
				// The auth ID and key saved here are the ones Awake deleted at startup.
				PlayerPrefsEnc.SetString("UId", sdkLoginStatus._weldaren_sdk._auth_info.unique_id);
				PlayerPrefsEnc.SetString("UKy", sdkLoginStatus._weldaren_sdk._auth_info.ca_key);
				PlayerPrefs.Save();
				UserConfig.SetNickname(textId);
			}break;
			case Weldaren.WeldarenSyncStatusResult.kError: {
				sdkLoginStatus = null;
			}break;
			}
		}
		return ret;
	}


	// Weldarenがログイン済みの場合、ログインの成否を確認する
	// ネイティブログインまたはWeldarenログイン後に実行
	void CheckNativeLoginServer(){
		// The request is created only on the first call, which UpdateLoginCheck makes with
		// updateTimer at 0.
		if(updateTimer == 0){
			// 初回通信
			Weldaren.WeldarenLoginInfo linfo = weldarenControl.sdk.getLoginInfo();
			
			UserConfig.SetWeldarenId(linfo.unique_id);
			
			// The URL is logged before the key and app version are appended, so the log shows only
			// the path and osid.
			string url2 = UserConfig.loginPath + startUrl + "/osid:" + linfo.unique_id;
			UserConfig.Log(url2);
			url2 += "/key:" + sdkLoginStatus._weldaren_sdk._auth_info.ca_key;
			url2 += "/AppVer:" + Platform.GetAppVersion();
			
			www = new WWW(url2);
		}
		// A timeout is checked before completion, so a reply that arrives after 60 seconds is
		// ignored.
		if(updateTimer > 60.0f){
			UserConfig.Log("Login - TimeOut");
			updateStep = -1;
		}	else
		if(www.isDone){
			// Defaults to the error step; only the fully validated path below sets 1.
			updateStep = -2;
			// サーバー通信完了
			try {
				int len = www.text.Length;
				
				UserConfig.Log("Login - len:" + len.ToString());
				UserConfig.Log("Login - txt:" + www.text);
				
				// Only replies of 1 to 511 characters are parsed; a null result from the JSON
				// parser ends in the caught NullReferenceException.
				if(len > 0 && len < 512){
					// まあまあの長さ
					IDictionary msg = Json.Deserialize(WWW.UnEscapeURL(www.text)) as IDictionary;
					// js = {"nexturl":"","cdn":"assets","ver_img":"","ver_assetbundle":"","ver_app":""}
					// 各値の存在チェック
					if(msg.Contains("nexturl") && msg.Contains("cdn") && msg.Contains("ver_img") && msg.Contains("ver_assetbundle")){
						// OK
						string gotoURL = msg["nexturl"].ToString();
						UserConfig.dataPath = msg["cdn"].ToString();		// assets
						UserConfig.cdnImageVersion = msg["ver_img"].ToString();
						// A non-numeric ver_assetbundle throws FormatException, which is caught
						// and leaves the step at -2.
						UserConfig.assetBundleVersion = int.Parse(msg["ver_assetbundle"].ToString());
						
						// Extracts the hash segment, for example "a/hash:xyz/b" gives "hash:xyz".
						// The web view gets the full URL only when the segment is found after
						// index 0.
						int start = gotoURL.IndexOf("hash:");
						start = (start<=0)? 0: start;
						if(start > 0){
							// アクセスキー
							mainWebView.pageUrlDirect = gotoURL;
							int end = gotoURL.IndexOf("/", start);
							end = (end<=0)? gotoURL.Length: end;
							gotoURL = gotoURL.Substring(start, end-start);
							UserConfig.SetAccessHash(gotoURL);
							UserConfig.Log("AccsessHash - "+UserConfig.AccessHash);
						}
						
						updateTimer = 0;
						updateStep = 1;
					}
				}
			}
			catch (NullReferenceException)	{ UserConfig.Log("Login - NullReferenceException"); }
			catch (FormatException)	{ UserConfig.Log("Login - FormatException"); }
			if(updateStep == -2){
				UserConfig.Log("Login - ReadError");
			}
		}
	}

	// 画面描画　////////////////////////////////////////
	// ネットワーク通信中表示
	private void DrawLoad(){
		// drawTimer keeps growing, so the text alpha pulses between 0.1 and 1.0 through abs(cos).
		drawTimer += Time.deltaTime;
		float textAlpha = Mathf.Abs(Mathf.Cos(drawTimer*2f))*0.9f+0.1f + 0;
		float progressalpha = Mathf.Abs(Mathf.Cos(drawTimer*1.1f));
		// A load progress of 0.85 or more fills the bar; for example, 0.425 / 0.85 * 100 = 50
		// percent.
		int progress = (int)(mainWebView.loadProgress/0.85f*100);
		if(progress > 100){ progress=100; }
		
		
		ScreenControl.guiLabel(new Rect(60f, 300f, 200f, 40f), "Now Loading", new Color(1f,1f,1f, textAlpha));
		
		// バーの色設定
		Color 
		prgBarCol;
		Color 
		prgStrCol	 = new Color(0.20f, 0.92f, 0.67f, 1.0f),		// バー左 色
		prgEndCol	 = new Color(1.0f, 0.95f, 0.41f, 1.0f);		// バー右 色
		// Moves the bar color between the start color and the end color as progressalpha swings
		// from 0 to 1.
		prgBarCol.r	 = prgStrCol.r - (prgStrCol.r - prgEndCol.r) * progressalpha;
		prgBarCol.g  = prgStrCol.g - (prgStrCol.g - prgEndCol.g) * progressalpha;
		prgBarCol.b  = prgStrCol.b - (prgStrCol.b - prgEndCol.b) * progressalpha;
		prgBarCol.a  = 1.0f;
		
		// the size of image
		float prgBarBgWidth	 = 201.5f;		// バー背景の幅　ConvertScale======201.5
		float prgBarBgHeigh	 = 19.0f;		// バー背景の高さ　ConvertScale======19.0
		// The fill starts 14.5 units inside the background and is 172.5 wide when full; at 50
		// percent it draws 86.25 wide. The frame is drawn last so it sits over the fill.
		float prgBarWidth	 = 172.5f;		// バーの幅　ConvertScale======172.5
		float prgBarHeigh	 = 11f;		// バーの高さ　ConvertScale======11
		float prgBarLeftx	 = 14.5f;		// バー左の幅
		float prgBarLefty	 = 5f;			// バー左の高さ
		
		// the background of gauge
		ScreenControl.guiLabel(new Rect(160f-prgBarBgWidth/2, 350f,prgBarBgWidth,prgBarBgHeigh), texGui[11]);
		// the icon of gauge
		ScreenControl.guiFill(new Rect(160f-prgBarBgWidth/2+prgBarLeftx, 350f+prgBarLefty,prgBarWidth * (progress/100.0f) ,prgBarHeigh), prgBarCol);
		// the frame of gauge
		ScreenControl.guiLabel(new Rect(160f-prgBarBgWidth/2, 350f,prgBarBgWidth,prgBarBgHeigh), texGui[10]);
	}
	
	// タイトルロゴ表示
	private void DrawLogo(){
		// The overlay is drawn after the logo so that fade darkens it.
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texTitle[texTitleNo], ScaleMode.ScaleToFit);
		_drawFade();
	}
	
	// StartBottonを表示
	private void DrawTitle(){
		// The button uses texTitle[texTitleNo+1], so texTitleNo 3 draws the button from
		// texTitle[4].
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texTitle[texTitleNo], ScaleMode.ScaleToFit);
		_drawFade();
		
		if(dispStartButton){
			// ロゴ画像サイズに合わせてボタンの座標を再設定
			float dy		= (Screen.height - ScreenControl.sizeH * ScreenControl.aspectRatio) / 2f;
			Vector2 center	= new Vector2(0, 0);
			Vector2 vec 	= new Vector2(ScreenControl.aspectRatio, ScreenControl.aspectRatio);
			GUIUtility.ScaleAroundPivot(vec, center);

			// A press only sets isTapButton; UpdateTitle reacts to it on the next frame.
			if(GUI.Button(new Rect(ScreenControl.bpx, ScreenControl.bpy+dy,
				ScreenControl.bsw, ScreenControl.bsh),texTitle[texTitleNo+1], buttonStyle)){
				isTapButton = true;
			}
		
			vec 	= new Vector2(1, 1);
			GUIUtility.ScaleAroundPivot(vec, center);
		}
	}
	
	// ゲームルールを表示
	private void DrawRule() {
        // Raises the overlay toward 0.8 so the title image stays dimmed behind the rule text.
        fade += Time.deltaTime;
        if(fade > 0.8f) fade = 0.8f;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texTitle[texTitleNo], ScaleMode.ScaleToFit);
		_drawFade();
		ScreenControl.guiLabel(new Rect(0f, 10f, 320f, 40f), texGui[4]);
		
		// guiScrollV returns the new scroll position, which must be stored back for scrolling to
		// persist.
		scroll_var = ScreenControl.guiScrollV(new Rect(10f, 50f, 300f, 330f),infoRule, textRuleFontSize, textRuleHeightSize, scroll_var, texGui[2], texGui[3]);
		
		if (ScreenControl.guiButton(new Rect(30f, 380f, 260f, 40f), texGui[5])) {
			soundControl.PlaySe(SoundControl.SE.DECIDE);
			isTapButton = true;
		}
	}
	
	// ログインチェック画面
	private void DrawLoginCheck() {
		
        // Same 0.8 dimming as the rule screen.
        fade += Time.deltaTime;
        if(fade > 0.8f) fade = 0.8f;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texTitle[texTitleNo], ScaleMode.ScaleToFit);
		_drawFade();

		switch(drawStep){
			case 0:{
				// Input
				ScreenControl.guiLabel(new Rect(0f, 70f, 120f, 40f), TextManager.GetText("Login.ID"));
                ScreenControl.guiLabel(new Rect(0f, 110f, 120f, 40f), TextManager.GetText("Login.Password"));
				// Each field is a button that opens the on-screen keyboard preloaded with the
				// current value.
				if (ScreenControl.guiButton(new Rect(120f, 70f, 200f, 40f), textId, ScreenControl.TextSize, texGui[2], TextAnchor.MiddleLeft)) {
					KeyboardId = "Id";
                    Keyboard = TouchScreenKeyboard.Open(textId, TouchScreenKeyboardType.Default);
                }
				// The password is shown as one '*' per character, and its keyboard is opened with
				// the secure flag.
				if (ScreenControl.guiButton(new Rect(120f, 110f, 200f, 40f), new string('*', textPw.Length), ScreenControl.TextSize, texGui[2], TextAnchor.MiddleLeft)) {
					KeyboardId = "Pw";
                    Keyboard = TouchScreenKeyboard.Open(textPw, TouchScreenKeyboardType.Default, false, false, true);
                }
                // While the keyboard is active, its text is copied into the selected field every
                // frame.
                if(Keyboard != null)
                {
                    if (!Keyboard.active)
                        KeyboardId = string.Empty;

                    switch (KeyboardId)
                    {
                        case "Id":
                            textId = Keyboard.text;
                            break;
                        case "Pw":
                            textPw = Keyboard.text;
                            break;
                        case "Db":
                            textDb = Keyboard.text;
                            break;
                    }
                }
				ScreenControl.guiLabel(new Rect(120f, 150f, 200f, 40f), TextManager.GetText("Login.PasswordMemory"), 12);
				// The checkbox plays a different sound depending on whether password memory was
				// switched on or off.
				bool pct = ScreenControl.guiButton(new Rect(126f, 156f, 28f, 28f), (togglePw)? TextManager.GetText("Login.PasswordSwitch") : " ", 16, texGui[2]);
				if(pct){
					KeyboardId = string.Empty;
					if(Keyboard != null)	Keyboard.active = false;
					togglePw = !togglePw;
					soundControl.PlaySe((SoundControl.SE)((togglePw)?1:3));
				}
				// Setting drawStep to 1 releases UpdateLoginCheck and switches this screen to the
				// "Now Login" view.
				if (ScreenControl.guiButton(new Rect(27f, 190f, 266f, 36f), texGui[0])) {
					KeyboardId = string.Empty;
					if(Keyboard != null)	Keyboard.active = false;
					soundControl.PlaySe(SoundControl.SE.DECIDE);
					drawStep = 1;
				}
				// Both link buttons close the keyboard first and then open an external page in the
				// browser.
				if(ScreenControl.guiButton(new Rect(56f, 240f, 208f, 21f), texGui[9])){
					KeyboardId = string.Empty;
					if(Keyboard != null)	Keyboard.active = false;
					Application.OpenURL("http://www.portal.example/pc/r/?id=356");
				}
				if(ScreenControl.guiButton(new Rect(27f, 280f, 266f, 36f), texGui[1])){
					KeyboardId = string.Empty;
					if(Keyboard != null)	Keyboard.active = false;
					Application.OpenURL("http://www.portal.example/pc/r/?id=355");
				}
			}break;
			case 1:{
				// Loading
				float progressalpha = Mathf.Abs(Mathf.Cos(updateTimer*2f))*0.9f+0.1f;
				ScreenControl.guiLabel(new Rect(70f, 380f, 200f, 40f), "Now Login",new Color(1f,1f,1f,progressalpha));
			}break;
			case 4:{
				// 引継ぎガイド
				ScreenControl.guiLabel(new Rect(0f, 10f, 320f, 40f), texGui[6]);
				scroll_var = ScreenControl.guiScrollV(new Rect(10f, 50f, 300f, 330f), infoAccount, textAccountFontSize, textAccountHeightSize, scroll_var, texGui[2], texGui[3]);
				if (ScreenControl.guiButton(new Rect(30f, 380f, 260f, 40f), texGui[7])) {
					soundControl.PlaySe(SoundControl.SE.DECIDE);
					drawStep = 0;
				}
			}break;
		}
	}

	// ヘルパーメソッド　////////////////////////////////////////
	private void DrawWait(){
    }
	
	// フェードアウト
	private IEnumerator _fadeOut(float speed) {
		// Starts from clear and reaches full black after about 1/speed seconds; the resulting fade
		// of 1 hides the image until the next fade-in.
		fade = 0f;
		while (fade < 1f) {
			fade = Mathf.Clamp(fade + speed * Time.deltaTime, 0f, 1f);
			if (fade >= 1f) {
				fade = 1f;
			}
			yield return new WaitForFixedUpdate();
		}
		fade = 1f;
		yield return 0;
	}
	// フェードイン
	private IEnumerator _fadeIn(float speed) {
		// Starts from full black and reaches clear after about 1/speed seconds.
		fade = 1f;
		while (fade > 0f) {
			fade = Mathf.Clamp(fade - speed * Time.deltaTime, 0f, 1f);
			if (fade <= 0f) {
				fade = 0f;
			}
			yield return new WaitForFixedUpdate();
		}
		fade = 0f;
		yield return 0;
	}
	// フェード描画
	private void _drawFade() {
		// Nothing is drawn at fade 0; otherwise the one pixel is recolored and uploaded with Apply
		// every GUI call before it is stretched over the screen.
		if(fade > 0f){
			GUI.depth = 0;
			texFill.SetPixel (0, 0, new Color(0f, 0f, 0f, fade));
			texFill.Apply ();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texFill);
		}
	}
}
