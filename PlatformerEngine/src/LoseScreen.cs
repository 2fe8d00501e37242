/*
 * Runs the game-over menu as global static state, and Init must run first because it fetches the
 * input handler that Update reads. ShowLose stops all sounds, plays the game-over voice and a
 * cutscene, and marks the screen active. Update and Draw do nothing until that cutscene has
 * stopped; then Update moves the highlight between the retry and main-menu entries and records
 * Accept, while Draw paints the background and the highlight. Draw, not Update, reports the
 * choice: it returns true once after Accept and closes the screen, and the caller reads
 * m_CurrentMenuScreen to learn which entry was chosen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameLibraries;

namespace PlatformerEngine
{
    static class LoseScreen
    {
        /// <summary>
        /// Y rows of the two highlight images in the menu element texture: RECT_Y for the retry
        /// entry, RECT_Y2 for the main-menu entry.
        /// </summary>
        private const int RECT_Y = 1892;
        private const int RECT_Y2 = 1924;
        public static IInputHandler m_IHandler;
        public static bool m_IsLoseScreen = false;
        public static MenuScreen m_CurrentMenuScreen;
        public static Texture2D m_BackgroundTexture;
        public static Texture2D m_MenuElementTexture;
        public static Rectangle m_MenuHighlightRect;
        public static Vector2 m_MenuHighlightPosition;
        /// <summary>
        /// Replaced by Init, whose toggle leaves the highlight on the retry entry with index 1.
        /// </summary>
        public static int m_MenuHighlightIndex = 5;
        /// <summary>
        /// Set by Accept in Update and consumed by the next Draw call made while the screen is
        /// active.
        /// </summary>
        public static bool m_ShouldGoBack;

        public static void Init(ref Texture2D inBackgroundTexture,
            Texture2D inMenuElementTexture, Game inGame)
        {
            m_BackgroundTexture = inBackgroundTexture;
            m_MenuElementTexture = inMenuElementTexture;
            m_MenuHighlightRect = new Rectangle(0, 50, 264, 32);
            m_MenuHighlightPosition = Vector2.Zero;
            m_MenuHighlightPosition.X = 32;
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
            // Setting MAIN_SCREEN and then toggling leaves retry highlighted; the toggle also
            // replaces the rectangle and X set just above.
            m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;

            ToggleNextScreenPointer(false);
        }

        public static void ShowLose()
        {
            PauseScreen.SoundManager.StopAll();
            PauseScreen.SoundManager.Play("VA Game Over");
            m_ShouldGoBack = false;
            // Same reset as Init, so every game over opens with retry highlighted.
            m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
            m_IsLoseScreen = true;
            ToggleNextScreenPointer(false);
            CutSceneHelper.CallCutScene("CutScene/GameOver");
        }

        public static void ShowLose(bool killedByTime, bool isToby)
        {
            PauseScreen.SoundManager.StopAll();
            PauseScreen.SoundManager.Play("VA Game Over");
            m_ShouldGoBack = false;
            m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
            m_IsLoseScreen = true;
            ToggleNextScreenPointer(false);
            // Picks one of four cutscenes by cause and character: the time-out scenes or the
            // rising-spike scenes, each with a Nana variant used when isToby is false.
            if (killedByTime)
            {
                if (!isToby)
                {
                    CutSceneHelper.CallCutScene("CutScene/DieWithGameOverTimeNana");
                }
                else
                {
                    CutSceneHelper.CallCutScene("CutScene/DieWithGameOverTime");
                }
            }
            else
            {
                if (!isToby)
                {
                    CutSceneHelper.CallCutScene("CutScene/DieWithGameOverRisingSpikeNana");
                }
                else
                {
                    CutSceneHelper.CallCutScene("CutScene/DieWithGameOverRisingSpike");
                }
            }
        }

        /// <summary>
        /// Both directions give the same result, so the pointer just alternates between the two
        /// entries. Retry uses index 1, X 538 and Y = 444 + 1 * 32 = 476; the main menu uses index
        /// v + 2 for the enum value v of MAIN_SCREEN, X 480 and Y = 430 + (v + 4) * 36.
        /// </summary>
        static void ToggleNextScreenPointer(bool isMoveUp)
        {
            if (m_CurrentMenuScreen == MenuScreen.RETRY_SCREEN)
            {
                if (isMoveUp)
                {
                    m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
                    m_MenuHighlightIndex = (int)MenuScreen.MAIN_SCREEN + 2;
                    m_MenuHighlightRect = new Rectangle(0, RECT_Y2, 358, 32);
                    m_MenuHighlightPosition.X = 480;
                    m_MenuHighlightPosition.Y = 430 + (m_MenuHighlightIndex + 2) * 36;
                }
                else
                {
                    m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
                    m_MenuHighlightIndex = (int)MenuScreen.MAIN_SCREEN + 2;
                    m_MenuHighlightRect = new Rectangle(0, RECT_Y2, 358, 32);
                    m_MenuHighlightPosition.X = 480;
                    m_MenuHighlightPosition.Y = 430 + (m_MenuHighlightIndex + 2) * 36;
                }
            }
            else if (m_CurrentMenuScreen == MenuScreen.MAIN_SCREEN)
            {
                if (isMoveUp)
                {
                    m_CurrentMenuScreen = MenuScreen.RETRY_SCREEN;
                    m_MenuHighlightIndex = 1;
                    m_MenuHighlightRect = new Rectangle(648, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 538;
                    m_MenuHighlightPosition.Y = 444 + m_MenuHighlightIndex * 32;
                }
                else
                {
                    m_CurrentMenuScreen = MenuScreen.RETRY_SCREEN;
                    m_MenuHighlightIndex = 1;
                    m_MenuHighlightRect = new Rectangle(648, RECT_Y, 216, 32);
                    m_MenuHighlightPosition.X = 538;
                    m_MenuHighlightPosition.Y = 444 + m_MenuHighlightIndex * 32;
                }
            }
        }

        static void EnterCurrentMenu()
        {
            m_ShouldGoBack = true;
        }

        static public bool Update(GameTime inGameTime)
        {
            // Input is ignored until the game-over cutscene started by ShowLose has stopped.
            if (m_IsLoseScreen && CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED)
            {
                // WasGamePadKeyPress is polled with both argument values, so a press reported for
                // either one moves the pointer.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) ||
                    m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) ||
                    PlayerControl.WasGamePadKeyPress("Up", true) || PlayerControl.WasGamePadKeyPress("Up", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    ToggleNextScreenPointer(true);
                }
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) ||
                    m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) ||
                    PlayerControl.WasGamePadKeyPress("Down", true) || PlayerControl.WasGamePadKeyPress("Down", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    ToggleNextScreenPointer(false);
                }
                if (Utils.AcceptPressed())
                {
                    PauseScreen.SoundManager.Play("FX - interface2");
                    EnterCurrentMenu();
                }
            }
            // Always returns false, because Draw reports the selection.
            return false;
        }

        static public bool Draw(SpriteBatch inSpriteBatch)
        {
            if (m_IsLoseScreen && CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED)
            {
                inSpriteBatch.Draw(m_BackgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);
                // The highlight is drawn at layer depth 1 from the source rectangle and position
                // chosen by ToggleNextScreenPointer.
                inSpriteBatch.Draw(m_MenuElementTexture, m_MenuHighlightPosition, m_MenuHighlightRect, Color.White,
                    0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

                // Clearing both flags closes the screen, so true is returned once per Accept; the
                // highlight has still been drawn this frame.
                if (m_ShouldGoBack)
                {
                    m_IsLoseScreen = false;
                    m_ShouldGoBack = false;
                    return true;
                }
            }
            return false;
        }
    }
}
