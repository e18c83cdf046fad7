/*
 * A FloatingLantern that differs only in using the image named SmallLight02, set after the base
 * constructor runs.
 */
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;


namespace Shadow_Thief.LevelComponents.Lights
{
    class smallLight : FloatingLantern
    {
        public smallLight(Vector2 position, World world)
            : base(position, world)
        {
            ImageName = "SmallLight02";
        }
    }
}
