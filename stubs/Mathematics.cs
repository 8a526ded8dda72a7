// Stand-in for Unity.Mathematics: only the float functions that src/ calls, over System.MathF.
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public static float floor(float x) => MathF.Floor(x);
        public static float ceil(float x) => MathF.Ceiling(x);
        public static float round(float x) => MathF.Round(x);
        public static float clamp(float x, float a, float b) => MathF.Max(a, MathF.Min(b, x));
    }
}
