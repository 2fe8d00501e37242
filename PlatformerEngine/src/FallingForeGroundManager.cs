/*
 * Keeps a pool of 20 falling foreground objects that share one texture, game and camera, and
 * reuses them instead of creating new ones. Activate gives every object random values and then
 * starts the pool. While the pool is started, Update revives any object reporting Dead before
 * updating it, and Draw draws the pool. Stop halts both updating and drawing without resetting the
 * objects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace PlatformerEngine
{
    public class FallingForeGroundManager
    {
        protected Random m_RandomGenerator;

        protected List<FallingForeGround> m_FFGList;
        protected bool m_Started;

        public FallingForeGroundManager(ref Texture2D inTexture, Game inGame, ref Camera inCamera)
        {
            m_FFGList = new List<FallingForeGround>();
            for (int i = 0; i < 20; i++)
            {
                m_FFGList.Add(new FallingForeGround(ref inTexture, inGame, ref inCamera));
            }
            m_RandomGenerator = new Random();

        }
        public void Activate()
        {
            for (int i = 0; i < m_FFGList.Count; i++)
            {
                HandleRevive(i);
            }
            m_Started = true;
        }
        public void Stop()
        {
            m_Started = false;
        }
        public void Draw(SpriteBatch inSpriteBatch)
        {
            if (m_Started)
            {
                for (int i = 0; i < m_FFGList.Count; i++)
                {
                    m_FFGList[i].Draw(inSpriteBatch);
                }
            }
        }
        /// <summary>
        /// Reuses the slot with fresh random arguments: an integer from 700 to 2999, a float in
        /// [0.1, 1.1), and a start point with X from 32 to 1247 and a negative Y from -20 to -1.
        /// </summary>
        public void HandleRevive(int index)
        {
            m_FFGList[index].SetAlive(m_RandomGenerator.Next(700, 3000), (float)(m_RandomGenerator.NextDouble() + 0.1), new Vector2(m_RandomGenerator.Next(32, 1248), m_RandomGenerator.Next(-20, 0)));
        }
        public void Update(GameTime gameTime)
        {
            if (m_Started)
            {
                for (int i = 0; i < m_FFGList.Count; i++)
                {
                    // Reviving before Update means a slot that died last frame is updated from its
                    // new start point in this same frame.
                    if (m_FFGList[i].Dead)
                    {
                        HandleRevive(i);
                    }
                    m_FFGList[i].Update(gameTime);
                }
            }
        }
    }
}
