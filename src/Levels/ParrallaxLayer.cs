/*
 * Holds the drawing parameters of one background layer as a plain value type with public fields.
 * The constructor copies every argument into the field of the same name. Because it is a struct,
 * assigning a layer to another variable or list slot copies all of its fields, so changing the
 * copy leaves the original alone.
 */
#region Modules using

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.Scoring;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using Shadow_Thief.Enemies;
using FarseerPhysics.Controllers;
#endregion

namespace Shadow_Thief.Levels
{
    /// <summary>
    /// One background layer. The distance value is used for parallax scrolling, and the
    /// remaining fields mirror SpriteBatch.Draw arguments.
    /// </summary>
    public struct ParrallaxLayer
    {
        public Texture2D texture;
        public float distance;

        /// <summary>
        /// Null draws the whole texture, as SpriteBatch.Draw treats a null source rectangle.
        /// </summary>
        public Rectangle? rect;
        public float rotation;
        public Vector2 origin;
        public float scale;
        public SpriteEffects effects;
        /// <summary>
        /// Like SpriteBatch's layerDepth, this should stay between 0 and 1 and affects ordering
        /// only under a sorting SpriteSortMode.
        /// </summary>
        public float layerdepth;
        public Vector2 position;

        /// <summary>
        /// The parameter order differs from the field order: position comes first here.
        /// </summary>
        public ParrallaxLayer(Vector2 position, float distance, Texture2D texture, Rectangle? rect,
                         float rotation, Vector2 origin, float scale,
                         SpriteEffects effects, float layerdepth)
        {
            this.distance = distance;
            this.texture = texture;
            this.rect = rect;
            this.rotation = rotation;
            this.origin = origin;
            this.scale = scale;
            this.effects = effects;
            this.layerdepth = layerdepth;
            this.position = position;
        }
    };
}
