/*
 * Holds battle state and settings shared as statics: card counts, card and boss screen positions,
 * scene instances, skip data and keyframe tables for attack animations. create() builds the three
 * scenes and the attack-order object and resets the skip flags and battle type. release() frees
 * each object that is still set, clears the reference and then forces a garbage collection.
 * SKIPDATA keeps one slot per card for HP and icon stats. Each ATKMOVE_TBL array is a timeline of
 * steps: ATKTBL_ATTR says what a step does and ATKTBL_TYPE says how to read its boxed data.
 */
using UnityEngine;

/*-------------------------------------------------------------------------------*/
//  共有パラメータ
public class _BATTLE{
	public _BATTLE () {
	}

    /// <summary>
    /// Both position tables are declared with this size, and an array initializer with an explicit
    /// size must list exactly that many elements. Changing this value means adding or removing rows
    /// in tbl_playerPos and tbl_enemyPos. PLAYER_MAX and PVPENEMY_MAX follow it automatically.
    /// </summary>
    public const int CARD_NUM_MAX = 10;
	public const int PLAYER_MAX = CARD_NUM_MAX;
	public const int PVPENEMY_MAX = CARD_NUM_MAX;
	public const int BOSSENEMY_MAX = 1;
    /// <summary>
    /// Not const, so it is 0 until something assigns it. SKIPDATA.setHpAll reads it to decide how
    /// many enemy HP values to copy after the player slots.
    /// </summary>
    public static  int ENEMY_MAX;

	public const int DEFAULT_FONTSIZE = 16;

	// スキップ種別
	public const int SKIP_NONE = 0;
	public const int SKIP_HELP = 1;
	public const int SKIP_SUPSKL = 2;
	public const int SKIP_BATTLE = 3;

	public const float NEAR_Z = 800.0f;
	public const float SKILL_Z_OFF = 700.0f;
	
	// デフォルトカード位置
	public static readonly Vector3[] tbl_playerPos = new Vector3[CARD_NUM_MAX] {
		new Vector3(136.0f, 558.0f, 850.0f),
		new Vector3(246.0f, 558.0f, 850.0f),
		new Vector3(356.0f, 558.0f, 850.0f),
		new Vector3(466.0f, 558.0f, 850.0f),
		new Vector3(576.0f, 558.0f, 850.0f),
		new Vector3(64.0f, 666.0f, 800.0f),
		new Vector3(178.0f, 666.0f, 800.0f),
		new Vector3(292.0f, 666.0f, 800.0f),
		new Vector3(406.0f, 666.0f, 800.0f),
		new Vector3(520.0f, 666.0f, 800.0f) };
	
	// 敵カード位置
	public static readonly Vector3[] tbl_enemyPos = new Vector3[CARD_NUM_MAX] {
		new Vector3(142.0f, 396.0f, 900.0f),
		new Vector3(239.0f, 396.0f, 900.0f),
		new Vector3(336.0f, 396.0f, 900.0f),
		new Vector3(433.0f, 396.0f, 900.0f),
		new Vector3(530.0f, 396.0f, 900.0f),
		new Vector3(189.0f, 307.0f, 950.0f),
		new Vector3(282.0f, 307.0f, 950.0f),
		new Vector3(375.0f, 307.0f, 950.0f),
		new Vector3(468.0f, 307.0f, 950.0f),
		new Vector3(561.0f, 307.0f, 950.0f) };

    /// <summary>
    /// Opaque RGBA colour with red 0.7, green 1.0 and blue 0.1.
    /// </summary>
    public static readonly Color TEXT_COLOR = new Color(0.7f,1.0f,0.1f,1.0f);
	
	// BATTLEのタイプ
	public static DIRTYPE	battleType = DIRTYPE.PVP;
	
	// シーンのインスタンス
	public static BATTLE_main 	   scene_Main   = null;
	public static BATTLE_help 	   scene_Help   = null;
	public static BATTLE_result    scene_Result = null;
    /// <summary>
    /// Neither create nor release touches shakeScreen.
    /// </summary>
    public static BATTLE_shakeScreen shakeScreen;
	
