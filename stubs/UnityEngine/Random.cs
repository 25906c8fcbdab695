// Stand-in for the Unity engine: Random (repeatable through seed).
namespace UnityEngine {
	public static class Random {
		static int _seed = System.Environment.TickCount;
		static System.Random _r = new System.Random(_seed);
		public static int seed { get => _seed; set { _seed = value; _r = new System.Random(value); } }
		/// <summary>
		/// NextDouble never reaches 1, unlike Unity's inclusive Random.value.
		/// </summary>
		public static float value => (float)_r.NextDouble();
		public static int Range(int min, int max) => max <= min ? min : _r.Next(min, max);
		public static float Range(float min, float max) => min + value * (max - min);
		public static Vector2 insideUnitCircle {
			get { float a = value * 2f * Mathf.PI, d = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * d, Mathf.Sin(a) * d); }
		}
	}
}
