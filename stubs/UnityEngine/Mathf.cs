// Stand-in for the Unity engine: Mathf.
using M = System.Math;
namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)M.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI, Infinity = float.PositiveInfinity;
		public static float Abs(float f) { return M.Abs(f); }
		public static float Sin(float f) { return (float)M.Sin(f); }
		public static float Cos(float f) { return (float)M.Cos(f); }
		public static float Sqrt(float f) { return (float)M.Sqrt(f); }
		public static float Tan(float f) { return (float)M.Tan(f); }
		public static float Floor(float f) { return (float)M.Floor(f); }
		public static float Pow(float f, float p) { return (float)M.Pow(f, p); }
		public static float Ceil(float f) { return (float)M.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)M.Ceiling(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		/// <summary>
		/// Unity's Repeat clamps this result to the range 0 to length afterwards; here no clamp is
		/// applied.
		/// </summary>
		public static float Repeat(float t, float length) { return t - (float)M.Floor(t / length) * length; }
		public static float MoveTowards(float current, float target, float maxDelta) { return Abs(target - current) <= maxDelta ? target : current + (target > current ? maxDelta : -maxDelta); }
	}
}
