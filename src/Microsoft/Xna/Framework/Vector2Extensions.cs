using System;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework
{
    public static class Vector2Extensions
    {
        /// <summary>
        /// Returns the angle in degrees, from 0 to 180. A zero-length vector makes the divisor zero
        /// and the result NaN.
        /// </summary>
        public static float AngleBetween(this Vector2 v1, Vector2 v2)
        {
            double cos = v1.Dot(v2);
            double divide = (v1.Length() * v2.Length());
            cos = cos / divide;
            // Rounding can push the cosine just past 1 for parallel vectors, so it is clamped
            // before Acos.
            cos = Math.Clamp(cos, -1.0, 1.0);
            return (float)(180 / Math.PI * Math.Acos(cos));
        }
        public static float Dot(this Vector2 v1, Vector2 v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y;
        }
    }
}
