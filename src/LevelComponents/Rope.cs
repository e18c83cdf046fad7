/*
 * Builds a breakable rope between two points as a chain of small dynamic link bodies, each paired
 * by index with a static shadow body. LoadContent sizes the links from the texture, lays them
 * along the path, pins the first and last links to the world with breakable fixed joints and joins
 * the rest to each other. calcForLE does the same when the rope is drawn with a supplied texture
 * before LoadContent has run. Once a player, AI or puzzle object touches a link, both end joints
 * become fragile. A broken end stops every link colliding until PlayerRespawn rebuilds it. Update
 * and DrawShadow place and draw the shadow bodies according to the light.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;

namespace Shadow_Thief.LevelComponents
{
    public class Rope : GameObject
    {
        /// <summary>
        /// An open two-point path between the constructor's endpoints, later subdivided into link
        /// positions.
        /// </summary>
        private Path rope;
        PolygonShape shape = new PolygonShape(.85f); 
        /// <summary>
        /// bodyList and shadowList are filled together, so index i in one matches index i in the
        /// other; Update and DrawShadow rely on that.
        /// </summary>
        public List<Body> bodyList;
        private List<Body> shadowList;
        public Vector2 textureOffset;
        /// <summary>
        /// Force limit for the end joints. OnPlayerCollision lowers it to 0.1 on the live joints,
        /// and PlayerRespawn uses this value again for rebuilt ones.
        /// </summary>
        float breakingPoint = 10000;
        public float scale;
        FixedRevoluteJoint startJoint;
        FixedRevoluteJoint endJoint;

        public Vector2 startPos;
        public Vector2 endPos;

        int count;

        /// <summary>
        /// Set by the joints' Broke handlers and cleared only in PlayerRespawn; IsBroken is true
        /// while either is set.
        /// </summary>
        bool startIsBroken;
        bool endIsBroken;

        Texture2D endsImage;
        /// <summary>
        /// Taken once in LoadContent from the first and last link, so the end caps stay where the
        /// rope was built even if the links move.
        /// </summary>
        Vector2 endsPos1;
        Vector2 endsPos2;

        

        public Rope(World world, Vector2 position1, Vector2 position2)
            : base(world)
        {
            Vector2 start = position1;
            Vector2 end = position2;

            rope = new Path();
            rope.Add(start);
            rope.Add(end);
            rope.Closed = false;
            World = world;
            multiPointObject = true;

            startPos = start;
            endPos = end;

            pathPoints.Add(start);
            pathPoints.Add(end);
            // The position is the midpoint of the two ends: endpoints (0, 0) and (4, 2) give (2,
            // 1).
            Position = (start + end) * 0.5f;

            DrawLayer = GameOptions.InteractiveObjectsLayer;

        }

        public void StartJointBreaks(Joint joint, float number)
        {
            startIsBroken = true;
            RopeBroke();
        }

        public void EndJointBreaks(Joint joint, float number)
        {
            endIsBroken = true;
            RopeBroke();
        }

        protected void RopeBroke()
        {
            // Links keep their joints but collide with nothing, so bodies pass through the broken
            // rope.
            foreach (GameObject body in bodyList)
            {
                body.CollisionCategories = Category.None;

            }
        }

        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.Rope;
            endsImage = GameOptions.Theme.RopeEnd;

            PolygonShape box = new PolygonShape(.5f);

            PolygonShape shadowBox = new PolygonShape(.5f);

            // Link size in simulation units is 15% of the texture size. X is the length along the
            // rope and Y the thickness, which is why SetAsBox gets them swapped and the sprites
            // are drawn a quarter turn round.
            Vector2 size = ConvertUnits.ToSimUnits(new Vector2(Image.Width, Image.Height)) * .15f;

            box.SetAsBox(size.Y * 0.5f, size.X * 0.5f);
            // The shadow box is 1.5 times as long along the rope as the link box, matching the 1.5
            // stretch used when drawing shadows.
            shadowBox.SetAsBox(size.Y * .5f, size.X *.5f * 1.5f);

            // For example, endpoints 3 apart with a link length of 0.4 give a subdivision count of
            // ceil(7.5) = 8.
            count = (int)Math.Ceiling((startPos - endPos).Length() / size.X);

            EvenlyDistributeShapesAlongPath(World, rope, box, shadowBox, BodyType.Dynamic, count);

            // The first link is pinned at its own current position; Broke runs StartJointBreaks
            // once the joint breaks.
            startJoint = JointFactory.CreateFixedRevoluteJoint(World, bodyList[0], new Vector2(0, -0.5f), bodyList[0].Position);
            startJoint.Breakpoint = breakingPoint;
            startJoint.CollideConnected = false;
            startJoint.Broke += StartJointBreaks;

            endJoint = JointFactory.CreateFixedRevoluteJoint(World, bodyList[bodyList.Count - 1], new Vector2(0, 0.5f), bodyList[bodyList.Count - 1].Position);
            endJoint.Breakpoint = breakingPoint;
            endJoint.Broke += EndJointBreaks;
            endJoint.CollideConnected = false;

            // Chains each link to its neighbour through anchors just beyond the ±0.5 local ends,
            // without closing the chain into a loop.
            PathManager.AttachBodiesWithRevoluteJoint(World, bodyList, new Vector2(0, -0.55f), new Vector2(0, .55f), false, true);

            // Sprites are drawn around their centre, at a scale equal to 0.15 converted to
            // simulation units.
            textureOffset = new Vector2(Image.Width, Image.Height) * 0.5f;
            scale = ConvertUnits.ToSimUnits(0.15f);
            if (bodyList.Count > 0)
            {
                endsPos1 = bodyList[0].Position;
                endsPos2 = bodyList[(bodyList.Count - 1)].Position;
            }
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {

            for (int i = 0; i < bodyList.Count; i++)
            {
                GameObject body = (GameObject)bodyList[i];
                Body shadowBody = shadowList[i];

                // Ambient light belongs to the whole rope and takes precedence, putting every
                // shadow link at a fixed AmbientLightOffset from its link.
                if (InAmbientLight)
                {
                    shadowBody.Position = new Vector2(body.Position.X + GameOptions.AmbientLightOffset.X, body.Position.Y + GameOptions.AmbientLightOffset.Y);
                    shadowBody.Rotation = body.Rotation;
                    shadowBody.CollisionCategories = GameOptions.ShadowCollisionCategory;
                    shadowBody.CollidesWith = GameOptions.ShadowCollisionCategory;
                }
                else if (body.InLight)
                {
                    // Per-link light pushes the shadow away from that link's ShadowLight by half
                    // their gap. For example, a link at (2, 1) with the light at (2, -1) gives (2,
                    // 1 + 2 * 0.5) = (2, 2).
                    shadowBody.Position = new Vector2(body.Position.X + ((body.Position.X - body.ShadowLight.Position.X) * 0.5f), body.Position.Y + ((body.Position.Y - body.ShadowLight.Position.Y) * 0.5f));
                    shadowBody.Rotation = body.Rotation;
                    shadowBody.CollisionCategories = GameOptions.ShadowCollisionCategory;
                    shadowBody.CollidesWith = GameOptions.ShadowCollisionCategory;
                }
                else
                {
                    // Categories are cleared only while the first shadow fixture still has some,
                    // so an unlit link is not reset again each frame; the shadow keeps its last
                    // pose.
                    if (shadowBody.FixtureList[0].CollisionCategories != Category.None)
                    {
                        shadowBody.CollisionCategories = Category.None;
                        shadowBody.CollidesWith = Category.None;

                    }
                }
            }
        }

        public bool OnPlayerCollision(Fixture me, Fixture them, Contact contact)
        {
            // After this, both end joints break under almost any load (0.1), so the rope falls
            // once such a body pushes it or hangs on it.
            if (them.Body is Player || them.Body is AI.BasicAI || them.Body is PuzzleObject)
            {
                startJoint.Breakpoint = 0.1f;

                endJoint.Breakpoint = 0.1f;
            }
            return true;
        }

        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            int i = 0;
            float blackness;
            foreach (GameObject body in bodyList)
            {
                blackness = 200;
                if (body.ShadowLight != null)
                {
                    // Closer lights give darker shadows. A light 2 units away gives 80, so alpha
                    // is 255 - 80 = 175; from about 6.4 units on, alpha is 0. Links with no
                    // ShadowLight use alpha 200.
                    blackness = (body.ShadowLight.Position - body.Position).Length() * 40;
                    byte b = (byte)MathHelper.Clamp(blackness, 0, 255);
                    blackness = 255 - b;
                    
                }

                Color shadowColor = new Color(0, 0, 0, ((int)(byte)MathHelper.Clamp(blackness, 0, 255)));
                if (InAmbientLight && Image != null)
                {
                    Matrix matrix = camera.CameraMatrix;

                    // Each link's shadow begins and ends its own batch with the camera matrix, so
                    // this must run while the batch is not already begun.
                    batch.Begin(GameOptions.DrawingSortMode, null, null, null, RasterizerState.CullNone, null, matrix);
                    Vector2 shadowScale = new Vector2(1.5f, 1) * scale;
                    batch.Draw(Image, shadowList[i].Position, null, shadowColor, (float)(shadowList[i].Rotation + (Math.PI / 2)), textureOffset, shadowScale, SpriteEffects.None, 0);
                    batch.End();
                }
                else if (body.InLight && body.ShadowLight != null)
                {
                    Matrix matrix = camera.CameraMatrix;

                    batch.Begin(GameOptions.DrawingSortMode, null, null, null, RasterizerState.CullNone, null, matrix);
                    Vector2 shadowScale = new Vector2(1.5f, 1) * scale;
                    batch.Draw(Image, shadowList[i].Position, null, shadowColor, (float)(shadowList[i].Rotation + (Math.PI / 2)), textureOffset, shadowScale, SpriteEffects.None, 0);
                    batch.End();
                }
                i++;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            // The rope links and end caps are not drawn while the player is in shadow mode.
            if (GameOptions.Environment != null && GameOptions.Environment.Player != null && GameOptions.Environment.Player.ShadowMode)
                return;
            foreach (Body body in bodyList)
                batch.Draw(Image, body.Position, null, Color.White, (float)(body.Rotation + (Math.PI / 2)),
                    textureOffset, scale, SpriteEffects.None, 0);

            if (endsImage != null && bodyList.Count > 0)
            {
                // Both end caps use an origin of 0.21 simulation units converted to display units,
                // and the fixed 0.02 scale.
                Vector2 imageOrigin = ConvertUnits.ToDisplayUnits(new Vector2(.21f, .21f));
                batch.Draw(endsImage, endsPos1, null, Color.White, 0, imageOrigin, 0.02f, SpriteEffects.None, 0);
                batch.Draw(endsImage, endsPos2, null, Color.White, 0, imageOrigin, 0.02f, SpriteEffects.None, 0);
            }
        }

        public override void Draw(SpriteBatch batch, Texture2D image)
        {
            this.Image = image;
            // scale is zero only until LoadContent or calcForLE has run, so the first such draw
            // builds the links.
            if(scale == 0)
            calcForLE();
                

            Draw(batch);
        }

        private void calcForLE()
        {
            // Same construction as LoadContent, but with density 1 boxes and end joints that break
            // at 600. The end cap positions are not set here.
            PolygonShape box = new PolygonShape(1);
            PolygonShape shadowBox = new PolygonShape(1);

            Vector2 size = ConvertUnits.ToSimUnits(new Vector2(Image.Width, Image.Height)) * .15f;

            box.SetAsBox(size.Y * 0.5f, size.X * 0.5f);
            shadowBox.SetAsBox(size.Y * .5f, size.X * .5f * 1.5f);

            count = (int)Math.Ceiling((startPos - endPos).Length() / size.X);

            EvenlyDistributeShapesAlongPath(World, rope, box, shadowBox, BodyType.Dynamic, count);

            startJoint = JointFactory.CreateFixedRevoluteJoint(World, bodyList[0], new Vector2(0, -0.5f), bodyList[0].Position);
            startJoint.Breakpoint = 600f;
            startJoint.Broke += StartJointBreaks;

            endJoint = JointFactory.CreateFixedRevoluteJoint(World, bodyList[bodyList.Count - 1], new Vector2(0, 0.5f), bodyList[bodyList.Count - 1].Position);
            endJoint.Breakpoint = 600f;
            endJoint.Broke += EndJointBreaks;

            PathManager.AttachBodiesWithRevoluteJoint(World, bodyList, new Vector2(0, -0.55f), new Vector2(0, .55f), false, true);

            textureOffset = new Vector2(Image.Width, Image.Height) * 0.5f;
            scale = ConvertUnits.ToSimUnits(0.15f);
        }

        private void EvenlyDistributeShapesAlongPath(World world, Path path, Shape shape, Shape shadowShape, BodyType type, int copies)
        {
            // Each point carries a position in X and Y and the link's rotation in Z.
            List<Vector3> linkPoints = path.SubdivideEvenly(copies);
            bodyList = new List<Body>();
            shadowList = new List<Body>();

            List<Shape> shapes = new List<Shape>(1);
            shapes.Add(shape);

            for (int i = 0; i < linkPoints.Count; i++)
            {
                GameObject body = new GameObject(world);
                Body shadowBody = new Body(world);
                body.BodyType = type;

                body.Position = new Vector2(linkPoints[i].X, linkPoints[i].Y);
                body.Rotation = linkPoints[i].Z;
                shadowBody.Position = body.Position;
                    shadowBody.BodyType = BodyType.Static;

                foreach (Shape shp in shapes)
                {
                    Fixture fix = body.CreateFixture(shp);
                    fix.CollisionCategories = GameOptions.RopeCollisionCategory;
                    // Links collide with everything except shadows, spikes, ground and other rope
                    // links. Contacts on every link go to OnPlayerCollision.
                    fix.CollidesWith = Category.All & ~(GameOptions.ShadowCollisionCategory | GameOptions.SpikeCollisionCategory | GameOptions.RopeCollisionCategory | GameOptions.GroundCollisionCategory);
                    fix.OnCollision += new OnCollisionEventHandler(OnPlayerCollision);
                    // With the single shape here, each shadow body gets exactly one fixture, which
                    // Update reads as FixtureList[0].
                    Fixture Shadowfix = shadowBody.CreateFixture(shadowShape);
                    Shadowfix.CollisionCategories = GameOptions.ShadowCollisionCategory;
                    Shadowfix.CollidesWith = GameOptions.ShadowCollisionCategory;
                }
                // Setting Mass gives every link 0.3 whatever the box density, and damping slows
                // its movement.
                body.LinearDamping = 1;
                body.Mass = .3f;

                bodyList.Add(body);
                shadowList.Add(shadowBody);
            }
        }

        public bool IsBroken
        {
            get { return startIsBroken || endIsBroken; }
        }

        /// <summary>
        /// Rebuilds only the broken joints at the original anchor points, with their Broke
        /// handlers, clears the broken flags and gives the links back their rope category.
        /// </summary>
        public void PlayerRespawn(object sender, PlayerEventArgs args) {
            if (IsBroken)
            {
                if (startIsBroken) {
                    // The rebuilt joint anchors at startPos rather than wherever the link now is,
                    // so the solver draws the end link back toward the rope's original end.
                    startJoint = JointFactory.CreateFixedRevoluteJoint(World,
                        bodyList[0],
                        new Vector2(0, -0.5f),
                        startPos);
                    startJoint.Breakpoint = breakingPoint;
                    startJoint.Broke += StartJointBreaks;
                    startIsBroken = false;
                }


                if (endIsBroken)
                {
                    endJoint = JointFactory.CreateFixedRevoluteJoint(World,
                        bodyList[bodyList.Count - 1],
                        new Vector2(0, 0.5f),
                        endPos);
                    endJoint.Breakpoint = breakingPoint;
                    endJoint.Broke += EndJointBreaks;
                    endIsBroken = false;
                }

                // Undoes RopeBroke so the links collide again.
                foreach (GameObject body in bodyList)
                {
                    body.CollisionCategories = GameOptions.RopeCollisionCategory;
                }
            }
        }
    }
}
