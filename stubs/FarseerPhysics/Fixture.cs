// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Dynamics): fixtures, collision
// categories and the collision event delegates.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Collision category bits.
    /// </summary>
    [Flags]
    public enum Category : int
    {
        None = 0,
        All = int.MaxValue,
        Cat1 = 1, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4, Cat6 = 1 << 5, Cat7 = 1 << 6,
        Cat8 = 1 << 7, Cat9 = 1 << 8, Cat10 = 1 << 9, Cat11 = 1 << 10, Cat12 = 1 << 11, Cat13 = 1 << 12,
        Cat14 = 1 << 13, Cat15 = 1 << 14, Cat16 = 1 << 15, Cat17 = 1 << 16, Cat18 = 1 << 17, Cat19 = 1 << 18,
        Cat20 = 1 << 19, Cat21 = 1 << 20, Cat22 = 1 << 21, Cat23 = 1 << 22, Cat24 = 1 << 23, Cat25 = 1 << 24,
        Cat26 = 1 << 25, Cat27 = 1 << 26, Cat28 = 1 << 27, Cat29 = 1 << 28, Cat30 = 1 << 29, Cat31 = 1 << 30
    }

    /// <summary>
    /// Called when two fixtures start touching; the last handler's result enables the contact.
    /// </summary>
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    /// <summary>
    /// Called when two fixtures whose contact was enabled stop touching.
    /// </summary>
    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);

    /// <summary>
    /// A shape attached to a body, with its material and collision filter.
    /// </summary>
    public class Fixture
    {
        private static int nextId;

        public OnCollisionEventHandler OnCollision;
        public OnSeparationEventHandler OnSeparation;

        public Body Body { get; private set; }
        public Shape Shape { get; private set; }
        public bool IsSensor { get; set; }
        public float Friction { get; set; }
        public Category CollisionCategories { get; set; }
        public Category CollidesWith { get; set; }
        public object UserData { get; set; }

        internal readonly int Id = nextId++;
        private readonly HashSet<Fixture> ignored = new HashSet<Fixture>();

        // World geometry, refreshed by Synchronize: polygon vertices and edge normals (a circle's
        // centre in Verts[0]) and the bounding box.
        internal Vector2[] Verts = new Vector2[0], Norms = new Vector2[0];
        internal int Count;
        internal Vector2 Lower, Upper;

        /// <summary>
        /// Copies the shape, so the caller may change or reuse its own.
        /// </summary>
        internal Fixture(Body body, Shape shape)
        {
            Body = body;
            Shape = shape.Clone();
            Friction = 0.2f;
            CollisionCategories = Settings.UseFPECollisionCategories ? Category.All : Category.Cat1;
            CollidesWith = Category.All;
        }

        public void IgnoreCollisionWith(Fixture fixture)
        {
            ignored.Add(fixture);
        }

        public void RestoreCollisionWith(Fixture fixture)
        {
            ignored.Remove(fixture);
        }

        /// <summary>
        /// Whether a world point lies inside the shape.
        /// </summary>
        public bool TestPoint(ref Vector2 point)
        {
            Transform xf = Body.Xf;
            return Shape.TestPoint(xf.ToLocal(point));
        }

        /// <summary>
        /// The category filter: either side's category in the other's mask (both, without
        /// UseFPECollisionCategories), and neither ignoring the other.
        /// </summary>
        internal static bool ShouldCollide(Fixture a, Fixture b)
        {
            if (a.ignored.Contains(b) || b.ignored.Contains(a))
            {
                return false;
            }
            bool ab = (a.CollisionCategories & b.CollidesWith) != 0, ba = (b.CollisionCategories & a.CollidesWith) != 0;
            return Settings.UseFPECollisionCategories ? ab || ba : ab && ba;
        }

        /// <summary>
        /// Moves the fixture's world geometry to the body's transform.
        /// </summary>
        internal void Synchronize(ref Transform xf)
        {
            PolygonShape polygon = Shape as PolygonShape;
            Count = polygon != null ? polygon.Vertices.Count : 1;
            if (Verts.Length < Math.Max(Count, 1))
            {
                Verts = new Vector2[Math.Max(Count, 1)];
                Norms = new Vector2[Verts.Length];
            }
            if (polygon == null || Count == 0)
            {
                Verts[0] = xf.Position;
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    Verts[i] = xf.ToWorld(polygon.Vertices[i]);
                }
                float sign = polygon.Vertices.SignedArea() < 0 ? -1 : 1;
                for (int i = 0; i < Count; i++)
                {
                    Vector2 e = Verts[(i + 1) % Count] - Verts[i];
                    float length = e.Length();
                    Norms[i] = length > 1e-6f ? new Vector2(e.Y, -e.X) * (sign / length) : Vector2.Zero;
                }
            }
            Lower = Upper = Verts[0];
            for (int i = 1; i < Count; i++)
            {
                Lower = Vector2.Min(Lower, Verts[i]);
                Upper = Vector2.Max(Upper, Verts[i]);
            }
            Vector2 r = new Vector2(Shape.Radius);
            Lower -= r;
            Upper += r;
        }
    }
}
