using UnityEngine;
using System.Collections;

public class BATTLE_main : CBaseScene {
	public enum MAIN_STATE
	{
		INIT = 0,
		SKILL,
		BATTLE,
		NULL = -1
	}
	BATTLE_CardObject[] player = null;
	BATTLE_CardObject[] enemy = null;
	BATTLE_DamageNumObject[] damageNum = null;
	BATTLE_DamageEffObject[] damageEff = null;
	bool[] cardFlg = null;
	CBaseObject uiSprite;
	public int movCsvIndex;

	//各シーン
	public BATTLE_main_skill scene_skill;
	public BATTLE_main_battle scene_battle;
	GameObject sklCtrl;
	public BATTLE_sklInfo sklInfo;
	public BATTLE_atkInfo atkInfo;

	//コンストラクタ
	public BATTLE_main()
	{

	}

	public void resetScene()
	{
		// statePrev is set to NULL so that it differs from INIT, even when INIT was the last
		// state.
		statePrev = MAIN_STATE.NULL;
		state = MAIN_STATE.INIT;
	}

	//初期化処理
	public void init()
	{
		_BATTLE.skipAllow = true;

		movCsvIndex = 0;
		int spt = CJsonParam.getParamInt("SPT");
		CDebug.PRINT("battleMain_init");

		//ボスバトル、ヘルプ挿入時は表示を変えるためここでは生成しない
		if(_BATTLE.battleType != _BATTLE.DIRTYPE.BOSS || CJsonParam.getParamInt("HLP") != 1)
		{
			initCard();
		}

		scene_skill.resetScene();
		scene_battle.resetScene();

		//発動するスキルの有無にて初期状態決定
		if(spt == 0)
		{
			state = MAIN_STATE.BATTLE;
		}
		else
		{
			state = MAIN_STATE.SKILL;
		}
	}

	//カードの初期化
	//ボスバトル時、このタイミングで作られないので別途呼び出し
	public void initCard()
	{
		int i;
		int[] hp;
		int[] hpmax;

		Vector3 pos = Vector3.zero;
		hp = CJsonParam.getParamIntArray("MYH",',');
		hpmax = CJsonParam.getParamIntArray("MYHMAX",',');
		for(i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			// cardFlg is false for slots whose max HP was 0, and those slots have no card object.
			if(cardFlg[i] == false)	continue;
			player[i].gameObject.SetActive(true);
			player[i].playAnime("IN");
			player[i].setAnimeNext("Taiki");

			player[i].init();
			pos = _BATTLE.tbl_playerPos[i];
			player[i].setXYZ(pos.x,pos.y,pos.z);
			//絶対座標指定
			pos = player[i].transform.position;
			player[i].setCardData("PLY",(byte)(i+1),pos.x,pos.y,pos.z);
			player[i].setHpData(hp[i],hpmax[i]);
		}

		hp = null;
		hpmax = null;
		hp = CJsonParam.getParamIntArray("PTH",',');
		hpmax = CJsonParam.getParamIntArray("PTHMAX",',');
		for(i=0;i<_BATTLE.ENEMY_MAX;i++)
		{
			if(cardFlg[_BATTLE.PLAYER_MAX+i] == false)
			{
				continue;
			}
			enemy[i].gameObject.SetActive(true);
			enemy[i].playAnime("IN");
			enemy[i].setAnimeNext("Taiki");

			enemy[i].init();
			pos = _BATTLE.tbl_enemyPos[i];
			if(BATTLE_gameMain.isPVP())
			{
				enemy[i].setXYZ(pos.x,pos.y,pos.z);
			}
			else
			{
				// Outside PVP, every enemy is placed at one fixed position instead of the table.
				enemy[i].setXYZ(_BATTLE.BOSS_POSX,_BATTLE.BOSS_POSY,950f);
			}
			//絶対座標指定
			pos = enemy[i].transform.position;
			enemy[i].setCardData("ENE",(byte)(i+1),pos.x,pos.y,pos.z);
			enemy[i].setHpData(hp[i],hpmax[i]);
		}
	}

