using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Shadow_Thief
{
    /// <summary>
    /// A yes/no popup drawn as the save alert is: A or Start accepts, B or Back cancels, and
    /// either closes it.
    /// </summary>
    class MessageBoxScreen : SaveAlertScreen
    {
        InputAction menuSelect;
        InputAction menuCancel;

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public MessageBoxScreen(string message)
            : base(message, false)
        {
            menuSelect = new InputAction(
                new Buttons[] { Buttons.A, Buttons.Start },
                new Keys[] { Keys.Space, Keys.Enter },
                true);

            menuCancel = new InputAction(
                new Buttons[] { Buttons.B, Buttons.Back },
                new Keys[] { Keys.Escape, Keys.Back },
                true);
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
