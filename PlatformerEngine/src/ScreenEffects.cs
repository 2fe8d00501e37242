using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// Class for handling different screen effects
    /// </summary>
    static class ScreenEffects
    {

        /// <summary>
        /// All effect state is static and shared, so only one effect runs at a time and starting a
        /// new one replaces the current one.
        /// </summary>
        public static SCREENEFFECTS m_CurrentScreenEffects = SCREENEFFECTS.NONE;
        /// <summary>
        /// For the blink and the cinematic bars, true means the bars move away from the screen and
        /// false means they move in to cover it.
        /// </summary>
        public static bool m_EffectCanceled = false;

        // Input handler
        public static IInputHandler m_IHandler;

        // Texture for cinematic (that black thing that comes up from the top and from the bottom)
        public static Texture2D m_CinematicTextureUp;
        public static Texture2D m_CinematicTextureDown;
        // Texture for full screen-flash
        public static Texture2D m_FlashTexture;
        public static Texture2D m_FlashBlackTexture;
        // Texture for screen close
        public static Texture2D m_BlinkTextureUp;
        public static Texture2D m_BlinkTextureDown;

        // Position for the textures
        public static Vector2 m_CinematicUpPos;
        public static Vector2 m_CinematicDownPos;

        public static Vector2 m_FlashPos;

        public static Vector2 m_BlinkUpPos;
        public static Vector2 m_BlinkDownPos;

        /// <summary>
        /// Each effect moves at m_EffectSpeed per millisecond and loses m_DeclineSpeed of speed per
        /// millisecond, so it slows down and stops when the speed reaches zero.
        /// </summary>
        public static float m_EffectLength;
        public static float m_EffectSpeed;
        public static float m_DeclineSpeed;
        /// <summary>
        /// Opacity of the flash overlay, from 1 (fully covering) to 0 (invisible).
        /// </summary>
        public static float m_Alpha=1;

        /// <summary>
        /// Set to true once an effect has reached its end state, so callers can poll for
        /// completion.
        /// </summary>
        public static bool m_EffectFinishUpdating = false;

        public static float m_MaxDelayTime;
        public static float m_CurrentTime;


        public static Color m_ColorFlash = new Color();
        public static Color m_ColorBlink = new Color();
        public static Color m_ColorCinematic = new Color();

        /// <summary>
        /// This method creates a texture for the effects. It automatically creates a
        /// white texture that can be colored from where it's used.
        /// </summary>
        /// <param name="width">The width of the texture.</param>
        /// <param name="height">The height of the texture.</param>
        /// <param name="inGame">Instance to the game object.</param>
        /// <returns>The created 2D Texture.</returns>
        public static Texture2D CreateTexture(int width, int height, Game inGame)
        {
            // Create the texture
            Texture2D NewTex = new Texture2D(inGame.GraphicsDevice, width, height, false, SurfaceFormat.Color);

            //Just create an array with a specific color (white here to be able to color the texture)
            int noOfElements = width * height;
            Color[] col = new Color[noOfElements];

            for (int i = 0; i < noOfElements; i++)
            {
                col[i] = Color.White;
            }

            //Save the array to the texture
            NewTex.SetData<Color>(col);

            //Return the texture
            return NewTex;
        }

        /// <summary>
        /// Same as the overload above, but fills the texture with the given color instead of white,
        /// so tinting at draw time starts from that color.
        /// </summary>
        public static Texture2D CreateTexture(int width, int height, Game inGame, Color inColor)
        {
            // Create the texture
            Texture2D NewTex = new Texture2D(inGame.GraphicsDevice, width, height, false, SurfaceFormat.Color);

            //Just create an array with the given color
            int noOfElements = width * height;
            Color[] col = new Color[noOfElements];

            for (int i = 0; i < noOfElements; i++)
            {
                col[i] = inColor;
            }

            //Save the array to the texture
            NewTex.SetData<Color>(col);

            //Return the texture
            return NewTex;
        }

        /// <summary>
        /// Must run before ShowEffects and Draw, because both rely on the textures and starting
        /// positions set here. The sizes assume a 1280x720 screen.
        /// </summary>
        public static void Init(Game inGame)
        {
            // Create textures
            m_CinematicTextureUp = CreateTexture(1280, 60, inGame);
            m_CinematicTextureDown = CreateTexture(1280, 60, inGame);
            // Create textures
            m_FlashTexture = CreateTexture(1280, 720, inGame);
            // Drawn with a white tint, so the black pixels show as black fading through m_Alpha.
            m_FlashBlackTexture = CreateTexture(1280, 720, inGame, Color.Black);
            // Create textures
            m_BlinkTextureUp = CreateTexture(1280, 360, inGame);
            m_BlinkTextureDown = CreateTexture(1280, 360, inGame);

            // Start positions
            m_CinematicUpPos = Vector2.Zero;
            // 660 is 720 minus the 60-pixel bar height, so the bottom bar sits flush with the
            // bottom edge.
            m_CinematicDownPos = new Vector2(0, 660);
            m_FlashPos = Vector2.Zero;

            // Get access to the input handler
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
        }

        /// <summary>
        /// Checks what effects are being passed and render things as actual which screen effect is 
        /// passed.
        /// </summary>
        /// <param name="inScreenEffects">Enum of the effect that is supposed to be shown.</param>
        public static void ShowEffects(SCREENEFFECTS inScreenEffects)
        {
            // Set before HandleEffects, because HandleEffects chooses the starting state from this
            // value.
            m_CurrentScreenEffects = inScreenEffects;
            HandleEffects();
        }

        /// <summary>
        /// Blink and cinematic effects animate back out at full speed from wherever their bars
        /// currently are. Flash effects end at once and reset their values for the next use.
        /// </summary>
        public static void CancelCurrentEffect()
        {
            if (m_CurrentScreenEffects == SCREENEFFECTS.BLINK_BLACK)
            {
                m_EffectCanceled = true;
                // The speed is restored because the bars may have stopped when their speed ran
                // down to zero while closing.
                m_EffectSpeed = 2.2f;
                m_DeclineSpeed = 0.006f;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.CINEMATIC)
            {
                m_EffectCanceled = true;
                m_EffectSpeed = 0.95f;
                m_DeclineSpeed = 0.006f;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_BLACK)
            {
                m_Alpha = 1;
                m_CurrentScreenEffects = SCREENEFFECTS.NONE;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_WHITE)
            {
                m_Alpha = 1;
                m_CurrentScreenEffects = SCREENEFFECTS.NONE;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_DELAY)
            {
                // A value of 500 means 500 milliseconds, because UpdateFlashDelay adds up
                // ElapsedGameTime in milliseconds.
                m_MaxDelayTime = 500;
                m_CurrentTime = 0;
                m_Alpha = 1;
                m_CurrentScreenEffects = SCREENEFFECTS.NONE;
            }
        }

        /// <summary>
        /// Sets each effect's starting positions and speeds. Only the effect that was chosen
        /// changes its state.
        /// </summary>
        private static void HandleEffects()
        {
            m_EffectFinishUpdating = false;
            if (m_CurrentScreenEffects == SCREENEFFECTS.BLINK_BLACK)
            {
                m_EffectSpeed = 2.2f;
                m_DeclineSpeed = 0.006f;

                // Each half starts fully off screen: 360 pixels tall, one above the top edge and
                // one below the 720 bottom edge.
                m_BlinkUpPos = new Vector2(0, -360);
                m_BlinkDownPos = new Vector2(0, 720);

                m_EffectCanceled = false;
                m_EffectFinishUpdating = false;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.OPEN_BLINK)
            {
                m_EffectSpeed = 2.2f;
                m_DeclineSpeed = 0.006f;

                // The halves start meeting in the middle, covering the whole 720-pixel screen, and
                // then move apart.
                m_BlinkUpPos = new Vector2(0, 0);
                m_BlinkDownPos = new Vector2(0, 360);
                m_EffectCanceled = false;
                m_EffectFinishUpdating = false;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.CINEMATIC)
            {
                m_EffectSpeed = 0.95f;
                m_DeclineSpeed = 0.006f;

                m_CinematicUpPos = new Vector2(0, -60);
                m_CinematicDownPos = new Vector2(0, 720);
                m_EffectCanceled = false;
                m_EffectFinishUpdating = false;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_WHITE)
            {
                // Alpha drops by speed times milliseconds. At 0.003 and about 16 ms per frame,
                // that is roughly 0.05 per frame at the start.
                m_EffectSpeed = 0.003f;
                m_DeclineSpeed = 0.0000006f;
                m_EffectCanceled = false;
                m_Alpha = 1;
                m_EffectFinishUpdating = false;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_BLACK)
            {
                m_EffectSpeed = 0.003f;
                m_DeclineSpeed = 0.0000006f;
                m_EffectCanceled = false;
                m_Alpha = 1;
                m_EffectFinishUpdating = false;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_DELAY)
            {
                m_Alpha = 1;
                m_MaxDelayTime = 500;
                m_CurrentTime = 0;
                m_EffectCanceled = false;
                m_EffectFinishUpdating = false;
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.NONE)
            {
                //Stop
                m_EffectCanceled = true;
                m_EffectFinishUpdating = true;
            }
        }

        // ---------------------------------------------------------------------------------------------------
        private static void DrawOpenBlink(SpriteBatch inSpriteBatch)
        {
            inSpriteBatch.Draw(m_BlinkTextureUp, m_BlinkUpPos, null, Color.Black, 0.0f,
                        Vector2.Zero, 1.0f, SpriteEffects.None, 1);
            inSpriteBatch.Draw(m_BlinkTextureDown, m_BlinkDownPos, null, Color.Black, 0.0f,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Shares its draw call with BLINK_BLACK, because Draw sends both to DrawBlink.
        /// </summary>
        private static void UpdateOpenBlink(GameTime inGameTime)
        {
            // Check if we are finished with the effect
            // If we are finished with effect - stop the effect
            if (m_BlinkUpPos.Y == -360f && m_BlinkDownPos.Y == 720f || m_EffectSpeed <= 0f)
            {
                m_CurrentScreenEffects = SCREENEFFECTS.NONE;
                m_EffectCanceled = true;
                m_EffectFinishUpdating = true;
            }

            // The speed shrinks before it is used, so the halves slow down steadily. At 2.2 speed
            // and 0.006 decline, movement stops after about 367 ms.
            m_EffectSpeed -= m_DeclineSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

            // Go up
            m_BlinkUpPos.Y -= m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

            // Clamping makes the exact comparison with -360 in the end check able to succeed.
            if (m_BlinkUpPos.Y <= -360f)
            {
                m_BlinkUpPos.Y = -360f;
            }

            // Go down.
            m_BlinkDownPos.Y += m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

            if (m_BlinkDownPos.Y >= 720f)
            {
                m_BlinkDownPos.Y = 720f;
            }

        }

        private static void UpdateBlink(GameTime inGameTime)
        {
            // The cancelled branch opens the blink and leaves the screen clear. The other branch
            // closes the halves and keeps them shut until cancelled.
            if (m_EffectCanceled == true)
            {
                // Check if we are finished with the effect
                // If we are finished with effect - stop the effect
                if (m_BlinkUpPos.Y == -360f && m_BlinkDownPos.Y == 720f || m_EffectSpeed <= 0f)
                {
                    m_CurrentScreenEffects = SCREENEFFECTS.NONE;
                    m_EffectFinishUpdating = true;
                }

                m_EffectSpeed -= m_DeclineSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                // Go up
                m_BlinkUpPos.Y -= m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_BlinkUpPos.Y <= -360f)
                {
                    m_BlinkUpPos.Y = -360f;
                }

                // Go down.
                m_BlinkDownPos.Y += m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_BlinkDownPos.Y >= 720f)
                {
                    m_BlinkDownPos.Y = 720f;
                }
            }
            // Fades away
            else
            {
                // Check if we are finished with the effect
                // If we are finished with effect - stop the effect
                if (m_BlinkUpPos.Y == 0f && m_BlinkDownPos.Y == 360f || m_EffectSpeed <= 0f)
                {
                    m_EffectFinishUpdating = true;
                    return;
                }

                m_EffectSpeed -= m_DeclineSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                // Go up
                m_BlinkUpPos.Y += m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_BlinkUpPos.Y >= 0f)
                {
                    m_BlinkUpPos.Y = 0f;
                }

                // Go down.
                m_BlinkDownPos.Y -= m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_BlinkDownPos.Y <= 360f)
                {
                    m_BlinkDownPos.Y = 360f;
                }
            }
        }

        private static void DrawBlink(SpriteBatch inSpriteBatch)
        {
            inSpriteBatch.Draw(m_BlinkTextureUp, m_BlinkUpPos, null, Color.Black, 0.0f,
                        Vector2.Zero, 1.0f, SpriteEffects.None, 1);
            inSpriteBatch.Draw(m_BlinkTextureDown, m_BlinkDownPos, null, Color.Black, 0.0f,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 1);
        }

        private static void UpdateFlashDelay(GameTime inGameTime)
        {
            // Counts in milliseconds toward m_MaxDelayTime, and the screen stays fully white while
            // waiting.
            m_CurrentTime += (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
            if (m_CurrentTime >= m_MaxDelayTime)
            {
                // Switching to FLASH_WHITE resets alpha and speed, so the white fade begins only
                // after the delay.
                ShowEffects(SCREENEFFECTS.FLASH_WHITE);
            }

        }

        private static void UpdateFlash(GameTime inGameTime)
        {
            // Check if we are finished with the effect
            // If we are finished with effect - stop the effect
            if (m_Alpha <= 0)
            {
                m_Alpha = 0;
                m_CurrentScreenEffects = SCREENEFFECTS.NONE;
                m_EffectFinishUpdating = true;
            }

            m_EffectSpeed -= m_DeclineSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

            // Color alpha is clamped by XNA, so a value briefly below zero still draws as
            // transparent.
            m_Alpha -= m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
        }

        private static void DrawFlash(SpriteBatch inSpriteBatch)
        {
            inSpriteBatch.Draw(m_FlashTexture, m_FlashPos, null, new Color(Color.White, m_Alpha), 0.0f,
                Vector2.Zero, 1.0f, SpriteEffects.None, 1);
        }

        private static void DrawFlashBlack(SpriteBatch inSpriteBatch)
        {
            inSpriteBatch.Draw(m_FlashBlackTexture, m_FlashPos, null, new Color(Color.White, m_Alpha), 0.0f,
                Vector2.Zero, 1.0f, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Update specifically for the cinematic.
        /// </summary>
        /// <param name="inGameTime">Instance to the gametime</param>
        private static void UpdateCinematic(GameTime inGameTime)
        {
            // Same pattern as the blink: the cancelled branch moves the 60-pixel bars off screen,
            // and otherwise the bars slide in and stay.
            if (m_EffectCanceled == true)
            {
                // Check if we are finished with the effect
                // If we are finished with effect - stop the effect
                if ((m_CinematicUpPos.Y == -60) && (m_CinematicDownPos.Y == 720) || m_EffectSpeed <= 0)
                {
                    // Unlike the blink effects, this never sets m_EffectFinishUpdating, so only
                    // the state change to NONE marks the end.
                    m_CurrentScreenEffects = SCREENEFFECTS.NONE;
                }

                m_EffectSpeed -= m_DeclineSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                // Go up
                m_CinematicUpPos.Y -= m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_CinematicUpPos.Y <= -60)
                {
                    m_CinematicUpPos.Y = -60;
                }

                // Go down.
                m_CinematicDownPos.Y += m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_CinematicDownPos.Y >= 720)
                {
                    m_CinematicDownPos.Y = 720;
                }
            }
            // Fades away
            else
            {
                // Check if we are finished with the effect
                // If we are finished with effect - stop the effect
                if ((m_CinematicUpPos.Y == 0 && m_CinematicDownPos.Y == 660) || m_EffectSpeed <= 0)
                {
                    return;
                }

                m_EffectSpeed -= m_DeclineSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                // Go up
                m_CinematicUpPos.Y += m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_CinematicUpPos.Y >= 0)
                {
                    m_CinematicUpPos.Y = 0;
                }

                // Go down.
                m_CinematicDownPos.Y -= m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                if (m_CinematicDownPos.Y <= 660)
                {
                    m_CinematicDownPos.Y = 660;
                }
            }
        }

        /// <summary>
        /// Draw for the cinematic effect
        /// </summary>
        /// <param name="inSpriteBatch">Instance to the spritebatch</param>
        private static void DrawCinematic(SpriteBatch inSpriteBatch)
        {
            inSpriteBatch.Draw(m_CinematicTextureUp, m_CinematicUpPos, null, Color.Black, 0.0f,
                        Vector2.Zero, 1.0f, SpriteEffects.None, 1);
            inSpriteBatch.Draw(m_CinematicTextureDown, m_CinematicDownPos, null, Color.Black, 0.0f,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Update to handle all screen effects
        /// </summary>
        /// <param name="inGameTime">Instance to gametime</param>
        /// <returns>Always false</returns>
        public static bool Update(GameTime inGameTime)
        {
            // Blink
            if (m_CurrentScreenEffects == SCREENEFFECTS.BLINK_BLACK)
            {
                UpdateBlink(inGameTime);
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.OPEN_BLINK)
            {
                UpdateOpenBlink(inGameTime);
            }
            // Cinematic
            else if (m_CurrentScreenEffects == SCREENEFFECTS.CINEMATIC)
            {
                UpdateCinematic(inGameTime);
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_WHITE
                || m_CurrentScreenEffects == SCREENEFFECTS.FLASH_BLACK)
            {
                UpdateFlash(inGameTime);
            }
            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_DELAY)
            {
                UpdateFlashDelay(inGameTime);
            }

            return false;
        }

        /// <summary>
        /// Draws the effect that is supposed to be shown.
        /// </summary>
        /// <param name="inSpriteBatch">Instance to the spritebatch</param>
        /// <returns>Always false</returns>
        public static bool Draw(SpriteBatch inSpriteBatch)
        {
            // Blink
            if (m_CurrentScreenEffects == SCREENEFFECTS.BLINK_BLACK
                || m_CurrentScreenEffects == SCREENEFFECTS.OPEN_BLINK)
            {
                // OPEN_BLINK uses the same two halves and draw call, and only its update logic is
                // different.
                DrawBlink(inSpriteBatch);
            }
            // Cinematic
            else if (m_CurrentScreenEffects == SCREENEFFECTS.CINEMATIC)
            {
                DrawCinematic(inSpriteBatch);
            }

            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_WHITE)
            {
                DrawFlash(inSpriteBatch);
            }

            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_BLACK)
            {
                DrawFlashBlack(inSpriteBatch);
            }

            else if (m_CurrentScreenEffects == SCREENEFFECTS.FLASH_DELAY)
            {
                // While the delay runs, the white flash is drawn at the alpha set when the effect
                // started, which is 1.
                DrawFlash(inSpriteBatch);
            }

            return false;
        }
    }
}
