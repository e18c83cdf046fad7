using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics.Dynamics;

using Shadow_Thief.AI;

namespace Shadow_Thief.Enemies
{
    /// <summary>
    /// Enemy that is based on lizards
    /// </summary>
    public class ShadowDragon : ShadowEnemy
    {
        /// <summary>AI for the lizard</summary>
        public ShadowDragon(Vector2 startPos, World world)
            : base(startPos, world)
        {
            HalfHeight = 393;
            HalfWidth = 386;
            ImageName = "EnemyLizard";
            AI = new ShadowAI(5);
        }

        /// <summary>on update just update the bodies components</summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Movement is cleared whenever the AI timer reads exactly 0, before this frame's
            // impulse.
            if (AI.Timer == 0)
            {
                ResetDynamics();
            }
            
            // Apply impulses
            ApplyLinearImpulse(AI.Movement);
        }
    }
}
