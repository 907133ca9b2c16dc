/*
 * Represents one card in a battle and coordinates everything attached to it. Awake creates the
 * sprite child, the UI and effect part holders, and an HP gauge cloned from a scene object. init,
 * which needs those objects, links the gauge and the status icons and puts them under the UI
 * parts. The card tracks HP and death: setHp removes a dead card from the shared attack order, and
 * the gauge's finishedHpGauge callback plays the death animation and then deactivates the card. It
 * also handles depth-based scaling, a countdown stun (piyo) effect, and swapping positions with a
 * delayed depth change.
 */
using UnityEngine;

/**
 * バトルシーンカードディスプレイオブジェクト
 */
public class BATTLE_CardObject : CBaseObjectForTrans
{
	/**
	* バトルシーンのカードユーザー画像を表示
	*/
	public  BATTLE_CardSpriteObject spriteObj;
	
	/**
	* カードのssSpriteを参照
	*/
	public  SsSprite ssSprite;
	
	/**
	* HPゲージオブジェクト
	*/
	public BATTLE_HpGaugeObject hpGauge;
	
	/**
	* カードステータス変化アイコン
	*/
	public BATTLE_CardIcon cardIcon;
	
	/**
	* ssSpriteを使ったパーツの組み合わせ
	*/
	public CSsaPartsChildObject cardUI;
	
	/**
	* カード毎のエフェクトで使う。
	* カードに埋めこみ、カード単位で連続して発生するエフェクト
	*/
	public CSsaPartsChildObject cardEff;
	
	//バフ、パラメータ変化が入っている間ゆらゆらするぴよエフェクト
	public CBaseObject piyoEff;
	
	private string group;
	private byte index;
	private int hp;
	private int hpMax;
	private bool deadFlg = false;
	//再生アニメ名の頭部分
	private string animeName;
	private bool bossFlg;
	
	private Vector3 defaultPos = new Vector3();
	
	//カードの立ち位置を入れ替えるフラグ
	private bool replaceFlg;
	//入れ替え処理中planeのz座標確保
	private float repWorkZ;
	private float oldZ;
	
	//ぴよエフェクト
	private int piyoCnt;
	
	//攻撃時ダメージ数値表示
	public BATTLE_DamageNumObject damageNum;

	//ダメージ表示演出ヒット表示
	public BATTLE_DamageEffObject damageEff;

	private void Awake () {		
		// The part holders are named after the card's object, so every card gets its own set.
		cardUI =  new GameObject( "ui_" + this.gameObject.name ).AddComponent<CSsaPartsChildObject>();
		cardEff =  new GameObject( "eff_" + this.gameObject.name ).AddComponent<CSsaPartsChildObject>();
		
		spriteObj = new GameObject( "sprite_" + this.gameObject.name ).AddComponent<BATTLE_CardSpriteObject>();
		spriteObj.transform.parent = this.gameObject.transform;
		ssSprite = spriteObj.ssSprite;
		// Clones a template gauge found by name in the scene, so an object named HPGauge must
		// exist when the card wakes.
		GameObject g = Instantiate( GameObject.Find("HPGauge") ) as GameObject;
		g.name = "hpGauge_" + this.gameObject.name;
		hpGauge = g.GetComponent<BATTLE_HpGaugeObject>();
		
		animeName = "BAT_CARD";
		bossFlg = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//カードの深度が変化したらスケールを更新
		if( oldZ != this._z )
		{
			// Any change to _z, including the delayed one in cardRepSetNewZ, rescales the card on
			// the next frame.
			updateScale();
			oldZ = this._z;
		}
	}
	
