/*
 * Plays back one battle's attacks as a state machine. It reads the starting index (SPT), the
 * per-turn attack counts (ATKCSV) and the turn count (NUM) from CJsonParam. For each turn it shows
 * a round banner, then steps the shared main.movCsvIndex through the move entries one at a time
 * and plays each attack. Animation, skill-effect and timer callbacks move it between states, and
 * the per-turn bound movCsvMax decides when a turn ends. Each entry's damage is also applied ahead
 * of time to _BATTLE.skipData, and the run ends in the result state after the last turn or a boss
 * defeat.
 */
using UnityEngine;


public class BATTLE_main_battle : CBaseScene
{
	// state 
	enum MAIN_BATTLE_STATE {
		NULL = -1,
		INIT = 0,
		INIT_TURN,
		INIT_CARD,
		ATK_MOVE,
		TURN_END,
		BOSS_DEAD,
		SKIP_WAIT,
	}
	
	private BATTLE_main main; //本体
	/// <summary>
	/// Round banner object, made with the scene; resetScene puts it at z 10 and initCard hides it
	/// once the banner has played.
	/// </summary>
	private CBaseObject turnStart = new GameObject("turnStartObj").AddComponent<CBaseObject>();
	
	// input from jsonParam
	private int TURN_MAX; //最大ターン数
	
	// in process
	private int turnNow;// 現在ターン
	private int movCsvMax;// 技CSV最大数.スペル＋全ターンのアタック数
	/// <summary>
	/// Attack count per turn, index 0 being turn 1; calcMovCsvMax sums its first turnNow entries.
	/// </summary>
	private int[] t_atkTrn; //act.csvより>ターンごとのアタック数の内訳
	
	
	public BATTLE_main_battle( 	BATTLE_main parent)
	{
		main = parent;
		resetScene();
	}
	
	
	
	public override void create()
	{
		base.create();
	}
	
	public override void release()
	{
		base.release();
		
		t_atkTrn = null;
	}
	
	
	public void resetScene()
	{
		turnStart.setXYZ(0, 0, 10);
		
		// statePrev gets NULL, which no stateInit case handles, while state starts at INIT, whose
		// stateInit case calls init.
		statePrev = (object)MAIN_BATTLE_STATE.NULL; 
		state = (object)MAIN_BATTLE_STATE.INIT;
	}
	
	
	
	#region -----------------------state


	/// <summary>
	/// All four per-frame handlers are empty; progress comes only from callbacks and timers.
	/// </summary>
	public override void stateUpdate()
	{
		switch((MAIN_BATTLE_STATE)state)
		{
		case MAIN_BATTLE_STATE.INIT_TURN:
			updateTurn();
			break;
			
		case MAIN_BATTLE_STATE.ATK_MOVE:
			updateAtkMove();
			break;
			
		case  MAIN_BATTLE_STATE.TURN_END:
			updateTurnEnd();
			break;
			
		case  MAIN_BATTLE_STATE.BOSS_DEAD:
			updateBossDead();
			break;
		}
	}
	
	/// <summary>
	/// Runs the setup for the current state and returns that state; SKIP_WAIT has no setup and
	/// nothing in this class enters it.
	/// </summary>
	public override System.Object stateInit()
	{
		System.Object ret = state;
		switch((MAIN_BATTLE_STATE)state)
		{
		case MAIN_BATTLE_STATE.INIT:
			init();
			break;
			
		case MAIN_BATTLE_STATE.INIT_TURN:
			initTurn();
			break;
			
		case MAIN_BATTLE_STATE.INIT_CARD:
			initCard();
			break;
		
		case MAIN_BATTLE_STATE.ATK_MOVE:
			initAtkMove();
			break;
			
		case  MAIN_BATTLE_STATE.TURN_END:
			initTurnEnd();
			break;
			
		case  MAIN_BATTLE_STATE.BOSS_DEAD:
			initBossDead();
			break;
			
		case MAIN_BATTLE_STATE.SKIP_WAIT:
			
			break;
		}
		return ret;
	}
	
