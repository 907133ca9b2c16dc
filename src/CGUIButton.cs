using UnityEngine;
using System.Collections;

/// <summary>
/// GUIButton.
/// 
/// </summary>
public class CGUIButton : MonoBehaviour
{
	/// <summary>
	/// 不具合を防ぐため、タッチ判定専用の文字列.
	/// </summary>
	/// <remarks>重複しない文字列にしてください</remarks>
	private const string TOUCHCHECK = "onTouching";
	
	/// <summary>
	/// 押されてから未押下判定にする間隔.
	/// </summary>
	/// <remarks>durationはdefault値です</remarks>
	private const float RELEASETIME = 0.05f;
	
	/// <summary>
	/// アプリ定義サイズ.
	/// </summary>
	public static int appW;
	public static int appH;
	
	/// <summary>
	/// GUISkin.
	/// </summary>
	private GUISkin skin;
	
	/// <summary>
	/// 実機のスクリーンサイズ.
	/// </summary>
	private float screenW;
	private float screenH;

	/// <summary>
	/// 再描画用Vevtor2.
	/// </summary>
	private Vector2 pos;
	private Vector2 size;

	/// <summary>
	/// ボタン状態保持用enum変数.
	/// </summary>
	private BTNSTATE state;
	private BTNSTATE statePrev;
	
	/// <summary>
	/// ボタン有効無効フラグ.
	/// </summary>
	private bool activeFlg;
	
	/// <summary>
	/// ボタンタイプ.
	/// </summary>
	private int btntype;
	
	/// <summary>
	/// ボタン用の矩形.
	/// </summary>
	private Rect rect = new Rect();
	
	/// <summary>
	/// タッチ状態.
	/// </summary>
	public enum BTNSTATE {
		/// <summary>
		/// NULL is -1 so the first Update after Awake always sees a change and fires the callback
		/// for DEFAULT.
		/// </summary>
		NULL = -1,
		DEFAULT,
		TOUCHING,
		RELEASE
	};

	/// <summary>
	/// デリゲート関数.
	/// </summary>
	/// <remarks>デリゲート型モジュール内に定義も一緒にする</remarks>
	public delegate void clickEventCallback() ;

	/// <summary>
	/// デリゲート(離す).
	/// </summary>
	public event clickEventCallback onDefault;
	public event clickEventCallback onRelease;
	public event clickEventCallback onTouching;
	
	/// <summary>
	/// ボタンを生成、初期設定まで行う.
	/// <para> 座標位置・サイズ・デリゲート設定・スキン設定 を引数に渡す </para>
	/// <para> 第一引数はボタン名 </para>
	/// </summary>
	public static CGUIButton createBtn(string btnname, int x, int y, int w, int h, clickEventCallback func, GUISkin skn)
	{
		// 新しいボタンオブジェクト生成
		GameObject btn = new GameObject(btnname);
		// AddComponent runs Awake at once, so screen size is read before setPos and setSize use
		// it.
		CGUIButton gbtn = btn.AddComponent<CGUIButton>();

		// 位置設定
		gbtn.setPos(x, y);
		
		// サイズ設定
		gbtn.setSize(w, h);
		
		// コールバック関数設定
		gbtn.setCallbackOnRelease(func);

		// スキン設定
		gbtn.setSkin(skn);
		
		return gbtn;
	}
	
	/// <summary>最初に１度だけ呼ばれます</summary>
	private void Awake()
	{
		// スクリーンサイズ取得
		screenW = Screen.width;
		screenH = Screen.height;

		// ボタン初期位置
		pos.x = 0;
		pos.y = 0;

		// ０以下のサイズはエラー
		size.x = 1f;
		size.y = 1f;

		// 有効フラグ設定
		activeFlg = true;

		// ボタン状態をdefaultに設定
		state = BTNSTATE.DEFAULT;
		statePrev = BTNSTATE.NULL;
	}

	
	/// <summary>
	/// 状態が変わったら行動する.
	/// </summary>
	private void Update()
	{
		// Callbacks fire only on the frame the state changes, not every frame it holds.
		if (statePrev != state) {
			switch(state) {
			case BTNSTATE.RELEASE:
				if (onRelease != null) onRelease();
				break;
			case BTNSTATE.DEFAULT:
				if (onDefault != null) onDefault();
				break;
			case BTNSTATE.TOUCHING:
				if (onTouching != null) onTouching();
				break;
			}
		}
		statePrev = state;

		// RELEASE is held for RELEASETIME by a coroutine; an inactive object cannot run
		// coroutines, so it is reset at once instead.
		if (state == BTNSTATE.RELEASE) {
			if (gameObject.activeSelf) {
				StartCoroutine(updateState ());
			} else {
				state = BTNSTATE.DEFAULT;
			}
		} else {
			// Any other state drops back to DEFAULT each frame, so TOUCHING must be reasserted by
			// OnGUI every frame.
			state = BTNSTATE.DEFAULT;
		}
	}

