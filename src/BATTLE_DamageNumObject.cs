/*
 * Shows a damage value of up to seven digits. Each digit slot of an SsSprite animation is pointed
 * at one cell of a digit texture. Every play attaches deleteDamageAnime, so the object hides
 * itself once the animation ends.
 */
using UnityEngine;


/**
 * バトルダメージ率計算結果アニメ
 */
public class BATTLE_DamageNumObject : CBaseObject {
	
	private const int DAMAGE_MAX = 9999999;
	//テクスチャ幅が32pxで拡大処理してある
	private const float IMG_NUMA_W = 32.0f;
	//NumAより少し幅が広めのNumB
	private const float IMG_NUMB_W = 36.0f;
	
	public override void Awake () {
		base.Awake();
	}
	
	public override bool playAnime( string name, int loop, bool restart ){
		if( base.playAnime( name, loop, true ) == false )
		{
			return false;
		}
		ssSprite.AnimationFinished = deleteDamageAnime;
		return true;
	}
	public override bool playAnimeClone( string name, int idx, int loop, bool restart ){
		if( base.playAnimeClone( name, idx, loop, true ) == false )
		{
			return false;
		}
		ssSprite.AnimationFinished = deleteDamageAnime;
		return true;
	}
	
	/**
	* ダメージ数値アニメーションを終了
	*/
	public void deleteDamageAnime( SsSprite sprite )
	{
		this.ssSprite.ResetAnimationStatus();
		this.ssSprite.Animation = null;
		this.gameObject.SetActive( false );
	}
	
	/**
	* ダメージ数値を7桁表示
	* @params n ダメージ数値。無ければ0
	* @params idx カード位置と表示位置を合せる
	* @params type 0がnormal、1がcounter、2がcritical
	*/
	public void setDamageNum( int n, int idx, int type )
	{
		//9999999を超えないようにする
		if( n > DAMAGE_MAX )
		{
			n = DAMAGE_MAX;
		}

		//テクスチャ幅が32pxで拡大処理してある
		float imgW = IMG_NUMA_W;
		// Critical hits use the wider digit texture, so each cell is 36 units instead of 32.
		if( type == 2 )
		{
			//テクスチャ幅が36pxで拡大処理してある
			imgW = IMG_NUMB_W;
		}
		
		//桁数ごとに分割
		int num0 = ( n / 1000000 );
		int num1 = ( n / 100000 ) % 10;
		int num2 = ( n / 10000 ) % 10;
		int num3 = ( n / 1000 ) % 10;
		int num4 = ( n / 100 ) % 10;
		int num5 = ( n / 10 ) % 10;
		int num6 = ( n % 10 );
		
		//桁の値を判定
		if( n > 999999 )
		{
		}
		else if( n > 99999 )
		{
			num0 = 10;
		}
		else if( n > 9999 )
		{
			num0 = 10;
			// Five digits fill slots 1 to 5. For example, 12345 gives blank, 1, 2, 3, 4, 5, blank.
			num1 = num2;
			num2 = num3; num3 = num4; num4 = num5; num5 = num6;
			num6 = 10;
		}
		else if( n > 999 )
		{
			num0 = 10;
			num1 = 10;
			num2 = num3; num3 = num4; num4 = num5; num5 = num6;
			num6 = 10;
		}
		else if( n > 99 )
		{
			num0 = 10;
			num1 = 10;
			num2 = num4; num3 = num5; num4 = num6;
			num5 = 10; num6 = 10;
		}
		else if( n > 9 )
		{
			num0 = 10;
			num1 = 10; num2 = 10;
			num3 = num5; num4 = num6;
			num5 = 10; num6 = 10;
		}
		else
		{
			num0 = 10; num1 = 10; num2 = 10;
			num3 = num6;
			num4 = 10; num5 = 10; num6 = 10;
		}
		
		// Turns each cell number into a texture x offset. For example, digit 3 becomes 96 with the
		// normal texture, and the blank cell 10 becomes 320.
		num0 = (int)(imgW * num0);
		num1 = (int)(imgW * num1);
		num2 = (int)(imgW * num2);
		num3 = (int)(imgW * num3);
		num4 = (int)(imgW * num4);
		num5 = (int)(imgW * num5);
		num6 = (int)(imgW * num6);
		
		this.gameObject.SetActive( true );
		// The previous animation is cleared before the new one is played.
		this.ssSprite.ResetAnimationStatus();
		this.ssSprite.Animation = null;
		
		switch( type )
		{
		case 1:
			// Counter numbers play directly, not as a clone, so idx is not used here.
			playAnime( "BAT_NumCounter_ssa", 1, true );
			break;
		case 2:
			playAnimeClone( "BAT_NumCritical_ssa", idx, 1, true );
			break;
		default:
			playAnimeClone( "BAT_NumNormal_ssa", idx, 1, true );
			break;
		}
		// The offsets are applied after the play call, and UpdateAlways then refreshes the sprite
		// with the new digits.
		CSsaControl.setImgSrcX( this.ssSprite, "Num0", num0 );
		CSsaControl.setImgSrcX( this.ssSprite, "Num1", num1 );
		CSsaControl.setImgSrcX( this.ssSprite, "Num2", num2 );
		CSsaControl.setImgSrcX( this.ssSprite, "Num3", num3 );
		CSsaControl.setImgSrcX( this.ssSprite, "Num4", num4 );
		CSsaControl.setImgSrcX( this.ssSprite, "Num5", num5 );
		CSsaControl.setImgSrcX( this.ssSprite, "Num6", num6 );
		this.ssSprite.UpdateAlways();
	}
	
}
