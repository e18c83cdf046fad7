/*
 * Marks the end of a level as a checkpoint that raises EndLevel when the player touches it. It
 * also runs a fireworks effect placed 2 units lower on Y. Drawing, loading and updating go to the
 * fireworks first, then to the checkpoint base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Shadow_Thief.LevelComponents.Triggers
{
    public class EndPoint : Checkpoint
    {
        private bool hasTriggered;
        private Fireworks firework;
        public event EndLevelHandler EndLevel;

        public EndPoint(World world, Vector2 position)
            : base(world, position)
        {
            firework = new Fireworks(new Vector2(position.X, position.Y - 2), world, "fireworks/triple01_sheet");
            base.OnCollision += new OnCollisionEventHandler(CheckForPlayer);

        }

        public override bool CheckForPlayer(Fixture me, Fixture them, Contact contact)
        {
            // Only a body whose exact type is Player counts, not a subclass. After the first
            // trigger every contact returns false, the player's included.
            if (!hasTriggered && them.Body.GetType() == typeof(Player))
            {
                // hasTriggered is set only when something is subscribed. With no subscriber the
                // contact is still kept, and the event can fire later.
                if (EndLevel != null)
                {
                    EndLevel(this);
                    hasTriggered = true;
                }
                return true;
            }
            return false;
        }

        public override void Draw(SpriteBatch batch)
        {
            firework.Draw(batch);
            base.Draw(batch);
        }

        public override void LoadContent(ContentManager content)
        {
            firework.LoadContent(content);
            base.LoadContent(content);
        }



        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            // This overload draws only the given texture, without the fireworks or the base
            // drawing.
            spriteBatch.Draw(image, this.Position, null, Color.White, Rotation, new Vector2(image.Width / 2, image.Height / 2), 0.02f, SpriteEffects.None, 0);
        }

        public override void Update(GameTime gameTime)
        {
            firework.Update(gameTime);
            base.Update(gameTime);
        }
    }
}
