using UnityEngine;
using System.Collections;

/// <summary>
/// Battle scene: reads the page's parameters, builds the shared battle data, then runs the help
/// attack (boss battle with HLP 1), the battle and the result; a tap on the result goes back.
/// </summary>
public class BATTLE_gameMain : CGameMain {

	public enum GAME_STATE {
		INIT = 0,
		HELP,
		MAIN,
		RESULT,
		NULL = -1
	};

	// A boss battle has one enemy and the boss art; PVP a side of PVPENEMY_MAX cards.
	public static bool isPVP() {
		return _BATTLE.battleType == _BATTLE.DIRTYPE.PVP;
	}

	public override void Awake () {
		//	基本クラスの初期化を呼び出す.
		base.Awake();

		CBaseScene.gameMain = this;

		state = (int)GAME_STATE.INIT;
		state_prev = (int)GAME_STATE.NULL;
	}

	void OnDestroy() {
		_BATTLE.release();
	}

	public override void mainProc() {
		base.mainProc();

		switch((GAME_STATE)state){
		case GAME_STATE.HELP:
			_BATTLE.scene_Help.mainProc();
			break;
		case GAME_STATE.MAIN:
			_BATTLE.scene_Main.mainProc();
			break;
		case GAME_STATE.RESULT:
			_BATTLE.scene_Result.mainProc();
			keyCheck();
			break;
		}
	}

	// After the result has settled, a tap goes back to the page.
	public void keyCheck() {
		if(Input.GetButtonUp("Fire1") && (BATTLE_result.RESULT_STATE)_BATTLE.scene_Result.state == BATTLE_result.RESULT_STATE.WAIT) {
			SoundManage.stopSeAll();
			CGameMain.getUrl(CJsonParam.getParamString("URI"));
		}
	}

	public override void stateInit(){
		switch((GAME_STATE)state){
		case GAME_STATE.INIT:
			StartCoroutine(initLoading());
			break;
		case GAME_STATE.HELP:
			_BATTLE.scene_Help.create();
			break;
		case GAME_STATE.RESULT:
			_BATTLE.scene_Result.create();
			break;
		}
	}

	public override void stateRelease() {
		// The battle field stays under the result; only the help attack's objects go.
		if((GAME_STATE)state_prev == GAME_STATE.HELP){
			_BATTLE.scene_Help.release();
		}
	}

	private IEnumerator initLoading(){
		// Kept URL-escaped, as the page sent it.
		CJsonParam.analizeJson(WWW.UnEscapeURL(mainWebView.jsonAnimParam));

		_BATTLE.release();
		_BATTLE.create();
		if(CJsonParam.getParamString("mc_boss") != null){
			_BATTLE.battleType = _BATTLE.DIRTYPE.BOSS;
			_BATTLE.ENEMY_MAX = _BATTLE.BOSSENEMY_MAX;
		}else{
			_BATTLE.ENEMY_MAX = _BATTLE.PVPENEMY_MAX;
		}
		int cardNum = _BATTLE.PLAYER_MAX + _BATTLE.ENEMY_MAX;
		_BATTLE.skipData = new _BATTLE.SKIPDATA(cardNum);
		_BATTLE.skipData.setHpAll(CJsonParam.getParamIntArray("MYH",','), CJsonParam.getParamIntArray("PTH",','));
		_BATTLE.atkOrder.create(cardNum);
		_BATTLE.shakeScreen = new GameObject("_shakeScreen").AddComponent<BATTLE_shakeScreen>();
		SoundManage.playBgm((int)(isPVP() ? SoundControl.BGM.BATTLE : SoundControl.BGM.BATTLE2));

		//クローンの生成
		createSsaClone("BAT_UI_TURN_B_ssa", 1);
		createSsaClone("BAT_NumNormal_ssa", _BATTLE.CARD_NUM_MAX);
		createSsaClone("BAT_NumCritical_ssa", _BATTLE.CARD_NUM_MAX);
		yield return null;
		createSsaClone("BAT_CARD_SUP_UP_ssa", _BATTLE.CARD_NUM_MAX);
		createSsaClone("BAT_CARD_SUP_DWN_ssa", _BATTLE.CARD_NUM_MAX);
		yield return null;

		//テクスチャ取得: the cards take their art when they are built, so all downloads end first.
		texKeyName = isPVP() ? _BATTLE.chgTex_PVP : _BATTLE.chgTex_BOSS;
		changeTex.Clear();
		for(int i = 0; i < texKeyName.Length; i++){
			changeTex.Add(texKeyName[i], texDummy);
			RegistPicture(i, CJsonParam.getParamString(texKeyName[i]));
		}
		while(!assetBundleControl.textureDownloadAllDone){
			yield return null;
		}

		yield return StartCoroutine(_BATTLE.scene_Main.create());
		// The attack order shows own cards 1-10, then the partner's cards or the boss.
		for(int i = 0; i < cardNum; i++){
			string key = i < _BATTLE.PLAYER_MAX ? "mc_own_card" + (i + 1) : isPVP() ? "mc_partner_card" + (i - _BATTLE.PLAYER_MAX + 1) : "mc_boss";
			_BATTLE.atkOrder.setCardTexture(i, getChengeTex(key));
		}

		CScreenFade.changeAlpha(1.0f);
		CScreenFade.setLayerAndPriority("UI", 1.0f);
		CScreenFade.setFadeIn(10);

		GameObject loading = GameObject.Find("LOADING_OBJ");
		if(loading != null){
			loading.SetActive(false);
		}

		if(!isPVP() && CJsonParam.getParamInt("HLP") == 1){
			state = (int)GAME_STATE.HELP;
		}else{
			state = (int)GAME_STATE.MAIN;
		}
	}
}
