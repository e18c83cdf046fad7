/*
 * Runs a slowly falling physics sprite that returns to its start when it touches water, a kill
 * zone, ground or spikes. Its own box collides only with ground-category fixtures. A second,
 * static body with the same box acts as its shadow. Each Update places that shadow away from the
 * light while the blossom is lit, and removes its collision categories when it is not.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using Shadow_Thief.LevelComponents.Triggers;

namespace Shadow_Thief.LevelComponents
{
    public class CherryBlossom : GameObject
    {
        private Fixture shadowFixture;
        private Body shadowBody;
        /// <summary>
        /// Both the blossom's fixture and the shadow fixture use this shape, so both are the same 2
        /// by 2 box.
        /// </summary>
        private FarseerPhysics.Collision.Shapes.PolygonShape box;

        private Vector2 startPos;
        private int myTime;
        public CherryBlossom(World world, Vector2 pos)
            : base(world)
        {
            Position = pos;
            BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;

            box = new FarseerPhysics.Collision.Shapes.PolygonShape(1.0f);
            box.SetAsBox(1, 1);

            Fixture myfix = this.CreateFixture(this.box);
            myfix.CollisionCategories = GameOptions.BlossomCollisionCategory;
            myfix.CollidesWith = GameOptions.GroundCollisionCategory;
            
            this.IgnoreGravity = false;

            shadowBody = new Body(world);
            shadowBody.Position = Position;
            shadowBody.BodyType = BodyType.Static;

            shadowFixture = shadowBody.CreateFixture(box);
            shadowFixture.CollisionCategories = GameOptions.ShadowCollisionCategory;
            shadowFixture.CollidesWith = Category.All & ~(GameOptions.PhysicalCollisionCategory);

            startPos = pos;
            myTime = 0;
            base.OnCollision += new OnCollisionEventHandler(onGroundCollision);

        }

        public override void LoadContent(ContentManager content)
        {
            Image = content.Load<Texture2D>("cherryblossom");
        }

        public override void Update(GameTime gameTime)
        {

            // Velocity is reset every frame, so whatever gravity added in the last step is dropped
            // and the blossom keeps a slow downward drift.
            LinearVelocity = new Vector2(0, 0.1f);

                if (inLight == true && shadowLight != null)
                {
                    // The shadow sits half the light-to-blossom distance beyond the blossom. For
                    // example, a blossom at (4, 2) with the light at (0, 2) gives (4 + 4 * 0.5, 2)
                    // = (6, 2).
                    shadowBody.Position = new Vector2(Position.X + ((Position.X - shadowLight.Position.X) * 0.5f), Position.Y + ((Position.Y - shadowLight.Position.Y) * 0.5f));
                    shadowFixture.CollisionCategories = GameOptions.ShadowCollisionCategory;
                    shadowFixture.CollidesWith = Category.None;
                }
                else
                {
                    // Out of the light, the shadow keeps its last position but takes part in no
                    // collisions.
                    shadowFixture.CollisionCategories = Category.None;
                    shadowFixture.CollidesWith = Category.None;
                }

        }

        public bool onGroundCollision(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            // Only the other body's type is checked, and the contact is kept by returning true in
            // every case.
            if (fixtureB.Body is Water || fixtureB.Body is KillZone || fixtureB.Body is Ground || fixtureB.Body is Spikes)
            {
                Position = startPos;
                LinearVelocity = new Vector2(0, 0.1f);
                Rotation = 0f;
                myTime = 0;
            }

            return true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Image, Position, null, Color.White, Rotation, 
                new Vector2(Image.Width / 2, Image.Height / 2), 0.02f, SpriteEffects.None, 0);
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            Image = image;
            Draw(spriteBatch);
           
        }

    }
}