	//画像の読み込み。スキル・アタック開始のカット挿入時の対策で、非同期とする。
	//yield返しすぎるとスライドに影響が出るようで、多く見積もって2か3毎にyieldしてる
	public IEnumerator create()
	{
		CDebug.PRINT("BATTLE_main_create()");
		BATTLE_gameMain gamemain = (BATTLE_gameMain)CBaseScene.gameMain;

		//現在ラウンド数の表示
		uiSprite = new GameObject("UI_BG").AddComponent<CBaseObject>();
		uiSprite.setXYZ(0,0,40);
		uiSprite.obj.layer = LayerMask.NameToLayer("UI");
		uiSprite.playAnimeClone("BAT_UI_TURN_B_ssa",0,1,true);

		//自動周回パッチ
		if(CJsonParam.getParamInt("APL") != 1)
		{
			CSsaControl.setImgSrcY(uiSprite.ssSprite,"AUTO",1470);
		}
		else
		{
			CSsaControl.setImgSrcY(uiSprite.ssSprite,"AUTO",1540);
		}
		// -1 falls to the default case, so no round number is shown yet.
		setRoundCount(-1);

		//各シーン
		scene_battle = new BATTLE_main_battle(this);
		scene_skill = new BATTLE_main_skill(this);

		//各情報クラス
		sklCtrl = new GameObject("__SkillController");
		sklInfo = sklCtrl.AddComponent<BATTLE_sklInfo>();
		sklInfo.setCutinTexture(
			gamemain.getChengeTex("mc_own_cutin"),
			gamemain.getChengeTex("mc_partner_cutin")
		);
		atkInfo = sklCtrl.AddComponent<BATTLE_atkInfo>();
		atkInfo.onFinished += scene_battle.finishedAtkMove;
		yield return null;

		// The layout is player slots 0 to PLAYER_MAX-1, with enemy slots following them. All
		// lookups into cardFlg depend on this order.
		cardFlg = new bool[_BATTLE.PLAYER_MAX+_BATTLE.ENEMY_MAX];

		//プレイヤーカードの生成
		if(player == null)
		{
			int i;
			int[] hpmax = CJsonParam.getParamIntArray("MYHMAX",',');
			player = new BATTLE_CardObject[_BATTLE.PLAYER_MAX];
			for(i=0;i<_BATTLE.PLAYER_MAX;i++)
			{
				cardFlg[i] = false;
				// A max HP of 0 marks an empty slot: no object is created and its flag stays
				// false.
				if(hpmax[i] == 0)
				{
					continue;
				}

				GameObject obj = new GameObject("player"+(i+1));
				player[i] = obj.AddComponent<BATTLE_CardObject>();
				player[i].spriteObj.createChangeTexture(gamemain.getChengeTex("mc_own_card"+(i+1)),"CARD");
				cardFlg[i] = true;

				// Yields after slots 0, 2, 4 and so on, spreading the work over frames as the note
				// above describes.
				if(i%2==0)	yield return null;
			}
		}
		yield return null;

		//エネミーカードの生成
		if(enemy == null)
		{
			int i;
			int[] hpmax = CJsonParam.getParamIntArray("PTHMAX",',');
			enemy = new BATTLE_CardObject[_BATTLE.ENEMY_MAX];
			for(i=0;i<_BATTLE.ENEMY_MAX;i++)
			{
				cardFlg[_BATTLE.PLAYER_MAX+i] = false;
				if(hpmax[i] == 0)
				{
					continue;
				}

				GameObject obj = new GameObject("enemy"+(i+1));
				enemy[i] = obj.AddComponent<BATTLE_CardObject>();
				cardFlg[_BATTLE.PLAYER_MAX+i] = true;
				if(!BATTLE_gameMain.isPVP())
				{
					enemy[i].spriteObj.createChangeTexture(gamemain.getChengeTex("mc_boss"),"CARD");
					enemy[i].spriteObj.updateChangeTexture(gamemain.getChengeTex("mc_boss"),"CARD2");
					enemy[i].setBossCardFlg();
				}
				else
				{
					enemy[i].spriteObj.createChangeTexture(gamemain.getChengeTex("mc_partner_card"+(i+1)),"CARD");
				}
				if(i%2==0)	yield return null;
			}
		}
		yield return null;

		//カード下のUI生成
		if(damageNum == null)
		{
			damageNum = new BATTLE_DamageNumObject[_BATTLE.PLAYER_MAX];
			damageEff = new BATTLE_DamageEffObject[_BATTLE.PLAYER_MAX];
			for(int i = 0; i < _BATTLE.PLAYER_MAX; i++)
			{
				GameObject obj = new GameObject("damageNum_"+(i+1));
				GameObject eff = new GameObject("damageEff_"+(i+1));

				damageNum[i] = obj.AddComponent<BATTLE_DamageNumObject>();
				damageEff[i] = eff.AddComponent<BATTLE_DamageEffObject>();

				damageEff[i].setActiveFlg(false);
				damageNum[i].setActiveFlg(false);

				if(i < _BATTLE.PLAYER_MAX && cardFlg[i])
				{
					player[i].setDamageObjs(damageEff[i],damageNum[i]);
				}
				if(i < _BATTLE.ENEMY_MAX && cardFlg[i+_BATTLE.PLAYER_MAX])
				{
					enemy[i].setDamageObjs(damageEff[i],damageNum[i]);
				}
				if(i%3==0)	yield return null;
			}
		}

		// initCard needs the card arrays and cardFlg filled first, so it runs only after every
		// card object exists. A boss battle with help shows its cards for the help attack; init
		// makes them for the other battles.
		if(_BATTLE.battleType == _BATTLE.DIRTYPE.BOSS && CJsonParam.getParamInt("HLP") == 1)
		{
			initCard();
		}

		GameObject.Destroy(GameObject.Find("HPGauge"));
		GameObject.Destroy(GameObject.Find("HPGaugeBoss"));

		state = MAIN_STATE.INIT;
	}

