using Microsoft.Xna.Framework;

namespace Shadow_Thief
{
    /// <summary>
    /// Converts between display units (pixels) and simulation units (metres of the physics world).
    /// Sprites are drawn at a scale of 0.02, so one simulation unit is 50 pixels.
    /// </summary>
    public static class ConvertUnits
    {
        private const float displayUnitsToSimUnitsRatio = 50f;

        public static float ToDisplayUnits(float simUnits)
        {
            return simUnits * displayUnitsToSimUnitsRatio;
        }

        public static Vector2 ToDisplayUnits(Vector2 simUnits)
        {
            return simUnits * displayUnitsToSimUnitsRatio;
        }

        public static float ToSimUnits(float displayUnits)
        {
            return displayUnits / displayUnitsToSimUnitsRatio;
        }

        public static Vector2 ToSimUnits(Vector2 displayUnits)
        {
            return displayUnits / displayUnitsToSimUnitsRatio;
        }
    }
}
