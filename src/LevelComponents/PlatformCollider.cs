/*
 * Builds a static physics ledge between two points. Endpoints that are nearly vertical or
 * horizontal are snapped, the body is centred between them and rotated to their angle, and a thin
 * box fixture in the ground collision category spans the segment. Both endpoints are kept as path
 * points, and the object is marked multi-point. The one-argument Draw does nothing, so drawing
 * happens only through the overload that takes a texture, which also replaces the stored graphic.
 */
using System;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;

namespace Shadow_Thief.LevelComponents
{
    public class PlatformCollider : GameObject
    {
        Texture2D graphic;
        World myWorld;

        public float size;

        Vector2 myLeft;
        Vector2 myRight;

        /// <summary>
        /// Twenty display units converted to sim units, compared against the point distance and
        /// each axis difference.
        /// </summary>
        float snapTolerance = ConvertUnits.ToSimUnits(20);

        public PlatformCollider(World world, Vector2 leftPoint, Vector2 rightPoint) : base(world)
        {
            myLeft = leftPoint;
            myRight = rightPoint;
            Vector2 dif = myLeft - myRight;

            // Segments no longer than the tolerance are kept exactly as given.
            if (dif.Length() > snapTolerance)
            {
                //snap to vertical if within snap tolerance
                if (Math.Abs(myLeft.X - myRight.X) < snapTolerance)
                {
                    // For example, left X 3.0 and right X 3.1 with a larger tolerance both become
                    // 3.05, giving a vertical line.
                    float middle = (myLeft.X + myRight.X) / 2;

                    myLeft = new Vector2(middle, myLeft.Y);
                    myRight = new Vector2(middle, myRight.Y);
                }
                //snap to horiztonal if within snap tolerance
                if (Math.Abs(myLeft.Y - myRight.Y) < snapTolerance)
                {
                    float middle = (myLeft.Y + myRight.Y) / 2;

                    myLeft = new Vector2(myLeft.X, middle);
                    myRight = new Vector2(myRight.X, middle);
                }
            }

            BodyType = FarseerPhysics.Dynamics.BodyType.Static;
            SleepingAllowed = false;
            Position = (myLeft + myRight)/2;               

            size = (myRight - myLeft).Length();

            PolygonShape shape = new PolygonShape(1);
            // Half extents: size/2 along the segment and 5 display units across, so the box is 10
            // display units thick before rotation.
            shape.SetAsBox(size / 2, ConvertUnits.ToSimUnits(5));
            Fixture groundFixture = CreateFixture(shape);
            groundFixture.CollisionCategories = GameOptions.GroundCollisionCategory;


            myWorld = world;
            
            // The angle points from right to left. For example, left (0,0) and right (2,0) give
            // Atan2(0,-2) = π, which still lays the symmetric box along the segment.
            Rotation = AngleBetweenVectors(myLeft, myRight);

            pathPoints.Add(myLeft);
            pathPoints.Add(myRight);
            multiPointObject = true;
        }

        private float AngleBetweenVectors(Vector2 a, Vector2 b)
        {
            return (float)Math.Atan2(a.Y - b.Y, a.X - b.X);
        }
        

        public override void LoadContent(ContentManager content)
        {
            graphic = content.Load<Texture2D>("PlatformColliderGraphic");
        }

        public override void Initialize()
        {
            base.Initialize();

        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch batch)
        {
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {

            graphic = image;
            //for our original case, we don't want any of the image to be cut off, so we do this
            Rectangle source = new Rectangle((int)ConvertUnits.ToDisplayUnits(Position.X), (int)ConvertUnits.ToDisplayUnits(Position.Y), (int)ConvertUnits.ToDisplayUnits(size), 10);
            // The origin at half the size and 5 centres the 10-pixel-tall source strip on
            // Position.
            spriteBatch.Draw(graphic, Position, source, Color.Brown, Rotation, new Vector2(ConvertUnits.ToDisplayUnits(size / 2), 5), ConvertUnits.ToSimUnits(1), SpriteEffects.None, 0);
        }






    }
}
