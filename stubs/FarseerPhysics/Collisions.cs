// Stands in for Farseer Physics 2.x (FarseerGames.FarseerPhysics.Collisions): the small collision
// types the game names. Geom is in Geom.cs.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>Called for a geom on every step it overlaps or touches another: (itself, the other, contacts).
    /// The result is ignored: there is no collision response.</summary>
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    /// <summary>Called for a geom when a pair that touched on the last step no longer does: (itself, the other).</summary>
    public delegate void SeparationEventHandler(Geom geometry1, Geom geometry2);

    /// <summary>How polygon pairs are tested; this stand-in always uses the separating axis test.</summary>
    public enum NarrowPhaseCollider
    {
        SAT
    }

    /// <summary>A list of points; a geom's outline in order.</summary>
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        internal Vertices(IEnumerable<Vector2> inVertices)
            : base(inVertices)
        {
        }

        /// <summary>Σ(x_i*y_(i+1) - y_i*x_(i+1)) / 2.</summary>
        internal float GetSignedArea()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i];
                Vector2 b = this[(i + 1) % Count];
                area += a.X * b.Y - a.Y * b.X;
            }
            return area / 2;
        }
    }

    /// <summary>Handed to OnCollision; no caller reads the contact points, so it carries none.</summary>
    public class ContactList
    {
    }

    /// <summary>Axis-aligned box around a geom's world vertices.</summary>
    public class AABB
    {
        // Shapes this close count as touching: a body placed exactly on a floor after a camera
        // offset was taken from both positions may end up a float rounding step away.
        internal const float Slop = 0.01f;

        internal Vector2 m_Min;
        internal Vector2 m_Max;

        /// <summary>True when the boxes overlap or touch.</summary>
        public static bool Intersect(ref AABB aabb1, ref AABB aabb2)
        {
            return aabb1.m_Min.X <= aabb2.m_Max.X + Slop && aabb2.m_Min.X <= aabb1.m_Max.X + Slop
                && aabb1.m_Min.Y <= aabb2.m_Max.Y + Slop && aabb2.m_Min.Y <= aabb1.m_Max.Y + Slop;
        }
    }
}
