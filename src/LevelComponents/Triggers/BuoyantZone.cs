/*
 * Sets up an invisible rectangle in which a buoyancy controller pushes bodies, on a body that does
 * not take part in collisions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using Shadow_Thief.LevelComponents;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Controllers;

namespace Shadow_Thief.LevelComponents.Triggers
{
    public class BuoyantZone : GameObject
    {
        private AABB zone;

        public BuoyantZone(World world, Vector2 startPos, float width, float height) : base(world)
        {
            this.Position = startPos;
            zone = new AABB(Position, width, height);

            this.CollisionCategories = 0;
            this.CollidesWith = 0;

            var buoyancy = new BuoyancyController(zone, 0.75f, 3.5f, 1f, world.Gravity);
            // Bodies in the shadow collision category are not affected by the buoyancy.
            buoyancy.AddDisabledCategory(GameOptions.ShadowCollisionCategory);
            World.AddController(buoyancy);
        }
    }
}
