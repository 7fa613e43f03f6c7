// Stand-in for the Unity engine: immediate-mode GUI that records what each pass draws.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Only its name is kept: the name of a skin's style, or of the style asked for by that string.</summary>
	public class GUIStyle
	{
		public string name = string.Empty;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other) { name = other.name; }

		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	public class GUISkin : Object { }

	public sealed class GUILayoutOption
	{
		internal bool isHeight;
		internal float value;
	}

	/// <summary>
	/// Each control is recorded (kind, text or texture name, style name, rect where given). A button
	/// returns true once when the Host presses a control of its text, or of its style name where the
	/// text is empty.
	/// </summary>
	public static class GUI
	{
		public sealed class Record
		{
			public string Kind, Text, Image, Style;
			public Rect? Rect;

			public override string ToString()
			{
				return Kind + (Image != null ? " <" + Image + ">" : " \"" + Text + "\"") + (Style != string.Empty ? " [" + Style + "]" : "") + (Rect.HasValue ? " " + Rect.Value : "");
			}
		}

		/// <summary>A layout group: the height it has used, and for an area or scroll view its own height.</summary>
		private sealed class Group
		{
			public bool horizontal;
			public float used, height = -1;
			public string scrollKey;
		}

		private const float LineHeight = 20;

		internal static List<Record> drawn = new List<Record>();
		private static List<Record> _pass = new List<Record>();
		private static readonly Stack<Group> _groups = new Stack<Group>();
		private static readonly Dictionary<string, float> _contentHeight = new Dictionary<string, float>();
		private static int _scrollViews;
		internal static string pressLabel;
		internal static MonoBehaviour caller;

		public static GUISkin skin { get; set; }

		internal static void Reset()
		{
			drawn = new List<Record>();
			_contentHeight.Clear();
			pressLabel = null;
			skin = null;
		}

		internal static void BeginPass()
		{
			_pass = new List<Record>();
			_groups.Clear();
			_scrollViews = 0;
		}

		internal static void EndPass()
		{
			drawn = _pass;
			if (pressLabel != null)
				Engine.Out.WriteLine("No button \"" + pressLabel + "\" was drawn.");
			pressLabel = null;
		}

		internal static bool Draw(string kind, string text, Texture image, GUIStyle style, Rect? rect, GUILayoutOption[] options)
		{
			Record r = new Record { Kind = kind, Text = text ?? string.Empty, Image = image == null ? null : image.name, Style = style == null ? string.Empty : style.name, Rect = rect };
			_pass.Add(r);
			if (!rect.HasValue)
				Place(Height(options, LineHeight));
			if (kind != "Button" || pressLabel == null || (r.Text != string.Empty ? r.Text : r.Style) != pressLabel)
				return false;
			pressLabel = null;
			return true;
		}

		/// <summary>The Height option among the options, else the given height.</summary>
		internal static float Height(GUILayoutOption[] options, float otherwise)
		{
			foreach (GUILayoutOption o in options ?? new GUILayoutOption[0])
				if (o.isHeight)
					return o.value;
			return otherwise;
		}

		internal static void Place(float height)
		{
			if (_groups.Count == 0)
				return;
			Group g = _groups.Peek();
			g.used = g.horizontal ? Mathf.Max(g.used, height) : g.used + height;
		}

		internal static void Push(bool horizontal, float height) { _groups.Push(new Group { horizontal = horizontal, height = height }); }

		internal static void Pop()
		{
			if (_groups.Count == 0)
				return;
			Group g = _groups.Pop();
			if (g.scrollKey != null)
				_contentHeight[g.scrollKey] = g.used;
			if (g.height < 0 || g.scrollKey != null)
				Place(g.scrollKey != null ? g.height : g.used);
		}

		/// <summary>A layout scroll view gets what its area has left below the controls before it.</summary>
		internal static Vector2 BeginLayoutScroll(Vector2 scrollPosition)
		{
			float visible = Screen.height, above = 0;
			foreach (Group g in _groups)
			{
				if (!g.horizontal)
					above += g.used;
				if (g.height >= 0)
				{
					visible = g.height - above;
					break;
				}
			}
			string key = (caller == null ? 0 : caller.id) + ":" + _scrollViews++;
			float content;
			_contentHeight.TryGetValue(key, out content);
			_groups.Push(new Group { height = visible, scrollKey = key });
			return Scrolled(new Vector2(0, Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(content - visible, 0))), content, null);
		}

		/// <summary>A scroll view is recorded with its position and the height of its content.</summary>
		private static Vector2 Scrolled(Vector2 position, float content, Rect? rect)
		{
			_pass.Add(new Record { Kind = "ScrollView", Text = string.Format("y {0:0} of {1:0}", position.y, content), Style = string.Empty, Rect = rect });
			return position;
		}

		public static bool Button(Rect position, string text) { return Draw("Button", text, null, "button", position, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Draw("Button", text, null, style, position, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", text, null, style, position, null); }
		public static void Box(Rect position, string text) { Draw("Box", text, null, "box", position, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", text, null, style, position, null); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Draw("Box", null, image, style, position, null); }
		public static void DrawTexture(Rect position, Texture image) { Draw("Texture", null, image, null, position, null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Draw("Texture", null, image, null, position, null); }

		/// <summary>The position is held within 0 and the view's size less the visible size.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return Scrolled(new Vector2(Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(viewRect.width - position.width, 0)), Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(viewRect.height - position.height, 0))), viewRect.height, position);
		}

		public static void EndScrollView() { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	/// <summary>
	/// Auto-layout with a plain model of heights: a control takes its Height option or one line,
	/// a vertical group adds up its controls, a horizontal one takes the tallest.
	/// </summary>
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption { value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { isHeight = true, value = height }; }

		public static void BeginArea(Rect screenRect) { GUI.Push(false, screenRect.height); }
		public static void BeginArea(Rect screenRect, string text) { GUI.Push(false, screenRect.height); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Push(false, screenRect.height); }
		public static void EndArea() { GUI.Pop(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.Push(false, -1); }
		public static void EndVertical() { GUI.Pop(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { BeginHorizontal(null, null, options); }

		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Push(true, -1);
			GUI.Place(GUI.Height(options, 0));
		}

		public static void EndHorizontal() { GUI.Pop(); }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { GUI.Place(pixels); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Draw("Button", text, null, "button", null, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Draw("Button", text, null, style, null, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Label", text, null, style, null, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Box", text, null, style, null, options); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Box", null, image, style, null, options); }

		/// <summary>Held within 0 and the content that the previous pass measured, less the visible height.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return GUI.BeginLayoutScroll(scrollPosition); }

		public static void EndScrollView() { GUI.Pop(); }
	}
}