	public override void release()
	{
		base.release();
		iTween.Stop();
		int i;
		//リリース
		if(player != null)
		{
			for(i=0;i<_BATTLE.PLAYER_MAX;i++)
			{
				if(player[i] != null)
				{
					player[i].releaseObject();
				}
			}
		}
		player = null;

		if(enemy != null)
		{
			for(i=0;i<_BATTLE.ENEMY_MAX;i++)
			{
				if(enemy[i] != null)
				{
					enemy[i].releaseObject();
				}
			}
		}
		enemy = null;

		if(damageEff != null)
		{
			for(i=0;i<damageEff.Length;i++)
			{
				if(damageEff[i] != null)
				{
					damageEff[i].releaseObject();
				}
			}
		}
		damageEff = null;

		if(damageNum != null)
		{
			for(i=0;i<damageNum.Length;i++)
			{
				if(damageNum[i] != null)
				{
					damageNum[i].releaseObject();
				}
			}
		}
		damageNum = null;

		if(uiSprite != null)
		{
			uiSprite.releaseObject();
		}
		if(scene_skill != null)
		{
			scene_skill.release();
		}
		scene_skill = null;
		if(scene_battle != null)
		{
			scene_battle.release();
		}
		scene_battle = null;
		cardFlg = null;
	}

	public override void stateUpdate()
	{
		switch ((MAIN_STATE)state)
		{
		case MAIN_STATE.SKILL:
			{
				//スキル発動
				scene_skill.mainProc();
				break;
			}
		case MAIN_STATE.BATTLE:
			{
				//バトル発動
				scene_battle.mainProc();
				break;
			}
		}
	}

	public override object stateInit()
	{
		object ret = state;
		switch ((MAIN_STATE)state)
		{
		case MAIN_STATE.INIT:
			{
				init();
			}
			break;
		case MAIN_STATE.SKILL:
			{

			}
			break;
		case MAIN_STATE.BATTLE:
			{

			}
			break;
		}

		return ret;
	}

	public override void keyCheck()
	{

	}

