/*
 * Keeps a health value set at construction and a sprite font for on-screen text. It derives from
 * the XNA Game class, so Initialize, LoadContent, UnloadContent and Update are driven by the
 * framework's game loop.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Shadow_Thief
{
    class Hud : Microsoft.Xna.Framework.Game
    {
        public int Health { get; set; }

        SpriteFont spriteFont;

        public Hud(int startHealth)
        {
            Health = startHealth;
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // The font comes from this instance's own content manager, so it is null until
            // LoadContent has run.
            spriteFont = Content.Load<SpriteFont>("Fonts/menufont360");
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            
        }

    }
}
