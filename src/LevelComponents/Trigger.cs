/*
 * A static body carrying one sensor fixture that only reports whether a Player overlaps it. Every
 * constructor except the two-argument one builds the fixture, from a box, a circle or a vertex
 * list. Enter and separation callbacks keep the collided and collidee fields in step. Other code
 * polls them through HasCollided and GetCollidedObject.
 */
using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief.LevelComponents
{
    public class Trigger : GameObject
    {
        /// <summary>
        /// Left null by the two-argument constructor, so subclasses using it must create their own
        /// fixture.
        /// </summary>
        public Fixture trigger;
        bool collided;
        protected Fixture collidee;
        // Called by subclasses
        public Trigger(Vector2 position, World world) : base(world)
        {
        }

        public Trigger(Vector2 pos, World world, float width, float height)
            : base(world)
        {
            PolygonShape shape = new PolygonShape(0);

            // SetAsBox takes half extents, so the pixel width and height are halved before
            // conversion to simulation units.
            shape.SetAsBox(ConvertUnits.ToSimUnits(width * 0.5f), ConvertUnits.ToSimUnits(height * 0.5f));


            BodyType = BodyType.Static;
            Position = pos;
            trigger = CreateFixture(shape);
            // As a sensor, the fixture raises contact events without pushing bodies apart.
            trigger.IsSensor = true;
            trigger.OnCollision += OnTriggerEnter;
            trigger.OnSeparation += OnTriggerExit;

        }

        public Trigger(Vector2 pos, World world, float radius)
            : base(world)
        {
            CircleShape shape = new CircleShape(ConvertUnits.ToSimUnits(radius), 0);

            BodyType = BodyType.Static;
            Position = pos;
            trigger = CreateFixture(shape);
            trigger.IsSensor = true;
            trigger.OnCollision += OnTriggerEnter;
            trigger.OnSeparation += OnTriggerExit;
        }

        public Trigger(Vector2 pos, World world, Vertices vertices)
            : base(world)
        {
            PolygonShape shape = new PolygonShape(0);

            shape.Set(vertices);
         
            BodyType = BodyType.Static;
            Position = pos;
            trigger = CreateFixture(shape);
            trigger.IsSensor = true;
            trigger.OnCollision += OnTriggerEnter;
            trigger.OnSeparation += OnTriggerExit;
        }

        /// <summary>
        /// Only one collidee is kept, so a second Player entering overwrites the first.
        /// </summary>
        public virtual bool OnTriggerEnter(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (f2.Body is Player)
            {
                collided = true;
                collidee = f2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the player leaving clears the state, as only the player sets it.
        /// </summary>
        public void OnTriggerExit(Fixture f1, Fixture f2)
        {
            // Any Player leaving clears the state, even if another Player is still inside.
            if (f2.Body is Player)
            {
                collided = false;
                collidee = null;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            // The origin is the image centre, so the texture is centred on Position and scaled to
            // 2 percent.
            spriteBatch.Draw(image, Position, null, Color.White, Rotation, new Vector2(image.Width / 2, image.Height / 2), .02f, SpriteEffects.None, 0);
        }

        public Boolean HasCollided()
        {
            return collided;
        }

        public Fixture GetCollidedObject()
        {
            return collidee;
        }

    }
}
