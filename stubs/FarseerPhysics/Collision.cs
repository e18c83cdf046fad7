// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Collision and .Collision.Shapes):
// the shapes, their mass, and the contact points between two fixtures.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// An axis-aligned box.
    /// </summary>
    public struct AABB
    {
        internal Vector2 LowerBound, UpperBound;

        public AABB(Vector2 center, float width, float height)
        {
            Vector2 half = new Vector2(width, height) * 0.5f;
            LowerBound = center - half;
            UpperBound = center + half;
        }
    }

    /// <summary>
    /// Ray-cast query input (no ray casting is done).
    /// </summary>
    public struct RayCastInput
    {
    }

    /// <summary>
    /// Ray-cast query output (no ray casting is done).
    /// </summary>
    public struct RayCastOutput
    {
    }

    /// <summary>
    /// Contact points of two touching fixtures, in world space: the normal points from A to B, a
    /// negative separation is a penetration.
    /// </summary>
    internal class Manifold
    {
        internal int Count;
        internal Vector2 Normal;
        internal Vector2[] Points = new Vector2[2];
        internal float[] Separations = new float[2];
        internal int[] Ids = new int[2];

        private void Add(Vector2 point, float separation, int id)
        {
            Points[Count] = point;
            Separations[Count] = separation;
            Ids[Count++] = id;
        }

        /// <summary>
        /// Fills the manifold of A and B from their world geometry (Fixture.Synchronize).
        /// </summary>
        internal void Collide(Fixture a, Fixture b)
        {
            Count = 0;
            bool circleA = a.Shape is CircleShape, circleB = b.Shape is CircleShape;
            if (circleA && circleB)
            {
                Vector2 d = b.Verts[0] - a.Verts[0];
                float dist = d.Length(), r = a.Shape.Radius + b.Shape.Radius;
                if (dist > r)
                {
                    return;
                }
                Normal = dist > 1e-6f ? d / dist : Vector2.UnitY;
                Add(a.Verts[0] + Normal * (a.Shape.Radius + (dist - r) * 0.5f), dist - r, 0);
            }
            else if (circleA || circleB)
            {
                CollidePolygonCircle(circleA ? b : a, circleA ? a : b);
                if (circleA)
                {
                    Normal = -Normal;
                }
            }
            else
            {
                CollidePolygons(a, b);
            }
        }

        private void CollidePolygonCircle(Fixture poly, Fixture circle)
        {
            Vector2 c = circle.Verts[0];
            float r = poly.Shape.Radius + circle.Shape.Radius;
            int edge = -1;
            float best = float.MinValue;
            for (int i = 0; i < poly.Count; i++)
            {
                float s = Vector2.Dot(poly.Norms[i], c - poly.Verts[i]);
                if (poly.Norms[i] != Vector2.Zero && s > best)
                {
                    best = s;
                    edge = i;
                }
            }
            if (edge < 0 || best > r)
            {
                return;
            }
            Vector2 v1 = poly.Verts[edge], v2 = poly.Verts[(edge + 1) % poly.Count];
            Vector2 corner = Vector2.Dot(c - v1, v2 - v1) <= 0 ? v1 : Vector2.Dot(c - v2, v1 - v2) <= 0 ? v2 : c;
            if (best > 1e-6f && corner != c)
            {
                Vector2 d = c - corner;
                float dist = d.Length();
                if (dist > r)
                {
                    return;
                }
                Normal = dist > 1e-6f ? d / dist : poly.Norms[edge];
                best = dist;
            }
            else
            {
                Normal = poly.Norms[edge];
            }
            Add(c - Normal * (circle.Shape.Radius + (best - r) * 0.5f), best - r, edge);
        }

        /// <summary>
        /// Separating-axis test, then the incident edge clipped to the reference edge's extent.
        /// The clip has no margin past the reference corners, so a box sliding over the seam of two
        /// level boxes does not catch on the second box's side.
        /// </summary>
        private void CollidePolygons(Fixture a, Fixture b)
        {
            float r = a.Shape.Radius + b.Shape.Radius;
            float sepA = MaxSeparation(a, b, out int edgeA);
            if (sepA > r)
            {
                return;
            }
            float sepB = MaxSeparation(b, a, out int edgeB);
            if (sepB > r)
            {
                return;
            }
            bool flip = sepB > 0.98f * sepA + 0.001f;
            Fixture reference = flip ? b : a, incident = flip ? a : b;
            int edge = flip ? edgeB : edgeA;
            Vector2 n = reference.Norms[edge];
            Vector2 v1 = reference.Verts[edge], v2 = reference.Verts[(edge + 1) % reference.Count];

            int inc = 0;
            float minDot = float.MaxValue;
            for (int i = 0; i < incident.Count; i++)
            {
                float d = Vector2.Dot(n, incident.Norms[i]);
                if (incident.Norms[i] != Vector2.Zero && d < minDot)
                {
                    minDot = d;
                    inc = i;
                }
            }
            int inc2 = (inc + 1) % incident.Count;
            Vector2 c1 = incident.Verts[inc], c2 = incident.Verts[inc2];
            Vector2 t = Vector2.Normalize(v2 - v1);
            if (!Clip(ref c1, ref c2, t, Vector2.Dot(t, v1)) || !Clip(ref c1, ref c2, -t, -Vector2.Dot(t, v2)))
            {
                return;
            }
            Normal = flip ? -n : n;
            int id = (edge << 8) | (flip ? 1 << 16 : 0);
            float s1 = Vector2.Dot(n, c1 - v1), s2 = Vector2.Dot(n, c2 - v1);
            if (s1 <= r)
            {
                Add(c1 - n * (s1 * 0.5f), s1 - r, id | inc);
            }
            if (s2 <= r)
            {
                Add(c2 - n * (s2 * 0.5f), s2 - r, id | inc2 | 0x80);
            }
        }

        /// <summary>
        /// Keeps the part of segment c1-c2 where dot(normal, p) >= offset.
        /// </summary>
        private static bool Clip(ref Vector2 c1, ref Vector2 c2, Vector2 normal, float offset)
        {
            float d1 = Vector2.Dot(normal, c1) - offset, d2 = Vector2.Dot(normal, c2) - offset;
            if (d1 < 0 && d2 < 0)
            {
                return false;
            }
            if (d1 < 0)
            {
                c1 = c1 + (c2 - c1) * (d1 / (d1 - d2));
            }
            else if (d2 < 0)
            {
                c2 = c2 + (c1 - c2) * (d2 / (d2 - d1));
            }
            return true;
        }

        /// <summary>
        /// The largest separation of b's vertices along one of a's edge normals.
        /// </summary>
        private static float MaxSeparation(Fixture a, Fixture b, out int edge)
        {
            edge = 0;
            float best = float.MaxValue;
            bool any = false;
            for (int i = 0; i < a.Count; i++)
            {
                if (a.Norms[i] == Vector2.Zero)
                {
                    continue;
                }
                float s = float.MaxValue;
                for (int j = 0; j < b.Count; j++)
                {
                    s = Math.Min(s, Vector2.Dot(a.Norms[i], b.Verts[j] - a.Verts[i]));
                }
                if (!any || s > best)
                {
                    best = s;
                    edge = i;
                    any = true;
                }
            }
            return best;
        }
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    /// <summary>
    /// A fixture's geometry in body coordinates, with its density.
    /// </summary>
    public abstract class Shape
    {
        public float Density { get; set; }

        /// <summary>
        /// Circle radius, or the skin around a polygon.
        /// </summary>
        internal float Radius;

        internal abstract Shape Clone();

        /// <summary>
        /// Area, centroid and polar moment of area about the body origin.
        /// </summary>
        internal abstract void ComputeArea(out float area, out Vector2 centroid, out float moment);

        internal abstract bool TestPoint(Vector2 local);

        /// <summary>
        /// The area (and its centroid, world space) of the part with world Y below level.
        /// </summary>
        internal abstract float ComputeSubmergedArea(float level, ref Transform xf, out Vector2 centroid);
    }

    /// <summary>
    /// A convex polygon.
    /// </summary>
    public class PolygonShape : Shape
    {
        public Vertices Vertices { get; private set; }

        public PolygonShape(float density)
        {
            Density = density;
            Radius = Settings.PolygonRadius;
            Vertices = new Vertices();
        }

        public PolygonShape(Vertices vertices, float density)
            : this(density)
        {
            Set(vertices);
        }

        public void Set(Vertices vertices)
        {
            Vertices.Clear();
            Vertices.AddRange(vertices);
        }

        /// <summary>
        /// A box of the given half extents centred on the body origin, counter-clockwise.
        /// </summary>
        public void SetAsBox(float halfWidth, float halfHeight)
        {
            Vertices.Clear();
            Vertices.Add(new Vector2(-halfWidth, -halfHeight));
            Vertices.Add(new Vector2(halfWidth, -halfHeight));
            Vertices.Add(new Vector2(halfWidth, halfHeight));
            Vertices.Add(new Vector2(-halfWidth, halfHeight));
        }

        internal override Shape Clone()
        {
            return new PolygonShape(new Vertices(Vertices), Density);
        }

        internal override void ComputeArea(out float area, out Vector2 centroid, out float moment)
        {
            PolygonArea(Vertices, out area, out centroid, out moment);
        }

        internal static void PolygonArea(IList<Vector2> v, out float area, out Vector2 centroid, out float moment)
        {
            area = 0;
            moment = 0;
            centroid = Vector2.Zero;
            for (int i = 0; i < v.Count; i++)
            {
                Vector2 p = v[i], q = v[(i + 1) % v.Count];
                float d = MathUtils.Cross(p, q);
                area += d * 0.5f;
                centroid += d * (p + q) / 6f;
                moment += d / 12f * (Vector2.Dot(p, p) + Vector2.Dot(p, q) + Vector2.Dot(q, q));
            }
            if (area != 0)
            {
                centroid /= area;
            }
            if (area < 0)
            {
                area = -area;
                moment = -moment;
            }
        }

        internal override bool TestPoint(Vector2 local)
        {
            float sign = Math.Sign(Vertices.SignedArea());
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vector2 p = Vertices[i], q = Vertices[(i + 1) % Vertices.Count];
                if (sign * MathUtils.Cross(q - p, local - p) < 0)
                {
                    return false;
                }
            }
            return Vertices.Count > 2;
        }

        internal override float ComputeSubmergedArea(float level, ref Transform xf, out Vector2 centroid)
        {
            List<Vector2> below = new List<Vector2>();
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vector2 p = xf.ToWorld(Vertices[i]), q = xf.ToWorld(Vertices[(i + 1) % Vertices.Count]);
                if (p.Y < level)
                {
                    below.Add(p);
                }
                if ((p.Y < level) != (q.Y < level))
                {
                    below.Add(p + (q - p) * ((level - p.Y) / (q.Y - p.Y)));
                }
            }
            PolygonArea(below, out float area, out centroid, out float moment);
            return area;
        }
    }

    /// <summary>
    /// A circle centred on the body origin.
    /// </summary>
    public class CircleShape : Shape
    {
        public CircleShape(float radius, float density)
        {
            Radius = radius;
            Density = density;
        }

        internal override Shape Clone()
        {
            return new CircleShape(Radius, Density);
        }

        internal override void ComputeArea(out float area, out Vector2 centroid, out float moment)
        {
            area = (float)Math.PI * Radius * Radius;
            centroid = Vector2.Zero;
            moment = area * 0.5f * Radius * Radius;
        }

        internal override bool TestPoint(Vector2 local)
        {
            return local.LengthSquared() <= Radius * Radius;
        }

        /// <summary>
        /// Counts the whole circle while its centre is below level (an approximation).
        /// </summary>
        internal override float ComputeSubmergedArea(float level, ref Transform xf, out Vector2 centroid)
        {
            centroid = xf.Position;
            return xf.Position.Y < level ? (float)Math.PI * Radius * Radius : 0;
        }
    }
}
