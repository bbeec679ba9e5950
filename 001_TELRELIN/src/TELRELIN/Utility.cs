global using Utility = TELRELIN.Utility;
using System;
using System.Text;

namespace TELRELIN
{
    /// <summary>
    /// Shared helpers (FYUtility): random numbers, time-based unique IDs and the MD5 text of a password.
    /// </summary>
    public static class Utility
    {
        private static Random random = new Random();
        private static long lastBigTime;

        /// <summary>Seeds the random numbers; called once at start.</summary>
        public static void Initialize()
        {
            random = new Random();
        }

        /// <summary>A random int from min to max, both included.</summary>
        public static int GetRandomInt(int min, int max)
        {
            return max < min ? min : random.Next(min, max + 1);
        }

        /// <summary>A random index below max (MapWaveData.GetFirstPlace indexes an array of that length).</summary>
        public static int GetRandomInt(int max)
        {
            return GetRandomInt(0, max - 1);
        }

        public static float GetRandomFloat(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>The current time in ticks, used as a unique ID.</summary>
        public static long BigTime()
        {
            lastBigTime = Math.Max(lastBigTime + 1, DateTime.Now.Ticks);
            return lastBigTime;
        }

        /// <summary>The MD5 hash of data as lower-case hex.</summary>
        public static string MD5(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in System.Security.Cryptography.MD5.HashData(data))
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
