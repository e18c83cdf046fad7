/*
 * Pairs a texture with its drawing origin. The single-argument constructor centres the origin, for
 * example at (32, 16) for a 64×32 texture, and needs a non-null texture because it reads its size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief
{
    public struct Sprite
    {
        public Vector2 Origin;
        public Texture2D Texture;
        public Sprite(Texture2D texture, Vector2 origin)
        {
            Texture = texture;
            Origin = origin;
        }
        public Sprite(Texture2D sprite)
        {
            Texture = sprite;
            Origin = new Vector2(sprite.Width / 2f, sprite.Height / 2f);
        }
    }
}
