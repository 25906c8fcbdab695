// Stand-in for the Unity engine: Color.
namespace UnityEngine {
	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color cyan => new Color(0, 1, 1);
		public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
		public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
		public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
		public static Color operator *(Color a, float f) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);
		public static Color operator *(float f, Color a) => a * f;
		/// <summary>
		/// Compares the four components exactly, unlike Unity, whose Color equality also treats
		/// colors that differ only by a tiny amount as equal.
		/// </summary>
		public static bool operator ==(Color a, Color b) => a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
		public static bool operator !=(Color a, Color b) => !(a == b);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}
}
