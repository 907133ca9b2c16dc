/*
 * Plays the pre-battle skill entries 1 to SPT one after another, then hands control to the battle
 * state. Entries marked as counter data are passed over. Each skill plays a user effect and then a
 * target effect, and sklInfo finish callbacks move main.movCsvIndex along. When none remain,
 * movCsvIndex is left at SPT so the battle continues from the next entry.
 */
using UnityEngine;

public class BATTLE_main_skill : CBaseScene
{
	enum MAIN_SKILL_STATE 
	{
		NULL = -1,
		INIT = 0,
		INIT_TURN,
		INIT_CARD,
		USEREFF,
		TGTEFF,
		WAIT,
	}
	
	private BATTLE_main main; //本体
	private int SKLNUM;       //T_SPTの宣言数
	
	private _BATTLE.MOVCSV mov; //今回処理する技
	
	public BATTLE_main_skill( 	BATTLE_main parent)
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
	}
	
	
	public void resetScene()
	{
		statePrev = (object)MAIN_SKILL_STATE.NULL; 
		state = (object)MAIN_SKILL_STATE.INIT;
		SKLNUM = CJsonParam.getParamInt("SPT");
	}
	
	public override void stateUpdate()
	{
		switch((MAIN_SKILL_STATE)state)
		{
		case MAIN_SKILL_STATE.WAIT:
			updateWait();
			break;
		}
	}
	
	public override System.Object stateInit()
	{
		System.Object ret = state;
		switch((MAIN_SKILL_STATE)state)
		{
		case MAIN_SKILL_STATE.INIT:
			CDebug.PRINT("Init " +  frame);
			init();
			break;
			
		case MAIN_SKILL_STATE.USEREFF :
			initUserEff();
			break;
			
		case MAIN_SKILL_STATE.TGTEFF : 
			initTgtEff();
			break;
		}
		return ret;
	}
	
	
	
	//スキルモーション開始
	public void init ()
	{
		//-------------------- スキルなし or 全スキル終了 ではじめる ---------------
		if(SKLNUM == 0 || SKLNUM == checkInfoCounter())
		{
			main.movCsvIndex = SKLNUM;
			main.setBattleMainState(BATTLE_main.MAIN_STATE.BATTLE);
			return;
		}
		//----------------------------------------
		main.movCsvIndex = 1;
		main.setCardMotion("Still");
		state = (object)MAIN_SKILL_STATE.USEREFF;
	}
	
	
	/// <summary>
	/// Inits the user eff.
	/// </summary>
	private void initUserEff ()
	{
		bool isSkill = false;
		// Advances main.movCsvIndex past counter-data entries; i only bounds the number of steps,
		// and mov keeps the first non-counter entry.
		for(int i = main.movCsvIndex; i <= SKLNUM; i++)
		{
			mov = BATTLE_main.getParamMov(main.movCsvIndex);
			if(mov.exceId != BATTLE_atkInfo.EXCEID_COUNTERDATA) 
			{
				isSkill = true;
				break;
			}
			main.movCsvIndex ++;
		}
		
		//終了処理
		if(isSkill == false) 
		{
			main.movCsvIndex = SKLNUM;
			main.setBattleMainState(BATTLE_main.MAIN_STATE.BATTLE);
			return;
		}
				
		main.sklInfo.setSklUseEffect(main.getCard(mov.userId), mov);
		main.sklInfo.setSklUseFinishedFunc( setFinishedFuncUserEff );
	}
	
	
	
	//[callback] Userの状態終了
	public void setFinishedFuncUserEff (_BATTLE.MOVCSV mov)
	{
		
		// When the next entry is a warning, its user effect plays right after this one, and the
		// target effect later uses the index reached.
		if(BATTLE_main.getParamMov(mov.index+1).tgtEff == BATTLE_sklInfo.SPTTYPE_WARNING)
		{
			main.movCsvIndex = mov.index+1;
			initUserEff();
		}else{
		//TGTEFF.TGTEFF の処理をするための情報詰め詰め
		state = (object)MAIN_SKILL_STATE.TGTEFF;
		}
	}
	

	/// <summary>
	/// Inits the target eff.
	/// </summary>
	private void initTgtEff ()
	{
		CDebug.PRINT("__initTgtEff()");
		mov = BATTLE_main.getParamMov(main.movCsvIndex);
		main.sklInfo.setSklTargetEffect(mov);
		main.sklInfo.setSklTgtFinishedFunc( setFinishedFuncTgtEff ); //[callback]
	}
	
	
	
	
	// [通知] Targetの状態終了:1セット分終了
	public void setFinishedFuncTgtEff ()
	{
		// After the last skill the index clamps to SKLNUM for battle; otherwise the next entry
		// goes back through USEREFF.
		if(main.movCsvIndex >= SKLNUM) 
		{
			main.movCsvIndex = SKLNUM;
			main.setBattleMainState(BATTLE_main.MAIN_STATE.BATTLE);
		}
		else
		{
			main.movCsvIndex++;
			state = (object)MAIN_SKILL_STATE.USEREFF;
		}
		
	}
	
	private void updateWait ()
	{
		// Waits until more than 10 frames in WAIT, then takes the same step as
		// setFinishedFuncTgtEff.
		if(frame <= 10)
			return;
		
		if(main.movCsvIndex >= SKLNUM) 
		{
			main.movCsvIndex = SKLNUM;
			main.setBattleMainState(BATTLE_main.MAIN_STATE.BATTLE);
		}
		else
		{
			main.movCsvIndex++;
			state = (object)MAIN_SKILL_STATE.USEREFF;
		}
		
	}
	
	
	
	/// <summary>
	/// Gets the info counter.
	/// </summary>
	/// <returns>The info counter.</returns>
	public int checkInfoCounter()
	{
		_BATTLE.MOVCSV mov;
		int counter = 0;
		// Counts entries 1 to SKLNUM.
		for(int i = 1;  i < SKLNUM + 1; i++)
		{
			mov = BATTLE_main.getParamMov(i);
			if(mov.exceId == BATTLE_atkInfo.EXCEID_COUNTERDATA) counter++;
		}
		return counter;
	}
}
