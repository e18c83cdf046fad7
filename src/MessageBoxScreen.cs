using System;
using Microsoft.Xna.Framework;

namespace Shadow_Thief
{
    /// <summary>
    /// A yes/no popup drawn as the save alert is: A or Start accepts, B or Back cancels, and
    /// either closes it.
    /// </summary>
    class MessageBoxScreen : SaveAlertScreen
    {
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public MessageBoxScreen(string message)
            : base(message, false)
        {
        }

        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            PlayerIndex playerIndex;
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                if (Accepted != null)
                {
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }
                ExitScreen();
            }
            else if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }
    }
}
