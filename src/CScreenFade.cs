/*
 * Full-screen fade driven by iTween. A single instance registers itself in the static fade field
 * in Start, and the static methods tween the alpha of its material colour between alphaMin and
 * alphaMax. Fades are given in frames at 30 per second; the completion parameter string carries
 * the next step, so a fade-out then fade-in chains itself, and the in and out callbacks fire as
 * each part ends. Start must have run before any static method, since they all go through fade.
 */
using UnityEngine;
using System.Collections;

// The colour a fade runs from.
public enum SCREEN_COLOR { BLACK }

public class CScreenFade : MonoBehaviour
{
	public delegate void eventCallback();
	
	// フェードのモードを識別するための文字列
	private const string FADE_IN = "IN";
	private const string FADE_OUT = "OUT";
	private const string FADE_OUTIN = "OUTIN";

	public static CScreenFade fade = null;
	public static event eventCallback inFinished;
	public static event eventCallback outFinished;

	// フェードする範囲の最小値と最大値
	private float alphaMin;
	private float alphaMax;

	// 初期化
	private void Start()
	{
		fade = gameObject.GetComponent<CScreenFade>();
		alphaMin = 0.0f;
		alphaMax = 1.0f;
		// Starts fully opaque with both callbacks cleared, so a scene begins covered until a
		// fade-in is requested.
		setAlpha(1.0f);

		inFinished = null;
		outFinished = null;
	}

	public static void setLayerAndPriority(string layer, float z)
	{
		fade.gameObject.layer = LayerMask.NameToLayer(layer);

		Vector3 pos = fade.gameObject.transform.position;
		pos.z = z;
		fade.gameObject.transform.position = pos;
	}

	public static void changeAlpha(float a)
	{
		fade.setAlpha(a);
	}

	public static void setAlphaRange(float min, float max)
	{
		fade.setAlphaMinMax(min, max);
	}

	// フェードイン
	public static void setFadeIn(int frm)
	{
		fade.setFade(FADE_IN, frm, "END,0");
	}

	// Fade-in from a screen of that colour, over the 0.5 s a scene change fades.
	public static void setFadeIn(SCREEN_COLOR color)
	{
		// Only RGB is set to black; the current alpha is kept, so the fade-in colour changes
		// without a jump in opacity.
		fade.renderer.material.SetColor("_Color", new Color(0f, 0f, 0f, fade.renderer.material.GetColor("_Color").a));
		setFadeIn(15);
	}

	// フェードアウト
	public static void setFadeOut(int frm)
	{
		fade.setFade(FADE_OUT, frm, "END,0");
	}

	// 2つを組み合わせ
	public static void setFadeOutIn(int frmout, int frmin)
	{
		// setFadeOutIn(30, 15) builds "OUT,IN,15": a 1 s fade-out whose finish starts a 15-frame
		// fade-in.
		fade.setFade(FADE_OUT, frmout, FADE_IN + "," + frmin);
	}

	// フェードインが終了したらコールバック
	public static void setFadeInFinishedCallback(eventCallback func)
	{
		// Assigns rather than adds, replacing any earlier callback.
		inFinished = func;
	}

	// フェードアウトが終了したらコールバック
	public static void setFadeOutFinishedCallback(eventCallback func)
	{
		outFinished = func;
	}

	public static void clear()
	{
		iTween.Stop(fade.gameObject);
		changeAlpha(0.0f);
		fade.gameObject.SetActive(false);
		inFinished = null;
		outFinished = null;
	}

	private void setAlpha(float value)
	{
		Color c = gameObject.renderer.material.GetColor("_Color");
		c.a = value;
		gameObject.renderer.material.SetColor("_Color", c);
	}

	private void setAlphaMinMax(float min, float max)
	{
		alphaMin = min;
		alphaMax = max;
	}

	// フェードのパラメータを設定する
	private void setFade(string type, int frm, string param)
	{
		// frm -> 秒
		float t = frm / 30f;
		// E.g. frm 15 gives 0.5 s.
		Hashtable table = new Hashtable();
		float min = alphaMin;
		float max = alphaMax;

		// Reactivates the object, which clear leaves inactive.
		fade.gameObject.SetActive(true);

		if (FADE_IN == type)
		{
			// フェードインなら卓アリフアするalpha値を逆転する
			min = alphaMax;
			max = alphaMin;
		}

		table.Add("from", min);				// 起点
		table.Add("to", max);					// 終点
		table.Add("time", t);					// 時間
		table.Add("onupdate", "updateFade");	// 毎フレーム実行する関数
		table.Add("oncomplete", "finishedFade");	// 終了時に実行する関数
		// iTween calls updateFade and finishedFade by name on this object; the string is
		// "type,nexttype,nextfrm", so every param passed here must hold two comma-separated
		// fields.
		table.Add("oncompleteparams", type + "," + param); // 終了関数に渡す引数

		iTween.ValueTo(gameObject, table);
	}

	// 毎フレーム実行される
	private void updateFade(float value)
	{
		setAlpha(value);
	}

	// フェードが終わったら実行される
	private void finishedFade(string param)
	{
		string[] p = param.Split(',');
		string type = p[0];
		string nexttype = p[1];
		int nextfrm = int.Parse(p[2]);

		// The chained fade-in starts before outFinished runs, so that callback sees the fade-in
		// already under way.
		if (nexttype == FADE_IN)
		{
			setFade(FADE_IN, nextfrm, "END,0");
		}

		if (type == FADE_IN && inFinished != null)
		{
			// フェードイン終了時のコールバック
			inFinished();
		}

		if (type == FADE_OUT && outFinished != null)
		{
			// フェードアウト終了時のコールバック
			outFinished();
		}
	}
}
