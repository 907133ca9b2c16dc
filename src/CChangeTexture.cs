//---------------------------------------------------------------------
// アバター用テクスチャ作成クラス
//---------------------------------------------------------------------
using UnityEngine;
using System;
using System.Collections;

//---------------------------------------------------------------------
// アバターが使用するテクスチャを読み込んで作成したマテリアルを作成する
//---------------------------------------------------------------------
public class CChangeTexture : MonoBehaviour {
	/// <summary>
	/// changeNameList, loadTexList and changeMaterial are parallel, so one index gives a part name,
	/// its texture and its material. changeParts instead lists the parts actually switched, so they
	/// can be reverted.
	/// </summary>
	private ArrayList	changeParts		= new ArrayList();		//	変更したパーツ群.
	private ArrayList	changeNameList	= new ArrayList();		//	変更パーツ名.
	private ArrayList	loadTexList		= new ArrayList();		//	読み込んだテクスチャ群.
	private ArrayList	changeMaterial	= new ArrayList();		//	作成したマテリアル群.

	//-----------------------------------------------------------------
	// add. テクスチャ情報をまとめる
	//-----------------------------------------------------------------
	public void add(Texture tex,string name, SsSprite sprite) {
		
		//	テクスチャのチェック
		if (tex == null) {
			return;
		}

		//	すでに登録済みのパーツ名であるか検索.
		int	idx = changeNameList.IndexOf(name);
		// A name already registered only gets its texture replaced; its material is kept.
		if (idx != -1) {
			loadTexList[idx] = tex;
			return;
		}

		loadTexList.Add(tex);
		changeNameList.Add(name);
		// changeTexture later overwrites this shader with the part's own shader.
		changeMaterial.Add(new Material(Shader.Find("Ss/NonColorMixAlpha")));
	}

	//-----------------------------------------------------------------
	// 削除.
	//-----------------------------------------------------------------
	private void OnDestroy() {
		//	前後の参照をそれぞれ解除する.
		revertTexture();
		// By now revertTexture has given the parts back their own materials and emptied
		// changeParts.
		loadTexList.Clear();
		changeNameList.Clear();
		changeMaterial.Clear();
	}

	//-----------------------------------------------------------------.
	//	リリース時の処理
	//-----------------------------------------------------------------.
	public void revertTexture() {
		{
		//残りもろもろを元に戻す
		SsPart	part;
		for (int i = 0; i < changeParts.Count; i++) {
			part = changeParts[i] as SsPart;
			if (part == null) {
				CDebug.PRINT("CChangeTexture_dest  part_null");
				continue;
			}
			// Skipped parts are still dropped by the Clear below.
			if (part._mgr._materials == null) {
				continue;
			}
			part.RevertChangedMaterial();
		}
		}
		changeParts.Clear();
	}
	
	//-----------------------------------------------------------------
	// テクスチャ読み込み関数.
	//-----------------------------------------------------------------
	public void changeTexture( SsSprite sprite) {
		if (changeNameList.Count < 1) {
			CDebug.PRINT("[!] texture not found");
			return;
		}
		for (int i = 0; i < changeNameList.Count; i++) {
			//パーツIDもリーダーから取れない・・・
			SsPart	part = sprite.GetPart((string)changeNameList[i]);
			// Registered names missing from this sprite are skipped, so one texture set can serve
			// sprites that lack some parts.
			if (part == null) {
				continue;
			}

			//変更したいテクスチャ
			Texture		tex			= (Texture)loadTexList[i];
			//パーツのマテリアル
			Material	mat			= part.GetMaterial();
			//用意していた空マテリアル
			Material	chgMaterial	= (Material)changeMaterial[i];

			//マテリアル設定
			chgMaterial.shader = mat.shader;
			// The prepared material takes the part's shader, so only _MainTex differs from the
			// part's material.
			chgMaterial.name = mat.name + "_(clone)";
			chgMaterial.SetTexture("_MainTex", tex);

			//パーツのマテリアルを変更したものに切り替え.
			part.ChangeMaterial((Material)changeMaterial[i]);

			//リリース用に持っとく
			changeParts.Add(part);
		}
		// Each call appends the switched parts again, so a part can appear in changeParts more
		// than once. UpdateAlways then redraws the sprite with the new materials.
		sprite.UpdateAlways();
	}
}
