// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Common): vertex lists, transforms and
// the Catmull-Rom path the pulleys and ropes follow.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// A list of polygon vertices.
    /// </summary>
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        public Vertices(IEnumerable<Vector2> vertices)
            : base(vertices)
        {
        }

        /// <summary>
        /// Signed area: positive when the vertices run counter-clockwise.
        /// </summary>
        internal float SignedArea()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
            {
                area += MathUtils.Cross(this[i], this[(i + 1) % Count]);
            }
            return area * 0.5f;
        }
    }

    /// <summary>
    /// A body's position and rotation.
    /// </summary>
    public struct Transform
    {
        internal Vector2 Position;
        internal float Cos, Sin;

        internal Transform(Vector2 position, float angle)
        {
            Position = position;
            Cos = (float)Math.Cos(angle);
            Sin = (float)Math.Sin(angle);
        }

        internal Vector2 Rotate(Vector2 v)
        {
            return new Vector2(Cos * v.X - Sin * v.Y, Sin * v.X + Cos * v.Y);
        }

        internal Vector2 ToWorld(Vector2 local)
        {
            return Position + Rotate(local);
        }

        internal Vector2 ToLocal(Vector2 world)
        {
            Vector2 d = world - Position;
            return new Vector2(Cos * d.X + Sin * d.Y, -Sin * d.X + Cos * d.Y);
        }
    }

    /// <summary>
    /// Vector helpers.
    /// </summary>
    public static class MathUtils
    {
        /// <summary>
        /// Moves a local point into world space.
        /// </summary>
        public static Vector2 Multiply(ref Transform transform, Vector2 v)
        {
            return transform.ToWorld(v);
        }

        internal static float Cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        /// <summary>
        /// w x r for an angular speed w.
        /// </summary>
        internal static Vector2 Cross(float w, Vector2 r)
        {
            return new Vector2(-w * r.Y, w * r.X);
        }
    }

    /// <summary>
    /// Two values, as the contact manifold returns its points.
    /// </summary>
    public struct FixedArray2<T>
    {
        internal T Item1, Item2;
    }

    /// <summary>
    /// A Catmull-Rom spline through control points, open or closed.
    /// </summary>
    public class Path
    {
        public List<Vector2> ControlPoints = new List<Vector2>();
        public bool Closed;

        private const float MarchStep = 0.0005f;

        public void Add(Vector2 point)
        {
            ControlPoints.Add(point);
        }

        /// <summary>
        /// The point at t in [0,1]: open paths end at the last control point, closed ones return
        /// to the first.
        /// </summary>
        internal Vector2 GetPosition(float t)
        {
            int n = ControlPoints.Count;
            if (n == 1)
            {
                return ControlPoints[0];
            }
            float deltaT = Closed ? 1f / n : 1f / (n - 1);
            int p = (int)(t / deltaT);
            float local = (t - deltaT * p) / deltaT;
            return Vector2.CatmullRom(Point(p - 1), Point(p), Point(p + 1), Point(p + 2), local);
        }

        private Vector2 Point(int i)
        {
            int n = ControlPoints.Count;
            i = Closed ? ((i % n) + n) % n : Math.Clamp(i, 0, n - 1);
            return ControlPoints[i];
        }

        /// <summary>
        /// The points that split the path into equal lengths (divisions - 1 of them, ends excluded):
        /// X and Y the position, Z the angle of the path's normal there.
        /// </summary>
        public List<Vector3> SubdivideEvenly(int divisions)
        {
            List<Vector3> points = new List<Vector3>();
            March(points, divisions, March(null, divisions, 0) / divisions);
            return points;
        }

        /// <summary>
        /// Walks the path in small steps, dropping a point each time another spacing is covered.
        /// Returns the length walked.
        /// </summary>
        private float March(List<Vector3> points, int divisions, float spacing)
        {
            float travelled = 0;
            Vector2 last = GetPosition(0);
            int next = 1;
            for (float t = MarchStep; t <= 1f + MarchStep * 0.5f; t += MarchStep)
            {
                Vector2 p = GetPosition(Math.Min(t, 1f));
                travelled += (p - last).Length();
                last = p;
                if (points != null && next < divisions && travelled >= next * spacing)
                {
                    Vector2 tangent = GetPosition(Math.Min(t + MarchStep, 1f)) - GetPosition(Math.Max(t - MarchStep, 0f));
                    points.Add(new Vector3(p, (float)Math.Atan2(tangent.X, -tangent.Y)));
                    next++;
                }
            }
            return travelled;
        }
    }
}

namespace FarseerPhysics.Common.Decomposition
{
    /// <summary>
    /// Splits a simple polygon into convex pieces by ear clipping.
    /// </summary>
    public static class EarclipDecomposer
    {
        /// <summary>
        /// Triangles covering the polygon. The input is not changed.
        /// </summary>
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            List<Vector2> v = new List<Vector2>(vertices);
            if (vertices.SignedArea() < 0)
            {
                v.Reverse();
            }
            List<Vertices> pieces = new List<Vertices>();
            while (v.Count > 3)
            {
                int ear = FindEar(v);
                if (ear < 0)
                {
                    break;
                }
                int n = v.Count;
                pieces.Add(new Vertices(new[] { v[(ear + n - 1) % n], v[ear], v[(ear + 1) % n] }));
                v.RemoveAt(ear);
            }
            pieces.Add(new Vertices(v));
            return pieces;
        }

        private static int FindEar(List<Vector2> v)
        {
            int n = v.Count;
            for (int i = 0; i < n; i++)
            {
                Vector2 a = v[(i + n - 1) % n], b = v[i], c = v[(i + 1) % n];
                if (MathUtils.Cross(b - a, c - b) <= 0)
                {
                    continue;
                }
                bool empty = true;
                for (int j = 0; j < n && empty; j++)
                {
                    Vector2 p = v[j];
                    if (p != a && p != b && p != c &&
                        MathUtils.Cross(b - a, p - a) >= 0 && MathUtils.Cross(c - b, p - b) >= 0 && MathUtils.Cross(a - c, p - c) >= 0)
                    {
                        empty = false;
                    }
                }
                if (empty)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
