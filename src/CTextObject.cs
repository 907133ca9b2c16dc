using UnityEngine;
using System.Collections;

/// <summary>
/// テキスト表示・制御クラス.
/// </summary>
public class CTextObject : MonoBehaviour {
	public struct ANIME_WAIT {
		public Vector2 from;
		public Vector2 to;
		public int frame;
	}
	
	public GameObject txt;
	public GameObject txtSub1;
	public GameObject txtSub2;
	public GameObject txtSub3;
	public GameObject txtSub4;
	
	private Material matMain;
	private Material matSub;

	private string viewText;
	private int characterSize;
	private TextAnchor anchor;
	public enum STYLE {
		NORMAL = 0,
		SHADOW,
		OUTLINE
	}
	private STYLE style;

	private bool shadowFlg = true;
	private bool outLineFlg = true;
	private bool anmEndInvisible; //アニメーション終了で非表示

	//生成 ////////////////////////////////////////////////////////
	/// <summary>
	/// TextObjectをクローンで作成する.
	/// </summary>
	/// <returns>作成したテキストオブジェクト.</returns>
	/// <param name="name">テキストオブジェクトに設定する名前.</param>
	static public CTextObject createText( string name ) {
		// GameObject.Find only sees active objects, so an active object named "TextObject" must be
		// in the scene to serve as the template for every clone.
		GameObject obj = Instantiate( GameObject.Find( "TextObject" )) as GameObject;
		obj.name = name;

		return obj.GetComponent< CTextObject >();
	}
	
	//表示更新系 ////////////////////////////////////////////////////////

	void Awake() {
		TextMesh tm = txt.GetComponent< TextMesh >();
		// Reading renderer.material gives this renderer its own material instance, so setColor and
		// setAlpha affect only this text.
		matMain = tm.renderer.material;
		
		// One material is shared by all four sub meshes, so a single color or alpha change applies
		// to the shadow and every outline copy.
		matSub = new Material( Instantiate( matMain ) as Material );
		matSub.color = Color.black;
		
		tm = txtSub1.GetComponent< TextMesh >();
		tm.renderer.material = matSub;
		tm = txtSub2.GetComponent< TextMesh >();
		tm.renderer.material = matSub;
		tm = txtSub3.GetComponent< TextMesh >();
		tm.renderer.material = matSub;
		tm = txtSub4.GetComponent< TextMesh >();
		tm.renderer.material = matSub;
		
		characterSize = 12;
		viewText = string.Empty;
		// setFontStyle also calls setText, so after Awake the object is active and shows an empty
		// string.
		setFontStyle( STYLE.NORMAL );
	}

	
	/// <summary>
	/// テキストオブジェクトに表示文字列を設定する.
	/// </summary>
	/// <param name="str">表示文字列.</param>
	public void setText( object str ) {
		// The parameter is object so this method can be passed as a CEventTimer callback; anything
		// other than a string or null fails the cast.
		viewText = (string)str;
		setMeshText( txt, viewText );
		setMeshText( txtSub1, viewText );
		setMeshText( txtSub2, viewText );
		setMeshText( txtSub3, viewText );
		setMeshText( txtSub4, viewText );
		// Setting text always shows the object, even if it was hidden before.
		setViewFlg( true );
	}
	
	/// <summary>
	/// テキストオブジェクトに表示文字列とスクリーン位置を設定.
	/// </summary>
	/// <param name="str">表示文字列.</param>
	/// <param name="x">表示位置(X).</param>
	/// <param name="y">表示位置(Y).</param>
	public void setText( string str,float x, float y ) {
		setText( (object)str );
		setPosition( x,y );
	}
	
	/// <summary>
	/// waitFrm経過後に表示文字列を更新する.
	/// </summary>
	/// <param name="str">表示文字列.</param>
	/// <param name="waitfrm">経過時間(フレーム数).</param>
	public void setTextWait( string str, int waitfrm ) {
		// Frames are converted at a fixed 30 per second, whatever the real frame rate; 45 frames
		// gives 1.5 seconds.
		float time = waitfrm / 30.0f;
		// setAlphaAnimationWait uses the same timer id string.
		CEventTimer.startTimer( time, this.setText, str, "Text_setTextWait" ); 
	}

