/*
 * Holds one level's Farseer physics world and its objects, split into gameObjects for the main
 * layer and foregroundImages for the front layer, plus the theme's parallax layers. The level
 * editor builds objects by type name through the AddObjectLE overloads, which create each one in
 * the shared world, optionally hang it on a pulley and append it to one list; GrabObject,
 * DeleteObject and ClearEnvironment edit those lists. LoadContent runs after objects are in place
 * and also gathers lights, the end point and a serialized snapshot. Each frame Update wakes and
 * updates visible objects, and the Draw methods render the lists in separate passes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.Collections.Generic;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.Levels;
using FarseerPhysics;
using FarseerPhysics.Dynamics;

namespace Shadow_Thief {

    public class Environment {
        /// <summary>
        /// Set through the Player property so that PlayerLoaded fires; a subclass assigning this
        /// field directly skips the event.
        /// </summary>
        protected Player player;
        /// <summary>
        /// Every AddObjectLE overload passes this world to the new object's constructor, so objects
        /// added after a World assignment go into the new world.
        /// </summary>
        private World world;
        /// <summary>
        /// Set by LoadContent, which is also the only method in this class that reads it.
        /// </summary>
        private ContentManager localContentManager;
        /// <summary>
        /// Public flag initialised to false; this class never reads it.
        /// </summary>
        public bool resetToCheckpoint;

        public event PlayerLoadedHandler PlayerLoaded;

        /// <summary>
        /// Empty until LoadContent replaces it with the theme's layers, so DrawBackground draws
        /// nothing before then.
        /// </summary>
        private List<ParrallaxLayer> parrallaxLayers = new List<ParrallaxLayer>();
        private List<GameObject> gameObjects = new List<GameObject>();
        private List<GameObject> foregroundImages = new List<GameObject>();
        /// <summary>
        /// Filled by LoadContent with the Light1 entries of foregroundImages and emptied by
        /// ClearEnvironment; the AddObjectLE overloads do not touch it.
        /// </summary>
        private List<Light1> lights = new List<Light1>();
        private Vector2 gravity = new Vector2(0.0f, 0.0f);

        public Environment() {
            // Gravity (0, 30) points along positive Y, which is downward in XNA screen
            // coordinates.
            world = new World(Vector2.UnitY * 30);
            resetToCheckpoint = false;
        }

        /// <summary>
        /// Must run after the level's objects have been added, since it loads content only for
        /// objects already in the two lists and takes the lights from foregroundImages at that
        /// moment.
        /// </summary>
        public void LoadContent(ContentManager content) {
            localContentManager = content;
            foreach (GameObject gameObject in gameObjects) {
                gameObject.LoadContent(localContentManager);
                // Each EndPoint overwrites GameOptions.EndPoint, so with several the last one in
                // list order is kept; with none, the earlier value stays.
                if (gameObject is LevelComponents.Triggers.EndPoint) {
                    GameOptions.EndPoint = gameObject as LevelComponents.Triggers.EndPoint;
                }
            }
            foreach (GameObject foregroundImage in foregroundImages) {
                foregroundImage.LoadContent(localContentManager);
                // The is test also matches any type derived from Light1, so those go into lights
                // too.
                if (foregroundImage is Light1) {
                    lights.Add(foregroundImage as Light1);
                }
            }
            // Replaces any earlier layers with a fresh list from the current theme, loaded through
            // the same content manager.
            parrallaxLayers = GameOptions.Theme.ParrallaxLayers(content);
            // The snapshot is taken last, after every object's content is loaded; it serializes
            // GameOptions.Environment, which is this instance only when that global points here.
            GameOptions.SerializedLevelState = SaveAndLoad.SerializeLevelToString(GameOptions.Environment);
        }

        /// <summary>
        /// Returns the live list, the same one the GameObjects property exposes, so changes by the
        /// caller change this environment.
        /// </summary>
        public List<GameObject> getObjectList() {
            return gameObjects;
        }

        public List<GameObject> GameObjects {
            get { return gameObjects; }
            set { gameObjects = value; }
        }

        public List<GameObject> ForegroundImages {
            get { return foregroundImages; }
            set { foregroundImages = value; }
        }
        public List<Light1> Lights {
            get { return lights; }
            set { lights = value; }
        }

        public World World {
            get { return world; }
            set { world = value; }
        }

        public Player Player {
            get { return player; }

            // Raises PlayerLoaded on every assignment, null and repeated values included, with
            // this environment as sender; the null check avoids an exception when nobody has
            // subscribed.
            set {
                player = value;
                if (PlayerLoaded != null) {
                    PlayerLoaded(this, player);
                }
            }
        }

        /// <summary>
        /// Tests gameObjects before foregroundImages and returns the first object whose IsGrabbed
        /// accepts the cursor, so an overlapping main-layer object wins; returns null when nothing
        /// matches.
        /// </summary>
        public GameObject GrabObject(Vector2 cursorPosition) {
            foreach(GameObject gameObject in gameObjects) {
                if (gameObject.IsGrabbed(cursorPosition)) {
                    return gameObject;
                }
            }
            foreach (GameObject gameObject in foregroundImages) {
                if (gameObject.IsGrabbed(cursorPosition)) {
                    return gameObject;
                }
            }
            return null;
        }


        /// <summary>
        /// The three short overloads fill in the rest: an onPulley of 0 means no pulley is built,
        /// and points is null when not given.
        /// </summary>
        public GameObject AddObjectLE(string objectName, Vector2 position, List<Vector2> points) {
            return AddObjectLE(objectName, position, 0, points);
        }
        public GameObject AddObjectLE(string objectName, Vector2 position, float onPulley) {
            return AddObjectLE(objectName, position, onPulley, null);
        }
        public GameObject AddObjectLE(string objectName, Vector2 position) {
            return AddObjectLE(objectName, position, 0, null);
        }


        /**
         * Adds an Object to the environment, for the LevelEditor
         */
        public GameObject AddObjectLE(string objectName, Vector2 position, float onPulley, List<Vector2> points) {
            // Any onPulley above zero builds a Pulley for the object from points and onPulley,
            // where points may be null if a short overload was used. Light1, EvilLantern,
            // CherryBlossomTree, Spotlight, Fireflies, Lightpole and FloatingLantern go into
            // foregroundImages; every other case goes into gameObjects, and an unknown name
            // returns null and adds nothing.
            switch (objectName) {
                case "Block1":
                    Block1 block1 = new Block1(position, world);
                    if (onPulley > 0) {
                        block1.AttachedPulley = new Pulley(world, points, block1, onPulley, true);
                    }
                    gameObjects.Add(block1);
                    return block1;
                case "Light1":
                    Light1 light1 = new Light1(position, world);
                    if (onPulley > 0) {
                        light1.AttachedPulley = new Pulley(world, points, light1, onPulley, true);
                    }
                    foregroundImages.Add(light1);
                    return light1;
                case "PuzzleObject":
                    PuzzleObject puzzleObject = new PuzzleObject(world, position);
                    if (onPulley > 0) {
                        puzzleObject.AttachedPulley = new Pulley(world, points, puzzleObject, onPulley, true);
                    }
                    gameObjects.Add(puzzleObject);
                    return puzzleObject;
                case "Trigger":
                    // The trigger's 100 by 100 and the kill zone's 1280 by 100 are passed as
                    // given, whereas the BuoyantZone below converts its 512 by 512 with
                    // ConvertUnits.ToSimUnits first.
                    Trigger trigger = new Trigger(position, world, 100, 100);
                    gameObjects.Add(trigger);
                    return trigger;
                case "KillZone":
                    KillZone killZone = new KillZone(world, position, 1280, 100);
                    gameObjects.Add(killZone);
                    return killZone;
                case "Checkpoint":
                    Checkpoint checkpoint = new Checkpoint(world, position);
                    gameObjects.Add(checkpoint);
                    return checkpoint;
                case "BasicAI":
                    AI.BasicAI basicAi = new AI.BasicAI(position, world);
                    gameObjects.Add(basicAi);
                    return basicAi;
                case "ShadowBoar":
                    Enemies.ShadowBoar shadowBoar = new Enemies.ShadowBoar(position, world);
                    gameObjects.Add(shadowBoar);
                    return shadowBoar;
                case "ShadowDragon":
                    Enemies.ShadowDragon shadowDragon = new Enemies.ShadowDragon(position, world);
                    gameObjects.Add(shadowDragon);
                    return shadowDragon;
                case "EvilLantern":
                    EvilLantern evil = new EvilLantern(position, world);
                    if (onPulley > 0) {
                        evil.AttachedPulley = new Pulley(world, points, evil, onPulley, true);
                    }
                    foregroundImages.Add(evil);
                    return evil;
                case "CherryBlossomTree":
                    CherryBlossomTree cherryBlossomTree = new CherryBlossomTree(world, position, 1);
                    foregroundImages.Add(cherryBlossomTree);
                    return cherryBlossomTree;
                case "Spotlight":
                    LevelComponents.Lights.Spotlight spotlight = new LevelComponents.Lights.Spotlight(position, world);
                    foregroundImages.Add(spotlight);
                    return spotlight;
                case "BuoyantZone":
                    LevelComponents.Triggers.BuoyantZone buoyantZone = new LevelComponents.Triggers.BuoyantZone(world, position, ConvertUnits.ToSimUnits(512), ConvertUnits.ToSimUnits(512));
                    gameObjects.Add(buoyantZone);
                    return buoyantZone;
                case "PlayerSpawn":
                    LevelComponents.Triggers.PlayerSpawn playerSpawn = new LevelComponents.Triggers.PlayerSpawn(world, position);
                    gameObjects.Add(playerSpawn);
                    return playerSpawn;
                case "Boat":
                    Boat boat = new Boat(position, world);
                    gameObjects.Add(boat);
                    return boat;
                case "Fireflies":
                    LevelComponents.Lights.Fireflies fireflies = new LevelComponents.Lights.Fireflies(position, world);
                    if (onPulley > 0) {
                        fireflies.AttachedPulley = new Pulley(world, points, fireflies, onPulley, true);
                    }
                    foregroundImages.Add(fireflies);
                    return fireflies;
                case "Lightpole":
                    LevelComponents.Lights.Lightpole lightpole = new LevelComponents.Lights.Lightpole(position, world);
                    foregroundImages.Add(lightpole);
                    return lightpole;
                case "FloatingLantern":
                    LevelComponents.Lights.FloatingLantern lantern = new LevelComponents.Lights.FloatingLantern(position, world);
                    if (onPulley > 0) {
                        lantern.AttachedPulley = new Pulley(world, points, lantern, onPulley, true);
                    }
                    foregroundImages.Add(lantern);
                    return lantern;
                case "EndPoint":
                    LevelComponents.Triggers.EndPoint endPoint = new LevelComponents.Triggers.EndPoint(world, position);
                    gameObjects.Add(endPoint);
                    return endPoint;
                case "FishingPole":
                    FishingPole fishingPole = new FishingPole(position, world);
                    gameObjects.Add(fishingPole);
                    return fishingPole;
                default:
                    return null;
            }
        }


        /// <summary>
        /// Short overloads: with no constructor object the Pulley case does nothing, and a
        /// pulleySpeed of 0 is passed on when none is given.
        /// </summary>
        public GameObject AddObjectLE(string objectName, List<Vector2> points, GameObject constructorObject) {
            return AddObjectLE(objectName, points, constructorObject, 0);
        }

        public GameObject AddObjectLE(string objectName, List<Vector2> points, float pulleySpeed) {
            return AddObjectLE(objectName, points, null, pulleySpeed);
        }
        public GameObject AddObjectLE(string objectName, List<Vector2> points) {
            return AddObjectLE(objectName, points, null, 0);
        }

        /**
         * Adds an Object to the environment, for the LevelEditor
         */
        public GameObject AddObjectLE(string objectName, List<Vector2> points, GameObject constructorObject, float pulleySpeed) {
            // Every case but Pulley reads points[0] and points[1] as the two ends of a line-shaped
            // object, so points needs at least two entries; fewer throw
            // ArgumentOutOfRangeException and a null list throws NullReferenceException.
            switch (objectName) {
                case "Pulley":
                    // Pulley builds no new object: it hangs the existing one on a pulley, adds
                    // nothing to either list and breaks out to the final return null; with no
                    // object it does nothing at all.
                    if (constructorObject != null) {
                        constructorObject.AttachedPulley = new Pulley(world, points, constructorObject, pulleySpeed, true);
                    }
                    break;
                case "Rope":
                    Rope rope = new Rope(world, points[0], points[1]);
                    gameObjects.Add(rope);
                    return rope;
                case "PlatformCollider":
                    PlatformCollider pc = new PlatformCollider(world, points[0], points[1]);
                    gameObjects.Add(pc);
                    return pc;
                case "Platform1":
                    Platform1 platform1 = new Platform1(world, points[0], points[1]);
                    gameObjects.Add(platform1);
                    return platform1;
                case "Ground":
                    Ground ground = new Ground(world, points[0], points[1]);
                    gameObjects.Add(ground);
                    return ground;
                case "Water":
                    Water water = new Water(world, points[0], points[1]);
                    gameObjects.Add(water);
                    return water;
                case "Dock":
                    Dock dock = new Dock(world, points[0], points[1]);
                    gameObjects.Add(dock);
                    return dock;
                case "Spikes":
                    LevelComponents.Triggers.Spikes spikes = new LevelComponents.Triggers.Spikes(world, points[0], points[1]);
                    gameObjects.Add(spikes);
                    return spikes;
                default:
                    return null;
            }
            return null;
        }


        /// <summary>
        /// name feeds TutorialText and Collectable while image feeds only ForegroundImage; each
        /// ignores the other string, and any other type name returns null without adding anything.
        /// </summary>
        public GameObject AddObjectLE(string objectName, Vector2 position, string name, string image) {
            switch (objectName) {
                case "TutorialText":
                    TutorialText tutorialText = new TutorialText(name, position, world);
                    foregroundImages.Add(tutorialText);
                    return tutorialText;
                case "Collectable":
                    Collectable collectable1 = new Collectable(name, position, world);
                    gameObjects.Add(collectable1);
                    return collectable1;
                case "ForegroundImage":
                    ForegroundImage foregroundImage = new ForegroundImage(image, position, world);
                    foregroundImages.Add(foregroundImage);
                    return foregroundImage;
            }
            return null;
        }

        /// <summary>
        /// Re-adds an object that was built earlier, to the list the other AddObjectLE overloads
        /// put its type in: images, lights, tutorial signs and cherry trees go to the foreground.
        /// </summary>
        public GameObject AddObjectLE(GameObject gameObject) {
            if (gameObject is ForegroundImage || gameObject is Light1 || gameObject is TutorialText || gameObject is CherryBlossomTree) {
                foregroundImages.Add(gameObject);
            }
            else {
                gameObjects.Add(gameObject);
            }
            return gameObject;
        }

        public void DeleteObject(GameObject gameObject) {
            // Checks the foreground list first so the object is removed from the list it lives in;
            // List.Remove takes out only the first occurrence and does nothing for an object in
            // neither list.
            if (foregroundImages.Contains(gameObject))
                foregroundImages.Remove(gameObject);
            else
                gameObjects.Remove(gameObject);
        }

        /// <summary>
        /// Parallax layers stay as they are; the two object lists and the lights are emptied.
        /// </summary>
        public void ClearEnvironment() {
            gameObjects.Clear();
            foregroundImages.Clear();
            lights.Clear();
        }

        public void Update(GameTime gameTime) {
            foreach (GameObject gameObject in gameObjects) {
                // ShadowBoar is kept awake and updated even off screen; every other main-layer
                // object off screen is put to sleep and skips its Update. Wake always comes before
                // Update.
                if (gameObject.OnScreen() || gameObject is Enemies.ShadowBoar) {
                    gameObject.Wake();
                    gameObject.Update(gameTime);
                }
                else
                    gameObject.Sleep();
            }

            // Foreground objects have no such exception: off screen they sleep.
            foreach (GameObject fi in foregroundImages) {
                if (fi.OnScreen()) {
                    fi.Wake();
                    fi.Update(gameTime);
                }
                else
                    fi.Sleep();
            }
        }

        public void Draw(SpriteBatch spriteBatch) {

            foreach (GameObject gameObject in gameObjects) {
                // The four ground-like types are left to DrawGround so they are not drawn twice;
                // everything else here draws only while on screen.
                if (!(gameObject is Water || gameObject is Ground || gameObject is Dock || gameObject is LevelComponents.Triggers.Spikes)) {
                    if (gameObject.OnScreen())
                        gameObject.Draw(spriteBatch);
                }
            }
        }

        public void DrawGround(SpriteBatch spriteBatch) {
            foreach (GameObject gameObject in gameObjects) {
                // Unlike the other passes this one draws with no OnScreen check.
                if (gameObject is Water || gameObject is Ground || gameObject is Dock || gameObject is LevelComponents.Triggers.Spikes) {
                    gameObject.Draw(spriteBatch);
                }
            }
        }

        public void DrawPlatforms(SpriteBatch spriteBatch) {
            // Despite the name it draws the foregroundImages list, on-screen entries only.
            foreach (GameObject fI in foregroundImages) {
                if (fI.OnScreen())
                    fI.Draw(spriteBatch);
            }
        }

        public void DrawBackground(SpriteBatch batch, Camera2D camera) {
            // Layers draw in list order, each through DrawParrallax with its own stored settings.
            foreach (ParrallaxLayer layer in parrallaxLayers) {
                DrawParrallax(layer.position, layer.distance, batch, camera, layer.texture, layer.rect, layer.rotation, layer.origin, layer.scale, layer.effects, layer.layerdepth);
            }
        }

        public void DrawParrallax(Vector2 position, float distance, SpriteBatch batch, Camera2D camera, Texture2D texture, Rectangle? rect, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerdepth) {
            // Draw position is position + c - c / k, with c the camera position and k = distance /
            // PlayerDistanceFromCamera. With k = 1 the camera terms cancel and the layer sits at
            // position like a world object; with k = 2 a camera move of 100 shifts the layer by
            // 50, so it scrolls at half speed; as k grows the layer follows the camera and seems
            // fixed on screen. Camera rotation is added to the layer's own.
            batch.Draw(texture, position + camera.Position - ((camera.Position) / (distance / GameOptions.PlayerDistanceFromCamera)), rect, Color.White, camera.Rotation + rotation, origin, scale, effects, layerdepth);
        }


        public void DrawShadow(SpriteBatch batch, Camera2D camera) {
            // Only on-screen main-layer objects draw shadows; foreground objects are never asked
            // to.
            foreach (GameObject gameObject in gameObjects) {
                if (gameObject.OnScreen())
                    gameObject.DrawShadow(batch, camera);
            }
        }
    }
}
