// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Dynamics.Body): a rigid body the game
// subclasses for every level object.
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// How a body moves: not at all, by its velocity only, or under forces and contacts.
    /// </summary>
    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }

    /// <summary>
    /// A rigid body: static, kinematic (moved by its velocity only) or dynamic.
    /// </summary>
    public class Body
    {
        // Transform of the origin; centre of mass (C), angle (A) and their values at the start of a
        // step (C0, A0); velocities and the force for the next step; solver masses, 0 when the
        // body does not move this step.
        internal World world;
        internal Transform Xf = new Transform(Vector2.Zero, 0);
        internal Vector2 C, C0, LocalCenter, V, Force;
        internal float A, A0, W, Torque;
        internal float InvMass, Inertia, InvI, SolverInvMass, SolverInvI;
        internal readonly List<Joint> Joints = new List<Joint>();
        internal int Stamp;
        private float mass;
        private BodyType type = BodyType.Static;
        private bool awake = true, fixedRotation, sleepingAllowed = true;

        /// <summary>
        /// Makes a static body and adds it to the world at the next step.
        /// </summary>
        public Body(World world)
        {
            this.world = world;
            world.AddBody(this);
        }

        public List<Fixture> FixtureList { get; } = new List<Fixture>();
        public object UserData { get; set; }
        public bool IgnoreCCD { get; set; }
        public bool IgnoreGravity { get; set; }
        public float LinearDamping { get; set; }

        /// <summary>
        /// The body origin. Setting it teleports the body; its velocity is kept.
        /// </summary>
        public Vector2 Position
        {
            get { return Xf.Position; }
            set { SetTransform(value, A); }
        }

        /// <summary>
        /// Angle in radians. Setting it turns the body about its origin.
        /// </summary>
        public float Rotation
        {
            get { return A; }
            set { SetTransform(Xf.Position, value); }
        }

        public BodyType BodyType
        {
            get { return type; }
            set
            {
                if (type == value)
                {
                    return;
                }
                type = value;
                ResetMassData();
                if (type == BodyType.Static)
                {
                    V = Vector2.Zero;
                    W = 0;
                }
                Awake = true;
            }
        }

        /// <summary>
        /// Ignored on static bodies; a non-zero velocity wakes the body.
        /// </summary>
        public Vector2 LinearVelocity
        {
            get { return V; }
            set
            {
                if (type == BodyType.Static)
                {
                    return;
                }
                if (value != Vector2.Zero)
                {
                    Awake = true;
                }
                V = value;
            }
        }

        public bool FixedRotation
        {
            get { return fixedRotation; }
            set
            {
                fixedRotation = value;
                W = 0;
                ResetMassData();
            }
        }

        /// <summary>
        /// Bodies never fall asleep on their own here; false still wakes the body.
        /// </summary>
        public bool SleepingAllowed
        {
            get { return sleepingAllowed; }
            set
            {
                sleepingAllowed = value;
                if (!value)
                {
                    Awake = true;
                }
            }
        }

        /// <summary>
        /// A body put to sleep stops, and is not moved until something wakes it.
        /// </summary>
        public bool Awake
        {
            get { return awake; }
            set
            {
                awake = value;
                if (!value)
                {
                    ResetDynamics();
                }
            }
        }

        /// <summary>
        /// Dynamic bodies only: the mass, 1 when not positive. Later fixtures recompute it.
        /// </summary>
        public float Mass
        {
            get { return mass; }
            set
            {
                if (type != BodyType.Dynamic)
                {
                    return;
                }
                mass = value > 0 ? value : 1;
                InvMass = 1 / mass;
            }
        }

        /// <summary>
        /// Sets the friction of the fixtures the body has now.
        /// </summary>
        public float Friction
        {
            set
            {
                foreach (Fixture f in FixtureList)
                {
                    f.Friction = value;
                }
            }
        }

        /// <summary>
        /// Sets the categories of the fixtures the body has now.
        /// </summary>
        public Category CollisionCategories
        {
            set
            {
                foreach (Fixture f in FixtureList)
                {
                    f.CollisionCategories = value;
                }
            }
        }

        /// <summary>
        /// Sets the collision mask of the fixtures the body has now.
        /// </summary>
        public Category CollidesWith
        {
            set
            {
                foreach (Fixture f in FixtureList)
                {
                    f.CollidesWith = value;
                }
            }
        }

        /// <summary>
        /// Subscribes to (or leaves) the OnCollision of the fixtures the body has now.
        /// </summary>
        public event OnCollisionEventHandler OnCollision
        {
            add
            {
                foreach (Fixture f in FixtureList)
                {
                    f.OnCollision += value;
                }
            }
            remove
            {
                foreach (Fixture f in FixtureList)
                {
                    f.OnCollision -= value;
                }
            }
        }

        /// <summary>
        /// Attaches a copy of the shape; a shape with density recomputes the mass.
        /// </summary>
        public Fixture CreateFixture(Shape shape)
        {
            Fixture fixture = new Fixture(this, shape);
            FixtureList.Add(fixture);
            if (shape.Density > 0)
            {
                ResetMassData();
            }
            return fixture;
        }

        /// <summary>
        /// Changes the velocity of a dynamic body by impulse / mass, at its centre of mass.
        /// </summary>
        public void ApplyLinearImpulse(Vector2 impulse)
        {
            if (type == BodyType.Dynamic)
            {
                Awake = true;
                V += InvMass * impulse;
            }
        }

        /// <summary>
        /// Adds a force at the body origin for the next step.
        /// </summary>
        public void ApplyForce(Vector2 force)
        {
            ApplyForce(force, Xf.Position);
        }

        internal void ApplyForce(Vector2 force, Vector2 point)
        {
            if (type == BodyType.Dynamic)
            {
                Awake = true;
                Force += force;
                Torque += MathUtils.Cross(point - C, force);
            }
        }

        public void ResetDynamics()
        {
            V = Force = Vector2.Zero;
            W = Torque = 0;
        }

        public void GetTransform(out Transform transform)
        {
            transform = Xf;
        }

        internal void SetTransform(Vector2 position, float angle)
        {
            A = angle;
            Xf = new Transform(position, angle);
            C = Xf.ToWorld(LocalCenter);
        }

        /// <summary>
        /// Moves the origin to follow the centre of mass after a step.
        /// </summary>
        internal void SynchronizeTransform()
        {
            Xf = new Transform(Vector2.Zero, A);
            Xf.Position = C - Xf.Rotate(LocalCenter);
        }

        /// <summary>
        /// Mass, centre and rotational inertia from the fixtures' densities. A dynamic body with
        /// no mass gets 1.
        /// </summary>
        internal void ResetMassData()
        {
            mass = InvMass = Inertia = InvI = 0;
            LocalCenter = Vector2.Zero;
            if (type == BodyType.Dynamic)
            {
                float moment = 0;
                foreach (Fixture f in FixtureList)
                {
                    f.Shape.ComputeArea(out float area, out Vector2 centroid, out float polar);
                    mass += f.Shape.Density * area;
                    LocalCenter += f.Shape.Density * area * centroid;
                    moment += f.Shape.Density * polar;
                }
                if (mass > 0)
                {
                    LocalCenter /= mass;
                }
                else
                {
                    mass = 1;
                }
                InvMass = 1 / mass;
                Inertia = moment - mass * LocalCenter.LengthSquared();
                if (Inertia > 0 && !fixedRotation)
                {
                    InvI = 1 / Inertia;
                }
            }
            C = Xf.ToWorld(LocalCenter);
        }
    }
}
