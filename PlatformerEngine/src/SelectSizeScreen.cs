/*
 * Lets the player resize and recentre the rendered frame before saving it, using one set of static
 * fields that the rest of the game reads. Init must run first, because it loads the background,
 * fetches the input handler and sets the scale to 1,1 with a 1280x720 render rectangle. Each
 * Update moves the X or Y scale by 0.02 within 0.8 to 2.0 and rebuilds MatrixScale through
 * UpdateMatrixScale. Accept sets m_ShouldGoBack and asks for the size to be saved. After that
 * Update returns true, and the next Draw clears IsScreen and returns true until CallScreenUp arms
 * the screen again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using GameLibraries;

namespace PlatformerEngine
{
    static class SelectSizeScreen
    {
        public static bool ToggleScreenHack;
        /// <summary>
        /// Holds the chosen scale, which UpdateMatrixScale turns into MatrixScale.
        /// </summary>
        public static ScreenSize ScreenSizeStruct;
        
        public static Texture2D m_Background;
        public static Matrix MatrixScale;
        public static IInputHandler m_IHandler;
        public static Rectangle m_RenderRectangle;
        public static bool IsScreen;
        /// <summary>
        /// Moves opposite to the scale in the same 0.02 steps and starts at 1,1. Only its Y feeds
        /// the render rectangle height.
        /// </summary>
        private static Vector2 m_RenderOffset;
        public static Game m_Game;


        public static void Init(ref Game inGame)
        {
            m_Game = inGame;
            m_Background = inGame.Content.Load<Texture2D>("menu_screensize");

            ScreenSizeStruct.ScreenScale = new Vector2(1.0f, 1.0f);
            m_RenderOffset = new Vector2(1.0f, 1.0f);

            // The input handler has to be registered in inGame.Services before Init, because
            // Update reads m_IHandler on every call.
            m_IHandler = (IInputHandler)(inGame.Services.GetService(typeof(IInputHandler)));
            MatrixScale = Matrix.CreateScale(ScreenSizeStruct.ScreenScale.X, ScreenSizeStruct.ScreenScale.Y, 1.0f);
            m_RenderRectangle = new Rectangle(0, 0, 1280, 720);
        }


        public static bool m_ShouldGoBack = false;

        /// <summary>
        /// Returns true only on the calls after Accept has set m_ShouldGoBack. Accept does not stop
        /// the arrow checks that follow in the same frame.
        /// </summary>
        public static bool Update(GameTime gameTime)
        {
            if (m_ShouldGoBack)
                return true;

            if (Utils.AcceptPressed())
            {
                m_ShouldGoBack = true;
                LevelHelper.RequestSaveScreenSize();
                PauseScreen.SoundManager.Play("FX - interface2");
            }

            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) ||
                m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) ||
                PlayerControl.WasGamePadKeyPress("Up", true) ||
                PlayerControl.WasGamePadKeyPress("Up", false))
            {
                // The guard uses >=, so at exactly 0.8 a press still subtracts, clamps straight
                // back to 0.8 and plays the sound.
                if (ScreenSizeStruct.ScreenScale.Y >= 0.8f)
                {
                    ScreenSizeStruct.ScreenScale.Y -= (float)0.02000f;
                    m_RenderOffset.Y += (float)0.02000f;

                    // Clamp example: Y 0.81 minus 0.02 gives 0.79, which becomes 0.8 with offset
                    // 1.2.
                    if (ScreenSizeStruct.ScreenScale.Y <= 0.8f)
                    {
                        ScreenSizeStruct.ScreenScale.Y = 0.8f;
                        m_RenderOffset.Y = 1.2f;
                    }
                    UpdateMatrixScale();
                    PauseScreen.SoundManager.Play("FX - interface2");
                }
            }
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) ||
                m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) ||
                PlayerControl.WasGamePadKeyPress("Down", true) ||
                PlayerControl.WasGamePadKeyPress("Down", false))
            {
                // Growing has no lower guard. The only limit is the 2.0 clamp below.
                ScreenSizeStruct.ScreenScale.Y += (float)0.02000f;
                m_RenderOffset.Y -= (float)0.02000f;

                // Pins both the scale and the offset at 2.0 for this axis.
                if (ScreenSizeStruct.ScreenScale.Y >= 2.0f)
                {
                    ScreenSizeStruct.ScreenScale.Y = 2.0f;
                    m_RenderOffset.Y = 2.0f;
                }

                UpdateMatrixScale();
                PauseScreen.SoundManager.Play("FX - interface2");
            }
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) ||
                m_IHandler.KeyboardState.WasKeyPressed(Keys.Left) ||
                PlayerControl.WasGamePadKeyPress("Left", true) ||
                PlayerControl.WasGamePadKeyPress("Left", false))
            {
                // Same step, guard and 0.8 clamp as the vertical shrink, applied to X.
                if (ScreenSizeStruct.ScreenScale.X >= 0.8f)
                {
                    ScreenSizeStruct.ScreenScale.X -= (float)0.02000f;
                    m_RenderOffset.X += (float)0.02000f;

                    if (ScreenSizeStruct.ScreenScale.X <= 0.8f)
                    {
                        ScreenSizeStruct.ScreenScale.X = 0.8f;
                        m_RenderOffset.X = 1.2f;
                    }
                    UpdateMatrixScale();
                    PauseScreen.SoundManager.Play("FX - interface2");
                }
            }
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.D) ||
                m_IHandler.KeyboardState.WasKeyPressed(Keys.Right) ||
                PlayerControl.WasGamePadKeyPress("Right", true) ||
                PlayerControl.WasGamePadKeyPress("Right", false))
            {
                // Same step and 2.0 clamp as the vertical grow, applied to X.
                ScreenSizeStruct.ScreenScale.X += (float)0.02000f;
                m_RenderOffset.X -= (float)0.02000f;


                if (ScreenSizeStruct.ScreenScale.X >= 2.0f)
                {
                    ScreenSizeStruct.ScreenScale.X = 2.0f;
                    m_RenderOffset.X = 2.0f;
                }

                UpdateMatrixScale();
                PauseScreen.SoundManager.Play("FX - interface2");
            }

            return false;
        }

        /// <summary>
        /// Re-arms the screen: clears the go-back flag so Update reads input again, and marks the
        /// screen as shown.
        /// </summary>
        public static void CallScreenUp()
        {
            m_ShouldGoBack = false;
            IsScreen = true;
        }

        /// <summary>
        /// Draws the background through MatrixScale inside its own Begin and End pair, so it must
        /// not be called while inSpriteBatch is already begun.
        /// </summary>
        public static bool Draw(GameTime gameTime, ref SpriteBatch inSpriteBatch)
        {
            inSpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, MatrixScale);
            inSpriteBatch.Draw(m_Background, new Rectangle(0, 0, 1280, 720), Color.White);
            inSpriteBatch.End();

            // Draw is where IsScreen is turned off, so the screen stays marked as shown for one
            // more frame after Update first returns true.
            if (m_ShouldGoBack)
            {
                IsScreen = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scales first and then translates, so the shift is applied in screen space.
        /// </summary>
        public static void UpdateMatrixScale()
        {
            MatrixScale = Matrix.CreateScale(ScreenSizeStruct.ScreenScale.X, ScreenSizeStruct.ScreenScale.Y, 1.0f);
            // Example: X scale 0.8 shrinks 1280 to 1024 and shifts it by 128 (640 * 0.2), leaving
            // 128 pixels on each side. Y scale 0.8 shifts it by 64 (320 * 0.2).
            MatrixScale *= Matrix.CreateTranslation(640 * (1 - ScreenSizeStruct.ScreenScale.X), 320 * (1 - ScreenSizeStruct.ScreenScale.Y), 0);

            // Only the height follows the offset. Example: offset Y 1.2 gives 720 + 1024 * 0.2 =
            // 924.8, which the cast cuts to about 924.
            m_RenderRectangle.Height = (int)(720 + (1024 * (m_RenderOffset.Y - 1)));
        }
    }
}
