/*
 * Plays the helper-attack sequence on the boss card and applies the helper's damage to it. create
 * builds the helper sprite and two text labels and leaves the state at INIT. stateInit then runs
 * init, which moves to WAIT, and stateUpdate moves to COME after 30 frames. From COME on, each
 * animation's AnimationFinished callback starts the next stage: setStateAttack, then setStateFade,
 * then setStateDamage. After DAMAGE, stateUpdate checks the boss HP and either ends the game
 * through BOSSDEAD or returns to the main phase through MAINWAIT.
 */
using UnityEngine;

public class BATTLE_help : CBaseScene
{
	public enum HELP_STATE
	{
		INIT = 0,
		WAIT,
		COME,
		ATTACK,
		FADE,
		DAMAGE,
		BOSSDEAD,
		MAINWAIT
	}
	/// <summary>
	/// Created in create only if not already set, so an existing object is reused; release frees it
	/// and clears the field.
	/// </summary>
	public CBaseObject helper;
	CTextObject txtRanking;
	CTextObject txtHelperName;

	public BATTLE_help()
	{

	}

	/// <summary>
	/// Runs from stateInit in the INIT state. It subtracts the first comma-separated ODMCSV value
	/// from skipData.hp[10]. setStateDamage later subtracts the same value from the live card, so
	/// the two are updated separately.
	/// </summary>
	public void init()
	{
		//渡されたダメージを上乗せ
		int damage = CJsonParam.getParamIntArray("ODMCSV",',')[0];
		_BATTLE.skipData.hp[10] -= damage;
		state = HELP_STATE.WAIT;
	}

	public override void create()
	{
		CDebug.PRINT("BATTLE_help_create");
		BATTLE_gameMain gbm = (BATTLE_gameMain)gameMain;

		if(helper == null)
		{
			GameObject obj = new GameObject("helper");
			helper = obj.AddComponent<CBaseObject>();
		}
		helper.gameObject.layer = LayerMask.NameToLayer("UI");
		helper.setXYZ(0,0,10);
		// Each call swaps one named texture part of the helper sprite for a texture from gameMain.
		helper.updateChangeTexture(gbm.getChengeTex("mc_help_card_l"),"CARD_SUP_LL1");
		helper.updateChangeTexture(gbm.getChengeTex("mc_help_card_l"),"CARD_SUP_LL2");
		helper.updateChangeTexture(gbm.getChengeTex("mc_help_word"),"TEXT");
		helper.updateChangeTexture(gbm.getChengeTex("mc_help_iplogo"),"LOGO");
		helper.updateChangeTexture(gbm.getChengeTex("mc_help_card_m"),"CARD_SUP");
		helper.updateChangeTexture(gbm.getChengeTex("mc_boss"),"CARD");

		txtHelperName = CTextObject.createText("txt_HelperName");
		txtHelperName.setLayerAndPriority("UI",5);
		txtHelperName.setColor(_BATTLE.TEXT_COLOR);
		txtHelperName.setAnchor(TextAnchor.UpperCenter);
		txtRanking = CTextObject.createText("txt_Ranking");
		txtRanking.setLayerAndPriority("UI",5);
		txtRanking.setColor(_BATTLE.TEXT_COLOR);
		txtRanking.setAnchor(TextAnchor.UpperCenter);

		// Leaving the state at INIT makes stateInit call init, which then moves on to WAIT.
		state = HELP_STATE.INIT;
	}

	public override void release()
	{
		base.release();
		iTween.Stop();
		if(helper != null)
		{
			helper.releaseObject();
			helper = null;
		}
		if(txtHelperName != null)
		{
			Object.Destroy(txtHelperName.gameObject);
			txtHelperName = null;
		}
		if(txtRanking != null)
		{
			Object.Destroy(txtRanking.gameObject);
			txtRanking = null;
		}
	}

	public override void stateUpdate()
	{
		switch ((HELP_STATE)state)
		{
		case HELP_STATE.WAIT:
			{
				// The WAIT state lasts for more than 30 frames before the helper comes in.
				if(frame>30)
				{
					state = HELP_STATE.COME;
				}
			}
			break;
		case HELP_STATE.DAMAGE:
			{
				// After more than 10 frames, rereads the HP that setStateDamage already lowered.
				// With 1200 HP and 500 damage it is 700, so the state goes to MAINWAIT; with 300
				// HP it is -200, below 1, so it goes to BOSSDEAD.
				if(frame>10)
				{
					BATTLE_CardObject card = _BATTLE.scene_Main.getCard(11);
					int boss_HP = card.getHp();
					if(boss_HP < 1)
					{
						state = HELP_STATE.BOSSDEAD;
					}
					else
					{
						state = HELP_STATE.MAINWAIT;
					}
				}
			}
			break;
		}
	}

