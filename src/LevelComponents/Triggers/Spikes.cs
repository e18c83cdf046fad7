/*
 * Builds a static spike strip between two points: the base kill zone is centred on their midpoint
 * with a display width equal to their distance, and a box fixture of that length is added in the
 * spike collision category. Both points are kept as path points, and drawing crops the theme's
 * spike texture to the strip's length.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;

using Shadow_Thief.Managers;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Shadow_Thief.LevelComponents.Triggers
{
    /// <summary>
    /// Kill zones for players, these have no collision bodies, so they do not affect level objects in any manner
    /// </summary>
    public class Spikes : KillZone
    {
        Fixture fixture;
        float length;

        public Spikes(World world,  Vector2 leftPoint, Vector2 rightPoint)
            : base(world, (leftPoint + rightPoint)/2, 
            ConvertUnits.ToDisplayUnits((rightPoint - leftPoint).Length()),
            512)
        {
            length = (rightPoint-leftPoint).Length();
            PolygonShape shape = new PolygonShape(1);
            // The half-width of length / 2 makes the box span exactly from leftPoint to
            // rightPoint; for example, points 4 apart give a half-width of 2.
            shape.SetAsBox(length / 2, ConvertUnits.ToSimUnits(200));
            BodyType = BodyType.Static;
            fixture = base.CreateFixture(shape);
            CollisionCategories = GameOptions.SpikeCollisionCategory;
            pathPoints.Add(leftPoint);
            pathPoints.Add(rightPoint);
            multiPointObject = true;
        }

        public override void LoadContent(ContentManager content)
        {            
            // load the image to display
            Image = GameOptions.Theme.Spikes;
        }

        public override void Draw(SpriteBatch batch)
        {
            Rectangle source = new Rectangle(0, 0, (int)ConvertUnits.ToDisplayUnits(length), 512);

            // An origin at half the shown width and half the 512-pixel height centres the sprite
            // on Position.
            batch.Draw(Image, Position, source, Color.White, Rotation, new Vector2(ConvertUnits.ToDisplayUnits(length/2), 256), 0.02f, SpriteEffects.None, 0.0f);
        }

        public override void Draw(SpriteBatch batch, Texture2D image)
        {
            // The passed image replaces Image for every later draw as well.
            Image = image;
            this.Draw(batch);
        }

        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
        }

    }
}
