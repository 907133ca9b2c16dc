/*
 * Wraps a GameObject that carries an SsSprite and plays animations found by name in one of two
 * shared animation databases, with optional per-part texture swaps. createObject builds the
 * GameObject, and its Awake fills obj and ssSprite. playAnime and playAnimeClone both run through
 * playAnimeBase. That method clears the finish callback, starts the animation and reapplies the
 * swaps held by the lazily added CChangeTexture. Call setAnimeNext after the playAnime it should
 * follow, because each play that finds its animation resets AnimationFinished.
 */
using UnityEngine;

public class CBaseObject : CBaseObjectForTrans {

	/// <summary>
	/// Bundles the three playAnime arguments so one play request can be stored or passed as a
	/// single value.
	/// </summary>
	public struct SSPLAY_INFO{
		public string name;
		public int loop;
		public bool restart;
		public SSPLAY_INFO(string n,int l,bool r){
			name = n;
			loop = l;
			restart = r;
		}
	}

	/// <summary>
	/// ssDb serves playAnime and ssDbClone serves playAnimeClone, so each must be assigned before a
	/// play call of its kind.
	/// </summary>
	public static SsAssetDatabase ssDb;			//	ロード済みssデータベース（MISSION_ROOTオブジェクトから複製）.
	public static SsAssetDatabase ssDbClone;	//  ssデータベースクローン(HOMEオブジェクトから複製)

	public GameObject		obj;			//	属するゲームオブジェクト.
	public SsSprite			ssSprite;		//	アタッチされたssSpriteコンポーネント.
	protected SsAnimation	ssAnime;		//	参照中の現在ssAnime.
	protected string		animeName;
	private string			animeNameNext;	//	再生中の現在ssAnime名称.
	private bool			activeFlg;		//	アクティブフラグ.
	private CChangeTexture	chgTex;			//	アバター変更用.

	//-------------------------------------------------------
	// オブジェクト生成
	//-------------------------------------------------------
	public static CBaseObject createObject(string objname) {
		// Awake runs inside AddComponent, so the returned component already has obj and an
		// SsSprite.
		GameObject	obj = new GameObject(objname);
		return obj.AddComponent<CBaseObject>();
	}
	
	//-------------------------------------------------------
	// オブジェクト生成後
	//-------------------------------------------------------
	public virtual void Awake() {
		obj = base.gameObject;
		if (ssSprite == null) {
			ssSprite	= obj.AddComponent<SsSprite>();
		}
		animeName		= null;
		animeNameNext	= null;
		chgTex			= null;
		activeFlg		= true;
	}

	public virtual void OnDestroy() {
		releaseObject();
	}

	//-------------------------------------------------------
	// オブジェクト開放
	//-------------------------------------------------------
	public bool releaseObject() {
		if (chgTex != null) {
			Destroy(chgTex);
			chgTex = null;
		}
		if (obj != null) {
			Destroy(obj);
			obj = null;
		}
		return true;
	}

	//-------------------------------------------------------
	// プレイヤー実行
	//-------------------------------------------------------
	public virtual bool playAnime( string name, int loop, bool restart) {
		return playAnimeBase(name, loop, restart, false);
	}
	public virtual bool playAnimeClone( string name, int idx, int loop, bool restart) {
		// Looks up the suffixed name in ssDbClone: name "A" with idx 2 gives "A_clone2".
		if (playAnimeBase(name+"_clone"+idx, loop, restart, true)) {
			return true;
		}else {
			return false;
		}
	}

