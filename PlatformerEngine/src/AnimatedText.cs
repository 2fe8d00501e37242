/*
 * Draws one fixed string centred on a point placed as a fraction of the title-safe area, and makes
 * it bob up and down between two vertical offset limits. Update moves the offset each frame and
 * Draw reads it, so both must be called for the text to move. The Selected flag only switches
 * which of the two colours Draw uses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    class AnimatedText
    {
        // Info
        private String m_Text;
        /// <summary>
        /// Measured once in the constructor; half of it is the draw origin, which centres the
        /// string on its computed point.
        /// </summary>
        private Vector2 m_TextLength;
        // Rendering
        private SpriteFont m_Font;
        private Color m_SpriteColor;
        private Color m_SelectedColor;
        private Game m_Game;
        private bool m_IsSelected;
        // Position and Movement
        private Vector2 m_CurrentOffset = Vector2.Zero;
        private Vector2 m_OffsetMaxLimits = Vector2.Zero;
        private Vector2 m_OffsetMinLimits = Vector2.Zero;
        private Vector2 m_CurrentOffsetSpeed = Vector2.Zero;
        private Vector2 m_MaxOffsetSpeed = Vector2.Zero;
        /// <summary>
        /// Fractions of the title-safe width and height, e.g. (0.5, 0.3) on a 1280x720 area puts
        /// the text centre at (640, 216) before the offset is added.
        /// </summary>
        private Vector2 m_PositionPercentage = Vector2.Zero;
        // Title SAFE AREA
        protected Rectangle m_TitleSafeArea;

        public AnimatedText( ref SpriteFont inSpriteFont, ref Game inGame, string inText, Vector2 inOffsetMaxLimits, Vector2 inOffsetMinLimits, Vector2 inMaxOffsetSpeed, Vector2 inPositionPercentage, Color inColor, Color inSelectedColor)
        {
            m_Game = inGame;
            m_OffsetMaxLimits = inOffsetMaxLimits;
            m_OffsetMinLimits = inOffsetMinLimits;
            m_MaxOffsetSpeed = inMaxOffsetSpeed;
            m_CurrentOffsetSpeed = inMaxOffsetSpeed;
            m_PositionPercentage = inPositionPercentage;
            m_Font = inSpriteFont;
            m_SpriteColor = inColor;
            m_Text = inText;
            m_TextLength = m_Font.MeasureString(m_Text);
            m_SelectedColor = inSelectedColor;
            // Rectangle is a struct, so the safe area is copied at construction and later viewport
            // changes are not seen.
            m_TitleSafeArea = inGame.GraphicsDevice.Viewport.TitleSafeArea;
        }

        public bool Selected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        public void Draw( GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            if (m_IsSelected == true)
            {
                // Position is safe-area size times percentage plus the current offset, drawn at
                // scale 1 and layer depth 0.2.
                inSpriteBatch.DrawString(m_Font, m_Text, new Vector2(m_TitleSafeArea.Width * m_PositionPercentage.X + m_CurrentOffset.X, m_TitleSafeArea.Height * m_PositionPercentage.Y + m_CurrentOffset.Y), m_SelectedColor, 0.0f, m_TextLength/2, 1.0f, SpriteEffects.None, 0.2f);
            }
            else
            {
                inSpriteBatch.DrawString(m_Font, m_Text, new Vector2(m_TitleSafeArea.Width * m_PositionPercentage.X + m_CurrentOffset.X, m_TitleSafeArea.Height * m_PositionPercentage.Y + m_CurrentOffset.Y), m_SpriteColor, 0.0f, m_TextLength / 2, 1.0f, SpriteEffects.None, 0.2f);
            }
        }

        public void Update(GameTime gameTime)
        {
            // Only Y oscillates; X of the offset is never changed here. The direction flips before
            // the step, so the offset can pass a limit by one frame's step, e.g. speed 0.01 over
            // 16 ms moves 0.16.
            if (m_CurrentOffset.Y >= m_OffsetMaxLimits.Y)
            {
                m_CurrentOffsetSpeed.Y = -m_MaxOffsetSpeed.Y;
            }
            else if( m_CurrentOffset.Y <= m_OffsetMinLimits.Y)
            {
                m_CurrentOffsetSpeed.Y = m_MaxOffsetSpeed.Y;
            }
            // Speed is per millisecond of elapsed game time, so the bobbing rate does not depend
            // on frame rate.
            m_CurrentOffset.Y += m_CurrentOffsetSpeed.Y * (float)gameTime.ElapsedGameTime.TotalMilliseconds;

        }
    }
}
