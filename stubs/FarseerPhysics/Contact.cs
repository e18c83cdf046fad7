// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Dynamics.Contacts.Contact): the
// touching state of two fixtures, their collision events and the non-penetration and friction
// constraints.
using System;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// Two fixtures whose bounding boxes overlap.
    /// </summary>
    public class Contact
    {
        internal readonly Fixture FixtureA, FixtureB;
        internal bool Touching, Enabled = true, Removed;
        private readonly Manifold manifold = new Manifold();
        private readonly float[] normalImpulse = new float[2], tangentImpulse = new float[2];
        private readonly float[] normalMass = new float[2], tangentMass = new float[2];
        private readonly Vector2[] rA = new Vector2[2], rB = new Vector2[2];
        private float friction;

        internal Contact(Fixture a, Fixture b)
        {
            FixtureA = a;
            FixtureB = b;
        }

        internal bool IsSensor
        {
            get { return FixtureA.IsSensor || FixtureB.IsSensor; }
        }

        /// <summary>
        /// The world normal from fixture A to B, and the contact points. With no points (a
        /// sensor) the normal is +Y.
        /// </summary>
        public void GetWorldManifold(out Vector2 normal, out FixedArray2<Vector2> points)
        {
            normal = manifold.Count > 0 ? manifold.Normal : Vector2.UnitY;
            points = new FixedArray2<Vector2> { Item1 = manifold.Points[0], Item2 = manifold.Points[1] };
        }

        /// <summary>
        /// Recomputes the contact points and raises the events: OnCollision (A's handlers, then
        /// B's) when the fixtures start touching, where a false result from the last handler
        /// leaves the contact untouched so it is asked again next step; OnSeparation when an
        /// enabled contact stops touching.
        /// </summary>
        internal void Update()
        {
            int oldCount = manifold.Count;
            int id0 = manifold.Ids[0], id1 = manifold.Ids[1];
            float n0 = normalImpulse[0], n1 = normalImpulse[1], t0 = tangentImpulse[0], t1 = tangentImpulse[1];
            manifold.Collide(FixtureA, FixtureB);
            bool touching = manifold.Count > 0;
            if (IsSensor)
            {
                manifold.Count = 0;
            }
            for (int i = 0; i < manifold.Count; i++)
            {
                int id = manifold.Ids[i];
                bool first = oldCount > 0 && id == id0, second = oldCount > 1 && id == id1;
                normalImpulse[i] = first ? n0 : second ? n1 : 0;
                tangentImpulse[i] = first ? t0 : second ? t1 : 0;
            }
            if (touching && !Touching)
            {
                Enabled = true;
                if (FixtureA.OnCollision != null)
                {
                    Enabled = FixtureA.OnCollision(FixtureA, FixtureB, this);
                }
                if (FixtureB.OnCollision != null)
                {
                    Enabled = FixtureB.OnCollision(FixtureB, FixtureA, this);
                }
                touching = Enabled;
            }
            if (!touching && Touching)
            {
                Separate();
            }
            Touching = touching;
        }

        /// <summary>
        /// Ends touching, reporting OnSeparation to both fixtures.
        /// </summary>
        internal void Separate()
        {
            Touching = false;
            if (FixtureA.OnSeparation != null)
            {
                FixtureA.OnSeparation(FixtureA, FixtureB);
            }
            if (FixtureB.OnSeparation != null)
            {
                FixtureB.OnSeparation(FixtureB, FixtureA);
            }
        }

        /// <summary>
        /// Prepares the constraints and applies last step's impulses (warm start).
        /// </summary>
        internal void InitConstraint()
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            friction = (float)Math.Sqrt(FixtureA.Friction * FixtureB.Friction);
            Vector2 n = manifold.Normal, t = new Vector2(n.Y, -n.X);
            for (int i = 0; i < manifold.Count; i++)
            {
                rA[i] = manifold.Points[i] - a.C;
                rB[i] = manifold.Points[i] - b.C;
                normalMass[i] = InverseOrZero(EffectiveMass(a, b, rA[i], rB[i], n));
                tangentMass[i] = InverseOrZero(EffectiveMass(a, b, rA[i], rB[i], t));
                Apply(a, b, rA[i], rB[i], normalImpulse[i] * n + tangentImpulse[i] * t);
            }
        }

        /// <summary>
        /// One pass of friction, then non-penetration, impulses.
        /// </summary>
        internal void SolveVelocity()
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            Vector2 n = manifold.Normal, t = new Vector2(n.Y, -n.X);
            for (int i = 0; i < manifold.Count; i++)
            {
                float lambda = -tangentMass[i] * Vector2.Dot(RelativeVelocity(a, b, i), t);
                float max = friction * normalImpulse[i];
                float total = MathHelper.Clamp(tangentImpulse[i] + lambda, -max, max);
                Apply(a, b, rA[i], rB[i], (total - tangentImpulse[i]) * t);
                tangentImpulse[i] = total;
            }
            for (int i = 0; i < manifold.Count; i++)
            {
                float lambda = -normalMass[i] * Vector2.Dot(RelativeVelocity(a, b, i), n);
                float total = Math.Max(normalImpulse[i] + lambda, 0);
                Apply(a, b, rA[i], rB[i], (total - normalImpulse[i]) * n);
                normalImpulse[i] = total;
            }
        }

        /// <summary>
        /// Pushes the bodies apart along the normal where they still overlap by more than the
        /// slop. The separation is the one measured before the step, moved by how far the bodies
        /// have gone since.
        /// </summary>
        internal void SolvePosition()
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            Vector2 n = manifold.Normal;
            for (int i = 0; i < manifold.Count; i++)
            {
                Vector2 moveA = a.C - a.C0 + MathUtils.Cross(a.A - a.A0, rA[i]);
                Vector2 moveB = b.C - b.C0 + MathUtils.Cross(b.A - b.A0, rB[i]);
                float separation = manifold.Separations[i] + Vector2.Dot(moveB - moveA, n);
                float error = MathHelper.Clamp(Settings.Baumgarte * (separation + Settings.LinearSlop), -Settings.MaxLinearCorrection, 0);
                Vector2 p = -error * InverseOrZero(EffectiveMass(a, b, rA[i], rB[i], n)) * n;
                a.C -= a.SolverInvMass * p;
                a.A -= a.SolverInvI * MathUtils.Cross(rA[i], p);
                b.C += b.SolverInvMass * p;
                b.A += b.SolverInvI * MathUtils.Cross(rB[i], p);
            }
        }

        private Vector2 RelativeVelocity(Body a, Body b, int i)
        {
            return b.V + MathUtils.Cross(b.W, rB[i]) - a.V - MathUtils.Cross(a.W, rA[i]);
        }

        internal static float EffectiveMass(Body a, Body b, Vector2 rA, Vector2 rB, Vector2 direction)
        {
            float ra = MathUtils.Cross(rA, direction), rb = MathUtils.Cross(rB, direction);
            return a.SolverInvMass + b.SolverInvMass + a.SolverInvI * ra * ra + b.SolverInvI * rb * rb;
        }

        internal static float InverseOrZero(float k)
        {
            return k > 0 ? 1 / k : 0;
        }

        /// <summary>
        /// Impulse p on B at rB, and -p on A at rA.
        /// </summary>
        internal static void Apply(Body a, Body b, Vector2 rA, Vector2 rB, Vector2 p)
        {
            a.V -= a.SolverInvMass * p;
            a.W -= a.SolverInvI * MathUtils.Cross(rA, p);
            b.V += b.SolverInvMass * p;
            b.W += b.SolverInvI * MathUtils.Cross(rB, p);
        }
    }
}
