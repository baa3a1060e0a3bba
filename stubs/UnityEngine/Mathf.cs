// Stand-in for the Unity engine's Mathf.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Lerp(float a, float b, float t)
        {
            // t is not clamped here, unlike Unity, which clamps it to 0..1.
            return a + (b - a) * t;
        }
    }
}
