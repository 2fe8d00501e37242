/*
 * Draws a small button prompt from the move-list texture just above a given point. CallScreen
 * places it and restarts its animation, SetShow hides or shows it, and Draw advances the frame and
 * draws it while shown. BOne chooses the 32-wide frame row or the 64-wide frame row.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    // Press either B or Y popup to be used in the game
    class PressBPopUp
    {
        protected Game m_Game;
        protected Camera m_Camera;
        protected ObstacleBlockManager m_OBM;

        protected bool m_BOne;

        protected bool m_ShouldShow;
        protected bool m_IsColliding;
        protected bool m_prevCollidingState;

        protected Rectangle m_Rect;
        protected Vector2 m_Position;

        protected float m_TimeSinceLastUpdate;
        protected int m_X;
        protected float m_TimeElapsed;

        public PressBPopUp(Game inGame, ref Camera inCamera, bool BOne)
        {
            m_Game = inGame;
            m_Camera = inCamera;
            m_BOne = BOne;
            if (m_BOne)
            {
                // Starting rectangle only; Draw replaces it before anything is drawn.
                m_Rect = new Rectangle(0, 2964, 32, 32);
            }
            else
            {
                m_Rect = new Rectangle(0, 2964 + 32, 64, 32);
            }
        }
        #region PopUp Methods
        public void CallScreen(ref Vector2 Position)
        {
            m_ShouldShow = true;
            m_Position.X = Position.X - 32;
            m_Position.Y = Position.Y - 44; //button popup animation placement adjustment
            // Resetting the frame column replays the animation from the start each time the prompt
            // is called.
            m_X = 0;
        }

        public void SetShow(bool value)
        {
            m_ShouldShow = value;
        }
        #endregion
        public void Draw(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            if (!m_ShouldShow)
                return;

            m_TimeElapsed = (float)inGameTime.ElapsedGameTime.TotalSeconds;
            m_TimeSinceLastUpdate += m_TimeElapsed;

            // The column advances on each Draw with positive elapsed time and stops at 2, so it
            // reaches 2 on the second Draw after CallScreen.
            if (m_TimeSinceLastUpdate > 0)
            {
                if (m_X < 2)
                {
                    m_X += 1;
                }
                m_TimeSinceLastUpdate = 0f;
            }
            
            if (m_BOne)
            {
                // Row top is 32 * 3 * 12 + 1 = 1153 and the column is m_X times 32; the wide
                // variant uses 1185 and steps of 64.
                m_Rect = new Rectangle(m_X * 32, 32 * 3 * 12 + 1, 32, 32);
            }
            else
            {
                m_Rect = new Rectangle(m_X * 64, 32 * 3 * 12 + 33, 64, 32);
            }


            // Drawn unscaled and untinted at layer depth 1 with no origin, so m_Position is the
            // sprite's top-left corner.
            if(m_ShouldShow)
                inSpriteBatch.Draw(EnemyHelper.m_MoveListTextureP1, m_Position, m_Rect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
        }
    }
}
