using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Shadow_Thief
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// selectedEntry must stay a valid index into menuEntries. Update and the selection helpers
        /// index it directly, so a menu needs at least one entry.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;
        string menuTitle;

        InputAction menuUp;
        InputAction menuDown;
        InputAction menuSelect;
        InputAction menuCancel;

        //Adding Variables for the menu screen for background pictures.
        Texture2D Background;
        ContentManager content;

 

        /// <summary>
        /// This is used unless a derived screen sets PicturePath before Activate, because the
        /// background is loaded there.
        /// </summary>
        string picturePath = "Menus/defaultMBackground";
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        protected string PicturePath
        {
            get { return picturePath; }
            set { picturePath = value; }
        }
        protected ContentManager Content
        {
            get { return content; }
            set { content = value; }
        }
        Texture2D bravirenTitle;
        Texture2D gameTitle;
        GraphicsDevice graphics;
        SpriteBatch spriteBatch;
        SpriteFont font;
        Viewport viewPort;
        Rectangle fullscreen;
        Random random;
        protected Random Random
        {
            get { return random; }
            set { random = value; }
        }
        protected Viewport ViewPort
        {
            get { return viewPort; }
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            random = new Random();
            menuUp = new InputAction(
                new Buttons[] { Buttons.DPadUp, Buttons.LeftThumbstickUp },
                new Keys[] { Keys.Up },
                true);
            menuDown = new InputAction(
                new Buttons[] { Buttons.DPadDown, Buttons.LeftThumbstickDown },
                new Keys[] { Keys.Down },
                true);
            menuSelect = new InputAction(
                new Buttons[] { Buttons.A, Buttons.Start },
                new Keys[] { Keys.Enter, Keys.Space },
                true);
            menuCancel = new InputAction(
                new Buttons[] { Buttons.B, Buttons.Back },
                new Keys[] { Keys.Escape },
                true);
        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
        }


        #endregion

        #region Handle Input



        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our PlayerIndex
            // property, which may in turn be queried by derived classes.
            PlayerIndex playerIndex;
            // Up and Down are checked independently, so pressing both in one frame moves back and
            // then forward.
            if (menuUp.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                DecrementSelected();
            }
            if (menuDown.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                IncrementSelected();
            }

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, which may in turn be overridden by derived
            // classes to take further action based on which player was active.
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }



        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// The selection wraps past the end and skips disabled entries. If every entry is disabled,
        /// this loop never ends.
        /// </summary>
        protected virtual void IncrementSelected()
        {
            do
            {
                selectedEntry++;
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            } while (menuEntries[selectedEntry].IsDisabled);

        }

        /// <summary>
        /// The selection wraps below zero to the last entry. It has the same rule as
        /// IncrementSelected: at least one entry must be enabled.
        /// </summary>
        protected virtual void DecrementSelected()
        {
            do
            {
                selectedEntry--;
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            } while (menuEntries[selectedEntry].IsDisabled);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }


        /// <summary>
        /// Allows the screen the chance to position the menu entries. By default
        /// all menu entries are lined up in a vertical list near the right side of the screen.
        /// </summary>
        protected virtual void UpdateMenuEntryLocations()
        {
            // make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // start at half the screen height; each X value is generated per entry
            Vector2 position = new Vector2(0, ScreenManager.GraphicsDevice.Viewport.Height * 0.5f);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // each entry is centered on 90% of the screen width
                position.X = ScreenManager.GraphicsDevice.Viewport.Width * 0.9f - menuEntry.GetWidth(this) * (0.5f);

                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 512;

                // set the entry's position
                menuEntry.Position = position;

                // move down for the next entry the size of this entry
                position.Y += (menuEntry.GetHeight(this) + 10);
            }
        }


        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only the active screen shows a highlighted entry.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }

            // If the selected entry became disabled during this update, the selection moves to the
            // next enabled one before drawing.
            if(menuEntries[selectedEntry].IsDisabled)
                    IncrementSelected();
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // make sure our entries are in the right place before we draw them
            UpdateMenuEntryLocations();
            // spriteBatch, Background and fullscreen are all set in Activate, so Draw must not run
            // before it.
            spriteBatch.Begin();
            // Scaling all three channels by TransitionAlpha fades the background toward black.
            // Alpha stays opaque.
            spriteBatch.Draw(Background, fullscreen, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
            }

            spriteBatch.End();
        }
        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // A ContentManager supplied through Content by a derived screen is kept. Otherwise
                // the screen gets its own, rooted at "Content".
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                graphics = ScreenManager.GraphicsDevice;
                spriteBatch = ScreenManager.SpriteBatch;
                font = ScreenManager.Font;
                // The viewport is captured once, so the fullscreen rectangle does not follow later
                // resolution changes.
                viewPort = ScreenManager.GraphicsDevice.Viewport;
                fullscreen = new Rectangle(0, 0, viewPort.Width, viewPort.Height);

                Background = content.Load<Texture2D>(picturePath);
            }
        }
        #endregion
    }
}
