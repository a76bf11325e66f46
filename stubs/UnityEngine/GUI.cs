// A stand-in for the Unity engine: the immediate-mode GUI as a plain recorder. Each OnGUI pass
// records what is drawn, in order; the host reads it and presses or sets controls for the next pass.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name;

		/// <summary>
		/// Any string becomes a new style that holds only that name; Unity's conversion instead
		/// looks the name up in the current skin's styles.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUISkin : Object
	{
		/// <summary>
		/// Every name gives a fresh style carrying just the name, with no lookup and no error for
		/// an unknown name, whereas Unity returns the matching style of the skin.
		/// </summary>
		public GUIStyle GetStyle(string styleName) { return styleName; }
	}

	/// <summary>A layout size; layout is not computed, so it holds nothing.</summary>
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		/// <summary>One control or picture drawn by a GUI pass.</summary>
		public sealed class Drawn
		{
			public string kind, text, style;
			public object value;
			public bool enabled = true;

			public override string ToString()
			{
				return kind + " \"" + text + "\"" + (style != null ? " [" + style + "]" : "") + (value != null ? " = " + value : "") + (enabled ? "" : " (disabled)");
			}
		}

		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		static GUISkin currentSkin = defaultSkin;
		internal static List<Drawn> pass = new List<Drawn>();
		internal static List<Drawn> lastPass = new List<Drawn>();
		internal static Dictionary<(string, int), object> actions = new Dictionary<(string, int), object>();
		static Dictionary<(string, int), object> passActions = new Dictionary<(string, int), object>();
		static Dictionary<string, int> seen = new Dictionary<string, int>();

		public static bool enabled = true;
		public static Color color = new Color(1, 1, 1, 1);
		public static Matrix4x4 matrix;
		public static GUISkin skin { get { return currentSkin; } set { currentSkin = value ?? defaultSkin; } }

		internal static void Reset() { pass.Clear(); lastPass.Clear(); actions.Clear(); passActions.Clear(); seen.Clear(); }

		internal static void BeginPass()
		{
			pass = new List<Drawn>();
			passActions = actions;
			actions = new Dictionary<(string, int), object>();
			seen.Clear();
		}

		internal static void EndPass()
		{
			lastPass = pass;
			enabled = true;
			color = new Color(1, 1, 1, 1);
			currentSkin = defaultSkin;
		}

		internal static void Record(string kind, string text, GUIStyle style, object value = null)
		{
			pass.Add(new Drawn { kind = kind, text = text, style = style == null ? null : style.name, value = value, enabled = enabled });
		}

		/// <summary>An interactive control: the value the host gave it for this pass, or its own.</summary>
		internal static T Control<T>(string kind, string text, GUIStyle style, T value)
		{
			// Named by the text without its padding, unless it is all padding.
			string key = text.Trim().Length > 0 ? text.Trim() : text;
			int order;
			seen.TryGetValue(key, out order);
			seen[key] = order + 1;
			object given;
			if (enabled && passActions.TryGetValue((key, order), out given)) value = (T)Convert.ChangeType(given, typeof(T));
			Record(kind, text, style, value);
			return value;
		}

		public static void Box(Rect position, string text, GUIStyle style) { Record("box", text, style); }
		public static void Label(Rect position, string text) { Record("label", text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, style); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", image ? image.name : "", null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Control("button", text, style, false); }
		public static void BeginGroup(Rect position) { Record("group", "", null, position); }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", text, null); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("label", text, style); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Record("texture", image ? image.name : "", null); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Control("button", text, null, false); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Control("button", text, style, false); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Control("toggle", text, style, value); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return Mathf.Clamp(GUI.Control("slider", "", null, value), leftValue, rightValue);
		}
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUI.Control("toolbar", string.Join("|", texts), null, selected); }

		/// <summary>
		/// These layout groups, areas and spaces do nothing here, so controls are only recorded in
		/// call order; Unity uses them to place and size the controls.
		/// </summary>
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Cubemap : Texture { }

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();

		internal override void ResetClone() { base.ResetClone(); material = new Material { color = material.color }; }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	/// <summary>What the editor's gizmos draw: the host calls DrawGizmos and reads the icons.</summary>
	public static class Gizmos
	{
		public static List<(Vector3 position, string name)> icons = new List<(Vector3, string)>();

		public static void DrawIcon(Vector3 center, string name) { icons.Add((center, name)); }
	}
}
