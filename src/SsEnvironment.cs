/** アルファブレンド方法 */
public enum SsAlphaBlendOperation
{
	Non = 0x0000,			///< アルファ合成を行わない
	Mix = 0x0001,			///< アルファ合成(Lerp)
	Mul = 0x0002,			///< アルファ乗算
	Add = 0x0003,			///< アルファ加算
	Sub = 0x0004,			///< アルファ減算
	/// <summary>
	/// Equals 5, one past Sub, and kept last as the member count.
	/// </summary>
	Num
};

/** 色ブレンドが影響する場所 */
public enum SsColorBlendTarget
{
	None = 0x0000,			///< 指定なし
	Overall = 0x0001,			///< パーツ全体に対して影響する
	Vertex = 0x0002,			///< 各頂点に対して影響する
	Num,	
};

/** 色ブレンド合成方法 */
public enum SsColorBlendOperation
{
	Non = 0x0000,			///< 合成しない
	Mix = 0x0001,			///< 合成(Lerp)
	Mul = 0x0002,			///< 乗算
	Add = 0x0003,			///< 加算
	Sub = 0x0004,			///< 減算
	Num,
};

/** マテリアルカラーブレンド方式 */
public enum SsMaterialColorBlendOperation
{
	Non = 0x0000,			///< マテリアルカラーブレンドを行わない
	Mul = 0x0001,			///< 色/アルファ乗算
	Num,
};

/** 座標補間方法 */
public enum SsInterpolationType
{
	None = 0x0000,			///< 補間なし
	Linear = 0x0001,			///< 線形補間
	Hermite,				///< ハーミット補間
	Bezier,				///< ベジェ補間	
	Num,
};

/** 継承タイプ */
public enum SsInheritanceType
{
	Parent = 0x0000,		///< 親の姿勢を継承する
	Self,					///< 自分の姿勢を継承する
	Num,
};

/** パーツタイプ */
public enum SsPartType
{
	Normal = 0x0000,		///< 通常パーツ
	Root,					///< ルート(変更禁止)
	Null,					///< Nullオブジェクト
	Bound,					///< 当たり判定用
	Sound,					///< サウンドオブジェクト
	Num,
} ;

/** シェーダ種別 */
[System.Flags]
public enum SsShaderType
{
	/// <summary>
	/// Color op in bits 0-3, alpha op in bits 4-7, material color in bit 8;
	/// MixColor|MulAlpha|MulMatColor is 0x121.
	/// </summary>
	NonColor = 0x0000,
	MixColor = 0x0001,
	MulColor = 0x0002,
	/// <summary>
	/// Color values are not single bits: AddColor equals MixColor|MulColor, so read them with
	/// ColorMask, not HasFlag.
	/// </summary>
	AddColor = 0x0003,
	SubColor = 0x0004,
	ColorMask = 0x000f,
	/// <summary>
	/// A shift count, equal in value to SubColor; Mul alpha (2) &lt;&lt; 4 gives MulAlpha, 0x20.
	/// </summary>
	AlphaShift = 4,
	NonAlpha = 0x0000,
	MixAlpha = 0x0010,
	MulAlpha = 0x0020,
	AddAlpha = 0x0030,
	SubAlpha = 0x0040,
	AlphaMask = 0x00f0,
	MatColShift = 8,
	NonMatColor = 0x0000,
	MulMatColor = 0x0100,
	Mask = 0x01ff,
	Num = 50,
};

/** 読み込み可否判定用 */
public enum SsAnimeFormatVersion
{
	// ssae ver1.0
	V100 = 0x00010070,
		/// <summary>
		/// Values rise with the version, so support checks can compare them as numbers.
		/// </summary>
		V199 = 0x00019900,

		V200 = 0x00020000,
		V300 = 0x00030000,

		V315 = 0x00031500,		

		V320 = 0x00032000,

		V332 = 0x00033200,

		V400 = 0x00040000,
};

public enum SsSceneFormatVersion
{
	V300 = 0x00030000,
	V315 = 0x00031500,
		V320 = 0x00032000,
		V332 = 0x00033200,
}

public enum SsSourceObjectType
{
	Anim = 0,
	Root,
	Null,

	Num,	
};


/** アクセスキャストタイプ  */
public enum SsKeyCastType
{
	Int = 0,	///< int
	Float,		///< float
	Bool,
	Hex,		///< int型の16進数定数
	Degree,		///< int型の角度
	
	Other,

	Num,		///< グローバルデフォルト型の参照
	
};


/** シーンエディタで行う拡張シェーダの適用方法 */
public enum UseUnifiedShaderEnum
{
	Default = 0,	/// シェーダ定数に依存
	Yes,			/// 常に拡張を利用
	No,				/// 常に拡張を利用しない
}


/** サウンドキーのデータの持ち方。任意の値で組み合わせを選択できる
 * 
 * note:		キーあたりに再生する音の指定
 * volume:		キーあたりの音量
 * userdata:	キー用独自情報。任意で定義し，調整ツール上で編集・表示する
 * 
 */
[System.Flags]
public enum SsSoundKeyFlags
{
	Note = 0x01,		///< 音指定
	Volume = 0x02,		///< 音量
	UserData = 0x04,	///< 拡張用データ
};
