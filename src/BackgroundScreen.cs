/*
 * Acts as a backdrop screen with half-second transitions on and off. On a fresh activation, not a
 * restored one, it loads its background texture through its own content manager, and Unload
 * releases everything that manager loaded. Update always tells the base class the screen is
 * uncovered, and Draw renders nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief.Managers;

using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

namespace Shadow_Thief
{
    class BackgroundScreen : GameScreen
    {
        ContentManager content;
        Texture2D backgroundTexture = null;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // The manager is created once and kept, so a later fresh activation reuses it
                // instead of making another.
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                
                backgroundTexture = content.Load<Texture2D>("backgroundControls");
            }
        }

        public override void Unload()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {

        }

    }
}
