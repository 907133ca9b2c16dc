using System.Collections;
using UnityEngine;

//モーダル
public class LoadTransition : MonoBehaviour {
	
	/// <summary>
	/// Each LoadTransition creates its own mutex, so WaitOne here does not wait on transitions in
	/// other instances or on Connect.
	/// </summary>
	WWWmutex mutex;
	
	public string levelIndexOrName = "0";
	public float fadeOutSeconds = 0;
	public float fadeInSeconds = 0;
	public bool isIndex = true;
	public Texture image = null;
	public int guiDepth = -11;
	public Color imageOpaqueColor = Color.white;
	public Color imageClearColor = new Color(1, 1, 1, 0);
	
	WebViewObject webViewObject;
	
	
	private static bool isLoadTransition = false;		//遷移中
	private static bool isAdditiveLoad;					//追加読み込みのフラグ
	
	private float percentFadeInOrOut = 0;				// Progressbar通知用
	private bool fadingIn;								// フェードの処理分岐
	private static LoadingCallback callback_func = null;// ロードの終了通知用
	private static object callback_object = null;		// 汎用オブジェクト

	/// <summary>
	/// The overlay goes from clear to opaque while fading out and from opaque to clear while fading
	/// in.
	/// </summary>
	private float showingPercent { get { return fadingIn ? 1f - percentFadeInOrOut : percentFadeInOrOut; } }

	public static bool IsLoadTransition {
		get{ return isLoadTransition; }
	}
		
  	// コンポーネント初期化
  	void Awake() {
		//WebViewObject取得
		GameObject obj = GameObject.Find ("Singleton");
		MainWebView js = obj.GetComponentInChildren<MainWebView>();
		webViewObject = js.getWebViewObject();

		//mutex生成
		mutex = new WWWmutex();
	}
	
	IEnumerator WaitOne() {
		while(mutex.IsUse()) {
			yield return null;
		}
		mutex.Use("LoadTransition");
		yield return null;
	}
	
	void Release() {
		mutex.Release("LoadTransition");
	}
	
	IEnumerator Fade (bool fade_in,float seconds) {
		fadingIn = fade_in;
		percentFadeInOrOut = 0f;
		float startTime = Time.realtimeSinceStartup;
		float progress;

		// Progress通知
		do {
			if(callback_func != null) {
				LoadingCallbackStatus stat = (fadingIn ? LoadingCallbackStatus.FADE_IN : LoadingCallbackStatus.FADE_OUT);
				callback_func(stat, ref callback_object, percentFadeInOrOut);
			}
			yield return null;
			// A zero duration gives a division result of infinity or NaN; infinity is clamped to
			// 1, while NaN would keep the loop running.
			percentFadeInOrOut = progress = Mathf.Min((Time.realtimeSinceStartup - startTime) / seconds, 1f);
		} while(progress < 1f);
		percentFadeInOrOut = 1;
		yield return null;
		yield break;
	}
	
	IEnumerator Start () {
		yield return StartCoroutine (Fade (false,fadeOutSeconds));

		Platform.ShowProgress(PLATFORM_PROGRESS_INDEX.MIDDLE);
		
		// Kept alive across the scene load so the fade-in can run in the new scene.
		DontDestroyOnLoad(gameObject);
		yield return new WaitForEndOfFrame();

		// 遷移を通知
		if(callback_func != null) {
			callback_func (LoadingCallbackStatus.INIT, ref callback_object, 0f);
		}

		yield return new WaitForEndOfFrame();
		yield return null;
		
		//排他
		yield return StartCoroutine(WaitOne());

		//現在読み込まれているアセットのみ開放
		Resources.UnloadUnusedAssets();
		yield return null;
		
		AsyncOperation async;
		if (isAdditiveLoad) {
			if(isIndex) {
				async=Application.LoadLevelAdditiveAsync(int.Parse(levelIndexOrName));
			} else {
				async=Application.LoadLevelAdditiveAsync(levelIndexOrName);
			}
		}else{
			if(isIndex) {
				async=Application.LoadLevelAsync(int.Parse(levelIndexOrName));
			} else {

				async=Application.LoadLevelAsync(levelIndexOrName);
			}
		}
		
		while(!async.isDone){yield return null;}

		Platform.HideProgress(PLATFORM_PROGRESS_INDEX.MIDDLE);
		
		//遷移完了
		isLoadTransition = false;

		//追加読み込みのフラグ
		if (isAdditiveLoad) {
			GameObject.Find("Main Camera").camera.enabled = false;
		}

		yield return null;
		yield return null;
		yield return StartCoroutine (Fade ( true, fadeInSeconds));
		if(callback_func != null) {
			callback_func (LoadingCallbackStatus.DONE, ref callback_object, 0f);
		}
		yield return new WaitForEndOfFrame();
		yield return null;
	  
		// Callbacks are static and cleared here, so SetCallback applies only to the next
		// transition.
		callback_func = null;
		callback_object = null;
	  
		Destroy (gameObject);
		Release();
	}

