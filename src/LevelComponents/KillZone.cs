/*
 * A sensor area that calls Death on any GameObject body whose fixture touches it, 200 by 200
 * unless a size is given.
 */
using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Shadow_Thief.LevelComponents
{
    public class KillZone : Trigger
    {

        public KillZone(World world, Vector2 startPos)
            : base(startPos, world, 200, 200)
        {
            OnCollision += KillGameObject;
            Type = GameObjectType.KillZone;
        }

        public KillZone(World world, Vector2 startPos, float width, float height)
            : base(startPos, world, width, height)
        {
            OnCollision += KillGameObject;
            Type = GameObjectType.KillZone;
        }
       
        /// <summary>
        /// Checks if what is colliding with the body is a GameObject, and if so, kills it.
        /// </summary>
        public bool KillGameObject(Fixture me, Fixture them, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            // Non-GameObject bodies are ignored and return false; a GameObject returns true after
            // Death has been called.
            if (them.Body is GameObject)
            {
                GameObject body = them.Body as GameObject;

                body.Death();
                return true;
            }
            return false;
        }
    }
}
