/*
 * Static pause and tutorial overlay. Init must run first to set the textures, input handler and
 * sound manager. SetControlScreen must also be called before any path that reaches
 * m_ControlScreen. ShowPause and ShowTutorial open the overlay. Update then reads keyboard and
 * gamepad input each frame and moves a highlight across four row entries (indices 0 to 3) and a
 * separate exit entry (index 4); accepting an entry dispatches through EnterCurrentMenu. Draw
 * renders the overlay and returns true on the single frame where it consumes a back request and
 * closes the pause. Choosing exit raises a confirmation, and m_DelayBool stops the press that
 * opened it from also answering it.
 */
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlatformerEngine
{
    static class PauseScreen
    {
        /// <summary>
        /// Vertical source offset of the row-entry highlight images in the element texture: 1828 +
        /// 64 = 1892.
        /// </summary>
        const int RECT_Y = 1828 + 64;

        public static SoundManager SoundManager;

        public static bool m_IsDisabled = false;
        public static bool m_IsPauseScreen = false;
        public static bool m_IsTutorialScreen = false;

        public static IInputHandler m_IHandler;
        public static MenuScreen m_CurrentMenuScreen;
        public static Texture2D m_BackgroundTexture;
        public static Texture2D m_MenuElementTexture;
        /// <summary>
        /// Source rectangle of the highlight in m_MenuElementTexture. The position below is where
        /// it is drawn on screen.
        /// </summary>
        public static Rectangle m_MenuHighlightRect;
        public static Vector2 m_MenuHighlightPosition;

        /// <summary>
        /// Set to request closing the pause. Draw clears it together with m_IsPauseScreen and then
        /// returns true.
        /// </summary>
        public static bool m_ShouldGoBack;

        public static ControlScreen m_ControlScreen;

        public static bool m_AllowToBeBack = false;
        /// <summary>
        /// 0 Continue, 1 Help, 2 Movelist, 3 Retry, 4 the exit entry. Highlight positions are
        /// computed from this index.
        /// </summary>
        public static int m_MenuHighlightIndex = 5;

        public static bool m_IsControlScreen = false;

        /// <summary>
        /// Source rectangle of the exit-confirmation image. Draw places it at (410, 410).
        /// </summary>
        public static Rectangle m_ImageExitConfirmRect = new Rectangle(454, 1476, 454, 156);

        public static bool m_ConfirmExitGame = false;
        /// <summary>
        /// Set in the same frame as m_ConfirmExitGame. Update clears it at the end of that frame,
        /// so the confirmation accepts input from the next frame on.
        /// </summary>
        public static bool m_DelayBool = false;

        /// <summary>
        /// m_CurrentMenuScreen is set to MAIN_SCREEN before ToggleNextScreenPointer runs. That
        /// method has no MAIN_SCREEN branch, so the highlight stays at rectangle (0, 38, 216, 32)
        /// and position (32, 0) until ShowPause or ShowTutorial runs.
        /// </summary>
        public static void Init(ref Texture2D inBackgroundTexture, Texture2D inMenuElementTexture, Game inGame)
        {
            m_BackgroundTexture = inBackgroundTexture;
            m_MenuElementTexture = inMenuElementTexture;

            m_MenuHighlightRect = new Rectangle(0, 38, 216, 32);
            m_MenuHighlightPosition = Vector2.Zero;

            m_MenuHighlightPosition.X = 32;

            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));

            m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
            ToggleNextScreenPointer(false);
            // The sound manager is created from the named sound library under Content/Sound/.
            // Update plays interface sounds through it.
            SoundManager = new SoundManager(inGame, "soundLib", "soundLib.xap", "Content/Sound/");
        }

        // Run this call on controlscreen to gain access.
        public static void SetControlScreen(ref ControlScreen inControlScreen)
        {
            m_ControlScreen = inControlScreen;
        }

        /// <summary>
        /// Does nothing while m_IsDisabled is set. Setting RETRY_SCREEN and then moving right wraps
        /// to Continue, so every pause opens on Continue: index 0, X = 96 + 0 * 298 = 96, Y = 400.
        /// </summary>
        public static void ShowPause()
        {
            if (m_IsDisabled == true)
            {
                return;
            }

            m_ShouldGoBack = false;
            m_CurrentMenuScreen = MenuScreen.RETRY_SCREEN;
            m_IsPauseScreen = true;
            m_IsTutorialScreen = false;
            ToggleNextScreenPointer(false);

            m_IsControlScreen = false;

            m_ConfirmExitGame = false;
        }

        /// <summary>
        /// Opens the overlay in tutorial mode. Unlike ShowPause, it ignores m_IsDisabled.
        /// m_ControlScreen must already be set through SetControlScreen, because the index is
        /// passed straight to it.
        /// </summary>
        public static void ShowTutorial (int index)
        {
            m_ShouldGoBack = false;
            m_CurrentMenuScreen = MenuScreen.RETRY_SCREEN;
            m_IsPauseScreen = true;
            m_IsTutorialScreen = true;
            ToggleNextScreenPointer(false);
            m_IsControlScreen = false;

            m_AllowToBeBack = false;

            m_ControlScreen.CallTutorialUp(index);
        }

        /// <summary>
        /// Up and Down both call this method, so each toggles between the row and the exit entry.
        /// From any row entry it goes to the exit entry: index 4, X 480, Y = 430 + 4 * 36 = 574.
        /// From the exit entry it always returns to Continue, not to the entry that was highlighted
        /// before.
        /// </summary>
        static void ToggleNextScreenPointerUp()
        {
            if (m_CurrentMenuScreen != MenuScreen.MAIN_SCREEN)
            {
                m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
                m_MenuHighlightIndex = 4;
                m_MenuHighlightRect = new Rectangle(0, 1924, 358, 32);
                m_MenuHighlightPosition.X = 480;
                m_MenuHighlightPosition.Y = 430 + (m_MenuHighlightIndex * 36);
            }
            else
            {
                m_CurrentMenuScreen = MenuScreen.CONTINUE_SCREEN;
                m_MenuHighlightIndex = 0;
                m_MenuHighlightRect = new Rectangle(216, RECT_Y, 216, 32);
                m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                m_MenuHighlightPosition.Y = 400;
            }
        }

        /// <summary>
        /// Cycles the four row entries. Right (false) goes Continue, Help, Movelist, Retry and back
        /// to Continue; left (true) goes the other way. X = 96 + index * 298, so Retry sits at 96 +
        /// 3 * 298 = 990. Each entry uses a different source X on the RECT_Y row. While the exit
        /// entry is highlighted, no branch matches and left and right change nothing.
        /// </summary>
        static void ToggleNextScreenPointer(bool isMoveUp)
        {
            if (m_CurrentMenuScreen == MenuScreen.CONTINUE_SCREEN)
            {
                if (isMoveUp == true)
                {
                    m_CurrentMenuScreen = MenuScreen.RETRY_SCREEN;
                    m_MenuHighlightIndex = 3;
                    m_MenuHighlightRect = new Rectangle(648, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
                else
                {
                    m_CurrentMenuScreen = MenuScreen.HELP_SCREEN;
                    m_MenuHighlightIndex = 1;
                    m_MenuHighlightRect = new Rectangle(0, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
            }
            else if (m_CurrentMenuScreen == MenuScreen.HELP_SCREEN)
            {
                if (isMoveUp == true)
                {
                    m_CurrentMenuScreen = MenuScreen.CONTINUE_SCREEN;
                    m_MenuHighlightIndex = 0;
                    m_MenuHighlightRect = new Rectangle(216, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
                else
                {
                    m_CurrentMenuScreen = MenuScreen.MOVELIST_SCREEN;
                    m_MenuHighlightIndex = 2;
                    m_MenuHighlightRect = new Rectangle(432, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
            }
            else if (m_CurrentMenuScreen == MenuScreen.MOVELIST_SCREEN)
            {
                if (isMoveUp == true)
                {
                    m_CurrentMenuScreen = MenuScreen.HELP_SCREEN;
                    m_MenuHighlightIndex = 1;
                    m_MenuHighlightRect = new Rectangle(0, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
                else
                {
                    m_CurrentMenuScreen = MenuScreen.RETRY_SCREEN;
                    m_MenuHighlightIndex = 3;
                    m_MenuHighlightRect = new Rectangle(648, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
            }
            else if (m_CurrentMenuScreen == MenuScreen.RETRY_SCREEN)
            {
                if (isMoveUp == true)
                {
                    m_CurrentMenuScreen = MenuScreen.MOVELIST_SCREEN;
                    m_MenuHighlightIndex = 2;
                    m_MenuHighlightRect = new Rectangle(432, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
                else
                {
                    m_CurrentMenuScreen = MenuScreen.CONTINUE_SCREEN;
                    m_MenuHighlightIndex = 0;
                    m_MenuHighlightRect = new Rectangle(216, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 96 + (m_MenuHighlightIndex * 298);
                    m_MenuHighlightPosition.Y = 400;
                }
            }
        }

        /// <summary>
        /// Continue and Retry have the same effect here: both request closing the pause. The exit
        /// entry raises the confirmation with its one-frame delay. Movelist and Help open a
        /// control-screen subpage, which then takes over Update.
        /// </summary>
        static void EnterCurrentMenu()
        {
            if (m_CurrentMenuScreen == MenuScreen.CONTINUE_SCREEN)
            {
                m_IsControlScreen = false;
                m_ShouldGoBack = true;
            }
            else if (m_CurrentMenuScreen == MenuScreen.RETRY_SCREEN)
            {
                m_IsControlScreen = false;
                m_ShouldGoBack = true;
            }
            else if (m_CurrentMenuScreen == MenuScreen.MAIN_SCREEN)
            {
                m_ConfirmExitGame = true;
                m_DelayBool = true;
            }
            else if (m_CurrentMenuScreen == MenuScreen.MOVELIST_SCREEN)
            {
                m_IsControlScreen = true;
                m_ControlScreen.CallMoveListScreenUp();
            }
            else if (m_CurrentMenuScreen == MenuScreen.HELP_SCREEN)
            {
                m_IsControlScreen = true;
                m_ControlScreen.CallControlScreenUp();
            }
        }

        /// <summary>
        /// The menu is navigated only while a pause is shown, no control subpage is open and no
        /// exit confirmation is pending. Each direction accepts a WASD key, an arrow key, or
        /// WasGamePadKeyPress called with true and with false. The method always returns false.
        /// </summary>
        public static bool Update(GameTime inGameTime)
        {
            if (m_IsTutorialScreen == false)
            {
                if (m_IsPauseScreen == true)
                {
                    if (m_IsControlScreen == false)
                    {
                        if (!m_ConfirmExitGame)
                        {
                            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) ||
                                m_IHandler.KeyboardState.WasKeyPressed(Keys.Left) ||
                                PlayerControl.WasGamePadKeyPress("Left", true) == true ||
                                PlayerControl.WasGamePadKeyPress("Left", false) == true)
                            {
                                SoundManager.Play("FX - interface");
                                ToggleNextScreenPointer(true);
                            }

                            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.D) ||
                                m_IHandler.KeyboardState.WasKeyPressed(Keys.Right) ||
                                PlayerControl.WasGamePadKeyPress("Right", true) == true ||
                                PlayerControl.WasGamePadKeyPress("Right", false) == true)
                            {
                                SoundManager.Play("FX - interface");
                                ToggleNextScreenPointer(false);
                            }

                            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) ||
                                m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) ||
                                PlayerControl.WasGamePadKeyPress("Up", true) == true ||
                                PlayerControl.WasGamePadKeyPress("Up", false) == true)
                            {
                                SoundManager.Play("FX - interface");
                                ToggleNextScreenPointerUp();
                            }

                            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) ||
                                m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) ||
                                PlayerControl.WasGamePadKeyPress("Down", true) == true ||
                                PlayerControl.WasGamePadKeyPress("Down", false) == true)
                            {
                                SoundManager.Play("FX - interface");
                                ToggleNextScreenPointerUp();
                            }
                            if (Utils.AcceptPressed())
                            {
                                SoundManager.Play("FX - interface2");
                                EnterCurrentMenu();
                            }

                            // Back press. It closes the overlay directly by clearing
                            // m_IsPauseScreen and clears any tutorial on the control screen. It
                            // does not wait for Draw's back check.
                            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) ||
                                PlayerControl.WasGamePadKeyPress("Jump", true) == true ||
                                PlayerControl.WasGamePadKeyPress("Jump", false) == true)
                            {
                                SoundManager.Play("negative");
                                m_IsControlScreen = false;
                                m_ShouldGoBack = true;
                                m_ConfirmExitGame = false;
                                m_DelayBool = false;

                                m_IsTutorialScreen = false;
                                m_ControlScreen.ClearTutorial();
                                m_IsPauseScreen = false;
                            }
                        }
                    }
                    else
                    {
                        // While a subpage is open, all input goes to the control screen. Draw
                        // clears m_IsControlScreen when the control screen's Draw returns true.
                        m_ControlScreen.Update(inGameTime);
                    }
                }
            }
            else
            {
                // In tutorial mode, the only input handled is a dismissal. K, NumPad2, Jump,
                // UseItem or Run clears the tutorial and the pause.
                if (m_IsPauseScreen == true)
                {
                    if (m_IsControlScreen == false)
                    {
                        if (!m_ConfirmExitGame)
                        {
                            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) ||
                                m_IHandler.KeyboardState.WasKeyPressed(Keys.NumPad2) ||
                                PlayerControl.WasGamePadKeyPress("Jump", true) == true ||
                                PlayerControl.WasGamePadKeyPress("Jump", false) == true ||
                                PlayerControl.WasGamePadKeyPress("UseItem", true) == true ||
                                PlayerControl.WasGamePadKeyPress("UseItem", false) == true ||
                                PlayerControl.WasGamePadKeyPress("Run", true) == true ||
                                PlayerControl.WasGamePadKeyPress("Run", false) == true)
                            {
                                SoundManager.Play("negative");
                                m_IsTutorialScreen = false;
                                m_ControlScreen.ClearTutorial();
                                m_IsPauseScreen = false;
                            }
                        }
                    }
                    else
                    {
                        m_ControlScreen.Update(inGameTime);
                    }
                }
            }

            // Runs after the menu block in the same call and regardless of the tutorial and pause
            // flags. On the frame where accept raised the confirmation, m_DelayBool is still true,
            // so that same press is not read again as a confirmation.
            if (m_ConfirmExitGame)
            {
                if (m_DelayBool == false)
                {
                    // Confirm. This sets m_ShouldGoBack, and Draw then closes the pause on its
                    // next call.
                    if (Utils.AcceptPressed() ||
                        m_IHandler.KeyboardState.WasKeyPressed(Keys.NumPad1))
                    {
                        m_IsControlScreen = false;
                        m_ShouldGoBack = true;
                        m_ConfirmExitGame = false;
                    }

                    // Cancel. It dismisses the confirmation and leaves the exit entry highlighted.
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) ||
                        m_IHandler.KeyboardState.WasKeyPressed(Keys.NumPad2) ||
                        PlayerControl.WasGamePadKeyPress("Jump", true) == true ||
                        PlayerControl.WasGamePadKeyPress("Jump", false) == true)
                    {
                        SoundManager.Play("negative");
                        m_IsControlScreen = false;
                        m_ShouldGoBack = false;
                        m_ConfirmExitGame = false;
                    }
                }
            }

            // Ends the one-frame delay. Example: on frame N, accept opens the confirmation and
            // this clears the delay; on frame N+1, accept confirms.
            if (m_ConfirmExitGame)
            {
                if (m_DelayBool == true)
                {
                    m_DelayBool = false;
                }
            }

            return false;
        }

        public static bool GetTutorialScreen
        {
            get
            {
                return m_IsTutorialScreen;
            }
        }

        /// <summary>
        /// Draws with the caller's sprite batch, which must already have Begin called. Outside
        /// tutorial mode it fills 1280 by 720 with the background and draws the highlight. In
        /// tutorial mode it draws only the control screen.
        /// </summary>
        public static bool Draw(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            if (m_IsTutorialScreen == false)
            {
                if (m_IsPauseScreen == true)
                {
                    inSpriteBatch.Draw(m_BackgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);
                    inSpriteBatch.Draw(m_MenuElementTexture, m_MenuHighlightPosition,
                        m_MenuHighlightRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

                    // The highlight is drawn before this check, so the closing frame still shows
                    // the menu. The method returns true only on this path, once for each back
                    // request.
                    if (m_ShouldGoBack == true)
                    {
                        m_ShouldGoBack = false;
                        m_IsPauseScreen = false;
                        return true;
                    }

                    if (m_IsControlScreen)
                    {
                        // When the control screen's Draw returns true, the subpage closes and menu
                        // navigation resumes on the next Update.
                        if (m_ControlScreen.Draw(inGameTime))
                        {
                            m_IsControlScreen = false;
                        }
                    }
                }
            }
            else
            {
                m_ControlScreen.Draw(inGameTime);
            }

            // Drawn whenever a confirmation is pending, on top of everything drawn above.
            if (m_ConfirmExitGame)
            {
                inSpriteBatch.Draw(m_MenuElementTexture, new Vector2(410, 410), m_ImageExitConfirmRect, Color.White,
                    0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }

            return false;
        }
    }
}
