/*
 * Declares the handler signature for end-of-level events, which pass only the sender.
 */
using FarseerPhysics.Dynamics;

namespace Shadow_Thief.LevelComponents.Triggers
{
    public delegate void EndLevelHandler(object sender);
}
