/*
 * Keeps a spawn location in grid cells and converts it to world units at 32 per cell. A
 * second-player spawn two cells to the right is built the first time it is asked for and reused
 * after that.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace PlatformerEngine
{
    public class SpawnPoint
    {
        protected Vector2 m_WorldPosition = Vector2.Zero;
        protected bool m_IsActivated;
        protected SpawnPoint m_TwoPlayerSpawnPoint;
        public SpawnPoint(Vector2 inWorldPosition)
        {
            m_WorldPosition = inWorldPosition;
        }

        public Vector2 WorldPositionByGrid
        {
            get { return m_WorldPosition; }
        }

        public Vector2 WorldPosition
        {
            // Grid (3, 5) gives world (96, 160).
            get { return m_WorldPosition * 32; }
        }

        public SpawnPoint GetTwoPlayerSpawnPoint
        {
            get {
                if (m_TwoPlayerSpawnPoint != null)
                    return m_TwoPlayerSpawnPoint;
                else
                {
                    // Built from grid coordinates, so grid (3, 5) gives a partner at grid (5, 5),
                    // which is world (160, 160); later calls return this same object.
                    m_TwoPlayerSpawnPoint = new SpawnPoint(this.WorldPositionByGrid + new Vector2(2, 0));
                    return m_TwoPlayerSpawnPoint;
                }
            }
        }
    }
}
