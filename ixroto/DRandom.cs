/*
 * Shares one Random, created once in the static constructor, for integer and float draws.
 */
using System;

namespace ixroto
{
    public static class DRandom
    {
        private static Random _Random;

        static DRandom()
        {
            _Random = new Random();
        }

        public static int getInt(int value)
        {
            return _Random.Next(value);
        }

        public static float GetFloat(float x1, float x2)
        {
            // Scales NextDouble's [0,1) onto [x1, x2).
            return (float)(x1 + _Random.NextDouble() * (x2 - x1));
        }
    }
}