	#endregion
	
	
	//ターン初期化
	public void init ()
	{
		CDebug.PRINT("BATTLE_main_battle   init()");
		
		turnNow = 1;
		
		// スキルが存在すれば、movCsvからスタート
		main.movCsvIndex = CJsonParam.getParamInt("SPT");
		
		// main.movCsvIndex was just set to SPT, the skill count; initCard increments before
		// reading, so the first attack read is entry SPT+1.
		t_atkTrn = CJsonParam.getParamIntArray("ATKCSV", ',');
		
		TURN_MAX = CJsonParam.getParamInt("NUM");
		
		main.setCardMotion("Taiki");
		
		state = (object)MAIN_BATTLE_STATE.INIT_TURN;
	}
	
	
	//今回の戦闘開始
	private void initTurn ()
	{
		CScreenFade.clear();
		
		turnStart.playReset();
		turnStart.playAnime("BAT_UI_ROUNDCount_ssa", 1, true);
		turnStart.ssSprite.AnimationFinished =  setNextInitTurn;
		// Sound and banner digit follow the turn: turn 3 plays SE 57 and shifts the number image
		// source by 72*2 = 144.
		SoundManage.playSe(55 + (turnNow-1));
		
		CDebug.PRINT("---------------TURN " + turnNow + "---------------------");
		CSsaControl.setImgSrcX(turnStart.ssSprite, "NUMBER", (72*(turnNow-1)));
		
		main.setRoundCount(turnNow);
		
		
		// Needs turnNow already set, since it sums attack counts up to this turn.
		calcMovCsvMax();
		
		
		//今回のActCsv数＝技数＝処理回数＊＊＊＊＊＊
		int[] t_act = CJsonParam.getParamIntArray("ACTCSV"+turnNow, ',');
		
		
		// The order list comes from ACTCSV plus the turn number, e.g. ACTCSV2 on turn 2; the
		// shutter closed here is reopened in setNextInitTurn when the banner animation finishes.
		_BATTLE.atkOrder.setOrder(t_act);
		_BATTLE.atkOrder.setShutterClose();
	}
	
	private void updateTurn ()
	{
		
	}


	//[callback] 開始演出終了のコールバック
	public void setNextInitTurn (SsSprite sprite)
	{
		// シャッター戻す
		_BATTLE.atkOrder.setShutterOpen();
		
		setState_INIT_CARD();
	}
	
	//カード初期化
	private void initCard ()
	{
		CScreenFade.clear();
		turnStart.setActiveFlg(false);
		
		// The increment comes before getParamMov, so the entry read is the one after the last
		// attack played; initAtkMove rereads this same index.
		main.movCsvIndex++;
		CDebug.PRINT("__NEXT__MOVCSV" + main.movCsvIndex
		             + "  use");
		_BATTLE.MOVCSV mov = BATTLE_main.getParamMov(main.movCsvIndex);//次の技を取得する
		// Skip data is updated as each card starts, before its animation plays.
		updateSkipData(mov);
		
		state = (object)MAIN_BATTLE_STATE.ATK_MOVE;
	}
	
	
	//攻撃演出の初期化
	private void initAtkMove ()
	{
		_BATTLE.MOVCSV mov =  BATTLE_main.getParamMov(main.movCsvIndex);
		
		//発動演出
		if(mov.userEff != 0) 
		{
			// A nonzero userEff plays the skill-use effect first, with setAtkMove as its finish
			// callback; otherwise the attack starts at once.
			main.sklInfo.setSklUseEffect(main.getCard(mov.userId), mov);
			main.sklInfo.setSklUseFinishedFunc( setAtkMove );
		}
		else 
		{
			setAtkMove(mov);
		}
	}
	
	private void updateAtkMove ()
	{
		
	}
	
	//[callback]発動演出がおわったら、攻撃演出セット開始
	public void setAtkMove (_BATTLE.MOVCSV mov)
	{
		main.atkInfo.setAtkMove( getAtkData(mov) );
	}
	
	//カウンター攻撃モーション開始
	public void setCounterMove (_BATTLE.MOVCSV mov)
	{
		main.atkInfo.setAtkMove( getAtkData(mov) );
	}
	
