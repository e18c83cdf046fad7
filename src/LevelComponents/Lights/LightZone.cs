using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Collision.Shapes;

namespace Shadow_Thief.LevelComponents.Lights
{
    /// <summary>
    /// Static sensor box that marks overlapping game objects as lit.
    /// </summary>
    public class LightZone : GameObject
    {
        public Fixture zone;

        /// <summary>
        /// Note the order: halfHeight comes before halfWidth here, while SetAsBox takes width
        /// first.
        /// </summary>
        public LightZone(World world, Vector2 position, float halfHeight, float halfWidth)
            : base(world)
        {
            // light zone setup as zone
            PolygonShape shape = new PolygonShape(1);
            shape.SetAsBox(halfWidth, halfHeight);
            Position = position;
            BodyType = FarseerPhysics.Dynamics.BodyType.Static;
            IgnoreGravity = true;
            zone = CreateFixture(shape);
            // As a sensor it reports overlap without pushing bodies.
            zone.IsSensor = true;
            zone.OnCollision += MyOnCollision;
            zone.OnSeparation += MyOnSeparation;
        }

        /// <summary>
        /// Returns true to keep the contact for game objects and false for any other body, so only
        /// game objects are reported to MyOnSeparation.
        /// </summary>
        public bool MyOnCollision(Fixture f1, Fixture f2, Contact contact)
        {
            // if other fixture is a gameobject, set it to be in light
            if (f2.Body is GameObject)
            {
                GameObject obj = f2.Body as GameObject;
                obj.InAmbientLight = true;
                obj.InLight = true;

                return true;
            }

            return false;
        }

        // when leaving, if there isn't any other lights it is in, remove it from light
        public void MyOnSeparation(Fixture f1, Fixture f2)
        {
            // A body that is not a GameObject gives null here.
            GameObject col = (f2.Body as GameObject);

            if (shadowlights.Count == 0)
            {
                col.InAmbientLight = false;
                // A point light that still covers the object keeps it lit.
                if (col.shadowlights.Count == 0)
                {
                    col.InLight = false;
                }
            }
        }
    }
}
