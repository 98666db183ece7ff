// Stand-in for Qarth's Helper, RandomHelper, CommonPalette and ColorGradientHelper.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Qarth
{
    public static class Helper
    {
        private static long s_StartSeconds = -1;

        static Helper()
        {
            // The engine clock restarts on reset; the save's clock is read again and kept at quit.
            Engine.OnReset += () => s_StartSeconds = -1;
            Application.quitting += () => File.WriteAllText(ClockFile, GetCurrentTimeSecond().ToString(CultureInfo.InvariantCulture));
        }

        private static string ClockFile { get { return Path.Combine(Application.persistentDataPath, "Clock.txt"); } }

        // Unix seconds at engine start plus the engine's running time. A run starts from the later of the wall
        // clock and where the last run on this save stopped, so the save's clock never goes back.
        public static long GetCurrentTimeSecond()
        {
            if (s_StartSeconds < 0)
            {
                long last;
                s_StartSeconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                if (File.Exists(ClockFile) && long.TryParse(File.ReadAllText(ClockFile), NumberStyles.Integer, CultureInfo.InvariantCulture, out last))
                    s_StartSeconds = Math.Max(s_StartSeconds, last);
            }
            return s_StartSeconds + (long)Time.realtimeSinceStartup;
        }
    }

    public static class RandomHelper
    {
        private static System.Random s_Random = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        // Same seed, same value.
        public static float Range(float min, float max, int seed)
        {
            return min + (float)new System.Random(seed).NextDouble() * (max - min);
        }

        // max exclusive.
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }
    }

    public static class CommonPalette
    {
        // "27414a" or "#27414aff".
        public static Color StringToColor(string hex)
        {
            hex = hex.TrimStart('#');
            uint v = uint.Parse(hex, NumberStyles.HexNumber);
            if (hex.Length <= 6)
            {
                v = (v << 8) | 0xff;
            }
            return new Color((v >> 24) / 255f, ((v >> 16) & 0xff) / 255f, ((v >> 8) & 0xff) / 255f, (v & 0xff) / 255f);
        }
    }

    public static class ColorGradientHelper
    {
        // t in 0..1 along the colours (clamped).
        public static Color CalcualteColor(string[] hexColors, float t)
        {
            if (float.IsNaN(t))
            {
                t = 0;
            }
            float pos = Math.Clamp(t, 0f, 1f) * (hexColors.Length - 1);
            int i = Math.Min((int)pos, hexColors.Length - 2);
            if (i < 0)
            {
                return CommonPalette.StringToColor(hexColors[0]);
            }
            Color a = CommonPalette.StringToColor(hexColors[i]);
            Color b = CommonPalette.StringToColor(hexColors[i + 1]);
            float f = pos - i;
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }
    }
}