	/// <summary>
	/// フォントサイズを設定する.
	/// </summary>
	/// <param name="size">フォントサイズ.</param>
	public void setFontSize( int size ) {
		characterSize = size;
		setMeshFontSize( txt, size );
		setMeshFontSize( txtSub1, size );
		setMeshFontSize( txtSub2, size );
		setMeshFontSize( txtSub3, size );
		setMeshFontSize( txtSub4, size );
	}

	/// <summary>
	/// 表示レイヤと優先度を設定する.
	/// </summary>
	/// <param name="layer">レイヤ.</param>
	/// <param name="z">優先度.</param>
	public void setLayerAndPriority( string layer, float z ) {
		gameObject.layer = LayerMask.NameToLayer( layer );
		Vector3 pos = gameObject.transform.position;
		// z doubles as the draw priority.
		pos.z = z;
		gameObject.transform.position = pos;
		
		// Only currently active children take the layer; sub meshes enabled later by setFontStyle
		// take it there.
		setMeshLayer( txt, gameObject.layer );
		setMeshLayer( txtSub1, gameObject.layer );
		setMeshLayer( txtSub2, gameObject.layer );
		setMeshLayer( txtSub3, gameObject.layer );
		setMeshLayer( txtSub4, gameObject.layer );
	}
	
	/// <summary>
	/// スクリーン座標を設定する.
	/// </summary>
	/// <param name="x">表示位置(X).</param>
	/// <param name="y">表示位置(Y).</param>
	public void setPosition( float x, float y ) {
		Vector3 pos = gameObject.transform.position;
		// World position; z is left unchanged so the priority set by setLayerAndPriority survives.
		pos.x= x;
		pos.y= y;
		gameObject.transform.position = pos;
	}

	/// <summary>
	/// フォントの表示アルゴリズムを設定する。
	/// </summary>
	/// <param name="st"></param>
	public void setFontStyle( STYLE st ) {
		style = st;
		// SHADOW draws one sub copy, OUTLINE draws all four.
		switch( style ) {
		case STYLE.NORMAL :
			txtSub1.SetActive( false );
			txtSub2.SetActive( false );
			txtSub3.SetActive( false );
			txtSub4.SetActive( false );
			break;
		case STYLE.OUTLINE :
			txtSub1.SetActive( true );
			txtSub2.SetActive( true );
			txtSub3.SetActive( true );
			txtSub4.SetActive( true );
			break;
		case STYLE.SHADOW :
			txtSub1.SetActive( true );
			txtSub2.SetActive( false );
			txtSub3.SetActive( false );
			txtSub4.SetActive( false );
			break;
		}
		// The setMesh helpers skip inactive children, so text, size, anchor and layer are pushed again to
		// the sub meshes this style just enabled.
		setText( viewText );
		setFontSize( characterSize );
		setAnchor( anchor );
		setMeshLayer( txtSub1, gameObject.layer );
		setMeshLayer( txtSub2, gameObject.layer );
		setMeshLayer( txtSub3, gameObject.layer );
		setMeshLayer( txtSub4, gameObject.layer );
	}

	//アニメーション ////////////////////////////////////////////////////////

	/// <summary>
	/// 移動アニメーションを開始する。
	/// </summary>
	/// <param name="from">開始位置.</param>
	/// <param name="to">到着位置.</param>
	/// <param name="frm">表示にかかるフレーム数.</param>
	public void setAnimation( Vector2 from, Vector2 to,int frm) {
		setPosition( from.x,from.y );
		setAnimation( to, frm );
	}
	
	/// <summary>
	/// 現在位置から移動アニメーションを開始する。
	/// </summary>
	/// <param name="to">到着位置.</param>
	/// <param name="frm">表示にかかるフレーム数.</param>
	public void setAnimation( Vector2 to, int frm ) {
		// Linear move to absolute world x and y over frm/30 seconds; z is not animated.
		float time = frm / 30.0f;
		Hashtable h1 = new Hashtable();
		h1.Add( "x", to.x );
		h1.Add( "y", to.y );
		h1.Add( "time", time ); 
		h1.Add( "easetype", iTween.EaseType.linear );
		iTween.MoveTo( gameObject, h1 );
	}
	
