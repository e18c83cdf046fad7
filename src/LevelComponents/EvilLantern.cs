using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Dynamics;
using FarseerPhysics;

namespace Shadow_Thief.LevelComponents
{
    /// <summary>
    /// Our lantern class. Stores all the information about the lantern.
    /// </summary>
    public class EvilLantern : Light1
    {
        /// <summary>
        /// Texture shown while the lantern is not evil; the base Image holds the evil texture.
        /// </summary>
        private string normalLampName;
        private Texture2D normalLamp;
        private bool isEvil;
        private bool autoSwitch;
        private TimeSpan startTime;
        private TimeSpan currentTime;

        public bool AutoSwitch
        {
            get { return autoSwitch; }
            
            set { autoSwitch = value; }
        }

        public List<Enemy> EnemyList
        {
            get { return enemyList; }
            set { enemyList = value; }
        }

        int radius = 200; //Default

        public int Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        /// <summary>
        /// Basic get and set
        /// </summary>
        public bool IsEvil
        {
            get { return isEvil; }
            set { isEvil = value; }
        }

        //Theme 5 related stuff
        double switchTime = 5.0;

        public double SwitchTime
        {
            get { return switchTime; }
            set { switchTime = value; }
        }

        /// <summary>
        /// Field initializer runs before the constructor body, so EnemyList is never null unless
        /// set to null.
        /// </summary>
        List<Enemy> enemyList = new List<Enemy>();
        /// <summary>
        /// Constructer. Default isEvil to true and set the normal lampname. Set also the default picture.
        /// </summary>
        /// <param name="position">Position in meters</param>
        public EvilLantern(Vector2 position, World world)
            : base(position, world)
        {
            // Base LoadContent loads ImageName, so it must be set here before LoadContent runs.
            ImageName = "evilLantern";
            normalLampName = "lantern";
            isEvil = true;
            autoSwitch = false;
        }

        /// <summary>
        /// Loads all the "necessary" content.
        /// </summary>
        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            //Standard imageloading.
            base.LoadContent(content);
            normalLamp = content.Load<Texture2D>(normalLampName);
        }

        /// <summary>
        /// Draws the (image)
        /// </summary>
        /// <param name="spriteBatch">The drawing site</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            //If the lamp is evil, draw the evil texture
            if (isEvil)
            {
                // Scale 0.02 shrinks pixel-sized textures into sim-unit space drawn under the
                // camera matrix.
                spriteBatch.Draw(Image, Position, null, Color.White, Rotation,
                    new Vector2(Image.Width / 2, Image.Height / 2), 0.02f, SpriteEffects.None, 0);
            }
            //If the lamp is not evil, draw the normal texture
            else
            {
                // Origin uses the evil Image size, so both textures are expected to share
                // dimensions.
                spriteBatch.Draw(normalLamp, Position, null, Color.White, Rotation,
                    new Vector2(Image.Width / 2, Image.Height / 2), 0.02f, SpriteEffects.None, 0);
            }
        }

        //Overload to draw with a given image.
        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            // Replaces the evil texture permanently; later draws keep using the passed image.
            Image = image;

            this.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // startTime starts at zero, so the first toggle happens SwitchTime seconds after game
            // start, not after AutoSwitch is enabled.
            currentTime = gameTime.TotalGameTime;

            if (AutoSwitch)
            {
                // With SwitchTime 5, toggles at roughly 5s, 10s, 15s; the check runs once per
                // frame, so each switch lands on the first frame past the interval.
                if (currentTime - startTime > TimeSpan.FromSeconds(SwitchTime))
                {
                    if (IsEvil)
                    {
                        IsEvil = false;
                    }
                    else
                    {
                        IsEvil = true;
                    }
                    // Resetting to the frame time rather than adding SwitchTime lets overshoot
                    // accumulate slightly each cycle.
                    startTime = currentTime;
                }
            }
            
        }
    }
}
