/*
 * Places an animated firefly light in the physics world: a spritesheet sprite taken from the
 * current theme, plus a glow texture whose size sets a circular sensor fixture. Overlaps with that
 * sensor are routed to the collision and separation handlers inherited from Light1. LoadContent
 * must run before Update or Draw, because it creates the animator, the glow texture and the
 * fixture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Shadow_Thief.Animation;
using FarseerPhysics.Dynamics;
using Shadow_Thief.LevelComponents;
using FarseerPhysics.Collision.Shapes;

namespace Shadow_Thief.LevelComponents.Lights
{
    class Fireflies : Light1
    {
        Texture2D lightCirclePic;
        CircleShape lightCircle;

        /// <summary>
        /// Constructor, sets the position of the fireflies, and sets the image name
        /// for Loadcontent method
        /// </summary>
        /// <param name="position">location of the fireflies</param>
        /// <param name="world">the world that the fireflies exist in</param>
        public Fireflies(Vector2 position, World world)
            : base(position, world)
        {
            Position = position;
            ImageName = "fireflySpritesheet";
        }

        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.Fireflies;
            animator = new SpritesheetAnimator(Image, 16, 1);
            animator.AddAnimation(5, 1, 0, 0, 14, 10);
            lightCirclePic = content.Load<Texture2D>("Lightcircle");
            // The radius is half the glow texture's width, using integer division, converted to
            // simulation units. For example, a 256-pixel-wide texture gives ToSimUnits(128).
            lightCircle = new CircleShape(ConvertUnits.ToSimUnits(lightCirclePic.Width /2), ConvertUnits.ToSimUnits(1f));
            LightFixture = CreateFixture(lightCircle);
            // As a sensor, the fixture reports overlaps without pushing other bodies away.
            LightFixture.IsSensor = true;
            // Accepting every category lets the sensor notice anything that enters the light,
            // whatever its collision category.
            CollidesWith = Category.All;
            LightFixture.OnCollision += new OnCollisionEventHandler(MyOnCollision);
            LightFixture.OnSeparation += new OnSeparationEventHandler(MyOnSeparation);

            MovementState = MovementStates.Walking;
            Direction = MovementDirections.Right;

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The glow is drawn first so that the animated fireflies appear on top of it.
            spriteBatch.Draw(lightCirclePic, Position, null, Color.White, Rotation, new Vector2(lightCirclePic.Width / 2, lightCirclePic.Height / 2), 0.02f, SpriteEffects.None, 0f);
            animator.Draw(spriteBatch, Position);
        }
        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            Image = image;
            // This overload draws only the given texture, without the glow or the animation, and
            // keeps it as Image afterwards.
            spriteBatch.Draw(Image, Position, null, Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), 0.02f, SpriteEffects.None, 0f);
        }

        public override void Update(GameTime gameTime)
        {
            // The animation frame advances before the base class updates.
            animator.Update(gameTime);
            base.Update(gameTime);
        }
    }
}
