/*
 * Shows the battle outcome. create makes the result object once and puts it on the UI layer, and
 * init picks a win, lose or draw animation and sound from RLT. After more than 20 frames the state
 * rests in WAIT.
 */
using UnityEngine;

public class BATTLE_result : CBaseScene
{
	public enum RESULT_STATE
	{
		INIT = 0,
		RESULT,
		WAIT,
	}
	
	private CBaseObject resultObj;
	
	public BATTLE_result ()
	{
		
	}
	
	
	
	public override void create()
	{
		base.create();
		
		// Kept across create calls; release nulls it so the next create builds a new one.
		if(resultObj == null) 
		{
			resultObj = new GameObject("resultObj").AddComponent<CBaseObject>();
		}
		resultObj.setXYZ(0,0,1);
		resultObj.obj.layer = LayerMask.NameToLayer("UI");
		
		state = (object)RESULT_STATE.INIT;
	}
	
	public override void release()
	{
		base.release();
		if(resultObj != null) 
		{
			resultObj.releaseObject();
		}
		resultObj = null;
		
	}
		
	
	#region -----------------------state stateUpdate

	public override void stateUpdate()
	{
		switch((RESULT_STATE)state)
		{
		case RESULT_STATE.RESULT:
			
			if(frame > 20  ) state = RESULT_STATE.WAIT;
			break;
		
		}
	}
	
	public override System.Object stateInit()
	{
		System.Object ret = state;
		switch((RESULT_STATE)state)
		{
		case RESULT_STATE.INIT:
			init();
			break;
		}
		return ret;
	}
	
	
	#endregion

	public void init()
	{
		_BATTLE.skipAllow = true;
		
		int result = CJsonParam.getParamInt("RLT");
		
		SoundManage.stopBgm();
		SoundManage.playSe(52);
		// RLT 1 is a win and 2 is a loss; any other value, 0 included, shows a draw.
		switch(result)
		{
		case 1:
			resultObj.playAnime("BAT_UI_WIN_ssa", 1, true);
			SoundManage.playSeDelay(24, 0.2f);
			break;
		case 2:
			resultObj.playAnime("BAT_UI_LOSE_ssa", 1, true);
			SoundManage.playSeDelay(25, 0.2f);
			break;
		default:
			resultObj.playAnime("BAT_UI_DRAW_ssa", 1, true);
			SoundManage.playSeDelay(26, 0.2f);
			break;
		}
		
		state = (object)RESULT_STATE.RESULT;
	}
	
	
	

	
	
	
}
