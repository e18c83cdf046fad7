// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Dynamics.Joints and
// FarseerPhysics.Factories): pin, hinge and weld joints, and the factories the ropes, crates and
// pulleys use.
using System;
using System.Collections.Generic;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    /// <summary>
    /// Holds an anchor on body B to an anchor on body A (or to a world point when there is no A);
    /// a weld also holds their relative angle. It breaks, for good, when its force passes
    /// Breakpoint.
    /// </summary>
    public abstract class Joint
    {
        public float Breakpoint = float.MaxValue;
        public bool CollideConnected;
        public event Action<Joint, float> Broke;

        internal bool Enabled = true;
        internal Body BodyA, BodyB;
        private Vector2 anchorA, anchorB, rA, rB, impulse;
        private readonly bool weld;
        private readonly float referenceAngle;
        private float angularImpulse;

        /// <summary>
        /// anchorA is local to bodyA, or a world point when bodyA is null.
        /// </summary>
        internal Joint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool weld)
        {
            BodyA = bodyA;
            BodyB = bodyB;
            this.anchorA = anchorA;
            this.anchorB = anchorB;
            this.weld = weld;
            if (bodyA != null)
            {
                referenceAngle = bodyB.A - bodyA.A;
            }
        }

        private void Arms(out Vector2 worldA, out Vector2 worldB)
        {
            rB = new Transform(Vector2.Zero, BodyB.A).Rotate(anchorB - BodyB.LocalCenter);
            worldB = BodyB.C + rB;
            if (BodyA == null)
            {
                rA = Vector2.Zero;
                worldA = anchorA;
            }
            else
            {
                rA = new Transform(Vector2.Zero, BodyA.A).Rotate(anchorA - BodyA.LocalCenter);
                worldA = BodyA.C + rA;
            }
        }

        /// <summary>
        /// Applies the impulse kept from the last step.
        /// </summary>
        internal void InitVelocity()
        {
            Arms(out Vector2 worldA, out Vector2 worldB);
            Apply(impulse, angularImpulse);
        }

        internal void SolveVelocity()
        {
            float iA = BodyA == null ? 0 : BodyA.SolverInvI, iB = BodyB.SolverInvI;
            if (weld && iA + iB > 0)
            {
                float spin = -(BodyB.W - AngularVelocity(BodyA)) / (iA + iB);
                angularImpulse += spin;
                Apply(Vector2.Zero, spin);
            }
            Vector2 vA = BodyA == null ? Vector2.Zero : BodyA.V + MathUtils.Cross(BodyA.W, rA);
            Vector2 step = Solve(-(BodyB.V + MathUtils.Cross(BodyB.W, rB) - vA));
            impulse += step;
            Apply(step, 0);
        }

        /// <summary>
        /// Moves the bodies so the anchors (and a weld's angle) meet again.
        /// </summary>
        internal void SolvePosition()
        {
            float iA = BodyA == null ? 0 : BodyA.SolverInvI, iB = BodyB.SolverInvI;
            if (weld && iA + iB > 0)
            {
                float spin = -(BodyB.A - BodyA.A - referenceAngle) / (iA + iB);
                BodyA.A -= iA * spin;
                BodyB.A += iB * spin;
            }
            Arms(out Vector2 worldA, out Vector2 worldB);
            Vector2 p = Solve(worldA - worldB);
            if (BodyA != null)
            {
                BodyA.C -= BodyA.SolverInvMass * p;
                BodyA.A -= iA * MathUtils.Cross(rA, p);
            }
            BodyB.C += BodyB.SolverInvMass * p;
            BodyB.A += iB * MathUtils.Cross(rB, p);
        }

        /// <summary>
        /// Disables the joint and raises Broke once its reaction force passes Breakpoint.
        /// </summary>
        internal void CheckBreak(float invDt)
        {
            float force = impulse.Length() * invDt;
            if (force > Breakpoint)
            {
                Enabled = false;
                Broke?.Invoke(this, force);
            }
        }

        private static float AngularVelocity(Body body)
        {
            return body == null ? 0 : body.W;
        }

        /// <summary>
        /// The impulse that changes the anchors' relative velocity (or gap) by rhs.
        /// </summary>
        private Vector2 Solve(Vector2 rhs)
        {
            float mA = BodyA == null ? 0 : BodyA.SolverInvMass, iA = BodyA == null ? 0 : BodyA.SolverInvI;
            float mB = BodyB.SolverInvMass, iB = BodyB.SolverInvI;
            float k11 = mA + mB + iA * rA.Y * rA.Y + iB * rB.Y * rB.Y;
            float k12 = -iA * rA.X * rA.Y - iB * rB.X * rB.Y;
            float k22 = mA + mB + iA * rA.X * rA.X + iB * rB.X * rB.X;
            float det = k11 * k22 - k12 * k12;
            if (det == 0)
            {
                return Vector2.Zero;
            }
            return new Vector2(k22 * rhs.X - k12 * rhs.Y, k11 * rhs.Y - k12 * rhs.X) / det;
        }

        private void Apply(Vector2 p, float spin)
        {
            if (BodyA != null)
            {
                BodyA.V -= BodyA.SolverInvMass * p;
                BodyA.W -= BodyA.SolverInvI * (MathUtils.Cross(rA, p) + spin);
            }
            BodyB.V += BodyB.SolverInvMass * p;
            BodyB.W += BodyB.SolverInvI * (MathUtils.Cross(rB, p) + spin);
        }
    }

    /// <summary>
    /// Pins a point of a body to a point in the world; the body may turn about it.
    /// </summary>
    public class FixedRevoluteJoint : Joint
    {
        internal FixedRevoluteJoint(Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
            : base(null, body, worldAnchor, bodyAnchor, false)
        {
        }
    }

    /// <summary>
    /// Joins a point of body A to a point of body B; both may turn about it.
    /// </summary>
    public class RevoluteJoint : Joint
    {
        internal RevoluteJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB)
            : base(bodyA, bodyB, anchorA, anchorB, false)
        {
        }
    }

    /// <summary>
    /// Holds two bodies at their present relative position and angle.
    /// </summary>
    public class WeldJoint : Joint
    {
        internal WeldJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB)
            : base(bodyA, bodyB, anchorA, anchorB, true)
        {
        }
    }
}

