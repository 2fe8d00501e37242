/*
 * Runs one falling 32-pixel tile. SetAlive arms it with a duration, a per-millisecond speed and a
 * start position, and each Update then moves it along Y until the duration runs out. After that it
 * plays a crash animation while it keeps falling, and finally it marks itself Dead. Draw shows it
 * only until then, and all movement and animation go through the owned ObstacleBlockManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    /// <summary>
    /// This is a static Falling foreground that follows the player.
    /// </summary>
    public class FallingForeGround
    {

        #region Member Variables

        protected ObstacleBlockManager m_OBM;
        /// <summary>
        /// Holds the start position given to SetAlive; falling moves the block manager and leaves
        /// this field unchanged.
        /// </summary>
        public Vector2 m_WorldPosition;

        protected Vector2[] m_CrashingSequence = new Vector2[] { new Vector2(0,48), new Vector2(1,48), new Vector2(2,48), new Vector2(3,48) };
        protected Camera m_Camera;
        protected int[] m_CrashingTiming = new int[] { 66, 66, 66, 66 };
        
		protected double m_CurrentTime;

        protected Boolean m_Decayed;

        public bool Dead;

        protected int m_MaxDecayTime;

        protected float m_Speed;
        
        protected Vector2[] m_StopSequence;
        protected int[] m_StopTiming;
        #endregion

        #region Constructor
        public FallingForeGround(ref Texture2D inTexture, Game inGame, ref Camera inCamera)
        {

            m_Camera = inCamera;
            m_WorldPosition = Vector2.Zero;
            // Both sprite-sheet arguments are the same texture, making a single 1x1 block of 32x32
            // tiles that shows sheet cell (0,48).
            m_OBM = new ObstacleBlockManager(ref inTexture, ref inTexture, new Vector2(32, 32), new Point(1, 1), ref inCamera, Vector2.Zero, new Vector2(0,48));
            m_StopSequence = new Vector2[] { new Vector2(0, 48), new Vector2(0, 48) };
            m_StopTiming = new int[] { 66, 66 };
        }

        public void SetAlive(int inMaxDecayTime, float inSpeed, Vector2 inWorldPosition)
        {
            // Calling this again fully rearms an instance, so one object can be reused after Dead
            // turns true.
            m_CurrentTime = 0;
            m_Decayed = false;
            m_MaxDecayTime = inMaxDecayTime;
            m_Speed = inSpeed;
            m_WorldPosition = inWorldPosition;
            m_OBM.SetPosition(m_WorldPosition);
            Dead = false;
        }
        #endregion

        #region Draw Method
        public void Draw(SpriteBatch inSpriteBatch)
        {
            if (!Dead)
            {
                m_OBM.Draw(inSpriteBatch);
            }
        }
        #endregion

        #region Update Method

        public void Update(GameTime gameTime)
        {
            m_OBM.Update(gameTime);

            if (!m_Decayed)
            {
                m_CurrentTime += gameTime.ElapsedGameTime.TotalMilliseconds;

                // With m_MaxDecayTime 1000 and 16 ms frames, the 63rd update crosses the limit,
                // and on that frame the tile does not move.
                if (m_CurrentTime >= m_MaxDecayTime)
                {
                    m_Decayed = true;
                    m_CurrentTime = 0;

                    m_OBM.AllowAnimation(m_CrashingSequence, m_CrashingTiming, false);
                }
                else
                {
                    // Speed is per millisecond, so speed 0.2 on a 16 ms frame moves the tile 3.2
                    // units along Y.
                    m_OBM.MoveY(m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                }
            }
            else
            {
                if (m_Decayed && !Dead)
                {
                    m_OBM.MoveY(m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);

                    // Dead is set only after the crash sequence finishes; the stop sequence then
                    // restarts at its first frame, though Draw no longer shows it.
                    if (m_OBM.IsAnimationFinished)
                    {
                        Dead = true;
                        m_OBM.AllowAnimation(m_StopSequence, m_StopTiming, false);
                        m_OBM.AnimationIndex = 0;
                    }
                }
            }
        }

        

        #endregion


    }
}
