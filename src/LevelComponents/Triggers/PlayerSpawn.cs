/*
 * A spawn marker built as a 10-wide, 10000-tall sensor strip through the given position.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief.LevelComponents.Triggers
{
    class PlayerSpawn : Trigger
    {
        public PlayerSpawn(World world, Vector2 position)
            : base(position, world, 10, 10000)
        {
            Position = position;
        }
    }
}