	public void init()
	{
		hpGauge.setCard( this );
		// A value of -1 means no stun is active. updatePiyo does nothing until setPiyo sets a
		// positive count.
		piyoCnt = -1;
		deadFlg = false;
		replaceFlg = false;
		repWorkZ = 0f;
		
		if( cardIcon == null )
		{
			//cardIconとのcard紐付け
			if( isBoss() )
			{
				// The icon layout is chosen only when the icon is first created, so setBossCardFlg
				// must run before the first init to get boss-sized icons. Later init calls reuse
				// the same icon and only reset its values.
				cardIcon = BATTLE_CardIcon.createBossIcon( this );
			}
			else
			{
				cardIcon = BATTLE_CardIcon.createCardIcon( this );
			}
		}
		cardIcon.init();
		
		// Both holders attach to the card sprite under the part name CARD. The effect holder gets
		// a larger negative z offset than the UI holder.
		cardUI.setParent( this.gameObject.transform, ssSprite, "CARD" );
		cardUI.setOffset( 0f, 0f, -1f );
		
		cardEff.setParent( this.gameObject.transform, ssSprite, "CARD" );
		cardEff.setOffset( 0f, 0f, -5f );
		cardEff.spriteObject.playReset();
		
		// The gauge and icons become children of cardUI, so they move with the card's UI parts.
		hpGauge.transform.parent = cardUI.transform;
		cardIcon.transform.parent = cardUI.transform;
		
		if( piyoEff == null )
		{
			piyoEff = CBaseObject.createObject( "_piyoEffect" );
		}
		// The stun effect is kept under the card and starts hidden until setPiyo turns it on.
		piyoEff.transform.parent = this.gameObject.transform;
		Vector3 pos = piyoEff.transform.localPosition;
		pos.z = -1f;
		piyoEff.transform.localPosition = pos;
		piyoEff.setActiveFlg( false );
	}
	
	//ボスカードにする
	public void setBossCardFlg()
	{
		//アニメ名をBossのものにする
		animeName = "BAT_Boss";
		// An empty group makes isPlayer return false for the boss.
		group = string.Empty;
		bossFlg = true;
		//ゲージを別のものにする
		GameObject.Destroy( this.hpGauge.gameObject );
		hpGauge = null;
		GameObject g = Instantiate( GameObject.Find("HPGaugeBoss") ) as GameObject;
		g.name = "hpGauge_" + this.gameObject.name;
		hpGauge = g.GetComponent<BATTLE_HpGaugeObject>();
		hpGauge.setCard( this );
	}
	
	public void setCardData( string g, byte i, float x, float y, float z )
	{
		//カードの基本情報
		this.group = g;
		this.index = i;
		setDefaultPos( x, y, z );
	}
	/**
	* カードの基準位置の設定
	*/
	public void setDefaultPos( float x, float y, float z )
	{
		this.defaultPos.x = x;
		this.defaultPos.y = y;
		this.defaultPos.z = z;
		updateScale();
	}
	
	/**
	 * カード表示
	 */
	public void setHpData( int h, int hm )
	{
		this.deadFlg = false;
		// setHp can set the dead flag again straight after it is cleared here, and can remove the
		// card from the attack order, if h is below 1.
		setHp( h );
		this.hpMax = hm;
		hpGauge.setHp( this.hp, this.hpMax );
	}
	public void releaseObject()
	{
		spriteObj.releaseObject();
	}
	
	public bool playAnime( string name, int loop = 1, bool restart = true ){
		// The sprite builds the full name from this base. For example, a normal card playing DEAD
		// loads BAT_CARD_DEAD_ssa, and a boss loads BAT_Boss_DEAD_ssa.
		spriteObj.setAnimeName( animeName );
		if( spriteObj.playAnime( name, loop, true ) == false )
		{
			return false;
		}
		return true;
	}
	public bool playAnimeClone( string name, int idx, int loop, bool restart ){
		spriteObj.setAnimeName( animeName );
		if( spriteObj.playAnimeClone( name, idx, loop, true ) == false )
		{
			return false;
		}
		return true;
	}
	public void setAnimeNext( string nextname )
	{
		spriteObj.setAnimeNext( nextname );
	}
	//ダメージ数値アニメセット
	public void setDamageNum( int num, int type )
	{
		if( damageNum == null )
		{
			return;
		}
		// The number appears 5 units above the card and 5 units nearer in z.
		damageNum._x = this.gameObject.transform.position.x;
		damageNum._y = this.gameObject.transform.position.y + 5.0f;
		damageNum._z = this.gameObject.transform.position.z - 5.0f;
		// Even-indexed cards get another 10 units of height, which staggers the numbers of
		// neighboring cards. For example, index 2 shows at +15 and uses clone index 1.
		if( index % 2 == 0 )
		{
			damageNum._y = damageNum._y + 10.0f;
		}
		damageNum.setDamageNum( num, index-1, type );
	}
	//ダメージ表示演出ヒット表示
	public void setDamageEff(_BATTLE.DMGEFF_TYPE type)
	{
		if( damageEff == null )
		{
			return;
		}
		// Negative effect types show nothing.
		if( type < 0 )
		{
			return;
		}
		damageEff._x = this.gameObject.transform.position.x;
		damageEff._y = this.gameObject.transform.position.y;
		damageEff._z = this.gameObject.transform.position.z - 10.0f;
		damageEff.setDamageEff( type );
	}
	
