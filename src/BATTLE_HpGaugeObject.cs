/*
 * Draws a card's HP bar by setting the fill's x scale to the HP fraction times the background's
 * whole-number width. It reports back to its card through setCard's reference, so setCard must be
 * called before setHpGauge or finishedHpGauge. Example: 30 of 120 HP with a background width of
 * 200 gives 50.
 */
using UnityEngine;

/**
 * バトルシーンのHPゲージ
 */
public class BATTLE_HpGaugeObject : MonoBehaviour {
	private const int UPDATE_FRAMES = 10;
	public BATTLE_HpGaugeObject():base(){
	}
	
	/**
	* HPゲージの中身。
	*/
	public GameObject gauge;
	/**
	* HPゲージの外枠。
	*/
	public GameObject gaugeBg;
	
	/**
	* HPゲージの親オブジェクト
	*/
	private BATTLE_CardObject card;
	
	/**
	* アップデートする前に、HPゲージが最終的に指すHP値を保持しておく
	*/
	private float afterNum;
	/**
	* ゲージの最大値
	*/
	private float maxNum;
	
	//ゲージ表示フラグ＝false:非表示
	private bool viewFlg = true;
	
	/**
	* 時間経過でHPゲージを動かすときに呼ばれるコールバック
	* @params value 再計算したそのフレームの目的値
	*/
	public void updateHpGauge( float value )
	{
		setHp( value, this.maxNum );
	}
	/**
	* ゲージ変更完了時の最終処理
	*/
	public void finishedHpGauge()
	{
		card.finishedHpGauge();
	}
	
	public void setHpGauge( int nowHp, int damage, int max )
	{
		//目的値を保持しておく
		this.afterNum = nowHp - damage;
		this.maxNum = max;
		
		if( this.afterNum < 0 )
		{
			this.afterNum = 0;
		}
		
		//ゲージの更新
		setHp( afterNum, max );
		// The card checks its own HP in this callback and starts the death animation when the HP
		// is below 1.
		card.finishedHpGauge();
	}
	
	/**
	* HPゲージの表示を更新する
	* @params num HP数値
	* @params max 最大HP数値
	*/
	public void setHp( float num, float max )
	{
		float pos = num / max * (int)(this.gaugeBg.transform.localScale.x);

		Vector3 workP = this.gauge.transform.localPosition;
		workP.x = pos;
		workP.y = 12f;
		this.gauge.transform.localScale = workP;
	}
	
	public void setViewFlg( bool flg )
	{
		viewFlg = flg;
		if( viewFlg )
		{
			this.gameObject.SetActive( true );
		}
		else
		{
			this.gameObject.SetActive( false );
		}
	}
	
	/**
	* CardObject参照用
	*/
	public void setCard( BATTLE_CardObject cd )
	{
		this.card = cd;
	}
}
