/*
 * Creates screens by type; a non-GameScreen type yields null.
 */
using System;

namespace Shadow_Thief
{
    public class ScreenFactory : IScreenFactory
    {
        public GameScreen CreateScreen(Type screenType)
        {
            return Activator.CreateInstance(screenType) as GameScreen;
        }
    }
}
