/*
 * Holds one texture per component, loaded either from a URL through WWW or from Resources. Both
 * loaders are coroutines that return at once if a texture is already held, so each component loads
 * only once; OnDestroy drops the reference and asks Unity to unload unused assets.
 */
using UnityEngine;
using System.Collections;

/// <summary>テクスチャを使用する時に使ってください</summary>
public class CLoadTexture : MonoBehaviour
{
	/// <summary>テクスチャ</summary>
	private Texture tex;

	/// <summary>テクスチャ初期化</summary>
	private void Awake()
	{
		tex = null;
	}

	/// <summary>Webから読み込んだテクスチャは必ず解放しなければならないためここに記述</summary>
	private void OnDestroy()
	{
		tex = null;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>Web上からテクスチャを取得する</summary>
	/// <param name="texpath">テクスチャへのパス</param>
	/// <returns>Web上からDLしたテクスチャ</returns>
	public IEnumerator loadTextureWeb(string texpath)
	{
		// tex is reset only on destroy, so loading a different texture needs a new component.
		if (tex != null) {
			yield return 0;
			yield break;
		}
		
		if (texpath == null) {
			CDebug.PRINT("[!ERROR!] no_setting path");
			yield return 0;
			yield break;
		}
		
		WWW www = new WWW(texpath);
 		if (www == null) {
			CDebug.PRINT("[!ERROR!] TextureLoad__ERROR!! url=" + texpath);
			yield return 0;
		}
 		yield return www;
		 
		// Either an error string or a missing texture counts as failure; tex stays null and
		// getTexture returns null.
		if (!string.IsNullOrEmpty(www.error) || www.texture == null) {
			CDebug.PRINT(">>> TextureLoad failed...");
			www.Dispose();
			yield break;
		} else {
			CDebug.PRINT(">>> TextureLoad complete!");
		}

		// Copied only after a successful download; the copy is what the component keeps.
		tex = (Texture)Instantiate(www.texture);
		tex.name = "WWWLOAD_TEX";
		www.Dispose();
		www = null;
	}
	
	/// <summary>リソースフォルダから指定された名前のテクスチャを読み込む
	/// / /で記述する。 ※')'を使うと拾えなくなる</summary>
	/// <param name="name">テクスチャの名前</param>
	/// <returns>リソースフォルダから指定されたテクスチャ</returns>
	public IEnumerator loadTextureResource(string name)
	{
		if (tex != null) {
			yield return 0;
			yield break;
		}
		
		// If the resource is missing, tex stays null, so a later call tries again.
		tex = Resources.Load(name) as Texture;
		if (tex == null) {
			CDebug.PRINT("[!ERROR!] TextureLoad__ERROR!! resorceName=" + name);
		}
		
		yield return 0;
	}
	
	/// <summary>読み込んだテクスチャを返す</summary>
	/// <returns>読み込んだテクスチャ</returns>
	public Texture getTexture()
	{
		return tex;
	}
}
