/*
 * Shows one of a fixed set of tutorial images at a level position, picked by name, and only while
 * the player is horizontally near. The constructor maps the name onto the Tutorial enum, and
 * LoadContent loads the texture whose asset name is that enum's name. Each Update measures the
 * player's horizontal distance, which sets both visibility and drawing size. The two-argument Draw
 * ignores distance.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
	
namespace Shadow_Thief.LevelComponents
{
    public class TutorialText : GameObject
    {

        public string TutorialString
	    {
		    // The enum member's name is also the content asset name.
		    get { return tutorial.ToString (); }
	
	    }

        public enum Tutorial
        {
            Tutorials01, Tutorials03, Tutorials04, Tutorials05, Tutorials06, Tutorials07, Tutorials09, Tutorials10
        }
        protected Tutorial tutorial;

        private bool visible;
        private float distanceToPlayer;

        public TutorialText(string tutorialName, Vector2 pos, World world)
            : base(world)
        {

            Position = pos;
            World = world;
            // Any unrecognised name, null included, falls back to Tutorials01.
            switch (tutorialName)
            {
                case "Tutorials01":
                    tutorial = TutorialText.Tutorial.Tutorials01;
                    break;
                case "Tutorials03":
                    tutorial = TutorialText.Tutorial.Tutorials03;
                    break;
                case "Tutorials04":
                    tutorial = TutorialText.Tutorial.Tutorials04;
                    break;
                case "Tutorials05":
                    tutorial = TutorialText.Tutorial.Tutorials05;
                    break;
                case "Tutorials06":
                    tutorial = TutorialText.Tutorial.Tutorials06;
                    break;
                case "Tutorials07":
                    tutorial = TutorialText.Tutorial.Tutorials07;
                    break;
                case "Tutorials09":
                    tutorial = TutorialText.Tutorial.Tutorials09;
                    break;
                case "Tutorials10":
                    tutorial = TutorialText.Tutorial.Tutorials10;
                    break;
                default:
                    tutorial = TutorialText.Tutorial.Tutorials01;
                    break;
            }
            visible = false;
        }

        public override void LoadContent(ContentManager content)
        {
            Image = content.Load<Texture2D>(TutorialString);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Only the horizontal gap counts, and it never goes below 7: a player 3 units away
            // still counts as 7.
            distanceToPlayer = Math.Max(Math.Abs(GameOptions.Environment.Player.Position.X - Position.X), 7);

            // The cut-off is 1000 display units converted to simulation units.
            if (distanceToPlayer < ConvertUnits.ToSimUnits(1000))
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
            
        }
        public override void Draw(SpriteBatch batch)
        {
            if (visible)
            {
                // The size shrinks as the player moves away: at the minimum distance of 7 the
                // scale is 0.02 - 0.007 = 0.013, and at 10 it is 0.01.
                batch.Draw(Image, Position, null, Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), 0.02f -(distanceToPlayer / 1000), SpriteEffects.None, 0);
            }
        }

        public override void Draw(SpriteBatch batch, Texture2D image)
        {
            this.Image = image;
            // Draws at the fixed 0.02 scale whether or not Update marked the text visible.
            batch.Draw(this.Image, Position, null, Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), 0.02f, SpriteEffects.None, 0);
            
        }
    }
}
