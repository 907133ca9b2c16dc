/*
 * Shows a three-digit number on a sprite that stays hidden until a value is set. moneySetNum plays
 * one animation. staSetNum plays an in animation and, when it finishes, an out animation. The
 * digits are written again after each play.
 */
using UnityEngine;

public class MISSION_sta : CBaseObject {
	public	int		type;

	private	int		num;
	private int x = 23;

	public MISSION_sta() {
	}	
	
	public override void Awake() {
		base.Awake();
	}

	void Start(){
		ssSprite.enabled = false;
		gameObject.renderer.enabled = false;
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
	}
	
	//-------------------------------------------------------
	//資金用
	//-------------------------------------------------------
	public void moneySetNum(int _num){
		gameObject.renderer.enabled = true;
		ssSprite.enabled = true;
		playAnime("MIS_STAmoney_ssa",1,true);
		ssSprite.AnimFrame = 0;
		ssSprite.Play();
		
		CalcNum(_num);
	}

	public void	staSetNum(int _num) {
		gameObject.renderer.enabled = true;
		ssSprite.enabled = true;
		num = _num;
		//アニメ設定
		if(type == 2){
			//減算の場合
			playAnime("MIS_STAsub_IN_ssa",1,true);
		}else{
			playAnimeClone("MIS_STAadd_IN_ssa",type,1,true);
		}
		CalcNum(num);

		// Set after playAnime, because playAnime clears AnimationFinished when it starts an
		// animation.
		ssSprite.AnimationFinished = setAnimeOut;
	}
	private void setAnimeOut(SsSprite sprite){
		// Runs once; the callback is cleared at the end so the out animation does not restart
		// itself.
		if(type == 2){
			//減算の場合
			playAnime("MIS_STAsubOUT_ssa",1,true);
		}else{
			playAnimeClone("MIS_STAadd_OUT_ssa",type,1,true);
		}
		CalcNum(num);

		//設定したの消す
		ssSprite.AnimationFinished = null;
	}

	private int[] CalcNum(int _num){
		if(_num < 0){
			_num *= -1;
		}

		// The sign is dropped and leading places stay 0, with NUM00 taking hundreds. -57 gives
		// {7,5,0}, so NUM02 gets 23*7+24=185.
		int[] ret = new int[3]{0,0,0};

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

		CSsaControl.setImgSrcX(ssSprite, "NUM02", x * ret[0] + 24 );
		CSsaControl.setImgSrcX(ssSprite, "NUM01", x * ret[1] + 24 );
		CSsaControl.setImgSrcX(ssSprite, "NUM00", x * ret[2] + 24 );

		ssSprite.UpdateAlways();

		return ret;
	}
}
