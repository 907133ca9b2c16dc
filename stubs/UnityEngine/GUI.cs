// Stand-in for Unity's immediate-mode GUI (IMGUI): controls are recorded each frame, and a tap drives them.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// One control as the last frame drew it: what `screen` prints and `tap "TEXT"` looks for.
	public class GuiControl
	{
		public string kind;
		public Rect rect;
		public string text;
		public bool interactive;
		public bool enabled;
		public bool inWindow;
		public int ordinal;
		internal int seq;
		internal Rect clip;

		public override string ToString()
		{
			return kind + " " + rect + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : string.Empty) + (interactive && !enabled ? " disabled" : string.Empty);
		}
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool enabled = true;
		public static bool changed;
		/// <summary>
		/// Stored only: depth orders neither drawing nor hit tests here, unlike Unity, where it
		/// orders the scripts' GUI.
		/// </summary>
		public static int depth;
		public static string tooltip = string.Empty;
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static GUISkin skinValue;
		static GUISkin defaultSkin;

		static List<GuiControl> controls = new List<GuiControl>();
		static List<GuiControl> lastControls = new List<GuiControl>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static readonly Stack<Rect> clips = new Stack<Rect>();
		static readonly List<KeyValuePair<int, KeyValuePair<Rect, WindowFunction>>> windows = new List<KeyValuePair<int, KeyValuePair<Rect, WindowFunction>>>();
		static Vector2 offset;
		static Rect clip;
		static bool inWindow;
		static GuiControl winner;
		static GuiControl focused;
		static string typed;
		static float layoutY;

		public static GUISkin skin
		{
			get
			{
				if (skinValue == null)
				{
					if (defaultSkin == null)
					{
						// The default skin's styles have no backgrounds, font or sizes, where
						// Unity's built-in skin has them.
						defaultSkin = new GUISkin();
					}
					skinValue = defaultSkin;
				}
				return skinValue;
			}
			set { skinValue = value; }
		}

		public static List<GuiControl> LastFrameControls
		{
			get { return lastControls; }
		}

		internal static void Reset()
		{
			controls = new List<GuiControl>();
			lastControls = new List<GuiControl>();
			focused = null;
			typed = null;
			skinValue = null;
		}

		// Text from the player's `type` line for the text field last tapped.
		public static void TypeIntoFocused(string text)
		{
			typed = text;
		}

		internal static void BeginFrame()
		{
			controls = new List<GuiControl>();
			winner = null;
			// A control fires only on the frame the touch is released (phase 2), and only one from
			// the previous frame's list that holds both the press and the release point, window
			// controls tried first; Unity matches a click against the current pass instead.
			if (Input.Phase == 2)
			{
				winner = Hit(true) ?? Hit(false);
				if (winner != null && winner.kind.EndsWith("Field") || winner != null && winner.kind == "TextArea")
				{
					focused = winner;
				}
			}
		}

		static GuiControl Hit(bool window)
		{
			Vector2 p = Input.GuiPoint;
			foreach (GuiControl c in lastControls)
			{
				if (c.interactive && c.enabled && c.inWindow == window && c.rect.Contains(p) && c.clip.Contains(p) && c.rect.Contains(Input.PressPoint))
				{
					return c;
				}
			}
			return null;
		}

		internal static void EndFrame()
		{
			lastControls = controls;
		}

		internal static void BeginBehaviour()
		{
			matrix = Matrix4x4.identity;
			enabled = true;
			color = Color.white;
			backgroundColor = Color.white;
			contentColor = Color.white;
			offsets.Clear();
			clips.Clear();
			offset = Vector2.zero;
			clip = new Rect(-100000f, -100000f, 200000f, 200000f);
			inWindow = false;
			layoutY = 0f;
			tooltip = string.Empty;
		}

		/// <summary>
		/// Window functions run once this script's OnGUI has ended, in the order the windows were
		/// opened, each offset to its rect and clipped by it; focus never reorders them as it does
		/// in Unity.
		/// </summary>
		internal static void EndBehaviour()
		{
			List<KeyValuePair<int, KeyValuePair<Rect, WindowFunction>>> list = new List<KeyValuePair<int, KeyValuePair<Rect, WindowFunction>>>(windows);
			windows.Clear();
			foreach (KeyValuePair<int, KeyValuePair<Rect, WindowFunction>> w in list)
			{
				Rect r = w.Value.Key;
				offset = new Vector2(r.x, r.y);
				clip = ToScreen(new Rect(0f, 0f, r.width, r.height));
				inWindow = true;
				enabled = true;
				w.Value.Value(w.Key);
			}
			inWindow = false;
		}

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + offset.x, r.y + offset.y, 0f));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + offset.x + r.width, r.y + offset.y + r.height, 0f));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}

		// Records a control; true when it is the one the tap released on.
		static bool Record(string kind, Rect r, string text, bool interactive, string tip = null)
		{
			GuiControl c = new GuiControl { kind = kind, rect = ToScreen(r), text = text, interactive = interactive, enabled = enabled, inWindow = inWindow, clip = clip };
			foreach (GuiControl o in controls)
			{
				if (o.kind == kind && o.rect == c.rect)
				{
					c.ordinal++;
				}
				if (o.kind == kind && o.inWindow == c.inWindow)
				{
					c.seq++;
				}
			}
			controls.Add(c);
			// A tooltip is taken while the touch is down: the release frame stands for the MouseUp pass, where Unity has none.
			if (!string.IsNullOrEmpty(tip) && Input.Phase == 1 && c.rect.Contains(Input.GuiPoint))
			{
				tooltip = tip;
			}
			// As Unity's control ids go by drawing order, the tapped control is also the one drawn at its place in order
			// when it moved (a list still easing into place) and the release point is still on it.
			return interactive && enabled && (Same(winner, c) || winner != null && winner.kind == kind && winner.inWindow == inWindow && winner.seq == c.seq && c.rect.Contains(Input.GuiPoint));
		}

		static bool Same(GuiControl a, GuiControl b)
		{
			return a != null && b != null && a.kind == b.kind && a.rect == b.rect && a.ordinal == b.ordinal && a.inWindow == b.inWindow;
		}

		// Empty text shows the style's background, so `screen` and `tap "[name]"` can name a textured control.
		static string Text(string text, GUIStyle style)
		{
			return string.IsNullOrEmpty(text) && style != null && style.normal.background != null ? "[" + style.normal.background.name + "]" : text;
		}

		static string Text(GUIContent content)
		{
			if (content == null)
			{
				return null;
			}
			if (!string.IsNullOrEmpty(content.text))
			{
				return content.text;
			}
			return content.image != null ? "[" + content.image.name + "]" : content.text;
		}

		/// <summary>
		/// Styles are read only for a background name when the text is empty; size, font and
		/// alignment play no part, since nothing is drawn.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style = null)
		{
			Record("Label", position, Text(text, style), false);
		}

		public static void Label(Rect position, Texture image, GUIStyle style = null)
		{
			Record("Label", position, image != null ? "[" + image.name + "]" : null, false);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style = null)
		{
			Record("Label", position, Text(content), false, content.tooltip);
		}

		public static void Box(Rect position, string text, GUIStyle style = null)
		{
			Record("Box", position, Text(text, style), false);
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style = null)
		{
			Record("Box", position, Text(content), false, content.tooltip);
		}

		public static void Box(Rect position, Texture image, GUIStyle style = null)
		{
			Record("Box", position, image != null ? "[" + image.name + "]" : null, false);
		}

		public static bool Button(Rect position, string text, GUIStyle style = null)
		{
			return Clicked(Record("Button", position, Text(text, style), true));
		}

		public static bool Button(Rect position, Texture image, GUIStyle style = null)
		{
			return Clicked(Record("Button", position, image != null ? "[" + image.name + "]" : null, true));
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style = null)
		{
			return Clicked(Record("Button", position, Text(content), true, content.tooltip));
		}

		static bool Clicked(bool hit)
		{
			changed |= hit;
			return hit;
		}

		/// <summary>
		/// Nothing is drawn: only the rect and the texture's name are recorded, and scale mode,
		/// blending and aspect are ignored.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0f)
		{
			Record("Texture", position, image != null ? "[" + image.name + "]" : null, false);
		}

		public static string TextField(Rect position, string text, GUIStyle style = null)
		{
			return Field("TextField", position, text, -1, null);
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style = null)
		{
			return Field("TextField", position, text, maxLength, null);
		}

		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style = null)
		{
			return Field("PasswordField", position, password, -1, maskChar);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style = null)
		{
			return Field("PasswordField", position, password, maxLength, maskChar);
		}

		public static string TextArea(Rect position, string text, GUIStyle style = null)
		{
			return Field("TextArea", position, text, -1, null);
		}

		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style = null)
		{
			return Field("TextArea", position, text, maxLength, null);
		}

		static string Field(string kind, Rect position, string text, int maxLength, char? mask)
		{
			string shown = mask.HasValue ? new string(mask.Value, (text ?? string.Empty).Length) : text;
			Record(kind, position, shown, true);
			GuiControl c = controls[controls.Count - 1];
			// The text changes only when a `type` line fills the field last tapped, and then the
			// whole text is replaced; there is no cursor, key press or editing as in Unity.
			if (typed != null && Same(focused, c) && enabled)
			{
				text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				c.text = mask.HasValue ? new string(mask.Value, text.Length) : text;
				typed = null;
				changed = true;
			}
			return text;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style = null)
		{
			// Cells split the rect evenly with no spacing from the style: five texts with xCount 2
			// give 3 rows, each a third of the height.
			int rows = Math.Max(1, (texts.Length + xCount - 1) / xCount);
			float w = position.width / xCount;
			float h = position.height / rows;
			for (int i = 0; i < texts.Length; i++)
			{
				if (Record("SelectionGrid", new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h), texts[i], true) && i != selected)
				{
					changed = true;
					selected = i;
				}
			}
			return selected;
		}

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style = null)
		{
			return SelectionGrid(position, selected, Array.ConvertAll(contents, Text), xCount, style);
		}

		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount, GUIStyle style = null)
		{
			return SelectionGrid(position, selected, Array.ConvertAll(images, i => i != null ? "[" + i.name + "]" : null), xCount, style);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style = null)
		{
			Record("Window", clientRect, text, false);
			windows.Add(new KeyValuePair<int, KeyValuePair<Rect, WindowFunction>>(id, new KeyValuePair<Rect, WindowFunction>(clientRect, func)));
			return clientRect;
		}

		/// <summary>
		/// Empty here: a window never moves and Window returns its rect unchanged, where Unity lets
		/// a drag move it.
		/// </summary>
		public static void DragWindow()
		{
		}

		static void Push(Rect position, Vector2 scroll)
		{
			offsets.Push(offset);
			clips.Push(clip);
			clip = Intersect(clip, ToScreen(position));
			offset = new Vector2(offset.x + position.x - scroll.x, offset.y + position.y - scroll.y);
		}

		static void Pop()
		{
			if (offsets.Count > 0)
			{
				offset = offsets.Pop();
				clip = clips.Pop();
			}
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float x = Mathf.Max(a.x, b.x);
			float y = Mathf.Max(a.y, b.y);
			return new Rect(x, y, Mathf.Max(0f, Mathf.Min(a.xMax, b.xMax) - x), Mathf.Max(0f, Mathf.Min(a.yMax, b.yMax) - y));
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar = null, GUIStyle verticalScrollbar = null)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar = null, GUIStyle verticalScrollbar = null)
		{
			Record("ScrollView", position, null, false);
			Push(position, new Vector2(scrollPosition.x + viewRect.x, scrollPosition.y + viewRect.y));
			// The scroll position comes back unchanged and no scrollbars are recorded, so nothing
			// here scrolls, where Unity lets a drag change it.
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			Pop();
		}

		internal static void LayoutLabel(string text)
		{
			// Layout here stacks 200 by 20 labels down from the top, whatever the text or style,
			// instead of measuring them as Unity's layout does.
			Record("Label", new Rect(0f, layoutY, 200f, 20f), text, false);
			layoutY += 20f;
		}

		// One line a control, for the player's `screen` line.
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GuiControl c in lastControls)
			{
				sb.Append("  ").Append(c).Append('\n');
			}
			return sb.ToString();
		}
	}

	public static class GUILayout
	{
		public static void Label(string text)
		{
			GUI.LayoutLabel(text);
		}
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-(Vector3)pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public enum EventType
	{
		MouseDown,
		MouseUp,
		Repaint,
		Layout
	}

	// OnGUI runs once a frame, as the repaint event.
	public class Event
	{
		static readonly Event repaint = new Event();

		public EventType type
		{
			get { return EventType.Repaint; }
		}

		public static Event current
		{
			get { return repaint; }
		}
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public float fixedWidth;
		public bool stretchHeight;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			if (other == null)
			{
				return;
			}
			name = other.name;
			normal = Copy(other.normal);
			hover = Copy(other.hover);
			active = Copy(other.active);
			focused = Copy(other.focused);
			onNormal = Copy(other.onNormal);
			onHover = Copy(other.onHover);
			onActive = Copy(other.onActive);
			onFocused = Copy(other.onFocused);
			border = Copy(other.border);
			padding = Copy(other.padding);
			margin = Copy(other.margin);
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth;
			stretchHeight = other.stretchHeight;
		}

		static GUIStyleState Copy(GUIStyleState s)
		{
			return new GUIStyleState { background = s.background, textColor = s.textColor };
		}

		static RectOffset Copy(RectOffset r)
		{
			return new RectOffset(r.left, r.right, r.top, r.bottom);
		}

		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public static implicit operator GUIStyle(string name)
		{
			return GUI.skin.GetStyle(name);
		}

		// The fixed metric: an ASCII character is half the font size wide, any other is the font size; a line is 1.2 font sizes.
		int Size
		{
			get { return fontSize > 0 ? fontSize : 14; }
		}

		public float lineHeight
		{
			get { return Mathf.Round(Size * 1.2f); }
		}

		float CharWidth(char c)
		{
			return c < 128 ? Size * 0.5f : Size;
		}

		float LineWidth(string line)
		{
			float w = 0f;
			foreach (char c in line)
			{
				w += CharWidth(c);
			}
			return w;
		}

		public Vector2 CalcSize(GUIContent content)
		{
			float w = 0f;
			string[] lines = (content.text ?? string.Empty).Split('\n');
			foreach (string line in lines)
			{
				w = Mathf.Max(w, LineWidth(line));
			}
			return new Vector2(w + padding.horizontal, lines.Length * lineHeight + padding.vertical);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			float inner = Mathf.Max(1f, width - padding.horizontal);
			int lines = 0;
			foreach (string line in (content.text ?? string.Empty).Split('\n'))
			{
				lines += wordWrap ? Math.Max(1, Mathf.CeilToInt(LineWidth(line) / inner)) : 1;
			}
			return lines * lineHeight + padding.vertical;
		}

		public Vector2 GetCursorPixelPosition(Rect position, GUIContent content, int cursorStringIndex)
		{
			string text = content.text ?? string.Empty;
			text = text.Substring(0, Math.Min(Math.Max(0, cursorStringIndex), text.Length));
			int nl = text.LastIndexOf('\n');
			int line = text.Split('\n').Length - 1;
			return new Vector2(position.x + padding.left + LineWidth(text.Substring(nl + 1)), position.y + padding.top + line * lineHeight);
		}
	}

	public class GUISettings
	{
		public Color cursorColor = Color.white;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar" };
		public GUIStyle verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb" };
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUISettings settings = new GUISettings();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			return s ?? new GUIStyle();
		}

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new GUIStyle[] { box, label, textField, textArea, button, toggle, window, verticalScrollbar, verticalScrollbarThumb })
			{
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return s;
				}
			}
			return Array.Find(customStyles, s => string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	// The on-screen keyboard: Open makes the one that the player's next `type` line fills.
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard Current;
		public string text;
		public bool done;
		public bool active = true;
		public bool wasCanceled;

		/// <summary>
		/// Only the text is kept: keyboard type, secure and the other options are ignored, and no
		/// keyboard shows.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			Current = new TouchScreenKeyboard { text = text };
			Engine.Trace("keyboard opened");
			return Current;
		}

		// The player's `type` line: the open keyboard takes the text; true when one was open.
		public static bool Type(string text)
		{
			if (Current == null || !Current.active)
			{
				return false;
			}
			Current.text = text;
			return true;
		}

		// The keyboard's done key.
		public static void Done()
		{
			if (Current != null && Current.active)
			{
				Current.done = true;
				Current.active = false;
			}
		}
	}
}
