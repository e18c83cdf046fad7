/*
 * An animated sprite at a fixed position: LoadContent loads the texture named in the constructor
 * and wraps it in a SpritesheetAnimator with one animation, which Update and the one-argument Draw
 * then drive, so LoadContent must run before either.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Shadow_Thief.Animation;

namespace Shadow_Thief.LevelComponents {
    class Fireworks : GameObject {

        private Texture2D lightCirclePic;
        string imageName;

        public Fireworks(Vector2 position, World world, string pictureName)
            : base(world) {
            Position = position;
            imageName = pictureName;
        }

        public override void LoadContent(ContentManager content) {
            Image = content.Load<Texture2D>(imageName);
            animator = new SpritesheetAnimator(Image, 8, 3);
            animator.AddAnimation(5, 1, 0, 0, 16, 10);
            MovementState = MovementStates.Walking;
            Direction = MovementDirections.Right;
        }

        public override void Draw(SpriteBatch spriteBatch) {
            animator.Draw(spriteBatch, Position);
        }


        /// <summary>
        /// Replaces Image with the given texture and draws it still, centred on Position by half
        /// its width and height, at 0.02 scale with the object's rotation.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Texture2D image) {
            Image = image;
            spriteBatch.Draw(Image, Position, null, Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), .02f, SpriteEffects.None, 0);
        }

        public override void Update(GameTime gameTime) {
            animator.Update(gameTime);
            base.Update(gameTime);
        }
    }
}
