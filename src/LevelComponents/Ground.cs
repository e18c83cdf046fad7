using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Shadow_Thief.LevelComponents
{
    /// <summary>
    /// This class makes bodies that are used for collisions only.
    /// It draws the blank ground fill picture
    /// </summary>
    public class Ground : GameObject
    {
        private Fixture fixture;
        /// <summary>
        /// how long the ground will be
        /// </summary>
        private float length;

        /// <summary>
        /// Constructor, sets the ground for collisions and sets where the Ground is located based
        /// on the arguments "leftPoint" and "rightPoint".
        /// </summary>
        /// <param name="world">world the ground exists in (Usually the one that the player is currently in)</param>
        /// <param name="leftPoint">The left point on the path</param>
        /// <param name="rightPoint">The right point on the path</param>
        public Ground(World world, Vector2 leftPoint, Vector2 rightPoint)
            :base(world)
        {

            // The body sits at the midpoint, and the box spans half the length each way, turned
            // along the path, so its ends meet both path points.
            Position = (leftPoint + rightPoint) / 2;
            Rotation = (float)System.Math.Atan2(rightPoint.Y - leftPoint.Y, rightPoint.X - leftPoint.X);

            length = (rightPoint - leftPoint).Length();
            PolygonShape dirt = new PolygonShape(1f);
            // Half-height of 256 display units, so the box is 512 tall, the same as the source
            // rectangle height in Draw.
            dirt.SetAsBox(length / 2, ConvertUnits.ToSimUnits(256));

            BodyType = BodyType.Static;
            fixture = CreateFixture(dirt);

            CollisionCategories = GameOptions.GroundCollisionCategory; //cat#
            CollidesWith = Category.All;

            pathPoints.Add(leftPoint);
            pathPoints.Add(rightPoint);

            // High friction so walkers do not slide on the ground.
            Friction = 25;
            multiPointObject = true;
        }

        /// <summary>
        /// loads the dirt image/sprite
        /// </summary>
        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.Ground;
        }

        /// <summary>
        /// Draws the dirt sprite
        /// </summary>
        /// <param name="batch">SpriteBatch used for drawing</param>
        public override void Draw(SpriteBatch batch)
        {
            // The source width equals the ground length in pixels; a texture narrower than that is
            // drawn only as wide as the texture unless the sampler wraps.
            Rectangle sourceRectangle = new Rectangle(0, 0, (int)ConvertUnits.ToDisplayUnits(length), 512);
            // Origin at the centre of the strip; scaling by one sim unit maps pixels back to world
            // size, so a 400 px strip is 8 units with 50 px per unit.
            batch.Draw(Image, Position, sourceRectangle, Color.White, Rotation, new Vector2(ConvertUnits.ToDisplayUnits(length / 2), 256f), ConvertUnits.ToSimUnits(1), SpriteEffects.None, 0f);
            
        }
        public override void Draw(SpriteBatch batch, Texture2D image)
        {
            Image = image;
            Draw(batch);
        }

        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            //does not cast shadow
        }
    }
}
