using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace Shadow_Thief
{
    /// <summary>
    /// A popup screen, used for things like the instruction splash at the game opening. This displays
    /// some instructions, waits for the player to hit the ok button, then dismisses itself. It's for
    /// the case where you want to show a text box, wait for the player to read it, and then have the
    /// control system go away.
    /// 
    /// Another common usage for the message box screen is to show a warning message, give the player
    /// a choice of for instance "ok" or "cancel", wait until they have pressed one of these buttons,
    /// then dismiss the popup and perform some action based on which option they picked.
    /// 
    /// The thief controls screen is another good example: it doesn't look much like a traditional message
    /// box, but it uses the same underlying technique to wait until the player acknowledges the screen
    /// before it goes away.
    /// </summary>
    public class StoryScreen : GameScreen
    {
        #region Fields

        string message;
        InputAction menuSelect;

        double speed;

        Texture2D aBtn;
        Texture2D popupIMG;
        Texture2D black;

        Vector2 startPos;
        Vector2 currPos;
        double vertOffset;



        //List holding all story lines to print
        List<object> story;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructors a story screen
        /// </summary>
        /// <param name="message">what will be written</param>
        public StoryScreen(string message)
            : this(message, true)
        {

        }

        /// <summary>
        /// Constructs a story screen
        /// </summary>
        /// <param name="message">what will be written</param>
        /// <param name="includeUsageText">bool indicating usage</param>
        public StoryScreen(string message, bool includeUsageText)
        {
            // Text starts just below the bottom edge and scrolls up.
            startPos = new Vector2(0, GameOptions.ScreenHeight);
            currPos = new Vector2();

            story = new List<object>();

            // Pixels per millisecond; negative moves upward, about 30 pixels per second.
            speed = -0.03;

            if (includeUsageText)
            {
                const string usageText = "\n" +
                                         "A button, Space, Enter = ok\n" +
                                         "B button, Esc = cancel";

                this.message = message + usageText;
            }
            else
            {
                this.message = message;
            }

            // Popup, so the screen beneath is not hidden.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            menuSelect = new InputAction(new Buttons[] { Buttons.A, Buttons.Start }, new Keys[] { Keys.Space, Keys.Enter }, true);
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public override void Activate(bool instancePreserved)
        {
            // Story lines are added only on a fresh instance, so a preserved screen does not
            // duplicate them.
            if (!instancePreserved)
            {
                ContentManager content = ScreenManager.Game.Content;
                popupIMG = content.Load<Texture2D>("IntroImage");
                aBtn = content.Load<Texture2D>("Menus/xboxControllerButtonA");
                black = content.Load<Texture2D>("Menus/defaultMBackground");

                currPos = startPos;
                vertOffset = startPos.Y;

                story.Add("A curse has fallen over the land.");
                // Empty strings take no height in this loop, so lines simply follow one another.
                story.Add(""); // these blank lines halt the scrolling between bits
                story.Add("People have lost their shadows... a part of them ripped away.");
                story.Add("The shadow-less have no will of their own.");
                story.Add("They are controlled... by something... a spirit... a demon...");
                story.Add("");
                story.Add("Only I am safe");
                story.Add(""); //everything up til now was supposed to be from Suni's POV
                story.Add("I am Suni. Wanted theif. Outlaw on the run.");
                story.Add("It always felt like the world was against me.");
                story.Add("Now it really is.");
                story.Add("");
                story.Add("The jewel I stole... it protects me from the curse");
                story.Add("I keep my shadow and my will.");
                story.Add(""); // continue Suni
                story.Add("When light touches the jewel, my body disappears.");
                story.Add("I become my own shadow.");
                story.Add("The guards can't see me.");
                story.Add("I'm invisible to their hollow eyes.");
                story.Add("");
                story.Add("Li noticed it before I did.");
                story.Add("He was always more cautious, more observant.");
                story.Add("The curse spread from the mountains.");
                story.Add("");
                story.Add("I told him it wasn't our problem.");
                story.Add("The world looked down on us, hunted us down.");
                story.Add("We had no business trying to save the world.");
                story.Add("As long as we had the jewel, we were safe...");
                story.Add("");
                story.Add("He left for the mountains, trying to stop the curse.");
                story.Add("The idiot always wanted to be a hero.");
                story.Add("");
                story.Add("That was days ago.");
                story.Add("");
                story.Add("I may not care for the world.");
                story.Add("But Li is all I've got.");
                story.Add("I want him back.");
                story.Add("");
                story.Add("And nothing stands between a theif and what she wants.");


            }
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Handles the input
        /// </summary>
        /// <param name="gameTime">current game time</param>
        /// <param name="input">input system</param>
        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            PlayerIndex pIndex;
            if (menuSelect.Evaluate(input, ControllingPlayer, out pIndex))
            {
                if (GameOptions.Gamertag != null)
                {
                    // Choosing ok or skip starts a new run by clearing this player's stats.
                    GameOptions.StatsTracker.ResetPlayerData(GameOptions.Gamertag);
                }
                ScreenManager.AddScreen(new MapScreen(), GameOptions.PlayerController);
                ExitScreen();
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the screen
        /// </summary>
        /// <param name="gameTime">current game time</param>
        public override void Draw(GameTime gameTime)
        {
            int vertPos = 0;
            // Uses the Milliseconds component, not the total, so a frame of one second or more
            // adds only its leftover milliseconds.
            vertOffset += gameTime.ElapsedGameTime.Milliseconds * speed;
            currPos = new Vector2(GameOptions.ScreenWidth * 0.15f, (int)vertOffset);

            SpriteBatch batch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;


            ScreenManager.FadeBackBufferToColor(GameOptions.backgroundColor, TransitionAlpha);

            Rectangle imgBox = new Rectangle(
                (int)(GameOptions.ScreenWidth * 0.5f - popupIMG.Width * 0.5f),
                (int)(GameOptions.ScreenHeight * 0.5f - popupIMG.Height * 0.5f),
                popupIMG.Width, popupIMG.Height);

            Color txtColor = Color.Black * TransitionAlpha;
            Color opaqueColor = Color.White * TransitionAlpha;

            // Each line is 30 pixels below the previous, starting 30 below the scroll offset.
            vertPos = (int)vertOffset;



            batch.Begin();
            batch.Draw(black, Vector2.Zero, opaqueColor);
            batch.Draw(popupIMG, imgBox, opaqueColor);
            batch.Draw(aBtn, new Vector2(GameOptions.ScreenWidth * 0.5f, GameOptions.ScreenHeight * 0.9f), null, opaqueColor, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
            batch.DrawString(font, "Skip", new Vector2(GameOptions.ScreenWidth * 0.54f, GameOptions.ScreenHeight * 0.9f), txtColor);

            // Only string entries are drawn; other objects in the list are skipped without using
            // space.
            foreach (object line in story)
            {
                if (line is string)
                {
                    vertPos += 30;
                    string text = line as string;
                    Vector2 textSize = font.MeasureString(text);

                    // Draw only lines on screen
                    if (vertPos < GameOptions.ScreenHeight || vertPos - 50 < 0)
                    {
                        batch.DrawString(font, text, new Vector2(currPos.X, vertPos), txtColor);
                    }
                }
            }

            batch.End();
        }

        #endregion
    }
}
