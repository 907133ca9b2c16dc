/*
 * Shows a one-shot hit effect chosen by damage type, with unknown types using the single-hit
 * animation. When the animation finishes, deleteDamageEff clears it and deactivates the object,
 * ready to be reused.
 */
using UnityEngine;

/**
* ダメージ表示演出ヒット表示
*/
public class BATTLE_DamageEffObject : CBaseObject {
	
	public override void Awake () {
		base.Awake ();
	}
	
	/**
	* アニメーション終了
	*/
	public void deleteDamageEff( SsSprite sprite )
	{
		this.ssSprite.ResetAnimationStatus();
		this.ssSprite.Animation = null;
		this.gameObject.SetActive( false );
	}
	
	/**
	* 表示するエフェクトを決める
	*/
	public void setDamageEff( _BATTLE.DMGEFF_TYPE type )
	{
		string strName = string.Empty;
		
		switch( type )
		{
		case _BATTLE.DMGEFF_TYPE.CRIT:
			strName = "BAT_EFF_DMG_Critical_ssa";
			break;
		case _BATTLE.DMGEFF_TYPE.TRI:
			strName = "BAT_EFF_DMG_Triple1_ssa";
			break;
		case _BATTLE.DMGEFF_TYPE.TRIUP:
			strName = "BAT_EFF_DMG_Triple2_ssa";
			break;
		default:
			strName = "BAT_EFF_DMG_single_ssa";
			break;
		}
		
		this.gameObject.SetActive( true );
		playAnime( strName, 1, true );
		// The callback is set after playAnime, so playing the animation does not wipe it out.
		this.ssSprite.AnimationFinished = deleteDamageEff;
	}
}