	public void updateScale()
	{
		//カードの表示高さにあわせてスケール変更
		float w = this._z;
		// Depths below 700 get SKILL_Z_OFF added before NEAR_Z is subtracted.
		if( w < 700.0f )
		{
			w = w + _BATTLE.SKILL_Z_OFF;
		}
		w = w - _BATTLE.NEAR_Z;
		// The scale drops by 0.001 per unit of adjusted depth. For example, an adjusted depth of
		// 200 gives a scale of 0.8 on both axes.
		_xscl = 1f - w * 0.001f;
		_yscl = 1f - w * 0.001f;
	}
	
	/**
	 * HpGaugeアニメ完了時処理
	 */
	public void finishedHpGauge()
	{
		if( this.hp < 1 )
		{
			this.hp = 0;
			//死亡した
			deadFlg = true;
			
			hpGauge.setViewFlg( false );
			cardIcon.setViewFlg( false );
			
			playAnime( "DEAD", 1, true );
			// The sprite object's playAnime clears AnimationFinished, so this callback must be
			// assigned after the call or it would be wiped out. When the callback runs, the dead
			// card deactivates itself.
			this.ssSprite.AnimationFinished = this.setToFalseActive;
		}
	}
	public void setToFalseActive( SsSprite sprite = null )
	{
		this.gameObject.SetActive( false );
	}
	
	public void setPiyo( int cnt )
	{
		piyoCnt = cnt;
		// A positive count starts the stun: the card holds the Still animation and the looping
		// stun effect is shown.
		if( piyoCnt > 0 )
		{
			playAnime( "Still", 1, true );
			piyoEff.setActiveFlg( true );
			piyoEff.playAnime( "BAT_CARD_EFF_PIYO_ssa", 0, true );
		}
		else if( piyoCnt  < -1 )
		{
			// Counts below -1 are clamped to -1, the "no stun" value.
			piyoCnt = -1;
		}
	}
	
	public void updatePiyo()
	{
		if( piyoCnt > -1 )
		{
			// Each call uses up one turn. For example, after setPiyo(2) the first call leaves 1
			// and keeps Still, and the second call reaches 0 and returns the card to Taiki.
			piyoCnt--;
			playAnime( "Still", 0, true );
			if( piyoCnt == 0 )
			{
				playAnime( "Taiki", 0, true );
				
				//Mapのカードと差し替えた時にコレで消さないとぴよが残る
				piyoEff.ssSprite.ResetAnimationStatus();
				piyoEff.ssSprite.Animation = null;
				piyoEff.setActiveFlg( false );
				piyoCnt = -1;
			}
		}
	}
	public int getPiyoCnt()
	{
		return piyoCnt;
	}
	
	//スプライト受け渡し用
	public void setDamageObjs( BATTLE_DamageEffObject eff, BATTLE_DamageNumObject num )
	{
		this.damageEff = eff;
		this.damageNum = num;
	}
	
	public void setUiViewFlg( bool flg )
	{
		hpGauge.setViewFlg( flg );
		cardIcon.setViewFlg( flg );
	}
	