	//-------------------------------------------------------
	// プレイヤー実行本体
	//-------------------------------------------------------
	private bool playAnimeBase( string name, int loop, bool restart, bool clone) {
		if (ssSprite == null) {
			CDebug.PRINT("[ERROR!] ssSprite empty!");
			return false;
		}
		// Without restart, naming the animation already on the sprite returns false and leaves
		// playback alone; with restart, the animation is always set again.
		if (!restart) {
			//	実行中の場合は何もしない.
			//		現在参照しているssAssetがnameと一致した場合.
			if (equalAnime(name)) {
				return false;
			}
		}
		//再生アニメの変更をこまめに記録しておく
		animeName		= name;
		animeNameNext	= string.Empty;
		
		// animeName was recorded before this lookup, so it holds the requested name even when
		// GetAnime fails. Emptying animeNameNext drops any pending next name.
		if(clone) {
			ssAnime = ssDbClone.GetAnime(name);
		}else{
			ssAnime = ssDb.GetAnime(name);
		}
		
		if (ssAnime == null) {
			CDebug.PRINT("[ERROR!] " + name + "  GetAnime failed... ");
			return false;
		}

		// Reactivates the object, which an "_INVISIBLE" next step may have hidden, before the
		// sprite is set up.
		setActiveFlg(true);

		//設定したアニメのイベントコールバック初期化
		ssSprite.AnimationFinished = null;

		// Swapped textures are put back only when setSsAnime reports success, onto the parts of
		// the newly set animation.
		bool ret = CSsaControl.setSsAnime(ssAnime, ssSprite, loop);

		if (ret == true) {
			changeTexture();
		}
		return ret;
	}

	public void playAnimeForStruct(SSPLAY_INFO info){
		playAnime(info.name,info.loop,info.restart);
	}

	//-------------------------------------------------------
	// アニメ終了時に次のアニメ
	//-------------------------------------------------------
	public void setAnimeNext(string nextname) {
		//コールバック設定すると取り出せないんだな
		animeNameNext = nextname;
		// Fires once when the current animation ends; any later successful playAnime clears it
		// again.
		ssSprite.AnimationFinished = playAnimeNext;
	}
	public void playAnimeNext(SsSprite sprite){
		if(animeNameNext == null){
			return;
		}
		// Two names are reserved: "_DELETE" destroys the object and "_INVISIBLE" clears the
		// animation and hides it. Any other name plays once with restart.
		if(animeNameNext == "_DELETE"){
			releaseObject();
			return;
		}
		if(animeNameNext == "_INVISIBLE"){
			//現在のアニメ情報をクリアする
			playReset();
			setActiveFlg(false);
			return;
		}

		playAnime(animeNameNext,1,true);
		//同じ名称でループしないように 一応
		animeNameNext = null;
	}

	//-------------------------------------------------------
	// 再生アニメとコールバック情報のリセット
	//-------------------------------------------------------
	public void playReset() {
		ssSprite.ResetAnimationStatus();
		ssSprite.Animation = null;
		ssSprite.AnimationFinished = null;
	}

	//-------------------------------------------------------
	// 再生アニメがnameと一致しているか判定
	//-------------------------------------------------------
	public bool equalAnime(string name) {
		// Unity's object-to-bool test makes this false when the sprite has no animation.
		return ssSprite.Animation && ssSprite.Animation.name == name;
	}

	//-------------------------------------------------------
	// レイヤー設定
	//-------------------------------------------------------
	public void setLayer(string ly){
		obj.layer = LayerMask.NameToLayer(ly);
	}

	//-------------------------------------------------------
	// アバターのテクスチャ変更準備
	//-------------------------------------------------------
	public void createChangeTexture( Texture tex, string partsname) {
		if (tex == null) {
			return;
		}
		// The helper is added once and kept; later calls register more parts or replace a part's
		// texture.
		if (chgTex == null) {
			chgTex = obj.AddComponent<CChangeTexture>();
		}
		chgTex.add(tex, partsname, ssSprite);
	}

	//-------------------------------------------------------
	// アバターのテクスチャ変更
	//-------------------------------------------------------
	public void changeTexture() {
		// Nothing is applied until a texture is registered, an animation is set and the object is
		// active.
		if (chgTex == null) {
			// 変更しない
			return;
		}
		if (ssAnime == null) {
			return;
		}
		if (activeFlg == false) {
			return;
		}
		chgTex.changeTexture(ssSprite);
	}

	//-------------------------------------------------------
	// アバター変更と変更準備
	//-------------------------------------------------------
	public void updateChangeTexture(Texture tex, string partsname) {
		createChangeTexture(tex, partsname);
		changeTexture();
	}

	public void setActiveFlg(bool flg) {
		activeFlg = flg;
		obj.SetActive(flg);
	}
}