	/// <summary>
	/// 待ち時間後にから移動アニメーションを開始する。
	/// </summary>
	/// <param name="from">開始位置.</param>
	/// <param name="to">到着位置.</param>
	/// <param name="movefrm">表示にかかるフレーム数.</param>
	/// <param name="waitfrm">表示待ち時間.</param>
	public void setAnimationWait( Vector2 from, Vector2 to, int movefrm, int waitfrm) {
		// Carried to finishedAnimationWait through oncompleteparams once the wait ends.
		ANIME_WAIT info;
		info.frame = movefrm;
		info.from = from;
		info.to = to;
		
		float waittime = waitfrm / 30.0f;
		// Cancels every iTween on this object, including a running move or alpha fade.
		iTween.Stop( gameObject );

		Hashtable h1 = new Hashtable();
		// The 0-to-1 value tween only measures the wait; when it completes, iTween calls
		// finishedAnimationWait with info.
		h1.Add( "from", 0);
		h1.Add( "to", 1);
		h1.Add( "time", waittime ); 
		h1.Add( "onupdate", "sklTweenUpdate");
		h1.Add( "oncomplete", "finishedAnimationWait" );
		h1.Add( "oncompleteparams", info );
		h1.Add( "oncompleteTarget", gameObject );
		iTween.ValueTo( gameObject, h1 );
	}
	
	/// <summary>
	/// 現在位置から待ち時間後に移動アニメーションを開始する。
	/// </summary>
	/// <param name="to">到着位置.</param>
	/// <param name="movefrm">表示にかかるフレーム数.</param>
	/// <param name="waitfrm">表示待ち時間.</param>
	public void setAnimationWait( Vector2 to, int movefrm, int waitfrm) {
		// The start point is taken now, not when the wait ends, so the text jumps back here before
		// moving.
		Vector2 from = new Vector2( transform.position.x, transform.position.y );
		setAnimationWait( from, to, movefrm, waitfrm );
	}
	
	/// <summary>
	/// Public so iTween can call it by name as the oncomplete handler.
	/// </summary>
	public void finishedAnimationWait( ANIME_WAIT info ) {
		setAnimation( info.from, info.to, info.frame );
	}
	
	/// <summary>
	/// 表示状態を切り替える
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void setViewFlg( bool flg ) {
		// Hides or shows the main and sub meshes together.
		gameObject.SetActive( flg );
	}

	/// <summary>
	/// 表示気色を設定する。
	/// </summary>
	/// <param name='col'>Col.</param>
	public void setColor( Color32 col ) {
		matMain.color = col;
	}

	/// <summary>
	/// 影か縁取りの色を設定する。
	/// </summary>
	/// <param name='col'>Col.</param>
	public void setColorSub( Color32 col ) {
		// Shadow and outline share this one color.
		matSub.color = col;
	}

	/// <summary>
	/// 表示アルファ値を設定する。
	/// </summary>
	/// <param name="alpha"></param>
	public void setAlpha( float alpha ) {
		// The alpha is written to both materials; a later setColor or setColorSub replaces it with
		// that color's own alpha.
		Color col = matMain.color;
		col.a = alpha;
		matMain.color = col;

		col = matSub.color;
		col.a = alpha;
		matSub.color = col;
	}
	
	/// <summary>
	/// アルファのアニメーションを設定する.
	/// </summary>
	/// <param name="from">開始アルファ値.</param>
	/// <param name="to">終了アルファ値.</param>
	/// <param name="movefrm">アニメーションにかかるフレーム数.</param>
	public void setAlphaAnimation( float from, float to, int movefrm ) {
		float time = movefrm / 30.0f;
		// Also cancels a pending setAnimationWait, whose delay is itself an iTween on this object.
		iTween.Stop( gameObject );
		Hashtable h1 = new Hashtable();
		h1.Add( "from", from );
		h1.Add( "to", to );
		h1.Add( "time", time ); 
		h1.Add( "onupdate", "updateAlphaAnimation");
		h1.Add( "onupdateTarget", gameObject );
		iTween.ValueTo( gameObject, h1 );
	}

