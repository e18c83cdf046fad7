/*
 * Makes a menu entry that plays a continue-button spritesheet animation, switching animations as
 * the entry gains or loses selection. LoadContent must run first, because it creates the animator
 * and starts it on the selected animation. Update advances the animation every frame. Draw itself
 * paints nothing, and getTexture exposes the sheet.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Shadow_Thief.Animation;

namespace Shadow_Thief
{
    class TextureMenuEntry : MenuEntry
    {
        private SpritesheetAnimator animator;
        private enum animate
        {
            /// <summary>
            /// Cast to int, notSelected is 0 and selected is 1, and these values serve as the
            /// animation keys.
            /// </summary>
            notSelected,
            selected  
        };
        Texture2D continueBtn;
        /// <summary>
        /// The animation last set from the selection.
        /// </summary>
        int state= 0;

        public TextureMenuEntry(string text) : base(text) { }


        public override void LoadContent(ContentManager content)
        {
            continueBtn = content.Load<Texture2D>("ContinueBtn");
            animator = new SpritesheetAnimator(continueBtn, 9, 3);
            animator.AddAnimation((int)animate.selected, -1, 0, 9, 10, 12, 1.0f);
            animator.AddAnimation((int)animate.notSelected, -1, 0, 0, 1, 1, 1.0f);
            animator.SetAnimation((int)animate.selected, -1);
            // Recording the started animation lets Update tell when the selection really changes.
            state = (int)animate.selected;
        }

        public Texture2D getTexture { get { return continueBtn; } }
        
        public override void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            int selection = (int)(isSelected ? animate.selected : animate.notSelected);
            // SetAnimation is called only when the selection flips, not on every frame.
            if (selection != state)
            {
                state = selection;
                animator.SetAnimation(state, -1);
            }
            animator.Update(gameTime);
        }

        /// <summary>
        /// Draws nothing.
        /// </summary>
        public override void Draw(GameScreen screen, bool isSelected, GameTime gameTime)
        {
        }
    }
}
