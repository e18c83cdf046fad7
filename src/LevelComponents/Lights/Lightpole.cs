/*
 * A Light1 variant that uses the Lightpole2 image, placed at the given position as a dynamic body
 * that ignores gravity, so it is simulated but does not fall.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Factories;

namespace Shadow_Thief.LevelComponents.Lights
{
    class Lightpole : Light1
    {
        public Lightpole(Vector2 position, World world)
            : base(position, world)
        {
            this.ImageName = "Lightpole2";
            Position = position;
            BodyType = BodyType.Dynamic;
            IgnoreGravity = true;
        }
    }
}
