/*
 * Plays a one-shot team animation and then its loop. On INIT a coroutine parses JSON parameters
 * from the web view, or from a bundled debug text when none came, and fades in. It plays
 * TEAM_kaisan_ssa when DIR_TYPE is "OUT", otherwise TEAM_kessei_ssa, each with its own sound
 * effect. On finish, setLoopAnimation switches to the matching _loop animation and state LOOP.
 * Fire1 skips to the loop in MAIN and opens the URI parameter in LOOP.
 */
using UnityEngine;
using System.Collections;

public class TEAM_gameMain : CGameMain {

	public SsSprite teamSprite;

	public string DIR_TYPE;
	private string debugParamPath = "text/dbgParam_BATTLEPVP";
	
	public enum GAME_STATE {
		INIT = 0,
		MAIN,
		LOOP,
		NULL = -1
	};
	
	public override void Awake () {
		//	基本クラスの初期化を呼び出す.
		base.Awake();
		
		CBaseScene.gameMain = this;
		
		state = (int)GAME_STATE.INIT;
		state_prev = (int)GAME_STATE.NULL;
	}

	void Start () {
	}
	
	void Update () {
		mainProc();
	}
	
	public override void mainProc() {
		
		//	基本クラスのメイン処理を呼び出す.
		base.mainProc();
		
		//	キー入力.
		keyCheck();
	}

	public void keyCheck() {
		if(Input.GetButtonUp("Fire1")) {
			switch((GAME_STATE)state){
				case GAME_STATE.MAIN:
					//初期画面
					setLoopAnimation(teamSprite);
					break;

				case GAME_STATE.LOOP:
					//リンク
					string uri = CJsonParam.getParamString("URI");
					CGameMain.getUrl(uri);
					break;

				// Other states return here, so stopSeAll runs only after Fire1 acted.
				default:
					return;
			}
			//SEが出ていたら止める
			SoundManage.stopSeAll();
		}
	}
	
	public override void stateInit(){
		GAME_STATE state_enum = (GAME_STATE)state;
		
		switch(state_enum){
		case GAME_STATE.INIT:
			StartCoroutine(initLoading());
			break;
			
		default:
			break;
		}
	}
	public override void stateRelease() {
		GAME_STATE state_enum = (GAME_STATE)state_prev;
		
		switch(state_enum){
			
		default:
			break;
		}
	}
	
	private IEnumerator	initLoading(){
		string jsonStr = null;
		if(!string.IsNullOrEmpty(mainWebView.jsonAnimParam)){
			//LWebview
			jsonStr = WWW.UnEscapeURL(mainWebView.jsonAnimParam);	// kept URL-escaped, as the page sent it
			CJsonParam.analizeJson(jsonStr);
		}
		// Parameters are parsed once: this branch runs only when the web view supplied none.
		if(jsonStr == null){
			//デバッグ用パラメ取り込んで一回デシリアライズ
			TextAsset	debugText = Resources.Load(debugParamPath) as TextAsset;
			jsonStr = debugText.text;
			CJsonParam.analizeJson(jsonStr);
		}
		
		yield return null;

		CScreenFade.changeAlpha(1.0f);
		CScreenFade.setLayerAndPriority("UI",-15.0f);
		CScreenFade.setFadeIn(SCREEN_COLOR.BLACK);

		// MAIN is set before the animation starts, so Fire1 from here on skips straight to the
		// loop.
		state = (int)GAME_STATE.MAIN;

		GameObject	loading = GameObject.Find("LOADING_OBJ");
		if(loading != null){
			loading.SetActive(false);
		}

		teamSprite.ResetAnimationStatus();

		if(DIR_TYPE == "OUT"){
			CSsaControl.setSsAnime(_ssDb.GetAnime("TEAM_kaisan_ssa"),teamSprite,1);
			SoundManage.playSe(60);
		}else{
			CSsaControl.setSsAnime(_ssDb.GetAnime("TEAM_kessei_ssa"),teamSprite,1);
			SoundManage.playSe(22);
		}

		teamSprite.AnimationFinished = setLoopAnimation;
	}
	public void setLoopAnimation(SsSprite sprite){
		//アニメの逆引きがようわからんのでよくわからん処理かいとく
		SsAnimation ssAnime = null;
		if(DIR_TYPE == "OUT"){
			ssAnime = _ssDb.GetAnime("TEAM_kaisan_loop_ssa");
		}else{
			ssAnime = _ssDb.GetAnime("TEAM_kessei_loop_ssa");
		}

		// The loop animation is assigned on the sprite directly rather than through
		// CSsaControl.setSsAnime.
		teamSprite.Animation = ssAnime;
		teamSprite.Play();
		teamSprite.PlayCount = 0;

		state = (int)GAME_STATE.LOOP;
	}
}
