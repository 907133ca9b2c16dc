/*
 * Runs the opening sequence. On INIT a coroutine parses JSON parameters, from the web view when
 * present or else from a bundled debug text. It then creates four layered sprite objects and two
 * children tied to opBase's BASE part, fades in and starts a 0.2 second timer. From there finish
 * callbacks or a timer hand over: scene1, scene2, scene3, an 11.33 second timer to scene4, then
 * scene5 and the loop. Fire1 in MAIN jumps to the loop; in LOOP it opens the URI parameter.
 */
using UnityEngine;
using System.Collections;

public class OPENING_gameMain : CGameMain {

	public GameObject	bgObject;
	
	public CBaseObject	opPanel;
	public CBaseObject	opBase;
	public CBaseObject	opBaseOver;
	public CBaseObject	opBg;
	public CSsaPartsChildObject	opBgSky;
	public CSsaPartsChildObject	opBgEff;
	
	private string debugParamPath = "text/dbgParam_BATTLEPVP";
	
	public enum GAME_STATE {
		INIT = 0,
		LOGO,
		MAIN,
		LOOP,
		NULL = -1
	};
	
	public override void Awake () {
		//	基本クラスの初期化を呼び出す.
		base.Awake();

		// Registers this instance as the shared game main that CBaseScene.setGameState casts and
		// calls.
		CBaseScene.gameMain = this;

		state = (int)GAME_STATE.INIT;
		// state_prev starts at NULL so that it differs from INIT.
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
		if (Input.GetButtonUp("Fire1")) {
			// INIT matches no case, so input before setScene1Animation sets MAIN is ignored.
			switch((GAME_STATE)state){
			case GAME_STATE.MAIN:
				//初期画面
				SoundManage.stopBgm();
				setLoopAnimation(opBase.ssSprite);
				break;
			case GAME_STATE.LOOP:
				//リンク
				SoundManage.playSe((int)SoundControl.SE.DECIDE2);
				string uri = CJsonParam.getParamString("URI");
				CGameMain.getUrl(uri);
				break;
			}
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
			
		case GAME_STATE.MAIN:
			break;
			
		default:
			break;
		}
	}
	
	private IEnumerator	initLoading(){
		SoundManage.stopBgm();

		string jsonStr = null;
		if(!string.IsNullOrEmpty(mainWebView.jsonAnimParam)){
			jsonStr = WWW.UnEscapeURL(mainWebView.jsonAnimParam);	// kept URL-escaped, as the page sent it
		}
		if(jsonStr == null){
			//デバッグ用パラメ取り込んで一回デシリアライズ
			TextAsset	debugText = Resources.Load(debugParamPath) as TextAsset;
			jsonStr = debugText.text;
		}

		CJsonParam.analizeJson(jsonStr);

		opPanel = CBaseObject.createObject("opPanel");
		// Depth order by z: opPanel 10, opBaseOver 20, opBase 40, opBg 60, with the BASE children
		// offset 80 and 100.
		opPanel.setXYZ(0,0,+10.0f);
		opBaseOver = CBaseObject.createObject("opBaseOver");
		opBaseOver.setXYZ(0,0,+20.0f);

		yield return null;

		opBase = CBaseObject.createObject("opBase");
		opBase.setXYZ(0,0,+40.0f);
		opBg = CBaseObject.createObject("opBg");
		opBg.setXYZ(0,0,+60.0f);

		yield return null;

		opBgEff = CSsaPartsChildObject.create("opBgEff",bgObject.transform,opBase.ssSprite,"BASE");
		opBgEff.setOffset(0,0,80);
		opBgSky = CSsaPartsChildObject.create("opBgSky",bgObject.transform,opBase.ssSprite,"BASE");
		opBgSky.setOffset(0,0,100);

		yield return null;
		
		CEventTimer.createTimerObject();
		CScreenFade.changeAlpha(1.0f);
		CScreenFade.setLayerAndPriority("UI",-15.0f);
		CScreenFade.setFadeIn(SCREEN_COLOR.BLACK);

		GameObject	loading = GameObject.Find("LOADING_OBJ");
		if(loading != null){
			loading.SetActive(false);
		}

		yield return null;

		CEventTimer.startTimer(0.2f,setScene1Animation,"op_setcapcom");
	}
	public void setScene1Animation(){
		opPanel.playAnime("OP_06_ssa",1,true);
		opBase.playAnime("OP_01_ssa",1,true);
		// Each callback is set after playAnime, which clears AnimationFinished on every start.
		opBase.ssSprite.AnimationFinished = setScene2Animation;
		opBg.playAnime("OP_01_BG_ssa",0,true);
		SoundManage.playBgm((int)SoundControl.BGM.OPENING);
		state = (int)GAME_STATE.MAIN;
	}
	public void setScene2Animation(SsSprite sprite){
		opBase.playAnime("OP_02_ssa",1,true);
		opBase.ssSprite.AnimationFinished = setScene3Animation;
		
	}
	public void setScene3Animation(SsSprite sprite){
		opBg.playReset();
		opBase.playAnime("OP_03_ssa",1,true);
		// This timer runs in real time, independent of opBase's animation length.
		CEventTimer.startTimer(11.333333f,setScene4Animation,"opening");
		opBgEff.spriteObject.playAnime("OP_03_BG_ssa",0,true);
		opBgSky.spriteObject.playAnime("OP_03_BG2_ssa",0,true);
	}
	public void setScene4Animation(){
		// If Fire1 has already moved the scene to LOOP, this pending timer call does nothing.
		if((GAME_STATE)state != GAME_STATE.MAIN){
			return;
		}
		opBaseOver.playAnime("OP_05_ssa",1,true);
		opBaseOver.ssSprite.AnimationFinished = setScene5Animation;
	}
	public void setScene5Animation(SsSprite sprite){
		opBaseOver.playReset();
		opBase.playAnime("OP_04_ssa",1,true);
		opBase.ssSprite.AnimationFinished = setLoopAnimation;
	}
	public void setLoopAnimation(SsSprite sprite){
		opBg.playReset();
		opBaseOver.playReset();
		// Without restart these keep playing if scene3 already started them, and start otherwise.
		opBgEff.spriteObject.playAnime("OP_03_BG_ssa",0,false);
		opBgSky.spriteObject.playAnime("OP_03_BG2_ssa",0,false);
		opBase.playAnime("OP_04_loop_ssa",0,true);
		state = (int)GAME_STATE.LOOP;
	}

}