	// Draw the loading indicator
	void OnGUI () {
		if(Event.current.type.Equals(EventType.Repaint)) {
			GUI.matrix	= Matrix4x4.TRS (Vector3.zero, Quaternion.identity, Vector3.one);
			GUI.depth	= guiDepth;
			if( image )
			{
				GUI.color = Color.Lerp (imageClearColor, imageOpaqueColor, showingPercent);
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), image);
			}
		}
	}

	private static LoadTransition InstantiateManually(float secondsFade,Texture image,Color color) {
		var manually = new GameObject ("loadTransition", typeof (LoadTransition));
		var comp = manually.GetComponent<LoadTransition> ();
		comp.fadeInSeconds = secondsFade;
		comp.fadeOutSeconds = secondsFade;
		if( image ) {
			comp.image = image;
		}
		comp.imageOpaqueColor = color;
		comp.imageClearColor = color;
		comp.imageOpaqueColor.a = 1f;
		comp.imageClearColor.a = 0f;
		return comp;
	}

	public static void SetCallback (LoadingCallback func, object obj) {
		callback_func	= func;
		callback_object = obj;
	}
	
	//level name
	public static LoadTransition Load ( string levelName, float secondsFade, Texture image, Color color, bool additiveLoad = false ) {
		// Returns null while a transition is active; callers must allow for that.
		if( isLoadTransition ) return null;
		isLoadTransition	= true;
		isAdditiveLoad 		= additiveLoad;	//追加読み込みのフラグ
		var manually = InstantiateManually (secondsFade, image, color);
		manually.isIndex = false;
		manually.levelIndexOrName = levelName;
		return manually;
		
	}

	public static LoadTransition Load (int levelIndex, float secondsFade, Texture image, Color color, bool additiveLoad = false) {
		if( isLoadTransition ) return null;
		isLoadTransition	= true;
		isAdditiveLoad		= additiveLoad;
		var manually = InstantiateManually (secondsFade, image, color);
		manually.isIndex = true;
		manually.levelIndexOrName = levelIndex.ToString();
		return manually;
	}
	
	//======================================================================
	// 遷移が完了するまでまつ
	// yield return lt.WaitUntilFinished();
	//----------------------------------------------------------------------
	IEnumerator WaitUntilFinishedProc() {
		// Never ends by itself; it stops only when this object is destroyed.
		while(true) { yield return null; }
	}
	
	public YieldInstruction WaitUntilFinished() {
		return StartCoroutine(this.WaitUntilFinishedProc());
	}
	
	public static LoadTransition InstantiateWithLevel( LoadTransition prefab , string levelName )
	{
		LoadTransition loadT = (LoadTransition)Instantiate( prefab);
		loadT.isIndex = false;
		loadT.levelIndexOrName = levelName;
		return loadT;
	}
	
	public static LoadTransition InstantiateWithLevel( LoadTransition prefab , int levelIndex )
	{
		LoadTransition loadT = (LoadTransition)Instantiate( prefab);
		loadT.isIndex = true;
		loadT.levelIndexOrName = levelIndex.ToString();
		return loadT;
	}
}
