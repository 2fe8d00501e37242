/*
 * A static overlay that reveals an unlock image from a sprite sheet made of 590×302 cells.
 * ShowScreen chooses the award and its variant and starts the reveal; Init must have run first to
 * supply the sheet, the screen position and the input handler. Each Update steps the reveal
 * through three cells of the top row, then switches to a final cell chosen by the award and
 * m_MaxUnlocked. Any listed confirm key or button hides the screen. Draw renders the current cell
 * only while the screen is shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameLibraries;
namespace PlatformerEngine
{
    static class UnlockScreen
    {
        public static IInputHandler m_IHandler;
        public static MenuScreen m_CurrentMenuScreen;
        public static Texture2D m_BackgroundTexture;
        public static Texture2D m_MenuElementTexture;
        /// <summary>
        /// Source rectangle on the sheet, always one cell in size. Update moves it from cell to
        /// cell.
        /// </summary>
        public static Rectangle m_ImageRect;

        public static Vector2 m_ImagePos;
        public static bool m_ShouldGoBack;

        /// <summary>
        /// Cell size of the sheet. Every offset below is a multiple of it: X in {0, 590, 1180} for
        /// columns 0–2, and Y from 0 to 1510 for rows 0–5.
        /// </summary>
        private const int IMAGE_WIDTH = 590;
        private const int IMAGE_HEIGHT = 302;

        /// <summary>
        /// Selects the final cell's variant. For WORLD, only values 1–4 select a cell.
        /// </summary>
        public static int m_MaxUnlocked;
        /// <summary>
        /// Gates both Update and Draw.
        /// </summary>
        public static bool m_IsScreen = false;
        /// <summary>
        /// Reveal step: 0–2 show top-row cells and 3 shows the final one. Once it reaches 4 the
        /// reveal stops and the last cell stays.
        /// </summary>
        public static int m_Index = 0;
        public static double m_CountTime = 0;

        public static UNLOCKEDAWARD m_CurrentUnlockedAward;

        /// <summary>
        /// Resets the reveal to step 0 at cell (0,0). It must follow Init, since Update reads the
        /// input handler and Draw uses the sheet.
        /// </summary>
        public static void ShowScreen(UNLOCKEDAWARD inUnlockedAward, int maxIndex)
        {
            m_CurrentUnlockedAward = inUnlockedAward;
            m_MaxUnlocked = maxIndex;

            m_ShouldGoBack = false;
            m_Index = 0;
            m_CountTime = 0;
            m_ImageRect = new Rectangle(0, 0, IMAGE_WIDTH, IMAGE_HEIGHT);
            m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
            m_IsScreen = true;
        }

        public static void Init(ref Texture2D inBackgroundTexture, Game inGame)
        {
            // The texture passed in is the sheet that Draw renders.
            m_MenuElementTexture = inBackgroundTexture;
            m_ImageRect = new Rectangle(0, 0, IMAGE_WIDTH, IMAGE_HEIGHT);
            m_ImagePos = Vector2.Zero;

            m_ImagePos.X = 345;
            m_ImagePos.Y = 209;
            // If no IInputHandler service is registered, GetService returns null and the cast
            // gives null, so the first Update while the screen is shown throws.
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
        }

        public static bool Update(GameTime inGameTime)
        {
            if (m_IsScreen)
            {
                if (m_Index < 4)
                {
                    m_CountTime += inGameTime.ElapsedGameTime.TotalMilliseconds;

                    // Frames are counted in 66 ms steps, and resetting to zero drops any
                    // overshoot. At about 16.7 ms per frame each step lasts four frames, so the
                    // reveal takes roughly sixteen frames.
                    if (m_CountTime >= 66)
                    {
                        m_CountTime = 0;

                        if (m_Index == 3)
                        {
                            switch (m_CurrentUnlockedAward)
                            {
                                case UNLOCKEDAWARD.BALLOON:
                                    {
                                        // Example: BALLOON with m_MaxUnlocked 4 selects cell
                                        // (590,302), column 1 of row 1; any other value selects
                                        // (0,604), column 0 of row 2.
                                        if (m_MaxUnlocked == 4)
                                        {
                                            m_ImageRect.X = IMAGE_WIDTH;
                                            m_ImageRect.Y = IMAGE_HEIGHT;
                                        }
                                        else
                                        {
                                            m_ImageRect.X = 0;
                                            m_ImageRect.Y = 604;
                                        }
                                    }
                                    break;
                                case UNLOCKEDAWARD.ROPE:
                                    {
                                        if (m_MaxUnlocked == 4)
                                        {
                                            m_ImageRect.X = 0;
                                            m_ImageRect.Y = IMAGE_HEIGHT;
                                        }
                                        else
                                        {
                                            m_ImageRect.X = 1180;
                                            m_ImageRect.Y = IMAGE_HEIGHT;
                                        }
                                    }
                                    break;
                                case UNLOCKEDAWARD.CONTINUE:
                                    {
                                        if (m_MaxUnlocked == 4)
                                        {
                                            m_ImageRect.X = 1180;
                                            m_ImageRect.Y = 604;
                                        }
                                        else
                                        {
                                            m_ImageRect.X = IMAGE_WIDTH;
                                            m_ImageRect.Y = 906;
                                        }
                                    }
                                    break;
                                case UNLOCKEDAWARD.HEALTH:
                                    {
                                        if (m_MaxUnlocked == 4)
                                        {
                                            m_ImageRect.X = IMAGE_WIDTH;
                                            m_ImageRect.Y = 604;
                                        }
                                        else
                                        {
                                            m_ImageRect.X = 0;
                                            m_ImageRect.Y = 906;
                                        }
                                    }
                                    break;
                                case UNLOCKEDAWARD.WORLD:
                                    {
                                        // With m_MaxUnlocked outside 1–4 no branch runs, and the
                                        // rectangle stays on step 2's cell at (1180,0).
                                        if (m_MaxUnlocked == 1)
                                        {
                                            m_ImageRect.X = IMAGE_WIDTH;
                                            m_ImageRect.Y = 1208;
                                        }
                                        else if (m_MaxUnlocked == 2)
                                        {
                                            m_ImageRect.X = 1180;
                                            m_ImageRect.Y = 1208;
                                        }
                                        else if (m_MaxUnlocked == 3)
                                        {
                                            m_ImageRect.X = 0;
                                            m_ImageRect.Y = 1510;
                                        }
                                        else if (m_MaxUnlocked == 4)
                                        {
                                            m_ImageRect.X = IMAGE_WIDTH;
                                            m_ImageRect.Y = 1510;
                                        }
                                    }
                                    break;
                                case UNLOCKEDAWARD.PASSWORD_MUSIC:
                                    {
                                        m_ImageRect.X = 1180;
                                        m_ImageRect.Y = 906;
                                    }
                                    break;
                                case UNLOCKEDAWARD.PASSWORD_IMAGE:
                                    {
                                        m_ImageRect.X = 0;
                                        m_ImageRect.Y = 1208;
                                    }
                                    break;
                            }
                        }

                        else
                        {
                            // Steps 0–2 walk across the top row: X = 0, 590, 1180.
                            m_ImageRect.X = m_Index * IMAGE_WIDTH;
                            m_ImageRect.Y = 0;
                        }

                        m_Index++;
                    }
                }

                // Checked on every frame the screen is shown, so a press during the reveal
                // dismisses it at once.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.NumPad2) ||
                    m_IHandler.KeyboardState.WasKeyPressed(Keys.J) ||
                    PlayerControl.WasGamePadKeyPress("Jump", true) ||
                    PlayerControl.WasGamePadKeyPress("Jump", false) ||
                    PlayerControl.WasGamePadKeyPress("UseItem", true) ||
                    PlayerControl.WasGamePadKeyPress("UseItem", false) ||
                    PlayerControl.WasGamePadKeyPress("Run", true) ||
                    PlayerControl.WasGamePadKeyPress("Run", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    m_IsScreen = false;
                }
            }

            return false;
        }

        public static bool Draw(SpriteBatch inSpriteBatch)
        {
            if (m_IsScreen)
            {
                // Draws only the selected cell, at scale 1 and layer depth 1, with its top-left
                // corner at m_ImagePos.
                inSpriteBatch.Draw(m_MenuElementTexture, m_ImagePos, m_ImageRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }

            return false;
        }
    }
}
