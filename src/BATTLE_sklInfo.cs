/*
 * Plays the skill presentation in battle: a use effect on the acting card with an optional cut-in
 * and the skill name, then the target effects. Each phase ends through a CEventTimer that fires
 * one stored callback. sklUseFinished comes after 0.7 or 1.5 s, and sklTgtFinished after 1.3 s.
 * Target effects set icon values and card animations from mov.tgtEff, while the surprise type
 * instead swaps the card positions of one side. Card lookups go through _BATTLE.scene_Main.
 */
using UnityEngine;

public class BATTLE_sklInfo : MonoBehaviour {
	public delegate void movcsvCallback(_BATTLE.MOVCSV mov);
	public event movcsvCallback sklUseFinished;
	public delegate void eventCallback();
	public event eventCallback sklTgtFinished;

	private const int SKLNAME_STARTPOS_X = 350;
	private const int SKLNAME_VIEWPOS_X = -290;
	private const int SKLNAME_POS_Y	= -350;
	private const int SKLNAME_POS_Z	= 1;

	//スキルステータス補正の種類
	public const int SPTTYPE_NONE		= 0;
	public const int SPTTYPE_UP_ATK		= 1;
	public const int SPTTYPE_UP_DEF		= 2;
	public const int SPTTYPE_UP_SPD		= 3;
	public const int SPTTYPE_DOWN_ATK	= 4;
	public const int SPTTYPE_DOWN_DEF	= 5;
	public const int SPTTYPE_DOWN_SPD	= 6;
	public const int SPTTYPE_STRENGTH	= 7;
	public const int SPTTYPE_SURPRISE	= 8;
	public const int SPTTYPE_WARNING	= 9;

	public const int SPTTYPE_UP_SKL		= 10;
	public const int SPTTYPE_DOWN_SKL	= 11;

	private _BATTLE.MOVCSV movcsv;

	public CBaseObject cutinP;
	public CBaseObject cutinE;
	private CTextObject text;
	
	private void Awake () {
		init();
	}

	/// <summary>
	/// Creates the text and cut-in objects only when they are missing, then resets all three to
	/// hidden, so repeated calls reuse them.
	/// </summary>
	public void init(){
		if(text == null){
			text = CTextObject.createText("text_sklName");
		}

		text.setText(string.Empty);
		text.setLayerAndPriority("UI",1f);
		text.setAnchor(TextAnchor.MiddleCenter);
		text.setPosition(0,-322);
		text.setFontSize(_BATTLE.DEFAULT_FONTSIZE);
		text.setColor(_BATTLE.TEXT_COLOR);
		text.setFontStyle(CTextObject.STYLE.SHADOW);
		text.setViewFlg(false);
		
		if(cutinP == null){
			cutinP = CBaseObject.createObject("_cutinP");
		}
		cutinP.setXYZ(0f,0f,50f);
		cutinP.playReset();
		cutinP.setActiveFlg(false);

		if(cutinE == null){
			cutinE = CBaseObject.createObject("_cutinE");
		}
		cutinE.setXYZ(0f,0f,50f);
		cutinE.playReset();
		cutinE.setActiveFlg(false);

	}
	public void setCutinTexture(Texture2D pltex,Texture2D entex){
		if(cutinP != null){
			cutinP.createChangeTexture(pltex,"CUTIN");
		}
		if(cutinE != null){
			cutinE.createChangeTexture(entex,"CUTIN");
		}
	}
	//スキル発動の演出
	public void setSklUseEffect(BATTLE_CardObject card,_BATTLE.MOVCSV mov){
		float addTime = 1f;
		// Kept so the callback, fired later by the timer, receives this move; a new call before
		// then replaces it.
		movcsv = mov;

		// userEff 3 or 4 adds a cut-in on the acting card's side and stretches the wait from 0.7 s
		// to 1.5 s.
		bool flag = (mov.userEff == 3 || mov.userEff == 4);

		card.playAnime("SUP_IN_CARD",1,true);
		card.cardEff.setActiveFlg(true);
		card.cardEff.spriteObject.playAnime("BAT_CARD_SUP_IN_ssa",1,true);
		card.cardEff.spriteObject.setAnimeNext("_INVISIBLE");

		SoundManage.playSe(35);
		
		//カットイン
		if(flag){
			SoundManage.playSe(54);
			if(card.isPlayer()){
				cutinP.playAnime("BAT_UI_CUTIN_"+card.getGroup()+"_ssa",1,true);
				cutinP.setAnimeNext("_INVISIBLE");
			}else{
				cutinE.playAnime("BAT_UI_CUTIN_"+card.getGroup()+"_ssa",1,true);
				cutinE.setAnimeNext("_INVISIBLE");
			}
			addTime = 1.5f;
		}else{
			addTime = 0.7f;
		}
		
		//テキストの設定
		CEventTimer.startTimer(addTime,callSklUseFinishedFunc,"sklUseEffect");

		text.setText(mov.sklName);
		text.setAlpha(0f);
		text.setAlphaAnimation(0f,1f,2);
		text.setViewFlg(true);

	}
	public void setSklUseFinishedFunc(movcsvCallback evt){
		// Assignment replaces any handler added with +=, so only one listener is kept.
		sklUseFinished = evt;
	}
	public void callSklUseFinishedFunc(){
		// Fades the skill name back out as the listener runs.
		text.setAlphaAnimation(1f,0f,8);
		if(sklUseFinished != null){
			sklUseFinished(movcsv);
		}
	}
	//ターゲット演出（ターゲットの数だけ処理をかける
	public void setSklTargetEffect(_BATTLE.MOVCSV mov){

		// Swaps card positions for the whole side instead of per-target effects.
		if(mov.tgtEff == SPTTYPE_SURPRISE){
			cardReplace(mov);
			SoundManage.playSe(38);
		}else{
			// Each tgtId is looked up on the main scene and given its own effect.
			for(int i=0; i<mov.tgtId.Length; ++i){
				BATTLE_CardObject tgt = getCard(mov.tgtId[i]);
				setTargetEffect(tgt,mov);
			}
		}

		float time = 1.3f;
		// Fires once for the whole skill, however many targets were handled.
		CEventTimer.startTimer(time,callSklTgtFinishedFunc,"sptSkl_use");
	}
	
