/*
 * Describes one input action as a set of gamepad buttons and keys, and evaluates it against an
 * InputHelper. Evaluate picks a new-press or a held check once, from newPressOnly, then tries each
 * button in order and returns true at the first match, with player set by that check.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Shadow_Thief
{
    public class InputAction
    {
        readonly Buttons[] buttons;
        readonly Keys[] keys;
        readonly bool newPressOnly;

        public InputAction(Buttons[] buttons, Keys[] keys, bool newPressOnly)
        {
            // Both arrays are cloned so later changes to the caller's arrays don't alter the
            // action; null becomes an empty array.
            this.buttons = buttons != null ? buttons.Clone() as Buttons[] : new Buttons[0]; 
            this.keys = keys != null ? keys.Clone() as Keys[] : new Keys[0];
            this.newPressOnly = newPressOnly;
        }

        private delegate bool ButtonPress(Buttons button, Nullable<PlayerIndex> controllingPlayer, out PlayerIndex player);
        private delegate bool KeyPress(Keys key, Nullable<PlayerIndex> controllingPlayer, out PlayerIndex player);

        public bool Evaluate(InputHelper state, Nullable<PlayerIndex> controllingPlayer, out PlayerIndex player)
        {
            player = PlayerIndex.One;

            ButtonPress buttonPressEvaluator;
            
            if (newPressOnly) buttonPressEvaluator = state.IsNewButtonPress;
            else buttonPressEvaluator = state.IsButtonPressed;

            foreach (Buttons button in buttons) if (buttonPressEvaluator(button, controllingPlayer, out player)) return true;

            return false;
        }

    }
}