	//カード、エフェクトモーション一括切り替え
	public void setCardMotion(string anime)
	{
		int i;
		for(i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			// These bulk helpers skip empty slots and dead cards. Dead cards are never animated,
			// shown or reset.
			if(cardFlg[i] == false)	continue;
			if(player[i].isDead())	continue;
			player[i].playAnime(anime);

		}
		for(i=0;i<_BATTLE.ENEMY_MAX;i++)
		{
			if(cardFlg[_BATTLE.PLAYER_MAX+i] == false) continue;
			if(enemy[i].isDead())	continue;
			enemy[i].playAnime(anime);
		}
	}

	//カードの一括有効化
	public void setCardActive(bool flg)
	{
		int i;
		for(i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			if(cardFlg[i] == false)	continue;
			if(player[i].isDead())	continue;
			player[i].gameObject.SetActive(flg);
			player[i].setUiViewFlg(flg);
		}
		for(i=0;i<_BATTLE.ENEMY_MAX;i++)
		{
			if(cardFlg[_BATTLE.PLAYER_MAX+i] == false)	continue;
			if(enemy[i].isDead())	continue;
			enemy[i].gameObject.SetActive(flg);
			enemy[i].setUiViewFlg(flg);
		}
	}

	//カードエフェクトの停止
	public void stopCardEff()
	{
		int i;
		for(i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			if(cardFlg[i] == false)	continue;
			if(player[i].isDead())	continue;
			player[i].cardEff.spriteObject.playReset();
		}
		for(i=0;i<_BATTLE.ENEMY_MAX;i++)
		{
			if(cardFlg[_BATTLE.PLAYER_MAX+i] == false)	continue;
			if(enemy[i].isDead())	continue;
			enemy[i].cardEff.spriteObject.playReset();
		}

	}

	//ピヨカウント時のピヨぴ
	public void setCardPiyoEff()
	{
		int i;
		for(i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			if(cardFlg[i] == false)	continue;
			if(player[i].isDead())	continue;
			int cnt = player[i].getPiyoCnt();
			if(cnt > 0)
			{
				player[i].setPiyo(cnt);
			}
		}
		for(i=0;i<_BATTLE.ENEMY_MAX;i++)
		{
			if(cardFlg[_BATTLE.PLAYER_MAX+i] == false)	continue;
			if(enemy[i].isDead())	continue;
			int cnt = enemy[i].getPiyoCnt();
			if(cnt > 0)
			{
				enemy[i].setPiyo(cnt);
			}
		}
	}

	public void resetCardPosition()
	{
		//強制カード再設定
		for(int i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			if(cardFlg[i] == false)	continue;
			if(player[i].isDead())	continue;
			player[i].resetPosition();
		}
		for(int i=0;i<_BATTLE.ENEMY_MAX;i++)
		{
			if(cardFlg[_BATTLE.PLAYER_MAX+i] == false)	continue;
			if(enemy[i].isDead())	continue;
			enemy[i].resetPosition();
		}
	}

	public void resetCardITween()
	{
		for(int i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			if(cardFlg[i] == false)	continue;
			if(player[i].isDead())	continue;
			iTween.Stop(player[i].gameObject);
		}
		for(int i=0;i<_BATTLE.ENEMY_MAX;i++)
		{
			if(cardFlg[_BATTLE.PLAYER_MAX+i] == false)	continue;
			if(enemy[i].isDead())	continue;
			iTween.Stop(enemy[i].gameObject);
		}
	}