	/// <summary>ボタンを離す際の処理の遅延を擬似的に行う</summary>
	private IEnumerator updateState()
	{
		yield return new WaitForSeconds(RELEASETIME);
		state = BTNSTATE.DEFAULT;
	}

	
	/// <summary>
	/// GUI描画.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin = skin;
		
		// 再描画Rect
		rect.Set (pos.x, pos.y, size.x, size.y);
		
		BTNSTATE stTmp = BTNSTATE.DEFAULT;
		if (GUI.Button(rect, new GUIContent(string.Empty, TOUCHCHECK)))
		{
			stTmp = BTNSTATE.RELEASE;
		} else {
			stTmp = BTNSTATE.DEFAULT;
		}
		
		// The tooltip equals this button's marker only while the pointer is over it, which marks
		// TOUCHING; the marker must differ from every other tooltip.
		if (GUI.tooltip == TOUCHCHECK) {
			stTmp = BTNSTATE.TOUCHING;
		}

		// Enum order matters: DEFAULT < TOUCHING < RELEASE, so within one frame the strongest
		// state seen in any OnGUI pass wins and is not lowered.
		if (state < stTmp) {
			state = stTmp;
		}
	}

	/// <summary>
	/// スキン取得.
	/// </summary>
	/// <returns>GUISkin</returns>
	/// <param name="path">スキンが入ってるパス (Resources/以下).</param>
	public static GUISkin getSkinResources(string path)
	{
		return Resources.Load(path) as GUISkin;
	}

	/// <summary>
	/// ボタン座標設定.
	/// </summary>
	/// <param name="x">x 座標</param>
	/// <param name="y">y 座標</param>
	public void setPos(int x, int y)
	{
		// 端末アスペクト比と定義サイズで再設定値算出
		float testH = screenH / screenW;
		// Logical height for this screen's aspect at the fixed logical width, e.g. a 1080x2160
		// screen with appW 640 gives 1280.
		int appH2 = (int)(testH * appW);

		// 定義サイズと比較するため、サイズ半分考慮して「中央」による座標軸補正
		int newY = y - appH / 2; // 中央に
		// Re-centres y from the appH layout onto the appH2 height, e.g. y 480 with appH 960 and
		// appH2 1280 becomes 640.
		y = newY + (appH2 / 2); // 上に（５６０→９６０モード）

		// スクリーンサイズに応じて描画位置を計算する
		pos.x = (int)(((float)x / appW) * screenW);
		// Divides by appH2, not appH, so y keeps the aspect-corrected scale; appW and appH must be
		// set before any button is created.
		pos.y = (int)(((float)y / appH2) * screenH);
	}

	/// <summary>
	/// ボタンのサイズ設定.
	/// </summary>
	/// <param name="x">サイズx</param>
	/// <param name="y">サイズy</param>
	public void setSize(int x, int y)
	{
		// スクリーンサイズに応じて矩形サイズを計算する
		float w = screenW / appW;
		size.x = (int)(x * w);
		size.y = (int)(y * w);
	}

	/// <summary>
	/// ボタンが離された際の通知先.
	/// </summary>
	/// <param name="func">Func.</param>
	public void setCallbackOnRelease(clickEventCallback func)
	{
		// Assignment replaces any handler added earlier with +=.
		onRelease = func;
	}

	/// <summary>
	/// ボタンが離されてる際の通知先.
	/// </summary>
	/// <param name="func">Func.</param>
	public void setCallbackOnDefault(clickEventCallback func)
	{
		onDefault = func;
	}
	
	/// <summary>
	/// ボタンを触ってる際の通知先.
	/// </summary>
	/// <param name="func">Func.</param>
	public void setCallbackOnTouching(clickEventCallback func)
	{
		onTouching = func;
	}

	/// <summary>
	/// スキン設定.
	/// </summary>
	/// <param name="skn">Skn.</param>
	public void setSkin(GUISkin skn)
	{
		skin = skn;
	}

	/// <summary>
	/// ボタンを画面に出すかの状態を設定する.
	/// </summary>
	/// <param name="flg">true:出す false:出さない</param>
	public void setActiveFlg(bool flg)
	{
		activeFlg = flg;
		// Deactivating the object also stops OnGUI and Update, so no callbacks fire while hidden.
		gameObject.SetActive(flg);
	}
	
	/// <summary>
	/// ボタンタイプ設定.
	/// </summary>
	/// <param name="type">タイプ</param>
	public void setBtnType(int type)
	{
		btntype = type;
	}
	
	/// <summary>
	/// ボタンタイプ取得.
	/// </summary>
	/// <returns>ボタンタイプ</returns>
	public int getBtnType()
	{
		return btntype;
	}
	
	/// <summary>
	/// ボタン状態を返す.
	/// </summary>
	/// <returns>ボタン状態</returns>
	public BTNSTATE getBtnState()
	{
		return state;
	}
	
}
