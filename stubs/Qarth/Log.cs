// Stand-in for Qarth's Log: errors to stderr; info only when QARTH_LOG=1.
using System;

namespace Qarth
{
    public static class Log
    {
        private static readonly bool s_Info = Environment.GetEnvironmentVariable("QARTH_LOG") == "1";

        public static void i(object msg)
        {
            if (s_Info)
            {
                Console.Error.WriteLine("[I] " + msg);
            }
        }

        public static void e(object msg)
        {
            Console.Error.WriteLine("[E] " + msg);
        }
    }
}