	// スキップデータ
	public static SKIPDATA skipData = null;
	/// <summary>
	/// create() resets these two to true and false.
	/// </summary>
	public static bool skipAllow = true;
    public static bool skipFlg = false;
	
	// カード自動決定値表示
	public static BATTLE_atkOrder atkOrder = null;

	// 生成
	public static void create() {
		// Each call allocates new instances and does not release the old ones, so run release()
		// before calling create() again. skipData is not built here, so it stays null until
		// assigned.
		scene_Main = new BATTLE_main();
		scene_Help = new BATTLE_help();
		scene_Result = new BATTLE_result();
		atkOrder = new BATTLE_atkOrder();
		skipAllow = true;
		skipFlg = false;
		battleType = DIRTYPE.PVP;
	}

	// 解放
	public static void release() {
		// Each object is released and then set to null, so calling release() twice is harmless:
		// the second pass skips everything.
		if (scene_Main != null) {
			scene_Main.release();
			scene_Main = null;
		}
		if (scene_Help != null) {
			scene_Help.release();
			scene_Help = null;
		}
		if (scene_Result != null) {
			scene_Result.release();
			scene_Result = null;
		}
		if (skipData != null) {
			skipData.release();
			skipData = null;
		}
		if (atkOrder != null) {
			atkOrder.release();
			atkOrder = null;
		}
		// Runs a full collection right after the references are dropped.
		System.GC.Collect();
	}

	// BATTLEのタイプ
	public enum DIRTYPE {
		/// <summary>
		/// PVP is 0 and BOSS is 1.
		/// </summary>
		PVP = 0,
		BOSS,
	}

	// スキップデータ
	public class SKIPDATA {
		/// <summary>
		/// movcsv and state are single values, unlike the per-card arrays below.
		/// </summary>
		public int movcsv;
		public int state;
		public int[] hp;
		/// <summary>
		/// sbyte holds -128 to 127, so the -1 set by init fits; the short stat arrays hold -32768
		/// to 32767.
		/// </summary>
		public sbyte[] piyoCnt;
		public short[] atkParam;
		public short[] defParam;
		public short[] spdParam;
		public short[] sklParam;
		public short[] wParam;

		/// <summary>
		/// Every array gets length cardnum, and init() then fills hp and piyoCnt with -1 and the
		/// stat arrays with 0.
		/// </summary>
		public SKIPDATA(int cardnum) {
			movcsv = 0;
			state = 0;
			hp = new int[cardnum];
			piyoCnt = new sbyte[cardnum];
			atkParam = new short[cardnum];
			defParam = new short[cardnum];
			spdParam = new short[cardnum];
			sklParam = new short[cardnum];
			wParam = new short[cardnum];
			init();
		}

		public void release() {
			hp = null;
			piyoCnt = null;
			atkParam = null;
			defParam = null;
			spdParam = null;
			sklParam = null;
			wParam = null;
		}

		/// <summary>
		/// movcsv and state are reset inside the loop, so a call with zero-length arrays leaves
		/// them unchanged. The constructor sets them to 0 before calling this.
		/// </summary>
		public void init() {
			for (int a = 0; a < hp.Length; a++) {
				hp[a] = -1;
				piyoCnt[a] = -1;
				atkParam[a] = 0;
				defParam[a] = 0;
				spdParam[a] = 0;
				sklParam[a] = 0;
				wParam[a] = 0;
				movcsv = 0;
				state = 0;
			}
		}

		/// <summary>
		/// Player HP goes to slots 0 through PLAYER_MAX-1 and enemy HP to the slots just after. For
		/// example, with ENEMY_MAX = 1, mhp[0..9] fill hp[0..9] and ehp[0] fills hp[10], so cardnum
		/// must be at least 11. A shorter hp, an mhp shorter than 10 or an ehp shorter than
		/// ENEMY_MAX throws IndexOutOfRangeException.
		/// </summary>
		public void setHpAll(int[] mhp, int[] ehp) {
			int a = 0;
			for (; a < PLAYER_MAX; a++) {
				hp[a] = mhp[a];
			}
			a = 0;
			for (; a < ENEMY_MAX; a++) {
				hp[a + PLAYER_MAX] = ehp[a];
			}
		}

