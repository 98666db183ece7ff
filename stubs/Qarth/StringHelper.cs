// Stand-in for Qarth's StringHelper (compact money text) and DateFormatHelper (countdown text).
using System;
using N = System.Numerics.BigInteger;

namespace Qarth
{
    public static class StringHelper
    {
        private static readonly string[] s_Units = { "", "K", "M", "B", "T" };

        // 999 -> "999", 1234 -> "1.23K", 12345 -> "12.3K", 1500000 -> "1.5M"; after T: aa, ab, ...
        public static string FormatBigMoney(this BigInteger money)
        {
            N v = money.value;
            string sign = v.Sign < 0 ? "-" : "";
            string digits = N.Abs(v).ToString();
            int group = (digits.Length - 1) / 3;
            if (group == 0)
            {
                return sign + digits;
            }
            int head = digits.Length - group * 3;
            string frac = digits.Substring(head, 3 - head).TrimEnd('0');
            string unit = group < s_Units.Length ? s_Units[group]
                : "" + (char)('a' + (group - s_Units.Length) / 26 % 26) + (char)('a' + (group - s_Units.Length) % 26);
            return sign + digits.Substring(0, head) + (frac.Length > 0 ? "." + frac : "") + unit;
        }
    }

    public static class DateFormatHelper
    {
        // The two largest units: "1d 02h", "1h 05m", else "01:05" (minutes:seconds).
        public static string FormatMaxUnitTimeOutTwo(long seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            long d = seconds / 86400, h = seconds / 3600 % 24, m = seconds / 60 % 60, s = seconds % 60;
            if (d > 0)
            {
                return string.Format("{0}d {1:00}h", d, h);
            }
            if (h > 0)
            {
                return string.Format("{0}h {1:00}m", h, m);
            }
            return string.Format("{0:00}:{1:00}", m, s);
        }
    }
}
