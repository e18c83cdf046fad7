/*
 * Runs a light whose image is drawn at its body position while its reported Position drifts by a
 * flicker offset toward random targets. Each Update eases the flickered point toward the target,
 * picks a new target once it is within 0.01, and then runs the base update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

namespace Shadow_Thief.LevelComponents
{
    public class FireLight : Light1
    {
        private Vector2 targetPosition;
        private Vector2 flicker;
        private float speed = 0.75f;
        private Random random = new Random();

        public FireLight(Vector2 position, World world) : base(position, world)
        {
            this.Position = position;
            this.flicker = Vector2.Zero;
            targetPosition = position + Vector2.UnitY;
        }

        /// <summary>
        /// Hides the base property: reading adds the flicker offset, and writing sets only the base
        /// position.
        /// </summary>
        public new Vector2 Position
        {
            get { return base.Position + this.flicker; }
            set { base.Position = value; }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(this.Image, base.Position, null, Color.White, 
                this.Rotation, new Vector2(this.Image.Width / 2, this.Image.Height / 2), .02f, SpriteEffects.None, 0);
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            this.Image = image;
            Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime)
        {
            // SmoothStep at 0.75 covers 0.84375 of the gap, so a gap of 10 shrinks to 1.5625,
            // 0.244, 0.038 and then 0.006, dropping below 0.01 on the fourth update.
            this.flicker = Vector2.SmoothStep(base.Position + this.flicker, targetPosition, speed) - base.Position;
            if (Vector2.Distance(this.flicker + base.Position, targetPosition) < 0.01f)
            {
                // Next() never returns a negative value, so the normalized direction has no
                // negative component; it is then scaled to length 10 around the base position.
                targetPosition = new Vector2(random.Next(), random.Next());
                targetPosition.Normalize();
                targetPosition *= 10;
                targetPosition += base.Position;                
            }
            base.Update(gameTime);
        }
    }
}
