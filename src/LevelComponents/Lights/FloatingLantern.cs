/*
 * Places a floating lantern light in the physics world, built like Fireflies but with a still
 * image instead of an animation. LoadContent loads the lantern texture and the glow texture, then
 * sizes a circular sensor fixture from the glow's width. That sensor's overlaps go to the handlers
 * inherited from Light1. Draw layers the lantern over its glow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;

namespace Shadow_Thief.LevelComponents.Lights
{
    class FloatingLantern : Light1
    {
        Texture2D lightCirclePic;
        CircleShape lightCircle;

        /// <summary>
        /// Constructor, sets the position of the lantern, and sets the image name
        /// for Loadcontent method
        /// </summary>
        /// <param name="position">location of the lantern</param>
        /// <param name="world">the world that the lantern exists in</param>
        public FloatingLantern(Vector2 position, World world)
            : base(position, world)
        {
            Position = position;
            ImageName = "floatingLantern";
        }

        public override void LoadContent(ContentManager content)
        {
            // The texture is loaded by the name set in the constructor, not taken from the theme
            // as Fireflies does.
            Image = content.Load<Texture2D>(ImageName);
            lightCirclePic = content.Load<Texture2D>("Lightcircle");
            // The radius is half the glow texture's width, using integer division, in simulation
            // units, so the sensor matches the drawn glow's circle.
            lightCircle = new CircleShape(ConvertUnits.ToSimUnits(lightCirclePic.Width / 2), ConvertUnits.ToSimUnits(1f));
            LightFixture = CreateFixture(lightCircle);
            // The sensor detects overlaps without pushing anything away.
            LightFixture.IsSensor = true;
            CollidesWith = Category.All;
            LightFixture.OnCollision += new OnCollisionEventHandler(MyOnCollision);
            LightFixture.OnSeparation += new OnSeparationEventHandler(MyOnSeparation);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The glow is drawn first and the lantern over it, at half the glow's scale.
            spriteBatch.Draw(lightCirclePic, Position, null, Color.White, Rotation, new Vector2(lightCirclePic.Width / 2, lightCirclePic.Height / 2), 0.02f, SpriteEffects.None, 0f);
            spriteBatch.Draw(Image, Position, null, Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), 0.01f, SpriteEffects.None, 0f);
        }
        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            Image = image;
            // The passed texture replaces Image permanently and is drawn without the glow.
            spriteBatch.Draw(Image, Position, null, Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), 0.01f, SpriteEffects.None, 0f);
        }
    }
}