		/// <summary>
		/// Copies five icon stats into slot idx, looked up by the keys ATK, DEF, SPD, SKL and W.
		/// idx must be below the array length used at construction.
		/// </summary>
		public void setIconParam(int idx, BATTLE_CardObject card) {
			atkParam[idx] = card.cardIcon.getParam("ATK");
			defParam[idx] = card.cardIcon.getParam("DEF");
			spdParam[idx] = card.cardIcon.getParam("SPD");
			sklParam[idx] = card.cardIcon.getParam("SKL");
			wParam[idx] = card.cardIcon.getParam("W");
		}
	}

	// move_csvの1行分
	public struct MOVCSV
	{
		/// <summary>
		/// A struct, so tgtId and tgtParam are null until assigned, and copying an MOVCSV copies
		/// the array references, not the arrays.
		/// </summary>
		public int			  	index;
		public int			  	userId;
		public int			  	exceId;
		public string			sklName;
		public int			  	userEff;
		public int			  	userMoveId;
		public int			  	userMoveEff;
		public int			  	tgtEff;
		public int			  	tgtNum;
		public int[]		  	tgtId;
		public int			  	tgtParamFlg;
		public int[]		  	tgtParam;
	}
	
	/// <summary>
	/// NULL is -1, NML and NORMAL share 0, then TRI is 1, TRIUP is 2 and CRIT is 3. NULL is used as
	/// a DMGEFF step value in atk5 and atk8.
	/// </summary>
	public enum DMGEFF_TYPE {
		NULL = -1,
		NML = 0,
		NORMAL = NML,
		TRI,
		TRIUP,
		CRIT,
	}
	
	// 表示用データ
	public struct ATKDATA
	{
		/// <summary>
		/// As with MOVCSV, tgtId and damage are null in a default ATKDATA until arrays are
		/// assigned.
		/// </summary>
		public int			  	atkerId;
		public int			  	atkerEff;
		public int			  	atkType;
		public int			  	atkEff;
		public int[]		  	tgtId;
		public int				frameCnt;
		public int			  	state;
		public string			sklName;
		public int[]		  	damage;
		public int				exceId;
		public bool				critical;
		public int				continueCnt;
		public int				movCsvIdx;
		public int				atkClm;
	}

	// チェンジしたいテクスチャ名
	public static readonly string[] chgTex_PVP = new string[] {
		"mc_own_card1",
		"mc_own_card2",
		"mc_own_card3",
		"mc_own_card4",
		"mc_own_card5",
		"mc_own_card6",
		"mc_own_card7",
		"mc_own_card8",
		"mc_own_card9",
		"mc_own_card10",
		"mc_partner_card1",
		"mc_partner_card2",
		"mc_partner_card3",
		"mc_partner_card4",
		"mc_partner_card5",
		"mc_partner_card6",
		"mc_partner_card7",
		"mc_partner_card8",
		"mc_partner_card9",
		"mc_partner_card10",
		"mc_own_cutin",
		"mc_partner_cutin"
	};
	// チェンジしたいテクスチャ名
	public static readonly string[] chgTex_BOSS = new string[] {
		"mc_back",
		"mc_help_card_l",
		"mc_help_word",
		"mc_help_iplogo",
		"mc_help_card_m",
		"mc_boss",
		"mc_own_card1",
		"mc_own_card2",
		"mc_own_card3",
		"mc_own_card4",
		"mc_own_card5",
		"mc_own_card6",
		"mc_own_card7",
		"mc_own_card8",
		"mc_own_card9",
		"mc_own_card10",
		"mc_own_cutin"
	};

	// ボスポジション
	public const float BOSS_POSX = 330.0f;
	public const float BOSS_POSY = 244.0f;
	