	//[callback]攻撃終了 次に進む
	public void finishedAtkMove ()
	{
		CDebug.PRINT("攻撃終了 movCsvIndex=" + main.movCsvIndex + "  movCsvMax" + movCsvMax);
		// With NUM 2 and the bound 9 from the example below, turn 2 sets skipFlg after entry 8
		// finishes, since 8+1 >= 9.
		if( (main.movCsvIndex+1) >= movCsvMax && turnNow >= TURN_MAX) {
			_BATTLE.skipFlg = true;
		}
		
		// Drops the finished attack from the head of the order list and redraws it.
		_BATTLE.atkOrder.deleteOrderIndex(0);
		_BATTLE.atkOrder.updateOrderView();
		
		bool isBossDead = main.deadCheck_Boss();
		
		// Bound example: SPT 2 and ATKCSV 3,4 give movCsvMax 5 in turn 1, so entries 3, 4 and 5
		// play and the turn ends after 5; turn 2 plays 6 to 9.
		if(main.movCsvIndex >= movCsvMax )
		{
			CDebug.PRINT("ターン終了");
			state = MAIN_BATTLE_STATE.TURN_END;
		}
		else if(!isBossDead)
		{
			// The next card starts after a 0.17 second pause.
			CEventTimer.startTimer(0.17f, setState_INIT_CARD, "finishedAtkMove");
		}
		
		// A boss defeat overrides TURN_END, and no next-card timer is started for it.
		if(isBossDead) 
		{
			CDebug.PRINT("ボス死亡状態");
			state = MAIN_BATTLE_STATE.BOSS_DEAD;
		}
	}
	
	
	//ターン終了時のカードモーション
	private void initTurnEnd ()
	{
		// Checks ids 1 through ENEMY_MAX+PLAYER_MAX and skips ids that have no card.
		for(int i = 0; i < _BATTLE.ENEMY_MAX+_BATTLE.PLAYER_MAX; i++)
		{
			if(main.getCardFlg(i+1) == true)
			{
				BATTLE_CardObject tCard = main.getCard(i+1);
				tCard.updatePiyo();
			}
		}
		
		// Waits one second after the piyo update before finishedTurnEnd picks the next turn or the
		// result.
		CEventTimer.startTimer(1, finishedTurnEnd, "initTurnEnd");
	}
	
	private void updateTurnEnd ()
	{
		
	}
	
	public void finishedTurnEnd()
	{
		// With NUM 2, turn 1 moves to INIT_TURN with turnNow 2, and turn 2 goes to RESULT.
		if(turnNow <  TURN_MAX)
		{
			setState_INIT_TURN( turnNow+1 );
		}
		else
		{
			setGameState( BATTLE_gameMain.GAME_STATE.RESULT );
		}
	}
	
	//ボス即死デモの初期化
	private void initBossDead ()
	{
		// The boss card is fetched by the fixed id 11; its explosion plays with its UI hidden for
		// 1.8 seconds before setNextBossDead goes to the result.
		BATTLE_CardObject bossCard = main.getCard(11);
		bossCard.playAnime("BOMB", 1, true);
		bossCard.setUiViewFlg(false);

		CEventTimer.startTimer(1.8f, setNextBossDead ,"bossDead");
		SoundManage.playSeDelay(21,1);
		
	}
	
	private void updateBossDead ()
	{
		
	}
	
//	[callback]
	public void setNextBossDead ()
	{
		setGameState( BATTLE_gameMain.GAME_STATE.RESULT );
	}
	
	//=================================================
	public static _BATTLE.ATKDATA getAtkData (_BATTLE.MOVCSV mov)
	{
		_BATTLE.ATKDATA ret = new _BATTLE.ATKDATA();
		ret.atkerId 	= mov.userId;
		ret.atkerEff 	= mov.userEff;
		ret.atkType 	= mov.userMoveId & 0x00ff;
		ret.atkEff 		= mov.userMoveEff;
		ret.tgtId 		= mov.tgtId;
		ret.atkClm 		= (mov.userMoveId & 0x0300) >> 8;
	
		ret.frameCnt 	= 0;
		if(mov.userEff != 0 )
		{
			ret.state = 0;
		}
		else
		{
			ret.state = 1;
		}

		
		ret.sklName		= mov.sklName;
		ret.damage 		= mov.tgtParam;
		ret.exceId 		= mov.exceId;
		if(mov.userMoveEff == BATTLE_atkInfo.EFFTYPE_CRITICAL) ret.critical = true;
		else                     ret.critical = false;
		
		//-----initialize
		ret.continueCnt = 0;
		ret.movCsvIdx = mov.index;
		return ret;
	}
	
	
	//=====================================================================
	//=====================================================================
	//=====================================================================
	#region -------------extern setter
	//ターン初期化処理へ
	public void setState_INIT_TURN(int newTurn)
	{
		turnNow = newTurn;
		state = (object)MAIN_BATTLE_STATE.INIT_TURN;
	}
	