namespace FarseerPhysics.Factories
{
    /// <summary>
    /// Makes joints and adds them to the world.
    /// </summary>
    public static class JointFactory
    {
        public static FixedRevoluteJoint CreateFixedRevoluteJoint(World world, Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
        {
            FixedRevoluteJoint joint = new FixedRevoluteJoint(body, bodyAnchor, worldAnchor);
            world.AddJoint(joint);
            return joint;
        }

        /// <summary>
        /// Welds B to A where B's local anchor is now.
        /// </summary>
        public static WeldJoint CreateWeldJoint(World world, Body bodyA, Body bodyB, Vector2 localAnchorB)
        {
            WeldJoint joint = new WeldJoint(bodyA, bodyB, bodyA.Xf.ToLocal(bodyB.Xf.ToWorld(localAnchorB)), localAnchorB);
            world.AddJoint(joint);
            return joint;
        }
    }

    /// <summary>
    /// Moves bodies along paths and chains bodies together.
    /// </summary>
    public static class PathManager
    {
        /// <summary>
        /// Sets the velocity that brings the body to the path's point at time within timeStep.
        /// </summary>
        public static void MoveBodyOnPath(Path path, Body body, float time, float strength, float timeStep)
        {
            body.LinearVelocity = -(body.Position - path.GetPosition(time)) / timeStep * strength;
        }

        /// <summary>
        /// Hinges each body to the next: anchor A on the earlier body, anchor B on the later one.
        /// </summary>
        public static List<RevoluteJoint> AttachBodiesWithRevoluteJoint(World world, List<Body> bodies, Vector2 localAnchorA, Vector2 localAnchorB, bool connectFirstAndLast, bool collideConnected)
        {
            List<RevoluteJoint> joints = new List<RevoluteJoint>();
            for (int i = 1; i < bodies.Count + (connectFirstAndLast ? 1 : 0); i++)
            {
                RevoluteJoint joint = new RevoluteJoint(bodies[i - 1], bodies[i % bodies.Count], localAnchorA, localAnchorB);
                joint.CollideConnected = collideConnected;
                world.AddJoint(joint);
                joints.Add(joint);
            }
            return joints;
        }
    }
}
