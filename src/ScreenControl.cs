/*
 * Scales an immediate-mode GUI, laid out in a fixed 320-unit-wide coordinate space, to the device
 * screen. On first use, the static constructor picks the largest layout entry that fits the screen
 * and computes one uniform scale that keeps that layout inside the screen. It stores the result in
 * shared static fields. Each drawing helper builds a fresh GUIStyle from the current skin, sizes
 * its font by aspectRatioGui, and maps its rect through guiRect, which scales the rect and centres
 * the layout with equal margins. The helpers call GUI functions, so they must run during an OnGUI
 * pass.
 */
using UnityEngine;

public static class ScreenControl
{
	/// <summary>
	/// One candidate layout: its pixel size, the suffix reported for it, and the bpx/bpy values
	/// that are copied to the public fields when this entry is chosen.
	/// </summary>
	private class TblSuffixName
	{
		public string name;

		public int w;

		public int h;

		public int bpx;

		public int bpy;
	}

	/// <summary>
	/// Default font size in GUI units; the helpers multiply it by aspectRatioGui, so on a 750x1334
	/// screen 18 becomes (int)(18 * 2.34375) = 42 pixels.
	/// </summary>
	public static float TextSize = 18f;

	/// <summary>
	/// Pixel size of the chosen layout entry, set once by the static constructor together with
	/// sizeH.
	/// </summary>
	public static int sizeW = 0;

	public static int sizeH = 0;

	public static string suffixName;

	/// <summary>
	/// Screen pixels per layout pixel, taken as the smaller of the width and height ratios so that
	/// the scaled layout never exceeds the screen.
	/// </summary>
	public static float aspectRatio;

	/// <summary>
	/// Screen pixels per GUI unit, equal to sizeW * aspectRatio / 320, so a GUI rect 320 units wide
	/// spans the whole scaled layout width.
	/// </summary>
	public static float aspectRatioGui;

	public static float bpx;

	public static float bpy;

	public static float bsw;

	public static float bsh;

	/// <summary>
	/// One shared 1x1 texture that guiFill recolours on every call.
	/// </summary>
	private static Texture2D texFill;

	private static TblSuffixName[] tblSuffixName;

	static ScreenControl()
	{
		// Entries run from smallest to largest, and the search below depends on that order because
		// it walks from the last entry back toward the first.
		tblSuffixName = new TblSuffixName[3]
		{
			new TblSuffixName
			{
				name = string.Empty,
				w = 320,
				h = 480,
				bpx = 14,
				bpy = 420
			},
			new TblSuffixName
			{
				name = "2x",
				w = 640,
				h = 960,
				bpx = 40,
				bpy = 844
			},
			new TblSuffixName
			{
				name = "568h2x",
				w = 640,
				h = 1136,
				bpx = 40,
				bpy = 1010
			}
		};
		aspectRatio = (aspectRatioGui = (float)Screen.width / 320f);
		int width = Screen.width;
		int height = Screen.height;
		// Picks the last entry whose width and height both fit the screen, and falls back to index
		// 0 when none fits, so sizeW, sizeH and suffixName are always set. On a 768x1024 screen
		// the 640x1136 entry is too tall, so the 640x960 entry is chosen.
		int index = tblSuffixName.Length - 1;
		while (true)
		{
			if (index >= 0)
			{
				sizeW = tblSuffixName[index].w;
				sizeH = tblSuffixName[index].h;
				if ((sizeW <= width && sizeH <= height) || index == 0)
				{
					suffixName = tblSuffixName[index].name;
					bpx = tblSuffixName[index].bpx;
					bpy = tblSuffixName[index].bpy;
					break;
				}
				index--;
				continue;
			}
			break;
		}
		// Fits the width first and switches to the height ratio if the scaled height would
		// overflow. For 768x1024 with 640x960, 768/640 = 1.2 gives a height of 1152 > 1024, so
		// aspectRatio becomes 1024/960 ≈ 1.0667 and aspectRatioGui becomes 640 * 1.0667 / 320 ≈
		// 2.133.
		aspectRatio = (float)width / (float)sizeW;
		if (aspectRatio * (float)sizeH > (float)height)
		{
			aspectRatio = (float)height / (float)sizeH;
		}
		aspectRatioGui = (float)sizeW * aspectRatio / 320f;
		UserConfig.Log("ScreenSuffixName: " + suffixName);
		texFill = new Texture2D(1, 1);
	}