	//カードの初期化へ
	public void setState_INIT_CARD ()
	{
		state = (object)MAIN_BATTLE_STATE.INIT_CARD;
	}
	
	#endregion
		
	public int getTurnNow()
	{
		return turnNow;
	}
	
	/// <summary>
	/// Gives the last entry index of turn turnNow, counting from 1 with skills first; a turnNow
	/// beyond t_atkTrn's length throws IndexOutOfRangeException.
	/// </summary>
	public void calcMovCsvMax()
	{
		movCsvMax = CJsonParam.getParamInt("SPT"); //movCsvの最大は、スペル＋攻撃回数
		for(int i = 0; i < turnNow; ++i)
		{
			movCsvMax += t_atkTrn[ i ];
		}
	}
	
	
	//=======================================
	//スキップ仕様で朝攻撃終了時にゲーム終了
	//=======================================
	public void updateSkipData (_BATTLE.MOVCSV mov)
	{
		_BATTLE.ATKDATA atkData = getAtkData(mov);
		int hp_sub = atkData.damage[0];
		BATTLE_CardObject atker = _BATTLE.scene_Main.getCard(atkData.atkerId);
		// Hits every target for an all-attack, a multi-attack, a nonzero column or a boss
		// attacker; targets whose card is dead now are passed over.
		if(atkData.atkType == BATTLE_atkInfo.MOVETYPE_ALLATK || atkData.exceId == BATTLE_atkInfo.EXCEID_MULTIATK || atkData.atkClm != 0 || atker.isBoss())
		{
			for (int i=0; i <  atkData.tgtId.Length; i++ )
			{
				var enemy = _BATTLE.scene_Main.getCard ( atkData.tgtId [ i ] );
				if( enemy.isDead()){
					continue;
				}
				
				// damage[0] is the HP loss. damage[1] sets the piyo count for EXCEID_NOACT, and
				// OVERKILL sets HP to 0 after the subtraction.
				_BATTLE.skipData.hp[atkData.tgtId[i] -1] -= hp_sub;
				
				if(atkData.exceId == BATTLE_atkInfo.EXCEID_NOACT) _BATTLE.skipData.piyoCnt[ atkData.tgtId[i] -1 ]= (sbyte)(atkData.damage[1]);  
				else if(atkData.exceId == BATTLE_atkInfo.EXCEID_OVERKILL) _BATTLE.skipData.hp[ atkData.tgtId[i] -1 ]= 0; 
			}
		}
		else
		{
			var enemy = _BATTLE.scene_Main.getCard ( atkData.tgtId [ 0 ] );
			if( !enemy.isDead()){
				_BATTLE.skipData.hp[atkData.tgtId[0] -1] -= hp_sub;
				// For a single target, PENETRATE takes damage[1] off the second target and
				// COUNTERATK takes it off the attacker.
				if(atkData.exceId == BATTLE_atkInfo.EXCEID_PENETRATE || atkData.exceId == BATTLE_atkInfo.EXCEID_COUNTERATK)
				{
					hp_sub = atkData.damage[1];
					if(atkData.exceId == BATTLE_atkInfo.EXCEID_PENETRATE) _BATTLE.skipData.hp[atkData.tgtId[1]-1] -= hp_sub;
					else                    _BATTLE.skipData.hp[atkData.atkerId-1] -= hp_sub;
				}
				else if( atkData.exceId== BATTLE_atkInfo.EXCEID_NOACT ) _BATTLE.skipData.piyoCnt[ atkData.tgtId[0] -1 ]= (sbyte)(atkData.damage[1]);
				else if(atkData.exceId == BATTLE_atkInfo.EXCEID_OVERKILL) _BATTLE.skipData.hp[ atkData.tgtId[0] -1 ]= 0; 
			}
		}
		// Recorded even when the target was dead and no HP changed.
		_BATTLE.skipData.movcsv = mov.index;
	}
}
