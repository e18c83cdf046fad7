using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief
{
    /// <summary>
    /// One line of text in a MenuScreen. The selected entry is drawn yellow and pulses; a disabled
    /// entry is drawn grey, and the menu passes over it.
    /// </summary>
    class MenuEntry
    {
        /// <summary>
        /// 0 to 1: how far the highlight has faded in.
        /// </summary>
        float selectionFade;

        public MenuEntry(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public bool IsDisabled { get; set; }

        /// <summary>
        /// Left end of the text, at half its height; the menu sets it before each draw.
        /// </summary>
        public Vector2 Position { get; set; }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
            {
                Selected(this, new PlayerIndexEventArgs(playerIndex));
            }
        }

        public virtual void LoadContent(ContentManager content) { }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The highlight fades in and out over a quarter of a second.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;
            selectionFade = MathHelper.Clamp(selectionFade + (isSelected ? fadeSpeed : -fadeSpeed), 0, 1);
        }

        /// <summary>
        /// Draws inside the menu's SpriteBatch Begin and End, faded with the screen.
        /// </summary>
        public virtual void Draw(GameScreen screen, bool isSelected, GameTime gameTime)
        {
            Color color = IsDisabled ? Color.Gray : (isSelected ? Color.Yellow : Color.White);
            float pulsate = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 6) + 1;
            float scale = 1 + pulsate * 0.05f * selectionFade;

            SpriteFont font = screen.ScreenManager.Font;
            screen.ScreenManager.SpriteBatch.DrawString(font, Text, Position, color * screen.TransitionAlpha, 0,
                new Vector2(0, font.LineSpacing / 2), scale, SpriteEffects.None, 0);
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }

        public virtual int GetWidth(MenuScreen screen)
        {
            return (int)screen.ScreenManager.Font.MeasureString(Text).X;
        }
    }
}