	// SE_TYPE
	public enum SE_TYPE {
		/// <summary>
		/// DMG and ATTACK are the same value, 0. Steps typed SETYPE carry an SE_TYPE, while steps
		/// typed SENO carry a plain int instead.
		/// </summary>
		DMG = 0,
		ATTACK = DMG,
	}
	
	// 攻撃move行動表
	public struct ATKMOVE_TBL {
		/// <summary>
		/// In every table below, entries are in non-decreasing keyframe order, and several steps
		/// may share a frame (for example two steps at frame 4 in atk1). data is an object, so
		/// values are boxed and must be cast by datatype. ANMNAME carries a string, SETYPE an
		/// SE_TYPE, SENO an int, DMGEFF a DMGEFF_TYPE, LENATK and LENTGT an int, and ATKER, TRANS,
		/// TGTCENTER, TARGET and SET a Vector3.
		/// </summary>
		public int keyframe;
		public ATKTBL_ATTR attr;
		public ATKTBL_TYPE datatype;
		public object data;
		public iTween.EaseType ease;
		
		/// <summary>
		/// Used for steps with no payload, such as WAIT, DMGNUM, FADEOFF, DELATKEFF and SPHERE.
		/// datatype becomes NOUSE, data becomes null and ease becomes easeOutQuad.
		/// </summary>
		public ATKMOVE_TBL(int key, ATKTBL_ATTR ktype) {
			this.keyframe = key;
			this.attr = ktype;
			this.datatype = ATKTBL_TYPE.NOUSE;
			this.data = null;
			this.ease = iTween.EaseType.easeOutQuad;
		}
		/// <summary>
		/// Same default ease, easeOutQuad, as the two-argument form.
		/// </summary>
		public ATKMOVE_TBL(int key, ATKTBL_ATTR ktype, ATKTBL_TYPE dtype, object data) {
			this.keyframe = key;
			this.attr = ktype;
			this.datatype = dtype;
			this.data = data;
			this.ease = iTween.EaseType.easeOutQuad;
		}
		/// <summary>
		/// The only use in these tables is the frame-35 return step of atk2, which passes
		/// easeOutCubic.
		/// </summary>
		public ATKMOVE_TBL(int key, ATKTBL_ATTR ktype, ATKTBL_TYPE dtype, object data, iTween.EaseType ease) {
			this.keyframe = key;
			this.attr = ktype;
			this.datatype = dtype;
			this.data = data;
			this.ease = ease;
		}
	}
	
	/// <summary>
	/// TWEEN and MOVEATK are both 0. The rest count up from SET = 1 to SPHERE = 12, so inserting a
	/// member shifts every later value.
	/// </summary>
	public enum ATKTBL_ATTR {
		TWEEN = 0,		// Tween
		MOVEATK = TWEEN,
		SET,			// コンポーネントのセット
		WAIT,			// 一時停止
		DMGNUM,		// ダメージナンバー
		DMGEFF,		// ダメージエフェクト
		DMGEFFNUM,		// ダメージエフェクト数
		FADEOFF,		// フェードアウト
		ANMATK,		// アニメーション（攻撃側）
		ANMTGT,		// アニメーション（ターゲット側）
		DELATKEFF,		// 攻撃エフェクト削除
		FLASH,			// ひるみマテリアル
		SOUND,			// SE再生
		SPHERE,			// 球
	}
	
