// Stand-in for UnityEngine.Mathf (float math helpers).
using M = System.MathF;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = M.PI / 180f, Infinity = float.PositiveInfinity;
		public static float Abs(float f) { return M.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Sqrt(float f) { return M.Sqrt(f); }
		public static float Pow(float f, float p) { return M.Pow(f, p); }
		public static float Sin(float f) { return M.Sin(f); }
		public static float Cos(float f) { return M.Cos(f); }
		public static float Sign(float f) { return f >= 0 ? 1f : -1f; }
		public static int RoundToInt(float f) { return (int)M.Round(f, System.MidpointRounding.ToEven); }
		public static int CeilToInt(float f) { return (int)M.Ceiling(f); }
	}
}
