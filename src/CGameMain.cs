/*
 * Base MonoBehaviour for a scene's main controller. Awake wires shared statics (sprite database,
 * the logical 640x960 size for buttons, web view, asset bundle loader), sets 30 fps, sizes every
 * camera, hooks user-data events on sprites tagged SSA and adds a SoundManage component. Each
 * Update runs mainProc, which calls stateRelease and then stateInit once whenever setState has
 * changed the state number since the last frame. Textures from asset bundles go through
 * RegistPicture, which queues a download; its callback stores the result in the static changeTex
 * map under the matching texKeyName entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>スマートフォンを想定したゲームのテンプレートCGameMain</summary>
public class CGameMain : MonoBehaviour
{
	/// <summary>スマートフォン画面描画サイズX</summary>
	public const int appWidth = 640;
	/// <summary>スマートフォン画面描画サイズY</summary>
	public const int appHeight = 960;
	/// <summary>指定FPS</summary>
	public const int FPS = 30;
	/// <summary>タブレットなどの画面解像度幅</summary>
	protected static int screenWidth;
	/// <summary>タブレットなどの画面解像度高さ</summary>
	protected static int screenHeight;
	
	/// <summary>ステート番号</summary>
	protected int state;
	/// <summary>ひとつ前のステート番号</summary>
	protected int state_prev;
	
	// mini json対応
	/// <summary>テクスチャ名をkeyにしたdictionary</summary>
	protected static Dictionary<string, Texture2D> changeTex;
	/// <summary>テスクチャのパス、ファイル名を記載した配列</summary>
	protected static string[] texKeyName;
	/// <summary>ダミーのテクスチャ</summary>
	protected Texture2D texDummy;
	
	// -------------------------cloneもののために使用--------------------------------//
	/// <summary>SsDataBaseTestシーンのSsAssetDatabaseオブジェクト</summary>
	public SsAssetDatabase _ssDb;
	/// <summary>SsDatabase_cloneオブジェクト</summary>
	public SsAssetDatabase _ssDbClone;
	
	protected AssetBundleControl assetBundleControl;
	protected static MainWebView mainWebView;
	
#region unity
	/// <summary>ゲームスタートの初期化(Awake)</summary>
	public virtual void Awake()
	{
		// mini json対応 
		texDummy = Resources.Load("image/DummyCard") as Texture2D;
		// changeTex and texKeyName are static, so the Awake of any subclass empties the shared map
		// and leaves no key names; setChangeTexture stores nothing until a subclass fills
		// texKeyName.
		changeTex = null;
		changeTex = new Dictionary<string, Texture2D>();
		texKeyName = null;
		// Needs a scene object named Singleton with AssetBundleControl and MainWebView among its
		// children; RegistPicture and getUrl use what is found here.
		GameObject singleton = GameObject.Find("Singleton");
		assetBundleControl = singleton.GetComponentInChildren<AssetBundleControl>();
		mainWebView = singleton.GetComponentInChildren<MainWebView>();
		CBaseScene.mainWebView = mainWebView;
		
		// 画面サイズの取得
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		CDebug.PRINT("CGameMain_Awake()");
		CDebug.PRINT("screenSize Width=" + screenWidth + " Height=" + screenHeight);
		// 目標fps設定
		Application.targetFrameRate = FPS;
		
		// 共用のsadリソースを作成
		CBaseObject.ssDb = _ssDb;
		CSsaOnUserDataKey.ssDb = _ssDb;
		
		// 論理的なサイズ指定
		CGUIButton.appW = appWidth;
		CGUIButton.appH = appHeight;
		
		// SsaのUserdataKey処理
		GameObject[] objtag = GameObject.FindGameObjectsWithTag("SSA");
		foreach (GameObject obj in objtag) {
			CSsaOnUserDataKey.setOnUserDataKeyFunc(obj.GetComponent<SsSprite>());
		}
		
		// サイズ同一条件は我慢
		Camera[] cameras = FindObjectsOfType(typeof(Camera)) as Camera[];
		foreach (Camera cam in cameras) {
			CDebug.PRINT(appWidth / cam.aspect);
			// Orthographic size is half the visible height, so a height of 640 / aspect makes the
			// visible width 640 units; e.g. aspect 0.5625 gives 1137.7 / 2, truncated to 568.
			cam.orthographicSize = (int)(appWidth / cam.aspect / 2);
		}
		
		gameObject.AddComponent<SoundManage>();
		
		GC.Collect();
	}
	
	/// <summary>メインの流れ(Update)</summary>
	private void Update()
	{
		mainProc();
	}
#endregion
	
#region function
	/// <summary>メインの流れ</summary>
	public virtual void mainProc()
	{
		// 状態が変更されたら？
		if(isChengedState()){
			// 楽曲を別シーンに引き継ぎたい場合はここに処理を追加してください
			stateRelease();
			// The old state is released before the new one is initialised, and state_prev is
			// updated below so the pair runs once per change; both start at 0, so nothing runs
			// until a state other than 0 is set.
			stateInit();
		}
		state_prev = state;
	}
	
	/// <summary>状態遷移チェック</summary>
	private bool isChengedState()
	{
		return (state != state_prev);
	}
	
	/// <summary>次ステート初期化</summary>
	public virtual void stateInit(){}
	
	/// <summary>前ステート解放</summary>
	public virtual void stateRelease(){}

	/// <summary>テクスチャを取得する</summary>
	public Texture2D getChengeTex(string index)
	{
		if (!changeTex.ContainsKey(index)) {
			return null;
		}
		return changeTex[index];
	}
	
	///<summary>SsDataBaseTestで読み込んだanimeからcloneを作成する numは何個作るか</summary>
	public void createSsaClone(string name,int num){
		// Copies are numbered 0 to num-1: num 3 makes name_clone0, name_clone1 and name_clone2,
		// and num 0 or less makes none.
		createSsaClone(name,0,num-1);
	}
	
	///< summary>SsDataBaseTestで読み込んだanimeからcloneを作成する startidx～endidxまでの番号で作成するイメージ</summary> 
	public void createSsaClone(string name,int startidx,int endidx){
		//サンプルではSsaのL_anim.ssaからcloneを作成するため
		//L_anime_cloneX(X=text_num)の形で作成
		if(_ssDbClone == null){
			// The clone database is created once and reused; it is published to CBaseObject even
			// when the named animation is not found below.
			GameObject obj = new GameObject("SsDatabase_clone");
			_ssDbClone = obj.AddComponent<SsAssetDatabase>();
		}
		
		CBaseObject.ssDbClone = _ssDbClone;
		
		SsAnimation animeContain = _ssDb.GetAnime(name);
		
		if(animeContain == null) return;
		
		for(int i=startidx;i<=endidx;i++){
			
			//SsAnimationのデータをコピー
			SsAnimation copyAni =  Instantiate(animeContain)  as SsAnimation;
			copyAni.name = animeContain.name+"_clone"+i;
			//SsDatabaseに格納
			_ssDbClone.AddAnime(copyAni);

		}
	}

	// テクスチャセット
	protected void RegistPicture(int i, string name)
	{
		if (name == null || name == string.Empty)
		{
			return;
		}
		string url;
		url = name.Substring(0, name.LastIndexOf(".")) + ".unity3d";
		// アセットバンドルのリビジョンカウント対策
		url = UserConfig.dataPath + UserConfig.assetBundle + url + "?" + UserConfig.cdnImageVersion;
		// The texture slot index is boxed and passed by ref, so SetTexture gets it back as obj and
		// casts it to int.
		System.Object tmp = i;
		assetBundleControl.RegisterDownloadQueue(url, UserConfig.assetBundleVersion, ref tmp, SetTexture);
	}

	// mini json 対応
	protected void SetTexture(AssetBundleCallbackStatus stat, ref System.Object obj, AssetBundle asset)
	{
		switch (stat)
		{
		case AssetBundleCallbackStatus.DONE:
			// The bundle's main asset is cast to Texture2D and stored under texKeyName[index].
			setChangeTexture((int)obj, (Texture2D)asset.mainAsset);
			break;
		case AssetBundleCallbackStatus.ERROR:
			if (SetTextureError((int)obj))
			{
				Debug.LogError("error: texture assetbundle");
			}
			break;
		}
	}

	private bool SetTextureError(int index)
	{
		// On a failed download, an earlier slot whose JSON entry names the same file is searched
		// for; if found, its texture is reused and false is returned so no error is logged. E.g.
		// slots 0 and 3 naming the same file: a failure on 3 copies slot 0's texture.
		string url = CJsonParam.getParamString(texKeyName[index]);
		for (int i = 0; i < index; i++)
		{
			string tmp = CJsonParam.getParamString(texKeyName[i]);
			if (tmp == url)
			{
				setChangeTexture(index, changeTex[texKeyName[i]]);
				return false;
			}
		}
		return true;
	}

	// mini json 対応
	public virtual bool setChangeTexture(int index, Texture2D tex)
	{
		// Returns true when nothing is stored (no key names, or an index such as -1 or Length) and
		// false once the texture is stored.
		if (texKeyName == null)
		{
			return true;
		}
		if (index < 0 || index >= texKeyName.Length)
		{
			return true;
		}
		changeTex[texKeyName[index]] = tex;
		return false;
	}
	
	public void setState(int st)
	{
		state = st;
	}

	// URLのGET処理
	public static void getUrl(String url)
	{
		CDebug.PRINT("__RETURN_URL " + url);
		
		mainWebView.pageUrlDirect = url;
		// Reads the static mainWebView set in Awake, so a CGameMain must have woken first; the URL
		// is handed to the web view before the Game scene load starts with a 0.5 s black
		// transition.
		LoadTransition.Load("Game", 0.5F, new Texture2D(1, 1), Color.black, false);
	}
#endregion
}
