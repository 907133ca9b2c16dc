/*
 * Minimal scene controller: it registers itself as the shared game main and, on entering INIT,
 * starts a coroutine that sets MAIN.
 */
using UnityEngine;
using System.Collections;

public class PreLoad : CGameMain2 {
	
	public SsSprite teamSprite;

	public string DIR_TYPE;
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
		// MAIN is assigned before the single yield, so it is in place as soon as the coroutine
		// starts.
		state = (int)GAME_STATE.MAIN;

		yield return null;
	}
}
