/*
 * Runs the story-mode entry menu, which hosts three sub-screens: a game status view, a character
 * selection screen and a load-file screen. Two flags, m_SelectingPlayerChoice and
 * m_IsGameResultFileScreen, pick which sub-screen Update drives. Draw acts on what each drawn
 * sub-screen returns and sets m_ShouldGoBack and m_ChoiceSelected. The caller calls CallScreenUp
 * before showing the screen, then reads ChoiceSelected, IsTwoPlayer, IsToby and IsLoadGame once
 * Draw returns true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
    class StoryModeSelectScreen : MenuPage
    {
        /// <summary>
        /// CallScreenUp clears this flag, and IsLoadGame exposes it to the caller.
        /// </summary>
        protected bool m_IsLoadGame;

        #region PlayerSelectScreen-specific members

        protected Rectangle m_StoryModeChoiceBoxRect;
        protected Vector2 m_StoryModeChoiceBoxPosition;

        protected Rectangle m_StoryModeHighLightRect;
        protected Vector2 m_StoryModeHighlightPosition;

        /// <summary>
        /// Once this is set, Draw returns true on every call until CallScreenUp clears it again.
        /// </summary>
        protected bool m_ShouldGoBack;
        protected bool m_ChoiceSelected;
        protected bool m_IsGameResultFileScreen;

        protected Texture2D m_MenuElementsTextureSheetP1;
        protected Texture2D m_MenuElementsTextureSheetP2;

        #endregion

        /// <summary>
        /// IsTwoPlayer and IsToby read their answers straight from this screen.
        /// </summary>
        private CharacterSelectionScreen m_PlayerNumSelectScreen;

        protected bool m_SelectingPlayerChoice;

        protected LoadFileScreen m_LoadFileScreen;

        protected GameStatusScreen m_GameStatusScreen;

        public bool ChoiceSelected
        {
            get
            {
                return m_ChoiceSelected;
            }
        }

        /// <summary>
        /// Resets every flag and returns the highlight to its first row at y 402. The screen always
        /// reopens on the game status view.
        /// </summary>
        public void CallScreenUp()
        {
            m_IsLoadGame = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_IsLoadGame = false;
            m_IsGameResultFileScreen = false;
            m_SelectingPlayerChoice = false;

            // need reset once go back
            m_PlayerNumSelectScreen.Reset();

            // Only the X of the highlight's source rectangle is reset here; its width, height and
            // Y keep their constructor values.
            m_StoryModeHighLightRect.X = 0;
            m_StoryModeHighlightPosition.Y = 402;

            m_SelectingPlayerChoice = false;
            m_IsGameResultFileScreen = true;
            m_GameStatusScreen.CallScreenUp();
        }

        public bool IsTwoPlayer
        {
            get
            {
                return m_PlayerNumSelectScreen.IsTwoPlayer;
            }
        }
        public bool IsToby
        {
            get
            {
                return m_PlayerNumSelectScreen.IsToby;
            }
        }

        public bool IsLoadGame
        {
            get
            {
                return m_IsLoadGame;
            }
        }

        /// <summary>
        /// Reads the same field as ChoiceSelected, so the two properties always agree.
        /// </summary>
        public bool IsPlayerSelected
        {
            get
            {
                return m_ChoiceSelected;
            }
        }

        public StoryModeSelectScreen(Texture2D inBackground, Game inGame, MenuPage inParent, 
            ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheetP1,
            ref Texture2D inElementImageSheetP2)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            m_MenuElementsTextureSheetP2 = inElementImageSheetP2;
            // The choice box's source region is 284 by 180 and is placed at screen point (400,
            // 365). The 206 by 36 highlight region sits right below it in the sheet, at Y 2512 +
            // 180 = 2692, and is placed 40 units right of and 37 units below the box corner.
            m_StoryModeChoiceBoxRect = new Rectangle(0, 2512, 284, 180);
            m_StoryModeChoiceBoxPosition = Vector2.Zero;
            m_StoryModeChoiceBoxPosition.X = 400;
            m_StoryModeChoiceBoxPosition.Y = 365;

            m_StoryModeHighLightRect = new Rectangle(0, 2692, 206, 36);
            m_StoryModeHighlightPosition = Vector2.Zero;
            m_StoryModeHighlightPosition.X = 440;
            m_StoryModeHighlightPosition.Y = 402;

            m_ChoiceSelected = false;
            m_MenuElementsTextureSheetP1 = inElementImageSheetP1;

            // Each sub-screen gets a null parent and the same sprite batch and menu screen
            // references. Character selection gets only the first texture sheet, while the
            // load-file and status screens get both.
            m_PlayerNumSelectScreen = new CharacterSelectionScreen(inBackground, inGame,
                null, ref m_SpriteBatch, ref inMenuScreen, ref m_MenuElementsTextureSheetP1);

            m_LoadFileScreen = new LoadFileScreen(inBackground, inGame, null, ref m_SpriteBatch,
                ref inMenuScreen, ref m_MenuElementsTextureSheetP1, ref m_MenuElementsTextureSheetP2);


            m_GameStatusScreen = new GameStatusScreen(inBackground, inGame, null, ref m_SpriteBatch,
                ref inMenuScreen, ref m_MenuElementsTextureSheetP1, ref m_MenuElementsTextureSheetP2);
        }

        public override bool Update(GameTime gameTime)
        {
            // Exactly one sub-screen updates per frame: character select if active, else game
            // status if shown, else the load-file screen.
            if (!m_SelectingPlayerChoice && !m_IsGameResultFileScreen)
            {
                m_LoadFileScreen.Update(gameTime);
            }
            else if (m_SelectingPlayerChoice)
            {
                m_PlayerNumSelectScreen.Update(gameTime);
            }
            else
            {
                m_GameStatusScreen.Update(gameTime);
            }
            // Always returns false. This screen reports that it is finished through the return
            // value of Draw.
            return false;
        }

        /// <summary>
        /// Parameterless overload with an empty body; it draws nothing.
        /// </summary>
        public void Draw()
        {
           
        }
        public override bool Draw(GameTime gameTime)
        {
            if (m_IsGameResultFileScreen)
            {
                // A true return from the status screen means it has closed. m_Selected then sends
                // the whole screen back with a choice made; otherwise it leaves the status view
                // and goes back without one.
                if (m_GameStatusScreen.Draw(gameTime))
                {
                    // The status screen's result counts only when character selection is not
                    // active. Otherwise both branches below could act in the same frame.
                    if (!m_SelectingPlayerChoice)
                    {
                        // A selection on the status screen ends this screen with a choice made,
                        // while m_IsGameResultFileScreen stays true.
                        if (m_GameStatusScreen.m_Selected)
                        {
                            m_ShouldGoBack = true;
                            m_ChoiceSelected = true;
                        }
                        else
                        {
                            // Clearing this flag means that, unless character selection is active,
                            // the next Update drives the load-file screen.
                            m_IsGameResultFileScreen = false;
                            m_ShouldGoBack = true;
                        }
                    }
                  
                }
            }

            if (m_SelectingPlayerChoice)
            {
                if (m_PlayerNumSelectScreen.Draw(gameTime))
                {
                    // A finished character selection with a player picked sets both result flags,
                    // just like a selection on the status screen.
                    if (m_PlayerNumSelectScreen.IsPlayerSelected)
                    {
                        m_ShouldGoBack = true;
                        m_ChoiceSelected = true;
                    }
                    else
                    {
                        // Backing out of character select reopens the game status view through
                        // CallScreenUp.
                        m_SelectingPlayerChoice = false;
                        m_IsGameResultFileScreen = true;
                        // CallScreenUp sets both flags itself and also resets the character
                        // selection screen and the highlight row.
                        CallScreenUp();
                    }
                }
            }


            // True tells the caller this screen is done; ChoiceSelected says whether a choice was
            // made.
            if (m_ShouldGoBack)
            {
                return true;
            }

            return false;
        }
    }
}
