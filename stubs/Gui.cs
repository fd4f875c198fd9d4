// Part of the plain engine stand-in: stands in for the screen-space GUI elements (GUIText, GUITexture) and their fonts.
using System;

namespace UnityEngine
{
	public enum TextAnchor
	{
	}

	public enum TextAlignment
	{
	}

	public enum FontStyle
	{
	}

	public class Font : Object
	{
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		public Font font;
		public Material material;
		public int fontSize;
		public FontStyle fontStyle;
		public Color color = Color.white;

		/// <summary>
		/// As wide as the longest line at half the font size a character (size 16 where unset), a
		/// font size high per line.
		/// </summary>
		public Rect GetScreenRect()
		{
			float size = fontSize == 0 ? 16 : fontSize;
			string[] lines = (text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines) {
				longest = Math.Max(longest, line.Length);
			}
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y, longest * size / 2, lines.Length * size);
		}
	}

	public class GUITexture : GUIElement
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		/// <summary>
		/// True inside the rect at (x * width + inset.x, y * height + inset.y) of the inset's size, x
		/// and y being this object's position in screen fractions.
		/// </summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Rect r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return r.Contains(screenPosition);
		}
	}
}
