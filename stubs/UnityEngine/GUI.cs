// Plain stand-in for the Unity engine, which is not rebuilt here: immediate-mode GUI with no
// pixels. Buttons answer the host's mouse; Label, Button and DrawTexture record what they drew
// this frame in Host.drawn, and DrawTextureWithTexCoords its texture coordinates too. Layout,
// fonts and styling beyond names and fontSize are left out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }

	[Serializable]
	public class GUIStyle
	{
		public string name;
		public int fontSize { get; set; }

		/// <summary>The style of that name in GUI.skin.</summary>
		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		/// <summary>Built-in or custom style, matched case-insensitively; a blank style when none matches.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			List<GUIStyle> all = new List<GUIStyle>(customStyles) { label, button };
			return all.Find(s => string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) ?? new GUIStyle();
		}
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current;

		/// <summary>Null means the default skin.</summary>
		public static GUISkin skin
		{
			get { return current ?? defaultSkin; }
			set { current = value; }
		}

		public static Color color { get; set; }

		public static bool Button(Rect position, string text) { return Click(position, text); }
		public static bool Button(Rect position, Texture image) { return Click(position, image == null ? null : image.name); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Click(position, text); }

		public static void Label(Rect position, string text) { Record("Label", text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, position); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", image == null ? null : image.name, position); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			DrawTexture(position, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			DrawTexture(position, image);
			Record("TexCoords", image == null ? null : image.name, texCoords);
		}

		/// <summary>True in a frame the left button is down inside the rect (GUI space: y from the top).</summary>
		static bool Click(Rect position, string text)
		{
			Record("Button", text, position);
			return Input.GetButton("Fire1") && position.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		static void Record(string kind, string text, Rect position)
		{
			Host.drawn.Add(new Host.Drawn(kind, text, position));
		}
	}
}
