/*
 * Stops the iTween animations on obj when hidden, sets visibility, and stores a caller-set index.
 */
using UnityEngine;

public class BATTLE_CardAtkOrder : CBaseObject {
	public BATTLE_CardAtkOrder () {
		
	}

	public void setViewFlg(bool flg)
	{
		if (flg == false)
		{
			iTween.Stop(obj);
		}
		setActiveFlg(flg);
	}

	private int nowIdx;
	
	public int getNowIdx(){return nowIdx;}
	public void setNowIdx(int index){nowIdx = index;}
}
