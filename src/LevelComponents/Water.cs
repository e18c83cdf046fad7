using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Shadow_Thief.LevelComponents.Triggers;

namespace Shadow_Thief.LevelComponents
{
    /// <summary>
    /// This class makes a buoyant zone between two points.
    /// It draws the water fill picture
    /// </summary>
    public class Water : BuoyantZone
    {
        /// <summary>
        /// how long the water will be
        /// </summary>
        float length;

        /// <summary>
        /// Constructor, sets the water zone and sets where the Water is located based
        /// on the arguments "leftPoint" and "rightPoint".
        /// </summary>
        /// <param name="world">world the water exists in (Usually the one that the player is currently in)</param>
        /// <param name="leftPoint">The left point on the path</param>
        /// <param name="rightPoint">The right point on the path</param>
        public Water(World world, Vector2 leftPoint, Vector2 rightPoint)
            : base(world, (leftPoint + rightPoint) / 2, (rightPoint - leftPoint).Length(), ConvertUnits.ToSimUnits(512))
        {
            // The same length passed to the base zone, kept for sizing the drawn strip.
            length = (rightPoint - leftPoint).Length();
            pathPoints.Add(leftPoint);
            pathPoints.Add(rightPoint);
            multiPointObject = true;
        }

        /// <summary>
        /// loads the water image/sprite
        /// </summary>
        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.Water;
        }

        /// <summary>
        /// Draws the water sprite
        /// </summary>
        /// <param name="batch">SpriteBatch used for drawing</param>
        public override void Draw(SpriteBatch batch)
        {
            Rectangle sourceRectangle = new Rectangle(0, 0, (int)ConvertUnits.ToDisplayUnits(length), 512);
            // Centred like the zone, with a fixed 0.02 scale, which agrees with the zone only if
            // one sim unit equals 50 pixels.
            batch.Draw(Image, Position, sourceRectangle, Color.White, Rotation, new Vector2(ConvertUnits.ToDisplayUnits(length / 2), 256f), 0.02f, SpriteEffects.None, 0f);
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
