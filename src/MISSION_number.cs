/*
 * Draws numbers on a sprite whose parts 7SEG_00 to 7SEG_09 each show one digit, chosen by setting
 * the part's image source X. CalcNum splits a value into seven digits. SetNum then picks, by type,
 * which digits of the value and of _max go to which parts.
 */
using UnityEngine;

public class MISSION_number : CBaseObject {
	private enum TYPE {
		SINK,
		KOUD,
		EXP,LV
	};
	public	int		type;

	/// <summary>
	/// Turns a digit into a source X: digit 4 gives 108.
	/// </summary>
	private int x = 27;

	public MISSION_number() {
	}	
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
	}

	private int[] CalcNum(int _num){
		// Index 0 is the ones digit, and places above the highest digit stay 10. For example, 305
		// gives {5,0,3,10,10,10,10}, so the empty places get source X 270. Only the lowest seven
		// digits are kept.
		int[] ret = new int[7]{10,10,10,10,10,10,10};

		if(1000000 <= _num){
			//100万
			ret[6] = _num / 1000000 % 10;
		}
		if(100000 <= _num){
			//10万
			ret[5] = _num / 100000 % 10;
		}
		if(10000 <= _num){
			//1万
			ret[4] = _num / 10000 % 10;
		}
		if(1000 <= _num){
			//1000
			ret[3] = _num / 1000 % 10;
		}
		if(100 <= _num){
			//100
			ret[2] = _num / 100 % 10;
		}
		if(10 <= _num){
			//10
			ret[1] = _num / 10 % 10;
		}
		//1
		ret[0] = _num % 10;

		return ret;
	}

	public void	SetNum(int _num,int _max) {
		// type is cast to TYPE; values outside 0 to 3 match no case and change nothing.
		switch((TYPE)type){
		case TYPE.SINK:{
			int[] tmp = CalcNum(_num);
			CSsaControl.setImgSrcX(ssSprite, "7SEG_00", x * tmp[2] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_01", x * tmp[1] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_02", x * tmp[0] );

			tmp = CalcNum(_max);
			CSsaControl.setImgSrcX(ssSprite, "7SEG_03", x * tmp[2] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_04", x * tmp[1] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_05", x * tmp[0] );
			break;
		}
		case TYPE.KOUD:{
			int[] tmp = CalcNum(_num);
			CSsaControl.setImgSrcX(ssSprite, "7SEG_03", x * tmp[2] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_04", x * tmp[1] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_05", x * tmp[0] );

			tmp = CalcNum(_max);
			CSsaControl.setImgSrcX(ssSprite, "7SEG_06", x * tmp[2] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_07", x * tmp[1] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_08", x * tmp[0] );
			break;
		}
		case TYPE.EXP:{
			// EXP shows up to seven digits of _num and ignores _max; the other cases show three
			// digits.
			int[] tmp = CalcNum(_num);
			CSsaControl.setImgSrcX(ssSprite, "7SEG_03", x * tmp[6] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_04", x * tmp[5] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_05", x * tmp[4] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_06", x * tmp[3] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_07", x * tmp[2] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_08", x * tmp[1] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_09", x * tmp[0] );
			break;
		}
		case TYPE.LV:{
			int[] tmp = CalcNum(_num);

			CSsaControl.setImgSrcX(ssSprite, "7SEG_07", x * tmp[2] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_08", x * tmp[1] );
			CSsaControl.setImgSrcX(ssSprite, "7SEG_09", x * tmp[0] );
			break;
		}
		}
	}
}
