/*
 * Places a foreground picture at a position in the physics world. Its texture comes from the
 * current theme by name, not from the content manager passed to LoadContent. Draw centers it on
 * Position at 0.02 scale, and DrawShadow is overridden to draw nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;

namespace Shadow_Thief.LevelComponents
{
    public class ForegroundImage : GameObject
    {
        public string imageName;

        public ForegroundImage (string imageName, Vector2 pos, World world) : base(world) 
        {
            this.imageName = imageName;
            this.Position = pos;
        }

        public override void LoadContent(ContentManager content)
        {
            this.Image = GameOptions.Theme.ForegroundImage(imageName);
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(this.Image, this.Position, null, Color.White,
                this.Rotation, new Vector2(this.Image.Width / 2, this.Image.Height / 2), .02f, SpriteEffects.None, 0);
        }

        public override void Draw(SpriteBatch batch, Texture2D image)
        {
            this.Image = image;
            Draw(batch);
        }
        
        public override void DrawShadow(SpriteBatch batch, Camera2D camera) { }
    }
}