	//MOVCSVパラメータ取得
	public static _BATTLE.MOVCSV getParamMov(int idx)
	{
		// The key carries the index, for example MOVCSV3 for idx 3.
		string[] split = CJsonParam.getParamStringArray("MOVCSV"+idx,',');
		_BATTLE.MOVCSV csv = new _BATTLE.MOVCSV();
		csv.index = idx;
		csv.userId = int.Parse(split[0]);
		csv.exceId = int.Parse(split[1]);
		csv.sklName = split[2];
		csv.userEff = int.Parse(split[3]);
 		csv.userMoveId = int.Parse(split[4]);
		csv.userMoveEff = int.Parse(split[5]);
		csv.tgtEff = int.Parse(split[6]);
		csv.tgtNum = int.Parse(split[7]);
		// The flag sits right after the target ids. For example, with tgtNum 2, the ids are at 8
		// and 9, the flag is at 10, and the params run from 11 to the end. A 14-entry line gives 3
		// params.
		csv.tgtParamFlg = int.Parse(split[8+csv.tgtNum]);
		csv.tgtId = new int[csv.tgtNum];
		int i;
		for(i=0;i<csv.tgtNum;i++)
		{
			csv.tgtId[i] = int.Parse(split[8+i]);
		}
		// tgtParam stays unassigned when the flag is not 1.
		if(csv.tgtParamFlg == 1)
		{
			int tgtParam = split.Length - (9 + csv.tgtNum);
			csv.tgtParam = new int[tgtParam];
			for(i=0;i<tgtParam;i++)
			{
				csv.tgtParam[i] = int.Parse(split[9+csv.tgtNum+i]);
			}
		}
		return csv;
	}

	public void setBattleMainState(MAIN_STATE st)
	{
		state = st;
	}

	public void setBattleMainStateForce(MAIN_STATE st)
	{
		state = st;
		statePrev = st;
	}

	public BATTLE_CardObject getCard(int idx)
	{
		int splitIdx;
		// idx is 1-based, with players first. For example, if PLAYER_MAX were 5, idx 1 to 5 would
		// give player[0] to player[4], and idx 6 would give enemy[0]. Enemy indexes past the array
		// return null.
		if(idx < (_BATTLE.PLAYER_MAX + 1))
		{
			if(player == null)
			{
				return null;
			}
			splitIdx = idx - 1;
			return player[splitIdx];
		}
		else
		{
			if(enemy == null)
			{
				return null;
			}
			splitIdx = idx - (_BATTLE.PLAYER_MAX + 1);
			if(enemy.Length > splitIdx)
			{
				return enemy[splitIdx];
			}
			return null;
		}
	}

	public BATTLE_CardObject[] getCardPlayer()
	{
		return player;
	}

	public BATTLE_CardObject[] getCardEnemy()
	{
		return enemy;
	}

	public bool getCardFlg(int idx)
	{
		// idx is 1-based here as well, matching getCard.
		return cardFlg[idx-1];
	}

	public bool deadCheck_Boss()
	{
		if(BATTLE_gameMain.isPVP())
		{
			return false;
		}
		// Only the first enemy slot is checked for the boss.
		if(enemy[0].isBoss() && enemy[0].isDead())
		{
			return true;
		}
		return false;
	}

	public bool deadCheck_Card()
	{
		int i;
		int p_dead = 0;
		int e_dead = 0;
		for(i=0;i<_BATTLE.PLAYER_MAX;i++)
		{
			// Dead cards are deactivated in the same pass that counts them.
			if(i < _BATTLE.PLAYER_MAX && cardFlg[i] && player[i].isDead())
			{
				player[i].setToFalseActive();
				p_dead++;
			}
			if(i < _BATTLE.ENEMY_MAX && cardFlg[i+_BATTLE.PLAYER_MAX] && enemy[i].isDead())
			{
				enemy[i].setToFalseActive();
				e_dead++;
			}
		}
		if(p_dead == _BATTLE.PLAYER_MAX) return true;
		if(e_dead == _BATTLE.ENEMY_MAX) return true;
		return false;
	}

	//現在のターンを画像差し替えで表示させる
	public void setRoundCount(int num)
	{
		// Rounds 1 to 5 keep Number00 at one source X and move only Number01. Any other value,
		// such as the -1 from create, sets both parts to the same source X.
		switch(num)
		{
		case 1:
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number00",1432);
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number01",1469);
			break;
		case 2:
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number00",1432);
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number01",1505);
			break;
		case 3:
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number00",1432);
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number01",1540);
			break;
		case 4:
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number00",1432);
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number01",1576);
			break;
		case 5:
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number00",1432);
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number01",1612);
			break;

		default:
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number00",1396);
			CSsaControl.setImgSrcX(uiSprite.ssSprite,"Number01",1396);
			break;
		}
	}
}
