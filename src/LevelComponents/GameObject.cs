/*
 * Extends a physics body with game state: movement state and facing, light exposure, sounds, an
 * optional pulley, and sprite drawing. Setting MovementState or Direction raises an event, and the
 * constructor wires these events so each change reselects the animator's animation. Movement
 * changes also swap the current movement sound. Draw renders the sprite or animator. DrawShadow
 * draws a tinted, offset copy of Image inside its own SpriteBatch Begin/End with a camera matrix,
 * so it has to be called while no other batch on that SpriteBatch is open.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Factories;
using FarseerPhysics;
using FarseerPhysics.Controllers;
using Microsoft.Xna.Framework.Audio;
using Shadow_Thief.Animation;


namespace Shadow_Thief.LevelComponents
{
//
// Basic GameObject that acts like a physics body for the game.
//
    public class GameObject : Body
    {
        protected World World;
        protected SpritesheetAnimator animator;
        /// <summary>
        /// Maps the runtime type of the other body in a contact to a sound cue name, looked up in
        /// PlaySoundOnCollision; it stays empty unless a subclass fills it.
        /// </summary>
        protected Dictionary<Type, string> collisionSounds;
        /// <summary>
        /// Maps a movement state to the cue name played when the object enters that state.
        /// </summary>
        protected Dictionary<MovementStates, string> movementSounds;

        protected List<Vector2> pathPoints = new List<Vector2>();

        protected GameObjectType Type = GameObjectType.Generic;
        protected float DrawLayer = GameOptions.PlatformLayer;
        protected float ShadowDrawLayer = GameOptions.ShadowLayer;

        public string Name;

        public event GameObjectEventHandler OnMovementStateChange;
        public event GameObjectEventHandler OnDirectionStateChange;

        private MovementStates movementState = MovementStates.Standing;
        private MovementDirections direction = MovementDirections.Right;
        protected bool inAmbientLight;
        protected bool inLight;

        /// <summary>
        /// Light whose position sets both the opacity and the offset direction of the shadow in
        /// DrawShadow.
        /// </summary>
        protected Light1 shadowLight;

        protected bool multiPointObject;

        protected Pulley attachedPulley;
        public float MaxVelocity { get; set; }

        public List<Light1> shadowlights;

        public GameObject(World GameWorld)
            : base(GameWorld)
        {
            World = GameWorld;
            inLight = false;
            inAmbientLight = false;
            MaxVelocity = 2f;

            collisionSounds = new Dictionary<Type, string>();
            movementSounds = new Dictionary<MovementStates, string>();

            // Both events reach UpdateOnMovementStateChange, so the animation follows either
            // change. Only movement-state changes reach PlaySoundOnMovement, so turning around
            // does not restart a cue.
            this.OnMovementStateChange += this.UpdateOnMovementStateChange;
            this.OnMovementStateChange += this.PlaySoundOnMovement;
            this.OnDirectionStateChange += this.UpdateOnMovementStateChange;
            shadowlights = new List<Light1>();
            SleepingAllowed = true;
        }


        public bool InLight
        {
            get { return inLight; }
            set { inLight = value; }
        }

        public virtual bool InAmbientLight
        {
            get { return inAmbientLight; }
            set { inAmbientLight = value; }
        }

        public Light1 ShadowLight
        {
            get { return shadowLight; }
            set { shadowLight = value; }
        }

        public Texture2D Image { get; set; }

        public bool IsMultiPointObject
        {
            get { return multiPointObject; }
            set { multiPointObject = value; }
        }

        public Pulley AttachedPulley
        {
            get { return attachedPulley; }
            set { attachedPulley = value; }
        }

        protected Cue soundEffectCue;

        public MovementStates MovementState
        {
            get { return movementState; }
            internal set
            {
                // The event fires even when the new value equals the old one, so reassigning the
                // same state reselects the animation and restarts its sound.
                movementState = value;
                if (this.OnMovementStateChange != null)
                {
                    this.OnMovementStateChange(this, new GameObjectEventArgs(this.MovementState, this.Direction));
                }
            }
        }

        public MovementDirections Direction
        {
            get { return direction; }
            internal set
            {
                direction = value;
                if (this.OnDirectionStateChange != null)
                {
                    this.OnDirectionStateChange(this, new GameObjectEventArgs(this.MovementState, this.Direction));
                }
            }
        }



        #region Initialize
        public virtual void Initialize()
        {
        }

        #endregion

        protected virtual void UpdateOnMovementStateChange(object sender, GameObjectEventArgs args)
        {
            if (animator != null)
            {
                // The animator is indexed by the numeric values of the two enums, so their order
                // has to match the animation layout.
                animator.SetAnimation((int)this.MovementState, (int)this.Direction);

            }
        }


        #region Load Content

        public virtual void LoadContent(ContentManager content)
        {
        }

        #endregion Load Content

        #region Update and Draw

        /// <summary>
        /// Returns this object if its first fixture contains the given position, otherwise null.
        /// </summary>
        /// <param name="cursorPosition"></param>
        /// <returns></returns>

        public GameObject Grab(Vector2 cursorPosition)
        {
            // The cursor comes in display units and is converted to simulation units before the
            // test. Only the first fixture is checked, and a body with no fixtures makes this
            // index throw.
            Vector2 pos = ConvertUnits.ToSimUnits(cursorPosition);
            if (this.FixtureList[0].TestPoint(ref pos))
                return this;
            else
                return null;
        }

        public virtual bool IsGrabbed(Vector2 cursorPosition)
        {
            // Unlike Grab, the cursor is compared without unit conversion against a 2×2 box
            // centred on Position; for example, Position (5,5) accepts cursor X and Y in 4..6.
            Vector2 topLeft = this.Position - new Vector2(1f, 1f);
            Vector2 bottomRight = this.Position + new Vector2(1f, 1f);

            if (cursorPosition.X >= topLeft.X &&
                cursorPosition.X <= bottomRight.X &&
                cursorPosition.Y >= topLeft.Y &&
                cursorPosition.Y <= bottomRight.Y)
                return true;
            else
                return false;
        }

        public List<Vector2> getPathPoints()
        {
            return pathPoints;
        }

        public bool OnScreen()
        {
            // Only the horizontal distance to the player counts. An object with a pulley is always
            // treated as on screen.
            return (Math.Abs(GameOptions.Environment.Player.Position.X - this.Position.X) < GameOptions.UpdateDistance) || AttachedPulley != null;
        }

        public void Sleep()
        {
            Awake = false;
            // Sleeping also turns off continuous collision detection; Wake restores both settings.
            IgnoreCCD = true;
        }

        public void Wake()
        {
            Awake = true;
            IgnoreCCD = false;
        }

        public virtual void Update(GameTime gameTime)
        {
            // The pulley only advances when its attached object's Update runs.
            if (AttachedPulley != null)
                AttachedPulley.Update(gameTime);
        }

        public virtual void Draw(SpriteBatch batch)
        {
            if (Image != null)
            {
                // The plain sprite is hidden while the player's shadow filter is on; a missing
                // environment or player counts as unfiltered. A scale of .02 with a centred origin
                // sizes the texture into world space.
                if (GameOptions.Environment == null || GameOptions.Environment.Player == null || !GameOptions.Environment.Player.DrawShadowFilter)
                {
                    batch.Draw(Image, Position, null, Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), .02f, SpriteEffects.None, 0);
                }
            }
            if (animator != null)
            {
                animator.Draw(batch, this.Position);
            }
        }

        public virtual void Draw(SpriteBatch batch, Texture2D image)
        {
            Image = image;
            Draw(batch);
        }

        /// <summary>
        /// Draws the GameObject, while casting shadows on the ground.
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="camera"></param>
        public virtual void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            float alphaValue = 200;
            byte scaledDistance;
            if (shadowLight != null)
            {
                // Opacity falls as the object moves away from the light. The distance times
                // ShadowAlphaMultiplier is clamped to 0..255 and inverted, so a scaled value of 55
                // gives alpha 200. With no light, alpha stays 200.
                alphaValue = (shadowLight.Position - this.Position).Length() * GameOptions.ShadowAlphaMultiplier;
                scaledDistance = (byte)MathHelper.Clamp(alphaValue, 0, 255);

                alphaValue = 255 - scaledDistance;
            }

            Color shadowColour = new Color(0, 0, 0, (int)(byte)MathHelper.Clamp(alphaValue, 0, 255));

            Matrix transformMatrix;

            // Ambient light takes precedence when both light flags are set. Because the image is
            // drawn at Vector2.Zero, the matrix alone places the shadow.
            if (inAmbientLight && this.Image != null)
            {
                // The -.5 term shears the shadow, so x becomes x - 0.5·y. The translation then
                // moves it to Position plus AmbientLightOffset.
                transformMatrix = new Matrix(1, 0, 0, 0, -.5f, 1, 0, 0, 0, 0, 1, 0, this.Position.X + GameOptions.AmbientLightOffset.X,
                    this.Position.Y + GameOptions.AmbientLightOffset.Y, 0, 1);

                Matrix cameraSkewMatrix = transformMatrix * camera.CameraMatrix;
                batch.Begin(GameOptions.DrawingSortMode, null, null, null, RasterizerState.CullNone, null, cameraSkewMatrix);
                batch.Draw(Image, Vector2.Zero, null, shadowColour,
                    this.Rotation, new Vector2(Image.Width / 2, Image.Height / 2), .02f, SpriteEffects.None, 0);
            }
            else if (inLight && this.Image != null)
            {
                if (shadowLight is FireLight)
                {
                    FireLight f = shadowLight as FireLight;
                    // The shadow is pushed away from the light by the object-minus-light offset
                    // times GameObjectShadowFactor; an object at x 10, a light at x 8 and a factor
                    // of 0.5 give x 11.
                    transformMatrix = new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, this.Position.X + (this.Position.X - f.Position.X) * GameOptions.GameObjectShadowFactor,
                        this.Position.Y + (this.Position.Y - f.Position.Y) * GameOptions.GameObjectShadowFactor, 0, 1);
                }
                else
                {
                    transformMatrix = new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, this.Position.X + (this.Position.X - shadowLight.Position.X) * GameOptions.GameObjectShadowFactor,
                        this.Position.Y + (this.Position.Y - shadowLight.Position.Y) * GameOptions.GameObjectShadowFactor, 0, 1);
                }
                Matrix cameraSkewMatrix = transformMatrix * camera.CameraMatrix;
                batch.Begin(GameOptions.DrawingSortMode, null, null, null, RasterizerState.CullNone, null, cameraSkewMatrix);
                batch.Draw(Image, Vector2.Zero, null, shadowColour,
                    this.Rotation, new Vector2(Image.Width / 2, Image.Height / 2), .02f, SpriteEffects.None, 0);
            }

            else
            {
                // Returning here skips End, which matches this path because Begin was never called
                // on it.
                return;
            }
            batch.End();
        }

        public virtual void Death()
        {
        }

        /// <summary>
        /// Returns true so the contact is kept. The cue is chosen by the exact runtime type of the
        /// other body, so a subclass of a mapped type finds no entry.
        /// </summary>
        public virtual bool PlaySoundOnCollision(Fixture me, Fixture them, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            string sound;
            if (them.Body is GameObject &&
                GameOptions.PlaySoundEffects &&
                collisionSounds.TryGetValue(them.Body.GetType(), out sound))
            {
                GameOptions.Sounds.GetCue(sound).Play();
            }
            return true;
        }

        public virtual void PlaySoundOnMovement(object sender, GameObjectEventArgs args) {
            string sound;
            if (GameOptions.PlaySoundEffects && movementSounds.TryGetValue(args.MovementState, out sound))
            {
                // Only one movement cue plays at a time: the previous cue is stopped before a new
                // one starts. Entering a state with no mapped sound stops the previous cue too.
                if (soundEffectCue != null) {
                    soundEffectCue.Stop(AudioStopOptions.Immediate);
                }
                soundEffectCue = GameOptions.Sounds.GetCue(sound);
                soundEffectCue.Play();
            }
            else if (soundEffectCue != null) 
            {
                soundEffectCue.Stop(AudioStopOptions.Immediate);
            }
        }

        #endregion Update and Draw
    }
    #region DataStructureForMovementAndDirection

    /// <summary>
    /// Value passed with both events, holding the state and direction after the change.
    /// </summary>
    public struct GameObjectEventArgs
    {
        public MovementStates MovementState;
        public MovementDirections Direction;

        public GameObjectEventArgs(MovementStates movestate, MovementDirections direction)
        {
            MovementState = movestate;
            Direction = direction;
        }
    }

    #endregion
}