	public override object stateInit()
	{
		object ret = state;
		switch ((HELP_STATE)state)
		{
		case HELP_STATE.INIT:
			{
				init();
			}
			break;
		case HELP_STATE.COME:
			{
				helper.playAnime("BAT_BG_Help01_ssa",1,true);
				// From here the end callbacks, not stateUpdate, drive ATTACK, FADE and DAMAGE,
				// because each stage swaps AnimationFinished for the next one.
				helper.ssSprite.AnimationFinished = setStateAttack;

				string raknStr = "前週 "+CJsonParam.getParamString("RAN")+"位";
				string nameStr = CJsonParam.getParamString("HLN");
				// A RAN of 0 blanks the ranking line, but the helper name is still shown.
				if(CJsonParam.getParamInt("RAN") == 0)
				{
					raknStr = string.Empty;
				}

				txtRanking.setText(raknStr);
				txtRanking.setPosition(150,398);
				txtRanking.setAlpha(0);
				txtRanking.setAlphaAnimationWait(0f,1f,5,51);
				txtRanking.setFontSize(_BATTLE.DEFAULT_FONTSIZE);

				txtHelperName.setText(nameStr);
				txtHelperName.setPosition(60,-357);
				txtHelperName.setAlpha(0);
				txtHelperName.setAlphaAnimationWait(0f,1f,5,51);
				txtHelperName.setFontSize(_BATTLE.DEFAULT_FONTSIZE);

				// Starts fading both labels after 194/60, about 3.23 seconds. textDelete checks
				// for null because release clears these fields.
				CEventTimer.startTimer(194f/60f,textDelete,"rankText_del");

				SoundManage.playSe(SoundManage.eSE_LIST.BATTLE_SUPPORT_ATK_START);
				SoundManage.playSeDelay(SoundManage.eSE_LIST.BATTLE_SUPPORT_ATK_VOICE,3.7f);
			}
			break;
		case HELP_STATE.BOSSDEAD:
			{
				BATTLE_CardObject card = _BATTLE.scene_Main.getCard(11);
				card.playAnime("BOMB",1,true);
				card.setUiViewFlg(false);
				// Waits 1.3 seconds, which leaves time for the BOMB animation, before switching
				// the game to RESULT.
				CEventTimer.startTimer(1.3f,setGameState,BATTLE_gameMain.GAME_STATE.RESULT,"help_BOSSDEAD");
			}
			break;
		case HELP_STATE.MAINWAIT:
			{
				// 13/20f is float division, so the return to MAIN comes after 0.65 seconds.
				CEventTimer.startTimer(13/20f,setGameState,BATTLE_gameMain.GAME_STATE.MAIN,"help_MAINWAIT");
			}
			break;
		}

		return ret;
	}

	public void textDelete()
	{
		if(txtRanking != null)
		{
			txtRanking.setAlphaAnimation(1,0f,8);
		}
		if(txtHelperName != null)
		{
			txtHelperName.setAlphaAnimation(1,0f,8);
		}
	}

	public override void keyCheck()
	{
	}

	void setStateAttack(SsSprite sprite)
	{
		int hak = CJsonParam.getParamInt("HAK");

		txtHelperName.setViewFlg(false);
		txtRanking.setViewFlg(false);

		// HAK values 2 and 3 pick their own attack animations; any other value uses ATK01.
		switch (hak)
		{
		case 2:
			helper.playAnime("BAT_SUP_ATK02_ssa",1,true);
			break;
		case 3:
			helper.playAnime("BAT_SUP_ATK03_ssa",1,true);
			break;
		default:
			helper.playAnime("BAT_SUP_ATK01_ssa",1,true);
			break;
		}
		helper.ssSprite.AnimationFinished = setStateFade;

		// Hides every present, living battle card while the attack plays; setStateFade shows them
		// again.
		_BATTLE.scene_Main.setCardActive(false);
		state = HELP_STATE.ATTACK;
	}

	public void setStateFade(SsSprite sprite)
	{
		txtHelperName.setViewFlg(false);
		txtRanking.setViewFlg(false);

		helper.playAnime("BAT_SUP_ATK_OUT_ssa",1,true);
		helper.ssSprite.AnimationFinished = setStateDamage;
		_BATTLE.scene_Main.setCardActive(true);
		state = HELP_STATE.FADE;
		// Skipping stays off from FADE onward; BATTLE_main.init turns it back on.
		_BATTLE.skipAllow = false;
	}

	public void setStateDamage(SsSprite sprite)
	{
		// Uses the same first ODMCSV value as init. It plays the damage animation, lowers the
		// card's HP, shows the number and refreshes the gauge.
		int dmg = CJsonParam.getParamIntArray("ODMCSV",',')[0];
		helper.playReset();
		int boss_HP;
		{
			BATTLE_CardObject ret0 = _BATTLE.scene_Main.getCard(11);
			boss_HP = ret0.getHp();
			ret0.playAnime("DMG",1,true);
			ret0.setDamageEff(_BATTLE.DMGEFF_TYPE.TRI);
			ret0.setHp(boss_HP -= dmg);
			ret0.setDamageNum(dmg,0);
			ret0.hpGauge.setHp(ret0.getHp(),ret0.getHpMax());
			SoundManage.playSe(SoundManage.eSE_LIST.BATTLE_SUPPORT_IN);
		}
		state = HELP_STATE.DAMAGE;
	}
}
