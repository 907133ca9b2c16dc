using UnityEngine;

/// <summary>
/// A child sprite that follows a named part of a parent sprite, at an offset.
/// </summary>
public class CSsaPartsChildObject : MonoBehaviour {
	public CBaseObject	spriteObject;		//	子スプライト.
	private SsSprite	parentSprite;		//	追従する親スプライト.
	private string		partName;			//	追従するパーツ名.
	private Vector3		offset;

	//-------------------------------------------------------
	// オブジェクト生成
	//-------------------------------------------------------
	public static CSsaPartsChildObject create(string objname) {
		return new GameObject(objname).AddComponent<CSsaPartsChildObject>();
	}

	public static CSsaPartsChildObject create(string objname, Transform parent, SsSprite sprite, string part) {
		CSsaPartsChildObject pcs = create(objname);
		pcs.setParent(parent, sprite, part);
		return pcs;
	}

	public void Awake() {
		// The sprite has its own child object, so "_INVISIBLE" hides the sprite and not what hangs on this one.
		spriteObject = CBaseObject.createObject("sprite_" + name);
		spriteObject.transform.parent = transform;
		spriteObject.transform.localPosition = Vector3.zero;
	}

	//-------------------------------------------------------
	// 親子関係の設定
	//-------------------------------------------------------
	public void setParent(Transform parent, SsSprite sprite, string part) {
		transform.parent = parent;
		parentSprite = sprite;
		partName = part;
		follow();
	}

	public void setOffset(float x, float y, float z) {
		setOffset(new Vector3(x, y, z));
	}

	public void setOffset(Vector3 ofs) {
		offset = ofs;
		follow();
	}

	public void setActiveFlg(bool flg) {
		gameObject.SetActive(flg);
	}

	void Update() {
		follow();
	}

	//-------------------------------------------------------
	// 親パーツの位置＋オフセットへ
	//-------------------------------------------------------
	private void follow() {
		if (parentSprite == null) {
			return;
		}
		// An empty name follows the sprite; a part the current animation lacks leaves the object where it is.
		if (!string.IsNullOrEmpty(partName) && parentSprite.GetPart(partName) == null) {
			return;
		}
		transform.position = parentSprite.transform.position + offset;
	}
}