	/// <summary>
	/// Has an empty body; calling it forces the static constructor to run, so the screen is
	/// measured at the time of the call.
	/// </summary>
	public static void Init()
	{
	}

	/// <summary>
	/// Maps a rect in GUI units to screen pixels, first shrinking it by mw on the left and right
	/// and by mh on the top and bottom. The offsets centre the scaled layout: for the 768x1024
	/// case, offsetX = (768 - 682.67) / 2 ≈ 42.7 and offsetY = 0. The usable GUI height is sizeH *
	/// 320 / sizeW, which is 480 or 568 units.
	/// </summary>
	public static Rect guiRect(Rect pos, float mw = 4f, float mh = 4f)
	{
		float offsetX = ((float)Screen.width - (float)sizeW * aspectRatio) / 2f;
		float offsetY = ((float)Screen.height - (float)sizeH * aspectRatio) / 2f;
		Rect result = new Rect(pos.x, pos.y, pos.width, pos.height);
		result.x = (result.x + mw) * aspectRatioGui + offsetX;
		result.y = (result.y + mh) * aspectRatioGui + offsetY;
		result.width = (result.width - mw * 2f) * aspectRatioGui;
		result.height = (result.height - mh * 2f) * aspectRatioGui;
		return result;
	}

	public static void guiLabel(Rect pos, Texture2D tex)
	{
		GUIStyle style = new GUIStyle(GUI.skin.label);
		style.normal.background = tex;
		style.alignment = TextAnchor.MiddleCenter;
		// Zero margins let the texture cover the whole requested rect.
		Rect position = guiRect(pos, 0f, 0f);
		GUI.Label(position, string.Empty, style);
	}

	public static void guiLabel(Rect pos, string text, float size = 0f)
	{
		// A size of 0 selects the default TextSize; any other value is in GUI units before
		// scaling.
		if (size == 0f)
		{
			size = TextSize;
		}
		GUIStyle style = new GUIStyle(GUI.skin.label);
		style.alignment = TextAnchor.MiddleCenter;
		style.fontSize = (int)(size * aspectRatioGui);
		Rect position = guiRect(pos);
		GUI.Label(position, text, style);
	}

	public static void guiLabel(Rect pos, string text, Color col)
	{
		GUIStyle style = new GUIStyle(GUI.skin.label);
		style.alignment = TextAnchor.MiddleCenter;
		style.fontSize = (int)(TextSize * aspectRatioGui);
		// A new state replaces the skin's normal state and drops its background, so only the
		// coloured text is drawn.
		GUIStyleState styleState = new GUIStyleState();
		styleState.textColor = col;
		styleState.background = null;
		style.normal = styleState;
		Rect position = guiRect(pos);
		GUI.Label(position, text, style);
	}

	/// <summary>
	/// Draws a wrapped, scrollable text box and returns the vertical scroll offset. The caller must
	/// keep that value and pass it back as ofstY on the next GUI pass, or the view snaps back.
	/// boxHeight is the content height in GUI units.
	/// </summary>
	public static float guiScrollV(Rect pos, string text, float textSize, float boxHeight, float ofstY, Texture2D tex, Texture2D tex2)
	{
		GUIStyle scrollbarStyle = new GUIStyle(GUI.skin.verticalScrollbar);
		scrollbarStyle.fixedWidth = (int)(15f * aspectRatioGui);
		scrollbarStyle.normal.background = tex;
		// This changes the thumb style on the shared GUI.skin, so the change stays in effect for
		// later scrollbars drawn with that skin.
		GUI.skin.verticalScrollbarThumb.normal.background = tex2;
		GUI.skin.verticalScrollbarThumb.fixedWidth = (int)(15f * aspectRatioGui);
		GUIStyle boxStyle = new GUIStyle(GUI.skin.box);
		boxStyle.alignment = TextAnchor.UpperLeft;
		boxStyle.fontSize = (int)(textSize * aspectRatioGui);
		boxStyle.normal.background = tex;
		boxStyle.normal.textColor = new Color(1f, 1f, 1f, 1f);
		boxStyle.wordWrap = true;
		// The background box is 16 units narrower than pos, which leaves the scrollbar's column
		// uncovered.
		Rect position = guiRect(new Rect(pos.x, pos.y, pos.width - 16f, pos.height), 0f, 0f);
		GUI.Box(position, string.Empty, boxStyle);
		// Cleared so that the content box below draws only text over the background already drawn.
		boxStyle.normal.background = null;
		Rect position2 = new Rect(0f, 0f, pos.width - 10f, boxHeight);
		Rect position3 = guiRect(pos, 0f, 0f);
		// A zero-width view rect with the content's height allows vertical scrolling only.
		Rect position4 = guiRect(new Rect(0f, 0f, 0f, position2.height), 0f, 0f);
		Rect position5 = guiRect(position2, 0f, 0f);
		Vector2 result = GUI.BeginScrollView(position3, new Vector2(0f, ofstY), position4, scrollbarStyle, scrollbarStyle);
		GUI.Box(position5, text, boxStyle);
		GUI.EndScrollView();
		return result.y;
	}

