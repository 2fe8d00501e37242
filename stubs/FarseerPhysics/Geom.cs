// Stands in for Farseer Physics 2.x (FarseerGames.FarseerPhysics.Collisions.Geom): a polygon fixed
// to a body. Its world vertices and AABB follow the body's position and rotation at once.
using System;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Geom
    {
        /// <summary>Box around the world vertices (a field: the game passes it by ref).</summary>
        public AABB AABB = new AABB();
        public CollisionCategory CollisionCategories;
        /// <summary>Geoms sharing a non-zero group never collide with each other.</summary>
        public int CollisionGroup;
        public bool CollisionEnabled = true;
        /// <summary>Kept for the callers; there is no collision response.</summary>
        public bool CollisionResponseEnabled = true;
        public float RestitutionCoefficient;
        public float FrictionCoefficient;
        public object Tag;
        public CollisionEventHandler OnCollision;
        public SeparationEventHandler OnSeparation;

        private Body m_Body;
        private Vertices m_LocalVertices;
        private Vertices m_WorldVertices = new Vertices();
        internal bool m_IsDisposed;

        /// <summary>The cell size sized Farseer's distance grid; this stand-in tests polygons directly.</summary>
        public Geom(Body body, Vertices vertices, float collisionGridCellSize)
        {
            m_Body = body;
            m_Body.m_Geoms.Add(this);
            SetVertices(vertices);
        }

        public Body Body
        {
            get { return m_Body; }
        }

        public Vector2 Position
        {
            get { return m_Body.Position; }
        }

        public Vertices WorldVertices
        {
            get { return m_WorldVertices; }
        }

        /// <summary>Replaces the shape (body-relative). A list with positive signed area is taken
        /// in reverse order, so a box given top-left first gets [0] bottom-left, [1] bottom-right,
        /// [2] top-right, [3] top-left (y grows downwards).</summary>
        public void SetVertices(Vertices vertices)
        {
            m_LocalVertices = new Vertices(vertices);
            if (m_LocalVertices.GetSignedArea() > 0)
            {
                m_LocalVertices.Reverse();
            }
            Refresh();
        }

        /// <summary>Recomputes the world vertices and the AABB from the body.</summary>
        internal void Refresh()
        {
            Vector2 position = m_Body.Position;
            float rotation = m_Body.Rotation;
            float cos = (float)Math.Cos(rotation);
            float sin = (float)Math.Sin(rotation);
            m_WorldVertices.Clear();
            foreach (Vector2 v in m_LocalVertices)
            {
                if (rotation == 0)
                {
                    m_WorldVertices.Add(position + v);
                }
                else
                {
                    m_WorldVertices.Add(position + new Vector2(v.X * cos - v.Y * sin, v.X * sin + v.Y * cos));
                }
            }
            Vector2 min = m_WorldVertices.Count > 0 ? m_WorldVertices[0] : position;
            Vector2 max = min;
            foreach (Vector2 v in m_WorldVertices)
            {
                min = Vector2.Min(min, v);
                max = Vector2.Max(max, v);
            }
            AABB.m_Min = min;
            AABB.m_Max = max;
        }

        /// <summary>True when the point lies strictly inside the shape; a point on an edge is outside.</summary>
        public bool Collide(Vector2 point)
        {
            if (point.X <= AABB.m_Min.X || point.X >= AABB.m_Max.X || point.Y <= AABB.m_Min.Y || point.Y >= AABB.m_Max.Y)
            {
                return false;
            }
            bool inside = false;
            for (int i = 0, j = m_WorldVertices.Count - 1; i < m_WorldVertices.Count; j = i++)
            {
                Vector2 a = m_WorldVertices[j];
                Vector2 b = m_WorldVertices[i];
                float cross = (b.X - a.X) * (point.Y - a.Y) - (b.Y - a.Y) * (point.X - a.X);
                if (cross == 0 && point.X >= Math.Min(a.X, b.X) && point.X <= Math.Max(a.X, b.X)
                    && point.Y >= Math.Min(a.Y, b.Y) && point.Y <= Math.Max(a.Y, b.Y))
                {
                    return false;
                }
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < a.X + (point.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>True when the two (convex) shapes overlap or touch: no edge normal of either
        /// separates them.</summary>
        public bool Collide(Geom geometry)
        {
            return AABB.Intersect(ref AABB, ref geometry.AABB)
                && !HasSeparatingAxis(m_WorldVertices, geometry.m_WorldVertices)
                && !HasSeparatingAxis(geometry.m_WorldVertices, m_WorldVertices);
        }

        private static bool HasSeparatingAxis(Vertices edges, Vertices other)
        {
            for (int i = 0; i < edges.Count; i++)
            {
                Vector2 edge = edges[(i + 1) % edges.Count] - edges[i];
                if (edge == Vector2.Zero)
                {
                    continue;
                }
                Vector2 axis = Vector2.Normalize(new Vector2(-edge.Y, edge.X));
                float min1, max1, min2, max2;
                Project(edges, axis, out min1, out max1);
                Project(other, axis, out min2, out max2);
                if (max1 + AABB.Slop < min2 || max2 + AABB.Slop < min1)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Project(Vertices vertices, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (Vector2 v in vertices)
            {
                float d = Vector2.Dot(v, axis);
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
        }

        /// <summary>Marks the geom for removal at the simulator's next Update; repeatable. The
        /// shape stays as it was, so Collide and AABB still answer.</summary>
        public void Dispose()
        {
            m_IsDisposed = true;
        }
    }
}