	// データタイプ
	public enum ATKTBL_TYPE {
		/// <summary>
		/// Values run from TARGET = 0 to NOUSE = 11. NOUSE pairs with null data and is what the
		/// two-argument ATKMOVE_TBL constructor sets.
		/// </summary>
		TARGET = 0,	// 攻撃対象人
		ATKER,			// 攻撃カード
		TRANS,			// transform
		SET,			// Vector3
		TGTCENTER,		// カード中心
		LENATK,		// 攻撃カードと相手間の長さ合わせ
		LENTGT,		// 攻撃対象と相手間の長さ
		DMGEFF,		// ダメージエフェクトタイプ
		SENO,			// 再生しようとしているエフェクトID
		SETYPE,		// SE_TYPE
		ANMNAME,		// アニメーションの名前
		NOUSE,			// ATKTBLつかわない。dataはnull。
	}

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk1_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(2, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG"
		),
		new ATKMOVE_TBL(3, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SETYPE, SE_TYPE.DMG
		),
		new ATKMOVE_TBL(4, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(4, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.LENTGT
		, -20
		),
		new ATKMOVE_TBL(6, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(8, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.ATKER
		, new Vector3(0.0f,0.0f,0.0f)
		),
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk2_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(6, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(12, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.ATKER
		, new Vector3(0.0f,-15.0f,0.0f)
		),
		new ATKMOVE_TBL(15, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TRANS
		, new Vector3(0.0f, 280.0f, -200.0f)
		),
		new ATKMOVE_TBL(21, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(22, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG"
		),
		new ATKMOVE_TBL(22, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 28
		),
		new ATKMOVE_TBL(23, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TGTCENTER
		, new Vector3(0.0f, -30.0f, -40.0f)
		),
		new ATKMOVE_TBL(24, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(26, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(27, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(30, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(35, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.ATKER
		, new Vector3(0.0f,0.0f,0.0f),
		iTween.EaseType.easeOutCubic
		),
		new ATKMOVE_TBL(38, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk3_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(6, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(10, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.LENATK
		, -30
		),
		new ATKMOVE_TBL(12, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(15, ATKTBL_ATTR.ANMATK, ATKTBL_TYPE.ANMNAME, "ATK00"
		),
		new ATKMOVE_TBL(15, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TGTCENTER
		, new Vector3(0.0f,-20.0f,-40.0f)
		),
		new ATKMOVE_TBL(16, ATKTBL_ATTR.DELATKEFF
		),
		new ATKMOVE_TBL(16, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SETYPE, SE_TYPE.DMG
		),
		new ATKMOVE_TBL(17, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG00"
		),
		new ATKMOVE_TBL(18, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SETYPE, SE_TYPE.DMG
		),
		new ATKMOVE_TBL(22, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.TRIUP
		),
		new ATKMOVE_TBL(27, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(35, ATKTBL_ATTR.ANMATK, ATKTBL_TYPE.ANMNAME, "ATK01"
		),
		new ATKMOVE_TBL(35, ATKTBL_ATTR.SET, ATKTBL_TYPE.ATKER
		, new Vector3(0.0f,0.0f,0.0f)
		),
		new ATKMOVE_TBL(38, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(47, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk4_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(6, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(10, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.LENATK
		, -40
		),
		new ATKMOVE_TBL(18, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 30
		),
		new ATKMOVE_TBL(18, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(19, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 62
		),
		new ATKMOVE_TBL(19, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG"
		),
		new ATKMOVE_TBL(21, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(22, ATKTBL_ATTR.FLASH, ATKTBL_TYPE.SET
		, new Vector3(0.0f,0.0f,1.0f)
		),
		new ATKMOVE_TBL(23, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(24, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.LENTGT
		, 1000
		),
		new ATKMOVE_TBL(28, ATKTBL_ATTR.ANMATK, ATKTBL_TYPE.ANMNAME, "ATK01"
		),
		new ATKMOVE_TBL(28, ATKTBL_ATTR.SET, ATKTBL_TYPE.ATKER, new Vector3(0.0f,0.0f,0.0f)),
		new ATKMOVE_TBL(42, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(48, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk5_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(6, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(10, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TGTCENTER
		, new Vector3(-90.0f,0.0f,-20.0f)
		),
		new ATKMOVE_TBL(14, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(16, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TGTCENTER
		, new Vector3(-140.0f, 0.0f, -20.0f)
		),
		new ATKMOVE_TBL(18, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 32
		),
		new ATKMOVE_TBL(18, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG02"
		),
		new ATKMOVE_TBL(20, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(21, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NULL
		),
		new ATKMOVE_TBL(22, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TGTCENTER
		, new Vector3(120.0f, 0.0f, -20.0f)
		),
		new ATKMOVE_TBL(25, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(27, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TGTCENTER
		, new Vector3(140.0f, 0.0f, -20.0f)
		),
		new ATKMOVE_TBL(29, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(29, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(33, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.ATKER
		, new Vector3(0.0f,0.0f,0.0f)
		), 
		new ATKMOVE_TBL(35, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk6_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(6, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(10, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TGTCENTER
		, new Vector3(0.0f,-20.0f,-40.0f)
		),
		new ATKMOVE_TBL(12, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 33
		),
		new ATKMOVE_TBL(12, ATKTBL_ATTR.ANMATK, ATKTBL_TYPE.ANMNAME, "ATK03"
		),
		new ATKMOVE_TBL(13, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(20, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(28, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.TRI
		),
		new ATKMOVE_TBL(29, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG"
		),
		new ATKMOVE_TBL(33, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(38, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(43, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.ATKER
		, new Vector3(0.0f,0.0f,0.0f)
		),
		new ATKMOVE_TBL(44, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(50, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk7_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(3, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(6, ATKTBL_ATTR.ANMATK, ATKTBL_TYPE.ANMNAME, "ATK04"
		),
		new ATKMOVE_TBL(14, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 31
		),
		new ATKMOVE_TBL(14, ATKTBL_ATTR.SPHERE
		),
		new ATKMOVE_TBL(22, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SETYPE, SE_TYPE.DMG
		),
		new ATKMOVE_TBL(23, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG"
		),
		new ATKMOVE_TBL(25, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(29, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(30, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(36, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk8_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(1, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 34
		),
		new ATKMOVE_TBL(3, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(6, ATKTBL_ATTR.ANMATK, ATKTBL_TYPE.ANMNAME, "ATK05"
		),
		new ATKMOVE_TBL(6, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG05"
		),
		new ATKMOVE_TBL(27, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SETYPE, SE_TYPE.DMG
		),
		new ATKMOVE_TBL(28, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NULL
		),
		new ATKMOVE_TBL(35, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(48, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(54, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk9_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(1, ATKTBL_ATTR.ANMATK, ATKTBL_TYPE.ANMNAME, "AllATK"
		),
		new ATKMOVE_TBL(4, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SENO, 29
		),
		new ATKMOVE_TBL(6, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(14, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SETYPE, SE_TYPE.DMG
		),
		new ATKMOVE_TBL(15, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG"
		),
		new ATKMOVE_TBL(17, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(18, ATKTBL_ATTR.WAIT
		),
		new ATKMOVE_TBL(21, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(32, ATKTBL_ATTR.FADEOFF
		),
		new ATKMOVE_TBL(38, ATKTBL_ATTR.WAIT
		)
	};

	/*** 攻撃演出move_csvを組んだデータ ***/
	static public readonly ATKMOVE_TBL[] atk13_keyframe = new ATKMOVE_TBL[] {
		new ATKMOVE_TBL(2, ATKTBL_ATTR.ANMTGT, ATKTBL_TYPE.ANMNAME, "DMG"
		),
		new ATKMOVE_TBL(3, ATKTBL_ATTR.SOUND, ATKTBL_TYPE.SETYPE, SE_TYPE.DMG
		),
		new ATKMOVE_TBL(3, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.TARGET
		, new Vector3(0.0f,-10.0f,-20.0f)
		),
		new ATKMOVE_TBL(4, ATKTBL_ATTR.DMGEFF, ATKTBL_TYPE.DMGEFF, DMGEFF_TYPE.NML
		),
		new ATKMOVE_TBL(6, ATKTBL_ATTR.DMGNUM
		),
		new ATKMOVE_TBL(7, ATKTBL_ATTR.TWEEN, ATKTBL_TYPE.ATKER
		, new Vector3(0.0f,0.0f,0.0f)
		),
		new ATKMOVE_TBL(9, ATKTBL_ATTR.WAIT
		)
	};
}
