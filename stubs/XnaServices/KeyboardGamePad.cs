// Stands in for the Xbox 360 pad the game is played with, which these machines lack: one SDL virtual
// game controller, fed each frame from the keyboard, so the game's GamePad reads see a pad on
// PlayerIndex.One. Keys: Enter=Start, Space=A, Escape=B, Backspace=Back, X=X, Y=Y, arrow keys=left
// stick (full tilt) and D-pad, Left Shift with the arrow keys=left stick at half tilt.
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Attaches the virtual pad when made; each Update mirrors the keyboard into it. Make it before
    /// the game's Run() or first RunOneFrame(): MonoGame takes in new pads while it initializes and
    /// in Run()'s loop.
    /// </summary>
    public class KeyboardGamePad : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)]
        static extern System.IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualButton(System.IntPtr joystick, int button, byte value);
        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualAxis(System.IntPtr joystick, int axis, short value);
        [DllImport(Sdl)]
        static extern void SDL_JoystickUpdate();

        // SDL game controller button numbers: A, B, X, Y, Back, Start, D-pad up, down, left, right.
        static readonly Keys[] keys = { Keys.Space, Keys.Escape, Keys.X, Keys.Y, Keys.Back, Keys.Enter, Keys.Up, Keys.Down, Keys.Left, Keys.Right };
        static readonly int[] buttons = { 0, 1, 2, 3, 4, 6, 11, 12, 13, 14 };

        readonly System.IntPtr joystick;

        public KeyboardGamePad(Game game)
            : base(game)
        {
            // A game controller with 6 axes (sticks, triggers) and 15 buttons.
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            // Triggers at rest.
            SDL_JoystickSetVirtualAxis(joystick, 4, short.MinValue);
            SDL_JoystickSetVirtualAxis(joystick, 5, short.MinValue);
            SDL_JoystickUpdate();
        }

        public override void Update(GameTime gameTime)
        {
            Mirror(Keyboard.GetState());
            base.Update(gameTime);
        }

        /// <summary>
        /// Sets the pad to these keys; GamePad.GetState shows it at once.
        /// </summary>
        public void Mirror(KeyboardState state)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                SDL_JoystickSetVirtualButton(joystick, buttons[i], (byte)(state.IsKeyDown(keys[i]) ? 1 : 0));
            }
            // Left stick; SDL's Y axis points down.
            SDL_JoystickSetVirtualAxis(joystick, 0, Tilt(state, Keys.Left, Keys.Right));
            SDL_JoystickSetVirtualAxis(joystick, 1, Tilt(state, Keys.Up, Keys.Down));
            SDL_JoystickUpdate();
        }

        static short Tilt(KeyboardState state, Keys low, Keys high)
        {
            if (state.IsKeyDown(low) == state.IsKeyDown(high))
            {
                return 0;
            }
            // Left Shift tilts half way: a light tilt, which walks.
            short tilt = (short)(state.IsKeyDown(Keys.LeftShift) ? short.MaxValue / 2 : short.MaxValue);
            return (short)(state.IsKeyDown(low) ? -tilt : tilt);
        }
    }
}