	public void sklTweenUpdate(int param){

	}
	//ターゲット演出終了イベント
	public void setSklTgtFinishedFunc(eventCallback evt){
		// Assignment replaces any earlier handler, as with setSklUseFinishedFunc.
		sklTgtFinished = evt;
	}
	public void callSklTgtFinishedFunc(){

		if(sklTgtFinished != null){
			sklTgtFinished();
		}
	}
	//ターゲットの演出、タイプは取得したデータによって変化するために注意
	public void setTargetEffect(BATTLE_CardObject card,_BATTLE.MOVCSV mov){
		// Boss cards take only the four down effects; any other type returns before any animation,
		// including the final Still.
		if(card.isBoss()){
			switch(mov.tgtEff){
				case SPTTYPE_DOWN_ATK:
				case SPTTYPE_DOWN_DEF:
				case SPTTYPE_DOWN_SPD:
				case SPTTYPE_DOWN_SKL:
					break;
				default:
					return;
			}
		}

		if(mov.tgtEff == SPTTYPE_STRENGTH){
			card.cardIcon.setParam("W",1);
			card.playAnime("SUP_W_CARD",1,true);
			card.cardEff.spriteObject.playAnime("BAT_CARD_SUP_W_ssa",1,true);
			card.cardEff.spriteObject.setAnimeNext("_INVISIBLE");
		}else if(mov.tgtEff == SPTTYPE_WARNING){
			card.playAnime("EFF_EXC",1,true);
			SoundManage.playSe(39);
		}else{
			string head;
			int neg = 0;
			string statusType;
			// neg becomes the SKL image's source y in setImgSrcY below; types other than the eight
			// stat changes, such as NONE and SURPRISE, return with no effect.
			switch(mov.tgtEff){
				case SPTTYPE_UP_ATK:
				case SPTTYPE_DOWN_ATK:
					neg = 216;
					statusType = "ATK";
					break;
				case SPTTYPE_UP_DEF:
				case SPTTYPE_DOWN_DEF:
					neg = 72;
					statusType = "DEF";
					break;
				case SPTTYPE_UP_SPD:
				case SPTTYPE_DOWN_SPD:
					neg = 144;
					statusType = "SPD";
					break;
				case SPTTYPE_UP_SKL:
				case SPTTYPE_DOWN_SKL:
					neg = 0;
					statusType = "SKL";
					break;
				default:
					return;
			}
			switch(mov.tgtEff){
				case SPTTYPE_UP_ATK:
				case SPTTYPE_UP_DEF:
				case SPTTYPE_UP_SPD:
				case SPTTYPE_UP_SKL:
					head = "UP";
					// Up effects store tgtParam[0] as it is and down effects store it negated,
					// both cast to short. DOWN_DEF with 20 sets DEF to -20 and uses the DWN
					// animations with source y 72.
					card.cardIcon.setParam(statusType,(short)mov.tgtParam[0]);
					SoundManage.playSe(36);
					break;
				default:
					head = "DWN";
					card.cardIcon.setParam(statusType,(short)(-1*mov.tgtParam[0]));
					SoundManage.playSe(37);
					break;
			}
			card.spriteObj.playReset();
			card.playAnime("SUP_"+head+"_CARD",1,true);
			card.cardEff.spriteObject.playAnimeClone("BAT_CARD_SUP_"+head+"_ssa",card.getCardIndex()-1,1,true);
			card.cardEff.spriteObject.setAnimeNext("_INVISIBLE");
			CSsaControl.setImgSrcY(card.cardEff.spriteObject.ssSprite,"SKL",neg);
			card.ssSprite.UpdateAlways();
		}

		// Queues the Still animation after the strength, warning or stat effect.
		card.setAnimeNext("Still");
	}
	//カードの入れ替え
	public void cardReplace(_BATTLE.MOVCSV mov){
		BATTLE_CardObject[] cards;
		Vector3[] tgtPos;

		// Target ids above _BATTLE.PLAYER_MAX pick the enemy side, where a boss in slot 0 blocks
		// the swap.
		if(mov.tgtId[0] > _BATTLE.PLAYER_MAX){
			cards = getCardEnemy();
			tgtPos = _BATTLE.tbl_enemyPos;
			if(cards[0] != null && cards[0].isBoss()){
				return;
			}
		}else{
			cards = getCardPlayer();
			tgtPos = _BATTLE.tbl_playerPos;
		}
		for(int i=0; i<10; ++i){
			// (i+15)%10 equals (i+5)%10, so slot 0 goes to position 5, slot 4 to 9 and slot 5 to
			// 0. The two halves of the ten slots trade places, and empty slots are skipped.
			Vector3 v = tgtPos[ (i+15) % 10 ];

			if(cards[i] != null){
				cards[i].cardReplace(v);
			}
		}
	}

	/// <summary>
	/// These three lookups forward to _BATTLE.scene_Main.
	/// </summary>
	private BATTLE_CardObject getCard(int idx){
		return _BATTLE.scene_Main.getCard(idx);
	}

	private BATTLE_CardObject[] getCardPlayer(){
		return _BATTLE.scene_Main.getCardPlayer();
	}
	private BATTLE_CardObject[] getCardEnemy(){
		return _BATTLE.scene_Main.getCardEnemy();
	}
}