	public static string guiTextField(Rect pos, string text)
	{
		GUIStyle style = new GUIStyle(GUI.skin.textField);
		style.alignment = TextAnchor.MiddleLeft;
		style.fontSize = (int)(TextSize * aspectRatioGui);
		Rect position = guiRect(pos);
		// Input is capped at 30 characters, the same cap the password fields use.
		return GUI.TextField(position, text, 30, style);
	}

	public static string guiPassField(Rect pos, string text)
	{
		GUIStyle style = new GUIStyle(GUI.skin.textField);
		style.alignment = TextAnchor.MiddleLeft;
		style.fontSize = (int)(TextSize * aspectRatioGui);
		Rect position = guiRect(pos);
		return GUI.PasswordField(position, text, '*', 30, style);
	}

	public static string guiTextField(Rect pos, string text, Texture2D tex)
	{
		GUIStyle style = new GUIStyle(GUI.skin.textField);
		style.alignment = TextAnchor.MiddleLeft;
		style.fontSize = (int)(TextSize * aspectRatioGui);
		// Using the same texture for the focused, hover and normal states makes the field look
		// identical in every state.
		style.focused.background = tex;
		style.hover.background = tex;
		style.normal.background = tex;
		Rect position = guiRect(pos);
		return GUI.TextField(position, text, 30, style);
	}

	public static string guiPassField(Rect pos, string text, Texture2D tex)
	{
		GUIStyle style = new GUIStyle(GUI.skin.textField);
		style.alignment = TextAnchor.MiddleLeft;
		style.fontSize = (int)(TextSize * aspectRatioGui);
		style.focused.background = tex;
		style.hover.background = tex;
		style.normal.background = tex;
		Rect position = guiRect(pos);
		return GUI.PasswordField(position, text, '*', 30, style);
	}

	public static bool guiButton(Rect pos, string text, float size = 0f)
	{
		if (size == 0f)
		{
			size = TextSize;
		}
		GUIStyle style = new GUIStyle(GUI.skin.button);
		style.alignment = TextAnchor.MiddleCenter;
		style.fontSize = (int)(size * aspectRatioGui);
		Rect position = guiRect(pos);
		return GUI.Button(position, text, style);
	}

	public static bool guiButton(Rect pos, string text, float size, Texture2D tex)
	{
		return guiButton(pos, text, size, tex, TextAnchor.MiddleCenter);
	}

	public static bool guiButton(Rect pos, string text, float size, Texture2D tex, TextAnchor align)
	{
		GUIStyle style = new GUIStyle(GUI.skin.button);
		style.alignment = align;
		style.fontSize = (int)(size * aspectRatioGui);
		if (text != null)
		{
			style.active.background = tex;
			style.hover.background = tex;
			style.normal.background = tex;
		}
		Rect position = guiRect(pos);
		return GUI.Button(position, text, style);
	}

	/// <summary>
	/// Image-only button: zero borders stop the texture from being sliced into nine parts, and zero
	/// margins make it fill the rect.
	/// </summary>
	public static bool guiButton(Rect pos, Texture2D tex)
	{
		GUIStyle style = new GUIStyle(GUI.skin.button);
		style.active.background = tex;
		style.hover.background = tex;
		style.normal.background = tex;
		style.border.bottom = 0;
		style.border.top = 0;
		style.border.right = 0;
		style.border.left = 0;
		style.stretchHeight = true;
		Rect position = guiRect(pos, 0f, 0f);
		return GUI.Button(position, string.Empty, style);
	}

	public static void guiFill(Rect pos, Color col)
	{
		// Apply uploads the changed pixel; without it, the draw would still use the previous
		// colour.
		texFill.SetPixel(0, 0, col);
		texFill.Apply();
		Rect position = guiRect(pos, 0f, 0f);
		GUI.DrawTexture(position, texFill);
	}
}
