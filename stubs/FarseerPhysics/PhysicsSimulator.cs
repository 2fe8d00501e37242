// Stands in for Farseer Physics 2.x (FarseerGames.FarseerPhysics.PhysicsSimulator): keeps the geoms
// and, at each Update, reports which pairs touch through the geoms' OnCollision and OnSeparation.
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics
{
    /// <summary>A geom's category; the game compares ToString() with "Cat1".."Cat31".</summary>
    [System.Flags]
    public enum CollisionCategory
    {
        Cat1 = 1 << 0, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4, Cat6 = 1 << 5,
        Cat7 = 1 << 6, Cat8 = 1 << 7, Cat9 = 1 << 8, Cat10 = 1 << 9, Cat11 = 1 << 10, Cat12 = 1 << 11,
        Cat13 = 1 << 12, Cat14 = 1 << 13, Cat15 = 1 << 14, Cat16 = 1 << 15, Cat17 = 1 << 16,
        Cat18 = 1 << 17, Cat19 = 1 << 18, Cat20 = 1 << 19, Cat21 = 1 << 20, Cat22 = 1 << 21,
        Cat23 = 1 << 22, Cat24 = 1 << 23, Cat25 = 1 << 24, Cat26 = 1 << 25, Cat27 = 1 << 26,
        Cat28 = 1 << 27, Cat29 = 1 << 28, Cat30 = 1 << 29, Cat31 = 1 << 30
    }

    public class PhysicsSimulator
    {
        /// <summary>Kept for the callers; pairs are always tested with the separating axis test.</summary>
        public static NarrowPhaseCollider NarrowPhaseCollider = NarrowPhaseCollider.SAT;

        /// <summary>Kept for the callers; there are no diagnostics.</summary>
        public bool EnableDiagnostics;

        internal List<Geom> m_Geoms = new List<Geom>();
        private List<Body> m_Bodies = new List<Body>();
        private List<Geom> m_GeomsToAdd = new List<Geom>();
        private List<Geom> m_GeomsToRemove = new List<Geom>();
        private List<Body> m_BodiesToAdd = new List<Body>();
        private List<Body> m_BodiesToRemove = new List<Body>();
        // Pairs (earlier geom in the list first) that touched at the last Update.
        private HashSet<(Geom, Geom)> m_Touching = new HashSet<(Geom, Geom)>();
        private ContactList m_Contacts = new ContactList();

        /// <summary>Gravity is not applied: the game places every body itself.</summary>
        public PhysicsSimulator(Vector2 gravity)
        {
        }

        /// <summary>Takes effect at the next Update.</summary>
        public void Add(Geom geometry)
        {
            m_GeomsToRemove.Remove(geometry);
            if (!m_Geoms.Contains(geometry) && !m_GeomsToAdd.Contains(geometry))
            {
                m_GeomsToAdd.Add(geometry);
            }
        }

        internal void Add(Body body)
        {
            m_BodiesToRemove.Remove(body);
            if (!m_Bodies.Contains(body) && !m_BodiesToAdd.Contains(body))
            {
                m_BodiesToAdd.Add(body);
            }
        }

        /// <summary>Takes effect at the next Update; nothing happens for a geom not added.</summary>
        public void Remove(Geom geometry)
        {
            m_GeomsToAdd.Remove(geometry);
            m_GeomsToRemove.Add(geometry);
        }

        /// <summary>Takes effect at the next Update; nothing happens for a body not added.</summary>
        public void Remove(Body body)
        {
            m_BodiesToAdd.Remove(body);
            m_BodiesToRemove.Add(body);
        }

        /// <summary>The first geom that holds the point strictly inside, or null.</summary>
        public Geom Collide(Vector2 point)
        {
            foreach (Geom geom in m_Geoms)
            {
                if (geom.Collide(point))
                {
                    return geom;
                }
            }
            return null;
        }

        /// <summary>Applies pending adds and removes (disposed geoms and bodies go too), then calls
        /// OnCollision on both geoms of every touching pair and OnSeparation on both geoms of
        /// every pair that touched last time and no longer does.</summary>
        public void Update(float dt)
        {
            m_Geoms.AddRange(m_GeomsToAdd);
            m_Bodies.AddRange(m_BodiesToAdd);
            m_Geoms.RemoveAll(g => g.m_IsDisposed || m_GeomsToRemove.Contains(g));
            m_Bodies.RemoveAll(b => b.m_IsDisposed || m_BodiesToRemove.Contains(b));
            m_GeomsToAdd.Clear();
            m_BodiesToAdd.Clear();
            m_GeomsToRemove.Clear();
            m_BodiesToRemove.Clear();

            HashSet<(Geom, Geom)> touching = new HashSet<(Geom, Geom)>();
            for (int i = 0; i < m_Geoms.Count; i++)
            {
                Geom a = m_Geoms[i];
                for (int j = i + 1; j < m_Geoms.Count; j++)
                {
                    Geom b = m_Geoms[j];
                    if (!a.CollisionEnabled || !b.CollisionEnabled || (a.Body.IsStatic && b.Body.IsStatic)
                        || (a.CollisionGroup != 0 && a.CollisionGroup == b.CollisionGroup) || !a.Collide(b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (a.OnCollision != null)
                    {
                        a.OnCollision(a, b, m_Contacts);
                    }
                    if (b.OnCollision != null)
                    {
                        b.OnCollision(b, a, m_Contacts);
                    }
                }
            }
            foreach ((Geom a, Geom b) in m_Touching)
            {
                if (touching.Contains((a, b)) || !m_Geoms.Contains(a) || !m_Geoms.Contains(b))
                {
                    continue;
                }
                if (a.OnSeparation != null)
                {
                    a.OnSeparation(a, b);
                }
                if (b.OnSeparation != null)
                {
                    b.OnSeparation(b, a);
                }
            }
            m_Touching = touching;
        }
    }
}
