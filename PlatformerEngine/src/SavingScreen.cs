using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlatformerEngine
{
    /// <summary>
    /// Display Saving Screen
    /// </summary>
    internal static class SavingScreen
    {
        #region Declaration(s)

        /// <summary>
        /// Background
        /// </summary>
        public static Texture2D m_BackgroundTexture;
        /// <summary>
        /// Menu element texture
        /// </summary>
        public static Texture2D m_MenuElementTexture;
        /// <summary>
        /// Image Rectangle
        /// </summary>
        public static Rectangle m_ImageRect;
        /// <summary>
        /// Position
        /// </summary>
        public static Vector2 m_ImagePos;
        /// <summary>
        /// To show or not to
        /// </summary>
        public static bool m_IsScreen = false;
        /// <summary>
        /// Should go back
        /// </summary>
        public static bool m_ShouldGoBack;
        /// <summary>
        /// Index
        /// </summary>
        public static int m_Index = 0;
        /// <summary>
        /// Count Time
        /// </summary>
        public static double m_CountTime = 0;
        /// <summary>
        /// Opacity passed to the draw colour, kept between 0 and 1; ShowScreen starts it at 0 and
        /// StopScreen at 1.
        /// </summary>
        private static float m_Alpha = 1f; // Fade in and out screen
        /// <summary>
        /// Alpha change per millisecond of game time, so a full fade in or out takes about 1000 ms.
        /// </summary>
        private static float m_AlphaSpeed = 0.001f;
        public static bool m_FadeOut, m_FadeIn;
        private static double m_CurrentDelayTime;
        #endregion

        /// <summary>
        /// When finished - stop
        /// </summary>
        public static void StopScreen()
        {
            // Fading out from full opacity, so at 0.001 per ms the indicator disappears about a
            // second later.
            m_Alpha = 1;
            m_FadeOut = true;
        }
        /// <summary>
        /// Show
        /// </summary>
        public static void ShowScreen()
        {
            // Starts fully transparent so the fade-in ramps up from 0 in Update.
            m_Alpha = 0;
            m_FadeOut = false;
            m_CurrentDelayTime = 0;
            m_ShouldGoBack = false;
            m_FadeIn = true;
            m_CountTime = 0;
            m_Index = 0;
            // Source rectangle of the first animation frame; each frame is a 290 by 18 strip on
            // row 1235 of the sheet.
            m_ImageRect = new Rectangle(0, 1235, 290, 18); //default we show first square
            m_IsScreen = true;
        }

        /// <summary>
        /// Initilise the Saving logo
        /// </summary>
        /// <param name="inBackgroundTexture">Texture</param>
        /// <param name="inGame">game</param>
        public static void Init(ref Texture2D inBackgroundTexture, Game inGame)
        {
            // Only the sprite sheet is kept; m_BackgroundTexture is not assigned here.
            m_MenuElementTexture = inBackgroundTexture;

            m_ImageRect = new Rectangle(0, 1235, 290, 18); //default we show first square

            m_ImagePos = Vector2.Zero;
            // Fixed screen coordinates for the indicator; they do not follow the viewport size.
            m_ImagePos.X = 495f;
            m_ImagePos.Y = 570f;

        } // Init



        /// <summary>
        /// Update and run the Saving Screen
        /// </summary>
        /// <param name="inGameTime">GameTime</param>
        public static bool Update(GameTime inGameTime)
        {
            if (m_IsScreen)
            {
                if (!m_FadeOut)
                {
                    m_CurrentDelayTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                    // After 3000 ms of display time the fade-out starts on its own, even if
                    // StopScreen is never called.
                    if (m_CurrentDelayTime > 3000)
                    {
                        m_FadeIn = false;
                        m_FadeOut = true;
                        m_CurrentDelayTime = 0;
                    }
                }
                //Change the Animation
                m_CountTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                // Frames advance every 66 ms; the timer is reset to 0, not reduced by 66, so
                // leftover time is dropped.
                if (m_CountTime >= 66)
                {
                    m_CountTime = 0;
                    m_Index++;
                    // Five frames, indices 0 to 4; frame 4 starts at X = 4 * 290 = 1160 on the
                    // sheet.
                    if (m_Index > 4) { m_Index = 0; } // If we are done, we restart
                    //Change to next in the wheel
                    m_ImageRect.X = m_Index * 290;
                }
                if (m_FadeIn)
                {
                    // Scaled by elapsed milliseconds so the fade speed does not depend on frame
                    // rate; at 16 ms per frame alpha grows by 0.016.
                    m_Alpha += m_AlphaSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    if (m_Alpha >= 1f)
                    {
                        m_Alpha = 1f;
                        m_FadeIn = false;
                    }
                }
                // Checked after the fade-in, so when both flags are set in the same frame the
                // fade-in increment and fade-out decrement cancel out.
                if (m_FadeOut)
                {
                    m_Alpha -= m_AlphaSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    // The indicator is hidden as soon as alpha reaches 0; m_Alpha itself is not
                    // clamped and may go slightly negative.
                    if (m_Alpha <= 0)
                    {
                        m_IsScreen = false;
                    } // IF
                } //Fade out

            }
            return false;
        } //Update


        /// <summary>
        /// Draw du Menu element (boxes)
        /// </summary>
        /// <param name="inSpriteBatch">SpriteBatch</param>
        public static bool Draw(SpriteBatch inSpriteBatch)
        {
            if (m_IsScreen)
            {
                // Layer depth 1 draws the indicator behind other sprites only when the batch sorts
                // by depth.
                inSpriteBatch.Draw(m_MenuElementTexture, m_ImagePos, m_ImageRect, new Color(Color.White, m_Alpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }
            return false;
        } // Draw	
    }
}
