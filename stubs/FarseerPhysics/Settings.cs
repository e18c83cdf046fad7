// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Settings): only the setting the game writes.
namespace FarseerPhysics
{
    /// <summary>
    /// Engine-wide settings.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// True: two fixtures collide when either one's category is in the other's mask, and new
        /// fixtures start in every category. False: both must match (Box2D rule), new fixtures in Cat1.
        /// </summary>
        public static bool UseFPECollisionCategories;

        internal const float LinearSlop = 0.005f;
        internal const float PolygonRadius = 2 * LinearSlop;
        internal const float MaxTranslation = 2f;
        internal const float MaxRotation = 0.5f * (float)System.Math.PI;
        internal const float Baumgarte = 0.2f;
        internal const float MaxLinearCorrection = 0.2f;
        internal const int VelocityIterations = 8;
        internal const int PositionIterations = 3;
    }
}
