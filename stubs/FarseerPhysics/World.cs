// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Dynamics.World): the bodies, their
// contacts and joints, and the fixed step that moves them.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// The physics world. Bodies made for it join at the next Step.
    /// </summary>
    public class World
    {
        public Vector2 Gravity;

        /// <summary>
        /// Every body in the world. A body listed twice is still simulated once.
        /// </summary>
        public List<Body> BodyList = new List<Body>();

        private readonly List<Body> pendingBodies = new List<Body>(), bodies = new List<Body>();
        private readonly List<Joint> joints = new List<Joint>(), pendingJoints = new List<Joint>(), removedJoints = new List<Joint>();
        private readonly List<Controller> controllers = new List<Controller>();
        private readonly List<Fixture> fixtures = new List<Fixture>();
        private readonly List<Contact> contacts = new List<Contact>();
        private readonly Dictionary<long, Contact> contactMap = new Dictionary<long, Contact>();
        private readonly List<Contact> solving = new List<Contact>();
        private readonly List<Joint> solvingJoints = new List<Joint>();
        private int stamp;

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        internal List<Body> Bodies
        {
            get { return bodies; }
        }

        public void AddController(Controller controller)
        {
            controller.World = this;
            controllers.Add(controller);
        }

        /// <summary>
        /// Takes the joint out at the next step.
        /// </summary>
        public void RemoveJoint(Joint joint)
        {
            removedJoints.Add(joint);
        }

        internal void AddBody(Body body)
        {
            pendingBodies.Add(body);
        }

        internal void AddJoint(Joint joint)
        {
            pendingJoints.Add(joint);
        }

        /// <summary>
        /// Advances the world by dt seconds. Step(0) only takes in the bodies and joints added or
        /// removed since the last step.
        /// </summary>
        public void Step(float dt)
        {
            ProcessChanges();
            if (dt <= 0)
            {
                return;
            }
            CollectBodies();
            foreach (Controller controller in controllers)
            {
                controller.Update(dt);
            }
            FindNewContacts();
            Collide();
            Solve(dt);
            foreach (Body body in bodies)
            {
                body.Force = Vector2.Zero;
                body.Torque = 0;
            }
        }

        private void ProcessChanges()
        {
            BodyList.AddRange(pendingBodies);
            pendingBodies.Clear();
            foreach (Joint joint in pendingJoints)
            {
                joints.Add(joint);
                joint.BodyA?.Joints.Add(joint);
                joint.BodyB.Joints.Add(joint);
            }
            pendingJoints.Clear();
            foreach (Joint joint in removedJoints)
            {
                if (joints.Remove(joint))
                {
                    joint.BodyA?.Joints.Remove(joint);
                    joint.BodyB.Joints.Remove(joint);
                }
            }
            removedJoints.Clear();
        }

        /// <summary>
        /// Each body of this world once, with its fixtures moved to where it is now.
        /// </summary>
        private void CollectBodies()
        {
            stamp++;
            bodies.Clear();
            fixtures.Clear();
            foreach (Body body in BodyList)
            {
                if (body.world != this || body.Stamp == stamp)
                {
                    continue;
                }
                body.Stamp = stamp;
                bodies.Add(body);
                foreach (Fixture fixture in body.FixtureList)
                {
                    fixture.Synchronize(ref body.Xf);
                    fixtures.Add(fixture);
                }
            }
        }

        /// <summary>
        /// Makes a contact for each new pair of fixtures whose boxes overlap (sweep along X).
        /// </summary>
        private void FindNewContacts()
        {
            fixtures.Sort((a, b) => a.Lower.X.CompareTo(b.Lower.X));
            for (int i = 0; i < fixtures.Count; i++)
            {
                Fixture a = fixtures[i];
                for (int j = i + 1; j < fixtures.Count && fixtures[j].Lower.X <= a.Upper.X; j++)
                {
                    Fixture b = fixtures[j];
                    if (b.Lower.Y <= a.Upper.Y && a.Lower.Y <= b.Upper.Y && a.Body != b.Body &&
                        !contactMap.ContainsKey(Key(a, b)) && ShouldCollide(a, b))
                    {
                        // A polygon comes before a circle; otherwise the older fixture is A.
                        bool swap = (a.Shape is CircleShape) != (b.Shape is CircleShape) ? a.Shape is CircleShape : a.Id > b.Id;
                        Contact contact = swap ? new Contact(b, a) : new Contact(a, b);
                        contacts.Add(contact);
                        contactMap.Add(Key(a, b), contact);
                    }
                }
            }
        }

        private static long Key(Fixture a, Fixture b)
        {
            return a.Id < b.Id ? ((long)a.Id << 32) | (uint)b.Id : ((long)b.Id << 32) | (uint)a.Id;
        }

        /// <summary>
        /// A pair collides if one body is dynamic, the filters agree, and no joint between the
        /// bodies keeps them apart.
        /// </summary>
        private static bool ShouldCollide(Fixture a, Fixture b)
        {
            Body ba = a.Body, bb = b.Body;
            if (ba.BodyType != BodyType.Dynamic && bb.BodyType != BodyType.Dynamic)
            {
                return false;
            }
            foreach (Joint joint in bb.Joints)
            {
                if (!joint.CollideConnected && (joint.BodyA == ba || joint.BodyB == ba))
                {
                    return false;
                }
            }
            return Fixture.ShouldCollide(a, b);
        }

        private static bool Active(Body body)
        {
            return body.Awake && body.BodyType != BodyType.Static;
        }

        /// <summary>
        /// Updates each contact, raising its events; contacts whose filter no longer passes or
        /// whose boxes have parted are destroyed. Contacts between resting bodies keep their state.
        /// </summary>
        private void Collide()
        {
            int count = contacts.Count;
            for (int i = 0; i < count; i++)
            {
                Contact contact = contacts[i];
                Fixture a = contact.FixtureA, b = contact.FixtureB;
                if (ShouldCollide(a, b))
                {
                    if (!Active(a.Body) && !Active(b.Body))
                    {
                        continue;
                    }
                    if (b.Lower.X <= a.Upper.X && a.Lower.X <= b.Upper.X && b.Lower.Y <= a.Upper.Y && a.Lower.Y <= b.Upper.Y)
                    {
                        contact.Update();
                        continue;
                    }
                }
                contact.Removed = true;
                contactMap.Remove(Key(a, b));
                if (contact.Touching)
                {
                    contact.Separate();
                }
            }
            contacts.RemoveAll(c => c.Removed);
        }

        private void Solve(float dt)
        {
            WakeTouchingBodies();
            foreach (Body body in bodies)
            {
                body.C0 = body.C;
                body.A0 = body.A;
                bool moving = body.BodyType == BodyType.Dynamic && body.Awake;
                body.SolverInvMass = moving ? body.InvMass : 0;
                body.SolverInvI = moving ? body.InvI : 0;
                if (moving)
                {
                    body.V += dt * ((body.IgnoreGravity ? Vector2.Zero : Gravity) + body.InvMass * body.Force);
                    body.W += dt * body.InvI * body.Torque;
                    // Only linear damping is applied here and the angular velocity W is never
                    // damped in this stub, unlike Farseer, which also scales W down by the body's
                    // angular damping each step.
                    body.V *= 1 / (1 + dt * body.LinearDamping);
                }
            }

            solving.Clear();
            foreach (Contact contact in contacts)
            {
                if (contact.Touching && !contact.IsSensor && (Active(contact.FixtureA.Body) || Active(contact.FixtureB.Body)))
                {
                    solving.Add(contact);
                    contact.InitConstraint();
                }
            }
            solvingJoints.Clear();
            foreach (Joint joint in joints)
            {
                if (joint.Enabled && (Active(joint.BodyB) || (joint.BodyA != null && Active(joint.BodyA))))
                {
                    solvingJoints.Add(joint);
                    joint.InitVelocity();
                }
            }

            for (int i = 0; i < Settings.VelocityIterations; i++)
            {
                foreach (Joint joint in solvingJoints)
                {
                    if (joint.Enabled)
                    {
                        joint.SolveVelocity();
                        joint.CheckBreak(1 / dt);
                    }
                }
                foreach (Contact contact in solving)
                {
                    contact.SolveVelocity();
                }
            }

            foreach (Body body in bodies)
            {
                if (Active(body))
                {
                    Vector2 move = dt * body.V;
                    if (move.Length() > Settings.MaxTranslation)
                    {
                        body.V *= Settings.MaxTranslation / move.Length();
                    }
                    if (Math.Abs(dt * body.W) > Settings.MaxRotation)
                    {
                        body.W *= Settings.MaxRotation / Math.Abs(dt * body.W);
                    }
                    // Positions advance by plain integration with no time-of-impact pass in this
                    // stub, unlike Farseer, whose continuous physics keeps fast bodies from
                    // passing through thin ones.
                    body.C += dt * body.V;
                    body.A += dt * body.W;
                }
            }

            for (int i = 0; i < Settings.PositionIterations; i++)
            {
                foreach (Contact contact in solving)
                {
                    contact.SolvePosition();
                }
                foreach (Joint joint in solvingJoints)
                {
                    if (joint.Enabled)
                    {
                        joint.SolvePosition();
                    }
                }
            }

            foreach (Body body in bodies)
            {
                if (Active(body))
                {
                    body.SynchronizeTransform();
                }
            }
        }

        /// <summary>
        /// A sleeping dynamic body touching, or jointed to, a moving one wakes up.
        /// </summary>
        private void WakeTouchingBodies()
        {
            // Bodies are only ever woken here, and nothing in this stub puts a resting body to
            // sleep, unlike Farseer, which sleeps bodies that stay still long enough when sleeping
            // is allowed.
            bool woke = true;
            while (woke)
            {
                woke = false;
                foreach (Contact contact in contacts)
                {
                    if (contact.Touching && !contact.IsSensor)
                    {
                        woke |= Wake(contact.FixtureA.Body, contact.FixtureB.Body);
                    }
                }
                foreach (Joint joint in joints)
                {
                    if (joint.Enabled && joint.BodyA != null)
                    {
                        woke |= Wake(joint.BodyA, joint.BodyB);
                    }
                }
            }
        }

        private static bool Wake(Body a, Body b)
        {
            Body sleeper = Active(a) ? b : Active(b) ? a : null;
            if (sleeper == null || sleeper.Awake || sleeper.BodyType != BodyType.Dynamic)
            {
                return false;
            }
            sleeper.Awake = true;
            return true;
        }
    }
}
