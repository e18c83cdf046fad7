/*
 * Builds a thin static box between two points to act as a one-way platform. The constructor snaps
 * nearly aligned endpoints, flattens both to their average height, centres the body between them
 * and sizes the box to their distance. The collision handler and Update work together on the
 * player: Update switches the player pair between ignored and restored on every frame from their
 * relative heights, and the handler cancels contacts from bodies that are not high enough. Update
 * reads GameOptions.Environment.Player, so that player must exist before the first platform
 * update.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Collision.Shapes;

namespace Shadow_Thief.LevelComponents
{
    public class Platform1 : GameObject
    {

        Texture2D graphic; //temp graphic
        World myWorld;
        public float size;

        private Vector2 myLeft;
        private Vector2 myRight;
        private Fixture myFixture;
        private Fixture tempFixture;
        private bool initialized = false;
        float snapTolerance = ConvertUnits.ToSimUnits(20);


        public Platform1(World world, Vector2 leftPoint, Vector2 rightPoint)
            : base(world) {


            //snapping of nearly aligned points
            myLeft = leftPoint;
            myRight = rightPoint;
            // Snapping applies only to points more than the tolerance (20 display pixels in sim
            // units) apart; e.g. display points (0, 0) and (200, 10) differ by 10 in Y, so both Y
            // values become 5.
            if ((myLeft - myRight).Length() > snapTolerance) {
                if (Math.Abs(myLeft.X - myRight.X) < snapTolerance) {
                    float ave = (myLeft.X + myRight.X) / 2;
                    myLeft = new Vector2(ave, myLeft.Y);
                    myRight = new Vector2(ave, myRight.Y);
                }
                if (Math.Abs(myLeft.Y - myRight.Y) < snapTolerance) {
                    float ave = (myLeft.Y + myRight.Y) / 2;
                    myLeft = new Vector2(myLeft.X, ave);
                    myRight = new Vector2(myRight.X, ave);
                }
            }

            initialized = false;
            // Both endpoints always end up at their average height here, so the platform is level
            // whatever the snapping did.
            float averageY = (myRight.Y + myLeft.Y) / 2;
            myLeft.Y = averageY;
            myRight.Y = averageY;
            BodyType = BodyType.Static;
            SleepingAllowed = false;



            Position = (myLeft + myRight) / 2;
            size = (myRight - myLeft).Length();

            PolygonShape BoxShape = new PolygonShape(1);
            // Half-width is half the endpoint distance and half-height is 5 display pixels, giving
            // a box 10 pixels tall.
            BoxShape.SetAsBox(size / 2, ConvertUnits.ToSimUnits(5));
            myFixture = CreateFixture(BoxShape);
            myFixture.CollisionCategories = GameOptions.GroundCollisionCategory;
            myWorld = world;
            // With both Y values equal, this is atan2(0, left.X - right.X): π when the left point
            // lies left of the right point, 0 otherwise.
            this.Rotation = AngleBetweenVectors(myLeft, myRight);
            myFixture = FixtureList[0];
            // The flattened endpoints are kept as the object's path points.
            pathPoints.Add(myLeft);
            pathPoints.Add(myRight);
            multiPointObject = true;
            OnCollision += new OnCollisionEventHandler(collision);
        }

        /// <summary>
        /// A body whose centre is less than the player's half height above the platform passes
        /// through it; one higher up lands on it. For the player, Update also ignores and restores
        /// the pair each frame.
        /// </summary>
        bool collision(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact) {
            // With a player-height term of 1.5 sim units, a platform at Y 10 cancels the contact
            // with a body at Y 9 (10 < 10.5) but keeps it with one at Y 8 (10 is not less than
            // 9.5).
            if (fixtureA.Body.Position.Y < fixtureB.Body.Position.Y + ConvertUnits.ToSimUnits(GameOptions.PlayerHeight))
            {
                // myFixture is replaced by the fixture passed in, and Update then uses it for its
                // ignore and restore calls.
                this.myFixture = fixtureA;
                this.tempFixture = fixtureB;
                return false;
            }
            else
            {
                return true;
            }
        }

        private float AngleBetweenVectors(Vector2 a, Vector2 b) {
            return (float)Math.Atan2((a.Y - b.Y), (a.X - b.X));
        }

        public override void LoadContent(ContentManager content) {

            graphic = content.Load<Texture2D>("PlatformColliderGraphic");
        }

        public override void Initialize() {
            base.Initialize();
        }

        public override void Update(GameTime gameTime) {
            base.Update(gameTime);
            // On the first update the player pair starts out ignored, before the height test below
            // decides on it.
            if (!initialized)
            {
                myFixture.IgnoreCollisionWith(GameOptions.Environment.Player.FixtureList[0]);

                initialized = true;
            }
            // Collision with the player is restored only while the platform's Y exceeds the
            // player's Y plus the player-height term; in every other case it is ignored, so the
            // player passes through.
            if (myFixture.Body.Position.Y > GameOptions.Environment.Player.FixtureList[0].Body.Position.Y + ConvertUnits.ToSimUnits(GameOptions.PlayerHeight))
            {
                myFixture.RestoreCollisionWith(GameOptions.Environment.Player.FixtureList[0]);
            }
            else
            {
                myFixture.IgnoreCollisionWith(GameOptions.Environment.Player.FixtureList[0]);
            }
        }
        /// 
        /// overload for level editor or debug
        /// 

        public override void Draw(SpriteBatch batch) {

        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image) {
            this.graphic = image;
            // Source rectangle in display pixels: it starts at the platform's display position and
            // is as wide as the platform and 10 pixels tall.
            Rectangle source = new Rectangle((int)ConvertUnits.ToDisplayUnits(Position.X),
                                              (int)ConvertUnits.ToDisplayUnits(Position.Y),
                                              (int)ConvertUnits.ToDisplayUnits(size),
                                              10);

            // Position is in sim units, so the scale ToSimUnits(1) shrinks the pixel-sized source
            // to match, and the origin at half width and 5 pixels centres the strip on the body.
            spriteBatch.Draw(graphic, Position, source, Color.Brown, Rotation, new Vector2(ConvertUnits.ToDisplayUnits(size/2), 5),ConvertUnits.ToSimUnits(1), SpriteEffects.None,0);

        }
    }
}
