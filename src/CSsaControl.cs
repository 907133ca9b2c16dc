/*
 * Static helpers for SsSprite: swapping the playing animation and moving a part's source rectangle
 * within its image. getImgSrc turns the part's UVs into pixel x, y, width and height, and
 * setImgSrcX and setImgSrcY use that to shift the part's offsets and recompute its UVs.
 */
using UnityEngine;

public class CSsaControl {
	public CSsaControl()
	{

	}

	/// <summary>SpriteにSsAnimationを設定する</summary>
	/// <param name="anime">設定するアニメーションのデータ構造体</param>
	/// <param name="sprite">スプライト表示オブジェクト</param>
	/// <param name="loop">アニメーション再生回数</param>
	public static bool setSsAnime(SsAnimation anime, SsSprite sprite ,int loop)
	{
		// アニメを設定する前に何かしら入っていた場合を考慮し、変更イベントを登録している場合は解除してから開放する
		CChangeTexture changeTex = null;
		changeTex = sprite.gameObject.GetComponent<CChangeTexture>();
		// The texture swap is undone only when an animation was already set, before
		// ResetAnimationStatus and the new animation replace it.
		if (null != changeTex && null != sprite.Animation)
		{
			changeTex.revertTexture();
		}
		
		sprite.ResetAnimationStatus();
		
		sprite.Animation = anime;
		sprite.Play(); //再生開始。Updateでアニメーションが更新されます。(SsSpriteに追記が必要です)
		sprite.PlayCount = loop; //0で無限ループ
		// Registers the user-data handler for the new animation; the method returns true in every
		// case.
		CSsaOnUserDataKey.setOnUserDataKeyFunc(sprite);
		return true;
	}
	
	/// <summary>
	/// 指定した部品の切り出し位置を横軸に対して調整
	/// 切り出し位置を指定するだけで切り出し幅は変更しない
	/// </summary>
	/// <param name="sprite">設定するSsSpriteコンポーネント</param>
	/// <param name="parts_name">設定する部品の名前</param>
	/// <param name="xSrc">設定する切り出し位置</param>
	public static void setImgSrcX(SsSprite sprite, string parts_name, int xSrc)
	{
		if (null == sprite)
		{
			return;
		}
		if (null == sprite.Animation)
		{
			return;
		}
		SsPart part = sprite.GetPart(parts_name);
		if (null == part)
		{
			return;
		}
		CSsaControl.ImageSource imgSrc = new CSsaControl.ImageSource();
		imgSrc = getImgSrc(sprite, parts_name);
		// Offset is target minus current: current x 40 and xSrc 100 give +60 added to _imgOfsX,
		// with the width unchanged.
		part._imgOfsXOfs = xSrc - imgSrc.x;
		part._imgOfsX += part._imgOfsXOfs;
		// Flags the manager so the UVs recomputed by CalcUVs are applied.
		part._mgr._uvChanged = true;
		part._res.CalcUVs(part._imgOfsX, part._imgOfsY, part._imgOfsW, part._imgOfsH);
	}
	
	/// <summary>
	/// 指定した部品の切り出し位置を縦軸に対して調整
	/// 切り出し位置を指定するだけで切り出し幅は変更しない
	/// </summary>
	/// <param name="sprite">設定するSsSpriteコンポーネント</param>
	/// <param name="parts_name">設定する部品の名前</param>
	/// <param name="ySrc">設定する切り出し位置</param>
	public static void setImgSrcY(SsSprite sprite, string parts_name, int ySrc)
	{
		if (null == sprite)
		{
			return;
		}
		if (null == sprite.Animation)
		{
			return;
		}
		SsPart part = sprite.GetPart(parts_name);
		if (null == part)
		{
			return;
		}
		CSsaControl.ImageSource imgSrc = new CSsaControl.ImageSource();
		imgSrc = getImgSrc(sprite, parts_name);
		// The Y offset is current minus target, the reverse of setImgSrcX: current y 40 and ySrc
		// 100 give -60 added to _imgOfsY.
		part._imgOfsYOfs = imgSrc.y - ySrc;
		part._imgOfsY += part._imgOfsYOfs;
		part._mgr._uvChanged = true;
		part._res.CalcUVs(part._imgOfsX, part._imgOfsY, part._imgOfsW, part._imgOfsH);
	}
	
	/// <summary>
	/// 指定した部品の現在の切り出し位置と切り出し幅を取得
	/// </summary>
	/// <param name="sprite">設定するSsSpriteコンポーネント</param>
	/// <param name="parts_name">部品の名前</param>
	/// <returns>切り出し位置と切り出し幅</returns>
	public static CSsaControl.ImageSource getImgSrc(SsSprite sprite, string parts_name)
	{
		if (null == sprite)
		{
			// A missing sprite, animation or part gives a default ImageSource with all four fields
			// 0.
			return new CSsaControl.ImageSource();
		}
		if (null == sprite.Animation)
		{
			return new CSsaControl.ImageSource();
		}
		Vector2[] uvs = new Vector2[4];
		CSsaControl.ImageSource imgSrc = new CSsaControl.ImageSource();
		SsPart part = sprite.GetPart(parts_name);
		if (null == part)
		{
			return new CSsaControl.ImageSource();
		}

		uvs = part._res.UVs;
		// uvs[1] lies right of uvs[0] and uvs[2] below it in UV space, and y comes from the lower
		// UV edge; e.g. uvs[0].x 0.25 on a 512-wide image gives x 128.
		imgSrc.x = (int)(uvs[0].x * part._res.imageFile.width);
		imgSrc.y = (int)(uvs[2].y * part._res.imageFile.height);
		imgSrc.w = (int)((uvs[1].x - uvs[0].x) * part._res.imageFile.width);
		imgSrc.h = (int)((uvs[0].y - uvs[2].y) * part._res.imageFile.height);
		
		return imgSrc;
	}
	
	/// <summary>
	/// 切り出し座標を一括で取得するための構造体
	/// </summary>
	public struct ImageSource
	{
		public int x;
		public int y;
		public int w;
		public int h;
	};
}
