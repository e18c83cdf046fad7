/*
 * A Dock is a Ground segment between two points that stores both endpoints as path points, marks
 * itself multi-point, takes its texture from the current theme, and draws that texture stretched
 * along the segment 55 display units above its body position.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief.LevelComponents
{
    class Dock : Ground
    {
        private Vector2 drawPosition;
        private float length;

        public Dock(World world, Vector2 leftPoint, Vector2 rightPoint)
            : base(world, leftPoint, rightPoint)
        {
            drawPosition = new Vector2(this.Position.X, this.Position.Y - ConvertUnits.ToSimUnits(55));
            length = (rightPoint - leftPoint).Length();
            pathPoints.Add(leftPoint);
            pathPoints.Add(rightPoint);
            multiPointObject = true;
        }

        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.Dock;
        }

        public override void Draw(SpriteBatch batch)
        {
            // Recomputed on every draw from the current Position, so the value set in the
            // constructor is overwritten.
            drawPosition = new Vector2(this.Position.X, this.Position.Y - ConvertUnits.ToSimUnits(55));
            //for our original case, we don't want any of the image to be cut off, so we do this
            Rectangle source = new Rectangle(0, 0, (int)ConvertUnits.ToDisplayUnits(length), 512);
            // The origin at half the length and 256 centres the 512-pixel-tall source on
            // drawPosition, and the scale converts display pixels to sim units.
            batch.Draw(Image, drawPosition, source, Color.White, Rotation, new Vector2(ConvertUnits.ToDisplayUnits(length / 2), 256), ConvertUnits.ToSimUnits(1), SpriteEffects.None, 0);
        }
    }
}
