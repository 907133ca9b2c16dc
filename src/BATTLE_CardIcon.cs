/*
 * Builds and drives the small status icons shown on a battle card: attack, defense, speed, SKL and
 * a W marker. The createCardIcon and createBossIcon factories make one parent object with five
 * SsSprite children, laid out in normal or boss size. The card later places that parent under its
 * UI parts. setParam adds a change to a running total per status, or sets the W flag, and
 * updateIcon turns the total into an animation tier, or hides the icon at zero. init zeroes every
 * total and runs on Start and again from the card's own init.
 */
using System.Collections.Generic;
using UnityEngine;

/**
* バトルシーンで表示するカードのステータス変化用アニメ
*/
public class BATTLE_CardIcon : MonoBehaviour
{
	private const int UPDATE_FRAMES = 10;

	public BATTLE_CardIcon():base(){
	}
	
	//攻撃
	private GameObject atkIcon;
	//防御
	private GameObject defIcon;
	//素早さ
	private GameObject spdIcon;
	//精神
	private GameObject sklIcon;
	//強化
	private GameObject WIcon;
	
	//icon表示フラグ=false:非表示
	private bool viewFlg = true;
	
	//各パラメータ
	private short atkNum;
	private short defNum;
	private short spdNum;
	private short sklNum;
	/// <summary>
	/// Holds only 0 or 1, because setParam turns any nonzero W value into 1.
	/// </summary>
	private short wFlg;
	
	/**
	* CardIconの作成
	* @params card カードオブジェクト
	*/
	public static BATTLE_CardIcon createCardIcon( BATTLE_CardObject card )
	{
		// Each icon is a child of the new parent, so the positions below are local offsets. They
		// form a row at y 33 with icons 20 units apart, and the W icon sits lower, near the right
		// end.
		BATTLE_CardIcon obj = null;
		string parentName = "cardIcon_" + card.name;
		GameObject parentObj = new GameObject( parentName );
		obj = parentObj.AddComponent<BATTLE_CardIcon>();
		
		obj.atkIcon = obj.createIconSprite("ATK");
		obj.defIcon = obj.createIconSprite("DEF");
		obj.spdIcon = obj.createIconSprite("SPD");
		obj.sklIcon = obj.createIconSprite("SKL");
		obj.WIcon = obj.createIconSprite("WIcon");
		
		obj.atkIcon.transform.localPosition = new UnityEngine.Vector3( -23f, 33f, 0f );
		obj.defIcon.transform.localPosition = new UnityEngine.Vector3( -3f, 33f, 0f );
		obj.spdIcon.transform.localPosition = new UnityEngine.Vector3( 17f, 33f, 0f );
		obj.sklIcon.transform.localPosition = new UnityEngine.Vector3( 37f, 33f, 0f );
		obj.WIcon.transform.localPosition = new UnityEngine.Vector3( 32f, 3f, 0f );
		
		return obj;
	}
	
	/**
	* ボスカードのCardIconの作成
	* @params card カードオブジェクト
	*/
	public static BATTLE_CardIcon createBossIcon( BATTLE_CardObject card )
	{
		BATTLE_CardIcon obj = null;
		string parentName = "cardIcon_" + card.name;
		GameObject parentObj = new GameObject( parentName );
		obj = parentObj.AddComponent<BATTLE_CardIcon>();
		
		obj.atkIcon = obj.createIconSprite("ATK");
		obj.defIcon = obj.createIconSprite("DEF");
		obj.spdIcon = obj.createIconSprite("SPD");
		obj.sklIcon = obj.createIconSprite("SKL");
		obj.WIcon = obj.createIconSprite("WIcon");
		
		obj.atkIcon.transform.localPosition = new UnityEngine.Vector3( 68f, 146f, 0f );
		obj.defIcon.transform.localPosition = new UnityEngine.Vector3( 96f, 146f, 0f );
		obj.spdIcon.transform.localPosition = new UnityEngine.Vector3( 124f, 146f, 0f );
		obj.sklIcon.transform.localPosition = new UnityEngine.Vector3( 152f, 146f, 0f );
		obj.WIcon.transform.localPosition = new UnityEngine.Vector3( 144f, 104f, 0f );
		
		// Boss icons are 28 units apart, which is 1.4 times the normal 20, and each icon is scaled
		// by that same 1.4 so the row keeps its proportions.
		UnityEngine.Vector3 scale = new UnityEngine.Vector3( 1.4f, 1.4f, 1f );
		obj.atkIcon.transform.localScale = scale;
		obj.defIcon.transform.localScale = scale;
		obj.spdIcon.transform.localScale = scale;
		obj.sklIcon.transform.localScale = scale;
		obj.WIcon.transform.localScale = scale;
		
		return obj;
	}
	
	private void Start () {
		// The card's init also calls init, so the totals reset both when the component starts and
		// each time the card is set up again.
		init();		
	}
	
