// Stand-in for UnityEngine's immediate drawing: GUI (with a host hook to click), GUISkin, ScaleMode,
// Graphics.DrawTexture, GL and Gizmos. Nothing is drawn; GUI.Button answers the host's clicks.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }

	public class GUISkin : Object { }

	public static class GUI
	{
		static readonly List<Vector2> clicks = new List<Vector2>();
		static GUISkin current;

		/// <summary>Host: clicks at a point in GUI coordinates (pixels from the top-left corner, y down, as the
		/// Rects given in OnGUI). The first button drawn this frame whose rect holds the point answers true.
		/// The click lasts until the end of the next frame.</summary>
		public static void Click(Vector2 point) { clicks.Add(point); }
		internal static void EndFrame() { clicks.Clear(); }

		public static GUISkin skin
		{
			get { return current ?? (current = new GUISkin { name = "GameSkin" }); }
			set { current = value; }
		}

		// Takes the first click of this frame that falls in the rect, if any.
		static bool Take(Rect position, out Vector2 point)
		{
			point = default(Vector2);
			int i = clicks.FindIndex(p => position.Contains(p));
			if (i < 0) return false;
			point = clicks[i];
			clicks.RemoveAt(i);
			return true;
		}

		public static bool Button(Rect position, string text) { return Take(position, out _); }
		public static bool Button(Rect position, Texture image) { return Take(position, out _); }
		/// <summary>A click inside flips the value.</summary>
		public static bool Toggle(Rect position, bool value, string text) { return Take(position, out _) ? !value : value; }
		/// <summary>A click inside sets the value where it falls between the left and right ends.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!Take(position, out var p) || position.width <= 0f) return value;
			float f = (p.x - position.x) / position.width;
			f = f < 0f ? 0f : f > 1f ? 1f : f;
			return leftValue + (rightValue - leftValue) * f;
		}
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}

	public static class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(UnityEngine.Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class Gizmos
	{
		public static Color color = UnityEngine.Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
