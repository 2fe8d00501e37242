/*
 * Runs a three-entry options menu (key configuration, move list, screen size) and hosts the
 * sub-screen each entry opens. m_ChoiceSelected marks that a sub-screen is open, and m_IsMoveList
 * and m_IsScreenSelectScreen say which one, with neither set meaning key configuration.
 * m_OnlySelectScreen marks a sub-screen opened directly from outside, so closing it leaves this
 * screen instead of returning to the list. Update routes input to the list or the open sub-screen,
 * while Draw renders them and notices when a sub-screen reports it is done; tutorial mode bypasses
 * all of this and only draws the move list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
    class ControlScreen : MenuPage
    {
        /// <summary>
        /// Paired with m_IsScreenSelectScreen to record the highlighted or open entry: both false
        /// is key configuration, m_IsMoveList alone is the move list, and m_IsScreenSelectScreen
        /// alone is screen size.
        /// </summary>
        protected bool m_IsMoveList;

        protected Rectangle m_PlayerNumberChoiceBoxRect;
        protected Vector2 m_PlayerNumberChoiceBoxPosition;
        protected Rectangle m_PlayerNumberHighLightRect;
        protected Vector2 m_PlayerNumberHighlightPosition;
        protected bool m_ShouldGoBack, m_ChoiceSelected;

        protected bool m_IsTutorial, m_IsScreenSelectScreen;
        protected Texture2D m_MenuElementsTextureSheet;
        protected Texture2D m_MenuOptionTexture;

        protected MoveListScreen m_MoveListScreen;
        protected ConfigControlScreen m_ConfigControlScreen;
        /// <summary>
        /// Set by the direct entry points; while true the option box is not drawn, and finishing
        /// the sub-screen sets m_ShouldGoBack rather than returning to the list.
        /// </summary>
        protected bool m_OnlySelectScreen;
        protected bool m_IsPauseScreenCalled;

        /// <summary>
        /// Back to the list with key configuration highlighted; the highlight strip at column 286
        /// and Y 402 belongs to the first entry.
        /// </summary>
        public override void CallScreenUp()
        {
            m_IsMoveList = false;
            m_IsScreenSelectScreen = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_OnlySelectScreen = false;

            m_PlayerNumberHighLightRect.X = 286;
            m_PlayerNumberHighlightPosition.Y = 402;
            m_IsTutorial = false;
            m_IsPauseScreenCalled = false;
        }



        /// <summary>
        /// Opens key configuration straight away, skipping the list.
        /// </summary>
        public void CallControlScreenUp()
        {
            m_OnlySelectScreen = true;
            m_ChoiceSelected = true;
            m_IsScreenSelectScreen = false;
            m_ConfigControlScreen.CallScreenUp();
            m_IsMoveList = false;
            m_ShouldGoBack = false;
            m_IsTutorial = false;
        }
        
        /// <summary>
        /// Opens the move list straight away through its centralised entry, skipping the list.
        /// </summary>
        public void CallMoveListScreenUp()
        {
            m_OnlySelectScreen = true;
            m_ChoiceSelected = true;
            m_IsScreenSelectScreen = false;
            m_IsMoveList = true;
            m_ShouldGoBack = false;
            m_IsTutorial = false;
            m_MoveListScreen.CallCentralisedScreenUp();
            m_IsPauseScreenCalled = false;
        }

        /// <summary>
        /// Opens the move list in tutorial mode for the given index; while m_IsTutorial is set,
        /// Update does nothing and Draw only draws the move list and ignores its result.
        /// </summary>
        public void CallTutorialUp(int index)
        {
            m_IsScreenSelectScreen = false;
            m_OnlySelectScreen = true;
            m_ChoiceSelected = true;
            m_IsMoveList = true;
            m_ShouldGoBack = false;
            m_IsTutorial = true;
            m_MoveListScreen.CallTutorialUp(index);
        }

        /// <summary>
        /// Leaves tutorial mode but keeps m_IsMoveList, m_ChoiceSelected and m_OnlySelectScreen as
        /// CallTutorialUp set them, so the next Update falls through to m_MoveListScreen.Update,
        /// and finishing the move list then ends this screen.
        /// </summary>
        public void ClearTutorial()
        {
            m_IsTutorial = false;
            m_MoveListScreen.ClearTutorial();
        }

        public bool IsPlayerSelected { get { return m_ChoiceSelected; } }

        public ControlScreen(Texture2D inBackground, Microsoft.Xna.Framework.Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheet, ref Texture2D inMenuOptionTexture)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            m_MenuOptionTexture = inMenuOptionTexture;
            
            // The option box is 362 by 216 at the top of the option texture, drawn at (360, 365);
            // the highlight strips are 286 by 36 at texture Y 216, one column per entry, and the
            // entries sit 36 pixels apart on screen from Y 402 (350 + 15 + 36 + 1).
            m_PlayerNumberChoiceBoxRect = new Rectangle(0, 0, 362, 216);
            m_PlayerNumberChoiceBoxPosition = Vector2.Zero;
            m_PlayerNumberChoiceBoxPosition.X = (float)(360);
            m_PlayerNumberChoiceBoxPosition.Y = (float)(350 + 15);

            m_PlayerNumberHighLightRect = new Rectangle(286, 216, 286, 36);
            m_PlayerNumberHighlightPosition = Vector2.Zero;
            m_PlayerNumberHighlightPosition.X = (float)(400);
            m_PlayerNumberHighlightPosition.Y = (float)(350 + 15 + 36 + 1);

            m_ChoiceSelected = false;
            m_IsScreenSelectScreen = false;
                      
            m_MenuElementsTextureSheet = inElementImageSheet;

            // Both sub-screens get a null parent and share this screen's sprite batch by
            // reference.
            m_ConfigControlScreen = new ConfigControlScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, inGame.Content.Load<Texture2D>("editable Key_config"));
            m_MoveListScreen = new MoveListScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen);
        }
        
        /// <summary>
        /// Input is routed in priority order: finished, open screen-size screen, open key
        /// configuration, and then list or move-list handling.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            if (!m_IsTutorial)
            {
                if (m_ShouldGoBack) { return true; }

                // While the screen-size screen is open it takes all input and nothing below runs.
                if (m_IsScreenSelectScreen && m_ChoiceSelected)
                {
                    SelectSizeScreen.Update(gameTime);
                    return false;
                }

                // Key configuration is updated here and then falls through; the branch further
                // down returns early for it, so list keys are not also read in this frame.
                if (!m_IsMoveList && m_ChoiceSelected && !m_IsScreenSelectScreen)
                {
                    m_ConfigControlScreen.Update(gameTime);
                }

                // L opens the screen-size entry as an extra accept key; it can fire only while
                // that entry is highlighted and not yet open, since the open case returned above.
                if (m_IsScreenSelectScreen && m_IHandler.KeyboardState.WasKeyPressed(Keys.L))
                {
                    PauseScreen.SoundManager.Play("FX - interface2");
                    m_ChoiceSelected = true;
                    if (m_IsMoveList) m_MoveListScreen.CallScreenUp();
                    if (m_IsScreenSelectScreen) SelectSizeScreen.CallScreenUp();
                }

                // Nothing below runs while the screen-size screen reports itself as shown.
                if (!SelectSizeScreen.IsScreen)
                {
                    // List mode: the highlighted entry can be changed, opened or left.
                    if (!m_ChoiceSelected && !m_OnlySelectScreen)
                    {
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                        {
                            PauseScreen.SoundManager.Play("negative");
                            m_ShouldGoBack = true;
                            m_ChoiceSelected = false;
                        }

                        // Accept opens whichever entry is highlighted and calls that sub-screen's
                        // CallScreenUp so it starts fresh.
                        if (Utils.AcceptPressed())
                        {
                            PauseScreen.SoundManager.Play("FX - interface2");
                            m_ChoiceSelected = true;
                            if (m_IsMoveList) m_MoveListScreen.CallScreenUp();
                            if (!m_IsMoveList && !m_IsScreenSelectScreen) m_ConfigControlScreen.CallScreenUp();
                            if (m_IsScreenSelectScreen) SelectSizeScreen.CallScreenUp();
                        }

                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) || PlayerControl.WasGamePadKeyPress("Up", true) || PlayerControl.WasGamePadKeyPress("Up", false))
                        {
                            // Up moves one entry toward key configuration and stops there: screen
                            // size goes to move list (column 572, Y 438) and move list to key
                            // configuration (column 286, Y 402); on key configuration only the
                            // sound plays.
                            PauseScreen.SoundManager.Play("FX - interface");
                            if (m_IsMoveList)
                            {
                                m_IsMoveList = false;
                                m_IsScreenSelectScreen = false;
                                m_PlayerNumberHighLightRect.X = 286;
                                m_PlayerNumberHighlightPosition.Y = 402;
                            }
                            else if (m_IsScreenSelectScreen)
                            {
                                m_IsMoveList = true;
                                m_IsScreenSelectScreen = false;
                                m_PlayerNumberHighLightRect.X = 572;
                                m_PlayerNumberHighlightPosition.Y = 438;
                            }
                        }

                        else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) || PlayerControl.WasGamePadKeyPress("Down", true) || PlayerControl.WasGamePadKeyPress("Down", false))
                        {
                            // Down moves the other way and stops at screen size: key configuration
                            // goes to move list, and move list to screen size (column 0, Y 474).
                            PauseScreen.SoundManager.Play("FX - interface");
                            if (!m_IsMoveList && !m_IsScreenSelectScreen)
                            {
                                m_IsMoveList = true;
                                m_IsScreenSelectScreen = false;
                                m_PlayerNumberHighLightRect.X = 572;
                                m_PlayerNumberHighlightPosition.Y = 438;
                            }
                            else if (!m_IsScreenSelectScreen)
                            {
                                m_IsMoveList = false;
                                m_IsScreenSelectScreen = true;
                                m_PlayerNumberHighLightRect.X = 0;
                                m_PlayerNumberHighlightPosition.Y = 474;
                            }
                        }
                    }

                    else if (!m_IsMoveList)
                    {
                        // Key configuration reads its own input, so this branch stops here while
                        // it is open.
                        if (!m_IsScreenSelectScreen && m_ChoiceSelected)
                        {
                            return false;
                        }

                        // Reached in practice only when this screen was opened directly and no
                        // sub-screen is open, so back ends this screen; the other path rebuilds
                        // the list.
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                        {
                            PauseScreen.SoundManager.Play("negative");
                            m_IsMoveList = false;
                            if (!m_OnlySelectScreen)
                            {
                                m_ChoiceSelected = false;
                                CallScreenUp();
                            }
                            else
                            {
                                m_ShouldGoBack = true;
                            }
                        }
                    }

                    else
                    {
                        // The move list handles its own input, and Draw detects when it finishes.
                        m_MoveListScreen.Update(gameTime);
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// A sub-screen's Draw returning true is taken as that sub-screen finishing, so these
        /// closing transitions happen only when Draw runs after Update.
        /// </summary>
        public override bool Draw(GameTime gameTime)
        {
            if (!m_IsTutorial)
            {
                if (!m_OnlySelectScreen)
                {
                    m_SpriteBatch.Draw(m_MenuOptionTexture, m_PlayerNumberChoiceBoxPosition, m_PlayerNumberChoiceBoxRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    m_SpriteBatch.Draw(m_MenuOptionTexture, m_PlayerNumberHighlightPosition, m_PlayerNumberHighLightRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }

                if (!m_IsMoveList && m_ChoiceSelected && !m_IsScreenSelectScreen)
                {
                    // When opened directly, finishing key configuration ends this screen;
                    // otherwise the list comes back with the first entry highlighted.
                    if (m_ConfigControlScreen.Draw(gameTime))
                    {
                        if (m_OnlySelectScreen)
                        {
                            m_IsScreenSelectScreen = false;
                            m_ChoiceSelected = false;
                            m_IsPauseScreenCalled = false;
                            m_ShouldGoBack = true;
                        }
                        else
                        {
                            m_ChoiceSelected = false;
                            CallScreenUp();
                        }
                    }
                }
                else if (m_IsMoveList && m_ChoiceSelected)
                {
                    if (m_MoveListScreen.Draw(gameTime))
                    {
                        m_IsMoveList = false;
                        if (!m_OnlySelectScreen)
                        {
                            m_ChoiceSelected = false;
                            CallScreenUp();
                        }
                        else
                        {
                            m_ShouldGoBack = true;
                        }
                    }
                }
                else if (m_IsScreenSelectScreen && m_ChoiceSelected && SelectSizeScreen.m_ShouldGoBack)
                {
                    // The screen-size screen signals through its m_ShouldGoBack field rather than
                    // a Draw result; this returns to the list.
                    m_ChoiceSelected = false;
                    CallScreenUp();
                }

                // True tells the owner this screen has finished.
                if (m_ShouldGoBack) { return true; }
            }
            else
            {
                // The result is ignored, so tutorial mode ends only through ClearTutorial.
                m_MoveListScreen.Draw(gameTime);
            }
            return false;
        }
    }
}