	public void init()
	{
		atkNum = 0;
		defNum = 0;
		spdNum = 0;
		sklNum = 0;
		wFlg = 0;		//初期状態は強化状態なし
		
		// With every total at zero, each updateIcon call clears that icon's animation and hides
		// it.
		updateIcon( atkNum, atkIcon );
		updateIcon( defNum, defIcon );
		updateIcon( spdNum, spdIcon );
		updateIcon( sklNum, sklIcon );
		updateIcon( wFlg, WIcon );
	}
	
	/**
	* SsSpriteアイコン生成
	* @params name sprite名
	*/
	private GameObject createIconSprite(string name)
	{
		// The object name set here is read back as ssSprite.name in updateIcon and becomes part of
		// the animation name, so it must match the animation assets.
		GameObject retObj = new GameObject( name );
		SsSprite ssSprite;
		ssSprite = retObj.AddComponent<SsSprite>();
		retObj.transform.parent = this.transform;
		return retObj;
	}
	
	public void setViewFlg(bool flg)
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
	* パラメータに応じたアイコンの表示状態を更新
	* @params num アイコンの表示状態を示す数値
	* @params iconobj アニメを設定する対象
	*/
	private void updateIcon( short num, GameObject iconobj )
	{
		// An icon that was never created is skipped instead of failing on GetComponent.
		if( iconobj == null )
		{
			return;
		}
		SsSprite ssSprite = iconobj.GetComponent<SsSprite>();
		string dir = null;
		string anm = null;

		// W is matched by reference to the W icon object. It has a single animation with no tiers,
		// and its value only switches it on or off.
		if( iconobj == WIcon )
		{
			if( num == 0 )
			{
				ssSprite.ResetAnimationStatus();
				ssSprite.Animation = null;
				iconobj.SetActive( false );
			}
			else
			{
				iconobj.SetActive( true );
	
				anm = "BAT_CARD_ICO_W_ssa";
				CSsaControl.setSsAnime( CBaseObject.ssDb.GetAnime(anm), ssSprite, 1 );
			}
			return;
		}
		
		//０はアニメなし
		if( num == 0 )
		{
			ssSprite.ResetAnimationStatus();
			ssSprite.Animation = null;
			iconobj.SetActive( false );
		}
		else
		{
			iconobj.SetActive( true );
			// Tiers by total: below -100 gives 05, -100 to -51 gives 04, -50 to -1 gives 03, 1 to
			// 50 gives 00, 51 to 100 gives 01, and above 100 gives 02.
			if( num < -100 )
			{
				dir = "05";
			}
			else if( num < -50 )
			{
				dir = "04";
			}
			else if( num < 0 )
			{
				dir = "03";
			}
			else if( num < 51 )
			{
				dir = "00";
			}
			else if( num < 101 )
			{
				dir = "01";
			}
			else{
				dir = "02";
			}

			// For example, an ATK total of 60 falls in tier 01, so the animation loaded is
			// BAT_CARD_ICO_ATK01_ssa.
			anm = "BAT_CARD_ICO_" + ssSprite.name + dir + "_ssa";
			CSsaControl.setSsAnime( CBaseObject.ssDb.GetAnime(anm), ssSprite, 1 );
		}

	}
	
	/**
	* アイコンのパラメータを変更
	* @params knd 変更するアイコン名 [ATK,DEF,SPD,SKL]
	* @params num 変更する数値
	*/
	public void setParam( string knd, short num )
	{
		switch( knd )
		{
			case "ATK":
				// Changes add up instead of replacing the value. For example, +30 then +40 gives
				// 70 (tier 01), and a later -80 gives -10 (tier 03). The short cast wraps if the
				// sum goes past the short range.
				atkNum = (short)( atkNum + num );
				updateIcon( atkNum, atkIcon );
				break;
			case "DEF":
				defNum = (short)( defNum + num );
				updateIcon( defNum, defIcon );
				break;
			case "SPD":
				spdNum = (short)( spdNum + num );
				updateIcon( spdNum, spdIcon );
				break;
			case "SKL":
				sklNum = (short)( sklNum + num );
				updateIcon( sklNum, sklIcon );
				break;
			case "W":
				// W is a flag, not a total: any nonzero num shows the icon and zero hides it.
				if( num == 0 )
				{
					wFlg = 0;
				}
				else
				{
					wFlg = 1;
				}
				// The W icon's total is only ever 0 or 1, so updateIcon either hides it or shows
				// its one animation.
				updateIcon( wFlg, WIcon );
				break;
		}
	}
	
	/**
	* 各アイコンパラメータを取得
	*/
	public short getParam( string knd )
	{
		switch( knd )
		{
			case "ATK":
				return atkNum;
			case "DEF":
				return defNum;
			case "SPD":
				return spdNum;
			case "SKL":
				return sklNum;
			case "W":
				return wFlg;
		}
		// Unknown kinds return 0, which is the same as a status with no change.
		return 0;
	}
}
