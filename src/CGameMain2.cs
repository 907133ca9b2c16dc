/*
 * Same state-driven scene base as CGameMain, but its startup is spread across frames by
 * updateStep: statics and frame rate first, then gathering SSA-tagged objects, then hooking one
 * sprite per frame, then SoundManage, then a garbage collection, and only after that mainProc
 * every frame. Subclasses therefore get no stateInit until that setup has finished, and code that
 * reads the shared statics must not run before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>スマートフォンを想定したゲームのテンプレートCGameMain</summary>
public class CGameMain2 : MonoBehaviour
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

	/// <summary>mini json対応 テクスチャ名をkeyにしたdictionary</summary>
	protected static Dictionary<string, Texture2D> changeTex;
	/// <summary>mini json対応 テスクチャのパス、ファイル名を記載した配列</summary>
	protected static string[] texKeyName;

	// -------------------------cloneもののために使用--------------------------------//
	/// <summary>SsDataBaseTestシーンのSsAssetDatabaseオブジェクト</summary>
	public SsAssetDatabase _ssDb;
	/// <summary>SsDatabase_cloneオブジェクト</summary>
	public SsAssetDatabase _ssDbClone;
	
	/// <summary>警告回避</summary>
	protected int updateStep;
	private int cnt;
	private int max;
	private GameObject[] sceneObj;

#region unity
	/// <summary>ゲームスタートの初期化(Awake)</summary>
	public virtual void Awake()
	{
		// 警告回避
		updateStep = 0;
	}
	
	/// <summary>メインの流れ(Update)</summary>
	private void Update()
	{
		// Each case advances updateStep by one and returns, so mainProc first runs on the sixth
		// Update at the earliest, one frame later for each tagged object beyond the first.
		switch (updateStep) {
		case 0:
			// mini json対応 
			changeTex = null;
			changeTex = new Dictionary<string, Texture2D>();
			texKeyName = null;

			// 画面サイズの取得
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			// 目標fps設定
			Application.targetFrameRate = FPS;
			
			// 共用のsadリソースを作成
			CBaseObject.ssDb = _ssDb;
			CSsaOnUserDataKey.ssDb = _ssDb;
			
			// 論理的なサイズ指定
			CGUIButton.appW = appWidth;
			CGUIButton.appH = appHeight;
			updateStep ++;
			break;
			
		case 1:
			// SsaのUserdataKey処理
			sceneObj = GameObject.FindGameObjectsWithTag("SSA");
			cnt = 0;
			max = sceneObj.Length;
			updateStep++;
			break;
			
		// One sprite per frame: with 4 tagged objects this step takes 4 Updates; with none, cnt 0
		// already equals max 0 and it advances at once.
		case 2:	// SsaのUserdataKey処理（重いため一回の処理を1つに制限のためupdateを足す）
			if (cnt < max) {
				CSsaOnUserDataKey.setOnUserDataKeyFunc(sceneObj[cnt].GetComponent<SsSprite>());
				cnt ++;
			}
			// Checked after the increment so the step moves on in the same frame the last sprite
			// is hooked, not one frame later.
			if (cnt >= max) {
				updateStep++;
			}
			break;
			
		case 3:
			gameObject.AddComponent<SoundManage>();
			updateStep++;
			break;
			
		case 4:
			GC.Collect();
			updateStep ++;
			break;
			
		case 5:
			//*==================================================================
			//* 毎フレーム呼出し処理
			//*==================================================================
			mainProc ();
			break;
		}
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

	///<summary>SsDataBaseTestで読み込んだanimeからcloneを作成する numは何個作るか</summary>
	public void createSsaClone(string name,int num){
		// Clones are numbered 0 to num-1; num 0 or less creates none.
		createSsaClone(name,0,num-1);
	}
	
	///< summary>SsDataBaseTestで読み込んだanimeからcloneを作成する startidx～endidxまでの番号で作成するイメージ</summary> 
	public void createSsaClone(string name,int startidx,int endidx){
		//サンプルではSsaのL_anim.ssaからcloneを作成するため
		//L_anime_cloneX(X=text_num)の形で作成
		if(_ssDbClone == null){
			// Created lazily on the first call and reused after that.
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
	
	/// <summary>mini json対応 ステートを設定する</summary>
	public void setState(int st)
	{
		// Picked up by mainProc on a later Update once setup is done, which then runs stateRelease
		// and stateInit.
		state = st;
	}

	/// <summary>mini json対応 URLのGET処理</summary>
	public static void getUrl(String url)
	{
	}
#endregion
}
