/*
 * Scrolls a list of credit lines and images up the screen over a stretched background. The screen
 * closes when the whole list has passed the top edge, or earlier on a cancel input. Activate loads
 * the textures and fills the credits list once. Draw both advances the scroll offset and lays the
 * list out from that offset each frame, so the scroll speed follows draw calls rather than Update.
 * Draw sets ShouldExit once the bottom of the list is above the top edge, and the next Update
 * turns that flag into ExitScreen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Shadow_Thief {
    /// <summary>
    /// Credit screen that displays the Credit information
    /// </summary>
    public class CreditsScreen : GameScreen {

        /// <summary>
        /// Built in the constructor from two gamepad buttons and two keys; HandleInput checks it
        /// against the controlling player every frame.
        /// </summary>
        InputAction menuCancel;               // Input action to cancel the menu.
        Texture2D BG;                          // Background image.
        /// <summary>
        /// Set once from the screen height at construction, so the list begins just below the
        /// bottom edge; GameOptions.ScreenHeight is read at that moment, not when the screen
        /// activates.
        /// </summary>
        readonly Vector2 startPos;             // Start Position of the credits image
        /// <summary>
        /// Only its X, the horizontal centre of the screen, is used when drawing; Draw rebuilds it
        /// from vertOffset every frame.
        /// </summary>
        Vector2 currPos;                // Curreent Position of the credits image
        /// <summary>
        /// Kept as a double so small per-frame steps add up. Example: at 16 ms per frame the offset
        /// drops by 0.8, which an int offset would truncate away every frame and never move.
        /// </summary>
        double vertOffset;              // The vertical offset as the credit image
                                        // is moving up or down.
        double speed;                   // Speed at which the image is moving.
        Vector2 bgPos;                  // Position of the background.
        /// <summary>
        /// Covers the whole screen, so Draw stretches the background texture to the screen size
        /// whatever the texture's own size is.
        /// </summary>
        Rectangle bgRect;               // Retangle holding the background image.
        /// <summary>
        /// Mixes string and Texture2D entries; Draw checks each entry's runtime type, and an entry
        /// of any other type is skipped without moving the layout position.
        /// </summary>
        readonly List<Object> credits;             // Holds the strings and images of the credits
        /// <summary>
        /// Set by Draw and read by Update, so the exit happens on the Update after the frame that
        /// detected the end of the list.
        /// </summary>
        bool ShouldExit;                // Should this menu screen exit.

        /// <summary>
        /// Constructor.
        /// </summary>
        public CreditsScreen()
            : base()
        {
            startPos = new Vector2(0, GameOptions.ScreenHeight);
            currPos = new Vector2();
            credits = new List<Object>();
            // Pixels per millisecond, negative so the list moves upward: -0.05 gives 50 pixels per
            // second.
            speed = -0.05;

            menuCancel = new InputAction(
                new[] { Buttons.B, Buttons.Back }, new[] { Keys.Escape, Keys.Back }, 
                true);
        }

        /// <summary>
        /// Load the credits.
        /// </summary>
        public override void Activate(bool instancePreserved) {
            // Loading and list filling happen only on a fresh activation; a preserved instance
            // keeps its textures, list and scroll position.
            if (!instancePreserved) {
                ContentManager content = ScreenManager.Game.Content;
                // Loaded through the game-wide content manager rather than one owned by this
                // screen.
                BG = content.Load<Texture2D>("Menus/CreditsImage");
                // Resets the scroll to the starting point below the screen; vertOffset is the
                // value Draw actually advances.
                currPos = startPos;
                vertOffset = startPos.Y;
                bgPos = new Vector2(
                    GameOptions.ScreenWidth / 2 - BG.Width / 2, 0f);
                bgRect = new Rectangle(0, 0, GameOptions.ScreenWidth,
                    GameOptions.ScreenHeight);

                /* Credits. */
                credits.Add("Curse of Shadows");
                // Empty strings draw nothing but still advance the layout by 30 pixels, so they
                // act as blank spacer lines between sections.
                credits.Add("");
                credits.Add("");
                // Headings are ordinary strings; the marks around them are part of the displayed
                // text, and every string gets the same font, colour and centring.
                credits.Add("~*Project Lead*~");
                credits.Add("Owen Hartwell");
                credits.Add("");
                credits.Add("");
                credits.Add("~*Original Concept and Design*~");
                credits.Add("Mara Linden");
                credits.Add("");
                credits.Add("");
                credits.Add("~*Executive Producers*~");
                credits.Add("Dale Porter");
                credits.Add("Glen Mercer");
                credits.Add("");
                credits.Add("");
                credits.Add("");
                credits.Add("~*Technical*~");
                credits.Add("");
                credits.Add("-Tech Lead-");
                credits.Add("Evan Stroud");
                credits.Add("");
                credits.Add("-Shadow Cruisin' Engineer-");
                credits.Add("Jordan Pike");
                credits.Add("");
                credits.Add("-Game State Engineer-");
                credits.Add("Nico Vance");
                credits.Add("");
                credits.Add("-Shadow Engineers-");
                credits.Add("Miles Dorsey");
                credits.Add("Reid Colby");
                credits.Add("");
                credits.Add("-Tech Assets-");
                credits.Add("Miles  Dorsey");
                credits.Add("Owen Hartwell");
                credits.Add("Jordan Pike");
                credits.Add("Wes Harlan");
                credits.Add("Kyle  Brandt");
                credits.Add("Evan Stroud");
                credits.Add("Nora Fenwick");
                credits.Add("Reid Colby");
                credits.Add("");
                credits.Add("-AI-");
                credits.Add("Nico Vance");
                credits.Add("Kyle Brandt");
                credits.Add("");
                credits.Add("-Level Engineers-");
                credits.Add("Miles  Dorsey");
                credits.Add("Jordan Pike");
                credits.Add("Nico Vance");
                credits.Add("Nora Fenwick");
                credits.Add("");
                credits.Add("-Animation Engineer");
                credits.Add("Owen Hartwell");
                credits.Add("");
                credits.Add("");
                credits.Add("~*Art *~");
                credits.Add("");
                credits.Add("-Art Lead-");
                credits.Add("Mara Linden");
                credits.Add("");
                credits.Add("-Lead Animator-");
                credits.Add("Arlo Beck");
                credits.Add("");
                credits.Add("-Lead Asset Artist-");
                credits.Add("Ivy Sutton");
                credits.Add("");
                credits.Add("-Lead Environmental & Background Artist-");
                credits.Add("Cole Ramsey");
                credits.Add("");
                credits.Add("~*Design *~");
                credits.Add("");
                credits.Add("-Lead Designer-");
                credits.Add("Nora Fenwick");
                credits.Add("");
                credits.Add("-Level Design-");
                credits.Add("Miles  Dorsey");
                credits.Add("Mara Linden");
                credits.Add("Nico Vance");
                credits.Add("Arlo Beck");
                credits.Add("Ivy Sutton");
                credits.Add("Nora Fenwick");
                credits.Add("");
                credits.Add("-UI-");
                credits.Add("Nico Vance");
                credits.Add("Arlo Beck");
                credits.Add("Wes Harlan");
                credits.Add("Evan Stroud");
                credits.Add("Ivy Sutton");
                credits.Add("");
                credits.Add("");
                credits.Add("-Social Media and Web Experts-");
                credits.Add("Kyle  Brandt");
                credits.Add("Ivy Sutton");
                credits.Add("");
                credits.Add("~*Audio *~");
                credits.Add("");
                credits.Add("-Music Composer-");
                credits.Add("Felix Warren");
                credits.Add("");
                credits.Add("-Sound Effects-");
                credits.Add("sfxcrafter");
                credits.Add("Rumblebox");
                credits.Add("clipwright");
                credits.Add("noiseloop");
                credits.Add("foleyfox");
                credits.Add("tone-works-demo");
                credits.Add("boomsmith");
                credits.Add("Vera Holt");
                credits.Add("");
                credits.Add("~Prototype~");
                credits.Add("Miles Dorsey");
                credits.Add("Reid Colby");
                credits.Add("Mara Linden");
                credits.Add("");
                credits.Add("~*Redbrick Crew *~");
                credits.Add("Coding Ninja - Reid Colby");
                credits.Add("The Great White Programmer - Wes Harlan");
                credits.Add("Feauture Removal and Hard Math - Miles Dorsey");
                credits.Add("Rope Man - Kyle Brandt");
                credits.Add("Jordan Cruisin' Pike");
                credits.Add("Nora Special Ed Fenwick");
                credits.Add("Evan Naysayer Stroud");
                credits.Add("Nico Gun");
                credits.Add("Animator Automator - Owen Hartwell");
                credits.Add("Viking Samurai - Arlo Beck");
                credits.Add("Shadow Walker - Mara Linden");
                credits.Add("Cole Ramsey");
                credits.Add("Ivy Bambi Sutton");
                credits.Add("");
                credits.Add("~Testing~");
                credits.Add("Youth Scout Troop");
                credits.Add("Neighborhood Volunteers");
                credits.Add("Campus Film Club");
                credits.Add("Graduate Program Lab");
                credits.Add("Local Developer Meetup");
                credits.Add("Tessa Quinn");
                credits.Add("Redbrick Crew");
                credits.Add("");
                credits.Add("~Special Thanks~");
                credits.Add("To all our friends and family that have");
                credits.Add("helped and supported us along the way.");
                credits.Add("");
                credits.Add("");
                credits.Add("");
                // The last two entries are textures rather than text, loaded here alongside the
                // background and laid out by the image branch in Draw.
                credits.Add(content.Load<Texture2D>("eaeiconnew"));
                credits.Add(content.Load<Texture2D>("utahlogo"));
            }
        }

        /// <summary>
        /// Handle user input.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputHelper input) {
            // Required by Evaluate's out parameter; the index it reports is not used.
            PlayerIndex playerIndex;

            if (menuCancel.Evaluate(input, ControllingPlayer,
                out playerIndex)) {
                // Leaves at once, without waiting for the scroll to finish.
                ExitScreen();
            }
        }

        /// <summary>
        /// Draw the menu
        /// </summary>
        public override void Draw(GameTime gameTime) {
            int vPos = 0;
            // Advances the scroll by elapsed milliseconds times speed. TimeSpan.Milliseconds is
            // only the millisecond component (0 to 999), which equals the whole frame time for any
            // frame shorter than a second.
            vertOffset += (gameTime.ElapsedGameTime.Milliseconds * speed);
            // X is the screen centre that every entry is centred on; Y mirrors the truncated
            // offset.
            currPos = new Vector2(GameOptions.ScreenWidth / 2, (int)vertOffset);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Fills the back buffer with the configured background colour, faded by the transition
            // alpha, before anything else is drawn.
            ScreenManager.FadeBackBufferToColor(GameOptions.backgroundColor, TransitionAlpha);

            // Text fades with the screen transition, while the background and image entries are
            // drawn with plain white and so do not fade.
            Color textColor = Color.Black * TransitionAlpha;

            /* Starting vertical position. */
            vPos = (int)vertOffset;

            // One Begin/End pair wraps the background and every credit; the background is drawn
            // first so it sits behind the text.
            spriteBatch.Begin();

            spriteBatch.Draw(BG, bgRect,
                Color.White);

            /* String version of current credit. */
            String creditString;
            Texture2D creditTexture;

            /* Draw each credit. */
            foreach (Object credit in credits) {
                /* If credit is a string. */
                if (credit is String) {
                    // The 30-pixel step comes before the draw, so the first string lands at
                    // vertOffset + 30 and each later string 30 pixels below the previous entry.
                    vPos += 30;
                    creditString = credit as String;
                    // The measured width centres the string: with the centre at 640 and a string
                    // 200 pixels wide, X is 540.
                    Vector2 measure =
                        font.MeasureString(creditString);
                    /* Make sure credit is on the screen. */
                    if (vPos < GameOptions.ScreenHeight || (vPos - 50) < 0) {
                        // Drawn only while its top is above the bottom edge; entries that have
                        // already passed the top still pass this test and are drawn off screen.
                        spriteBatch.DrawString(font, creditString,
                            new Vector2(currPos.X - measure.X / 2, vPos),
                            textColor);
                    }
                    /* If credit is a texture. */
                } else if (credit is Texture2D) {
                    creditTexture = credit as Texture2D;
                    /* Make sure credit is on screen. */
                    if (vPos < GameOptions.ScreenHeight || (vPos - 50) < 0) {
                        // Centred on its own width and drawn at its natural size, unlike the
                        // stretched background.
                        spriteBatch.Draw(creditTexture, 
                            new Vector2(currPos.X - creditTexture.Width / 2, vPos),
                            Color.White);
                    }
                    // Unlike strings, the step comes after the draw and depends on the image: a
                    // 200-pixel-high image moves the layout down 0.5 × 200 + 120 = 220 pixels.
                    vPos += (int)(creditTexture.Height * 0.5f + 120);
                }
            }
            // After the loop, vPos is the bottom of the laid-out list; once that is above the top
            // edge every entry has scrolled off, so the screen asks to close.
            if (vPos < 0) {
                ShouldExit = true;
            }

            spriteBatch.End();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen) {
            // Exits on the first Update after Draw has set the flag.
            if (ShouldExit) {
                ExitScreen();
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