	/**
	* 基準位置の取得
	*/
	public Vector3 getDefaultPos()
	{
		return this.defaultPos;
	}
	/**
	 * defaultPosの座標位置に戻す
	 */
	public void resetPosition()
	{
		this._x = this.defaultPos.x;
		this._y = this.defaultPos.y;
		this._z = this.defaultPos.z;
	}
	public int getHp()
	{
		return this.hp;
	}
	public int getHpMax()
	{
		return this.hpMax;
	}
	public void setHp( int newhp )
	{
		this.hp = newhp;
		// HP below 1 is stored as 0.
		if( this.hp < 1 )
		{
			this.hp = 0;
			int idx = (int)this.index;
			this.deadFlg = true;
			if( isPlayer() == false )
			{
				// Enemy indices are shifted by PLAYER_MAX so that players and enemies share one
				// numbering in the attack order. For example, enemy index 1 becomes 1 +
				// PLAYER_MAX.
				idx += _BATTLE.PLAYER_MAX;
			}
			_BATTLE.atkOrder.deleteOrderCardNo( idx );
		}
	}
	public void setHpView( int newhp )
	{
		setHp( newhp );
		// Unlike setHpData, this updates the gauge at once with the new HP.
		hpGauge.setHp( this.hp, this.hpMax );
	}
	
	//カードがプレイヤーのものであればtrue
	public bool isPlayer()
	{
		if( this.group == "PLY" )
		{
			return true;
		}
		return false;
	}
	//カードがボスであればtrue
	public bool isBoss()
	{
		return this.bossFlg;
	}
	//カードが死んでいればtrue
	public bool isDead()
	{
		return this.deadFlg;
	}
	public void setDeadFlg( bool flg )
	{
		this.deadFlg = flg;
	}
	
	//カードのindex
	public int getCardIndex()
	{
		return (int)this.index;
	}
	//カードのグループ確認
	public string getGroup()
	{
		return this.group;
	}
	
	/**
	 * 立ち位置入れ替え処理
	 * @params newpos 新しい立ち位置。画面に表示された時の表示高さ。Y値は前後移動のための補正で使用するだけで、変更はしない。
	 */
	public void cardReplace( Vector3 newpos )
	{
		//最前となる方を示すフラグを変更する
		changeReplaceFlg();
		//立ち位置の更新
		repWorkZ = newpos.z;
		// x and y change right away, while the new z is held in repWorkZ and applied by the timer,
		// so the card changes depth only after the swap animation has started.
		setX( newpos.x );
		setY( newpos.y );
		// The default position briefly keeps the old z until cardRepSetNewZ stores it again with
		// the new depth.
		setDefaultPos( _x, _y, _z );
		
		//①②③はフォアに来る方。主人公はバックに来る方
		if( index < 6 )
		{
			// replaceFlg flips on every swap, so each card alternates between the front and back
			// swap animations. Cards with index 6 or more use the opposite pairing.
			if( replaceFlg )
			{
				playAnime( "SUP_ChnF_" + group, 1, true );
			}
			else
			{
				playAnime( "SUP_ChnB_" + group, 1, true );
			}
		}
		else
		{
			if( replaceFlg )
			{
				playAnime( "SUP_ChnB_" + group, 1, true );
			}
			else
			{
				playAnime( "SUP_ChnF_" + group, 1, true );
			}
		}
		setAnimeNext( "Still" );
		
		//0.5秒後に深度を更新
		float w = 0.5f;
		// The timer name includes the card's name, so each card's swap has its own timer.
		CEventTimer.startTimer( w, this.cardRepSetNewZ, "cardReplace_" + this.name );
	}
	public void cardRepSetNewZ()
	{
		// The change in _z makes Update rescale the card.
		setZ( repWorkZ );
		setDefaultPos( _x, _y, _z );
		repWorkZ = 0f;
	}
	public void changeReplaceFlg()
	{
		this.replaceFlg = !( this.replaceFlg );
	}
	
}