	/// <summary>
	/// 待ち時間後にアニメーションを開始する。
	/// </summary>
	/// <param name="from">開始アルファ値.</param>
	/// <param name="waitfrm">待ち時間.</param>
	/// <param name="to">終了アルファ値.</param>
	/// <param name="movefrm">アニメーションにかかるフレーム数.</param>
	public void setAlphaAnimationWait( float from, float to, int movefrm, int waitfrm) {
		float time = waitfrm / 30.0f;
		// The three values travel as one comma-joined string; from 0, to 1, movefrm 15 gives
		// "0,1,15".
		CEventTimer.startTimer( time, this.finishedAlphaAnimationWait, from + "," + to + "," + movefrm,"Text_setTextWait" ); 
	}

	/// <summary>
	/// 待ち時間終了後にアニメーションを開始する.
	/// </summary>
	/// <param name="str"></param>
	public void finishedAlphaAnimationWait( object str ) {
		string param = (string)str;
		// Field order must match the string built in setAlphaAnimationWait: from, to, movefrm.
		string[] data = param.Split( new char[] {','} );
		float from = float.Parse(data[ 0 ]);
		float to = float.Parse( data[ 1 ]);
		int movefrm = int.Parse( data [ 2 ]);
		
		setAlphaAnimation( from, to, movefrm  );
	}

	/// <summary>
	/// アルファ値設定用コールバック。
	/// </summary>
	/// <param name="param"></param>
	public void updateAlphaAnimation( float param ) {
		// Receives the current interpolated value on each iTween update.
		setAlpha( param );
	}

	/// <summary>
	/// 表示位置の基準点を設定する.
	/// </summary>
	/// <param name="an">アンカー.</param>
	public void setAnchor( TextAnchor an ) {
		anchor = an;
		setMeshAnchor( txt, an );
		setMeshAnchor( txtSub1, an );
		setMeshAnchor( txtSub2, an );
		setMeshAnchor( txtSub3, an );
		setMeshAnchor( txtSub4, an );
	}

	//描画内部 ////////////////////////////////////////////////////////
	/// <summary>
	/// 表示文字列を行を指定して設定する
	/// </summary>
	/// <param name="obj">影か縁取り</param>
	/// <param name="str">表示文字列</param>
	private void setMeshText( GameObject obj, string str ) {
		// Inactive children are skipped here and in the other setMesh helpers, so they miss any
		// change made while hidden.
		if( obj.activeSelf == false ) return;
		TextMesh tm = obj.GetComponent< TextMesh >();
		tm.text = str;
	}
	
	/// <summary>
	/// フォントサイズを設定する
	/// </summary>
	/// <param name="obj">影か縁取り</param>
	/// <param name="size">フォントサイズ</param>
	private void setMeshFontSize( GameObject obj, int size ) {
		if( obj.activeSelf == false ) return;
		TextMesh tm = obj.GetComponent< TextMesh >();
		tm.characterSize = size;
	}

	/// <summary>
	/// 表示レイヤを設定する。
	/// </summary>
	/// <param name="obj">影か縁取り</param>
	/// <param name="layer">レイヤー</param>
	private void setMeshLayer( GameObject obj, int layer ) {
		if( obj.activeSelf == false ) return;
		obj.layer = layer;
	}

	/// <summary>
	/// 表示色を設定する
	/// </summary>
	/// <param name="obj">影か縁取り</param>
	/// <param name="col">表示色</param>
	private void setMeshColor( GameObject obj, Color col ) {
		if( obj.activeSelf == false ) return;
		TextMesh tm = txt.GetComponent< TextMesh >();
		tm.renderer.material.color = col;
	}

	/// <summary>
	/// アンカーを設定する。
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="an"></param>
	private void setMeshAnchor( GameObject obj, TextAnchor an ) {
		if( obj.activeSelf == false ) return;
		TextMesh tm = obj.GetComponent< TextMesh >();
		tm.anchor = an;
	}

}
