/*
 * A 50 by 50 trigger area standing for a pickup item whose type is chosen from a string name.
 * LoadContent hides the item when the stats tracker already holds that type for the current
 * gamertag, and loads a texture named after the type. When a fixture whose body is exactly a
 * Player enters the trigger, OnCollected is raised with the type name, and the Collected handler
 * subscribed in the constructor hides the item and sets Awake to false.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Shadow_Thief.Scoring;
using Microsoft.Xna.Framework;

namespace Shadow_Thief.LevelComponents
{
    /// <summary>
    /// Carries the collected item's type name to OnCollected subscribers.
    /// </summary>
    public struct CollectibleEventArgs
    {

        public CollectibleEventArgs(string collectibleName)
        {
            Name = collectibleName;
        }

        public string Name; // checks to see if this event is relevant, or passes it to the next collectible's function
    }

    public class Collectable : Trigger
    {

        public string CollectableTypeString
        {
            get{ return CollectableType.ToString();}
        }

        public event CollectibleEventHandler OnCollected;

        public bool CollectibleIsVisible { get; set; }

        public CollectableType CollectableType { get; set; }

        public Collectable(string collectibleType, Vector2 pos, World world)
            : base(pos, world, 50.0f, 50.0f)
        {
      
            this.Position = pos;

            // A name outside these six cases leaves CollectableType at the enum's default value.
            switch (collectibleType)
            {
                case "GemBlue":
                    this.CollectableType = CollectableType.GemBlue;
                    break;
                case "GemGreen":
                    this.CollectableType = CollectableType.GemGreen;
                    break;
                case "GemRed":
                    this.CollectableType = CollectableType.GemRed;
                    break;
                case "LionStatueBronze":
                    this.CollectableType = CollectableType.LionStatueBronze;
                    break;
                case "LionStatueSilver":
                    this.CollectableType = CollectableType.LionStatueSilver;
                    break;
                case "LionStatueGold":
                    this.CollectableType = CollectableType.LionStatueGold;
                    break;

            }

            this.CollectibleIsVisible = true;

            // Subscribing here means OnCollected always has at least one handler, so
            // OnTriggerEnter can raise it without a null check.
            OnCollected += new CollectibleEventHandler(Collected);
        }


        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {

            // A count of zero keeps the item visible; any other count hides it, overriding the
            // true set in the constructor.
            if (GameOptions.StatsTracker.GetNumOfItems(true, CollectableType, GameOptions.Gamertag) == 0)
            {
                this.CollectibleIsVisible = true;
            }
            else
            {
                this.CollectibleIsVisible = false;
            }

            // The asset name is the enum name, so GemRed loads the texture "GemRed".
            this.Image = content.Load<Texture2D>(CollectableTypeString);
        }


        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch batch)
        {
            if (this.CollectibleIsVisible)
            {
                // Drawn at Position and Rotation with the texture's centre as origin, scaled to
                // 0.02.
                batch.Draw(this.Image, this.Position, null, Color.White ,  this.Rotation,
                    new Vector2
                        (this.Image.Width/2,
                        this.Image.Height/2),
                    0.02f,
                        SpriteEffects.None, 0);
            }
        }

        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            this.Image = image;
            this.Draw(spriteBatch);
        }

        public override bool OnTriggerEnter(Fixture collectible, Fixture collider, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            // An exact type comparison, so a body of a class derived from Player does not collect
            // the item.
            if (collider.Body.GetType() == typeof(Player))
            {
                // The event carries the type name, e.g. "GemBlue", and the method then reports the
                // enter as handled with true.
                this.OnCollected(this, new CollectibleEventArgs(CollectableTypeString));
                return true;
            }
            return false;
        }

        public void Collected(Object sender, CollectibleEventArgs args)
        {
            this.CollectibleIsVisible = false;
            // Together with hiding the image, this puts the item out of play once collected.
            Awake = false;
        }
    }
}
