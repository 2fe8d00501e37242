// Stands in for Farseer Physics 2.x (FarseerGames.FarseerPhysics.Dynamics.Body): a placement for
// geoms. The game places bodies by setting Position; nothing integrates velocity or forces.
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        /// <summary>Two static geoms are never tested against each other.</summary>
        public bool IsStatic;
        /// <summary>Kept for the callers; no body falls.</summary>
        public bool IgnoreGravity;

        private Vector2 m_Position;
        private float m_Rotation;
        internal List<Geom> m_Geoms = new List<Geom>();
        internal bool m_IsDisposed;

        internal Body()
        {
        }

        /// <summary>Setting it moves the body's geoms (world vertices and AABB) at once.</summary>
        public Vector2 Position
        {
            get { return m_Position; }
            set
            {
                m_Position = value;
                RefreshGeoms();
            }
        }

        /// <summary>In radians, about the body's position; rotates the body's geoms at once.</summary>
        public float Rotation
        {
            get { return m_Rotation; }
            set
            {
                m_Rotation = value;
                RefreshGeoms();
            }
        }

        private void RefreshGeoms()
        {
            foreach (Geom geom in m_Geoms)
            {
                geom.Refresh();
            }
        }

        /// <summary>Marks the body for removal at the simulator's next Update; repeatable.</summary>
        public void Dispose()
        {
            m_IsDisposed = true;
        }
    }
}
