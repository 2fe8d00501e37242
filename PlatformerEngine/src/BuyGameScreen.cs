/*
 * Runs a three-entry unlock menu drawn over a full-screen image, with one highlighted button slice
 * that moves as the player presses up or down. Up and down input from keyboard, gamepad and the
 * shared button handler all go through ToggleNextScreenPointer, which keeps the highlight index
 * and the drawn slice in step. Accept is passed to HandleEnter, which opens the store overlay,
 * finishes the view or exits the game. Once the view is finished, Update and Draw both return true
 * until Reset clears the flag for the next visit.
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
    class BuyGameScreen : MenuPage
    {
        protected Texture2D m_ImageBuyGame;
        /// <summary>
        /// Button texture read as a strip of 455x66 slices side by side, one slice per menu entry.
        /// </summary>
        protected Texture2D m_ImageHighlightUnlockBtn;
        /// <summary>
        /// Set only by choosing entry 1; while true, Update skips all input and both Update and
        /// Draw return true.
        /// </summary>
        protected bool m_IsViewFinished;
        protected bool m_ScreenAccessed;
        protected MenuScreen m_PointerCurrent = MenuScreen.PREVIOUS_SCREEN;

        private const int NUM_OF_MENU = 3;

        /// <summary>
        /// Stays within 0 to NUM_OF_MENU - 1 because ToggleNextScreenPointer wraps it at both ends.
        /// </summary>
        private int m_MenuHighlightIndex;

        protected Rectangle m_HighlightActRect;
        protected Vector2 m_HighlightActPosition;

        protected Texture2D m_ElementImageSheet;
        protected bool m_IsFirstLoad = true;
        protected bool m_IsConfirmDeleteFile = false;
        protected bool m_IsLoadGame = false;

        private Game game;

        public BuyGameScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheet)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            game = inGame;
            m_ImageBuyGame = inGame.Content.Load<Texture2D>("unlock_fullgame");
            m_ImageHighlightUnlockBtn = inGame.Content.Load<Texture2D>("unlock_button");
            
            // Source rectangle on the button texture; only its X moves, so its width and height
            // stay one 455x66 slice.
            m_HighlightActRect = new Rectangle(0, 0, 455, 66);
            m_HighlightActPosition = Vector2.Zero;
            m_HighlightActPosition.X = 683;
            m_HighlightActPosition.Y = 422;

            m_ElementImageSheet = inElementImageSheet;
        }

        /// <summary>
        /// Puts the screen back to its opening state (entry 0, slice at X 0, drawn at 683,422) so
        /// it can be shown again after a view has finished.
        /// </summary>
        public void Reset()
        {
            m_IsViewFinished = false;
            m_ScreenAccessed = false;

            m_MenuHighlightIndex = 0;

            m_HighlightActRect.X = 0;

            m_HighlightActPosition.X = 683;
            m_HighlightActPosition.Y = 422;
        }


        /// <summary>
        /// Moves the highlight one entry and wraps, so up from 0 gives 2 and down from 2 gives 0.
        /// For index 2 the source slice starts at X 910 (2 * 455) and is drawn at Y 554 (422 + 2 *
        /// 66).
        /// </summary>
        public void ToggleNextScreenPointer(bool isMoveUp)
        {
            if (isMoveUp)
            {
                --m_MenuHighlightIndex;
                if (m_MenuHighlightIndex < 0)
                {
                    m_MenuHighlightIndex = NUM_OF_MENU - 1;
                }
            }
            else
            {
                ++m_MenuHighlightIndex;
                if (m_MenuHighlightIndex > NUM_OF_MENU - 1)
                {
                    m_MenuHighlightIndex = 0;
                }
            }
            m_HighlightActRect.X = (int)(m_MenuHighlightIndex) * 455;
            m_HighlightActPosition.Y = 422 + m_MenuHighlightIndex * 66;
        }

        /// <summary>
        /// Entry 0 opens the store overlay and leaves the screen open. Entry 1 sets the finished
        /// flag. Entry 2 ends the game.
        /// </summary>
        public void HandleEnter()
        {
            switch (m_MenuHighlightIndex)
            {
                case 0:
                    {
                        SteamUtils.activateStoreOverlay(105700);
                    }
                    break;
                case 1:
                    {
                        m_IsViewFinished = true;
                    }
                    break;
                case 2:
                        game.Exit();
                    break;
            }
        }

        /// <summary>
        /// Returns true once the view has finished, otherwise false. The button handler and the
        /// keyboard or gamepad checks are tested separately, so each source that fires in a frame
        /// moves the highlight one more step.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            if (m_IsViewFinished)
                return m_IsViewFinished;

            if (m_IHandler.ButtonHandler.WasButtonPressed(0, GameLibraries.InputHandler.ButtonType.ButtonUp))
            {
                ToggleNextScreenPointer(true);
            }

            if (m_IHandler.ButtonHandler.WasButtonPressed(0, GameLibraries.InputHandler.ButtonType.ButtonDown))
            {
                ToggleNextScreenPointer(false);
            }

            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) ||
                    m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) ||
                    m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) ||
                        PlayerControl.WasGamePadKeyPress("Up", true) ||
                        PlayerControl.WasGamePadKeyPress("Up", false))
            {
                ToggleNextScreenPointer(true);
            }
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) ||
                m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) ||
                    PlayerControl.WasGamePadKeyPress("Down", true) ||
                    PlayerControl.WasGamePadKeyPress("Down", false))
            {
                ToggleNextScreenPointer(false);
            }

            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) ||
                    PlayerControl.WasGamePadKeyPress("Jump", true) ||
                    PlayerControl.WasGamePadKeyPress("Jump", false))
            {
            }

            // Checked after the movement input, so HandleEnter acts on the entry chosen this
            // frame.
            if (Utils.AcceptPressed())
            {
                HandleEnter();
            }
            

            return false;
        }

        /// <summary>
        /// Expects m_SpriteBatch to be inside Begin and End already, since it never calls them
        /// itself. Draws the 1280x720 image and then the selected button slice at the highlight
        /// position.
        /// </summary>
        public override bool Draw(GameTime gameTime)
        {
            m_SpriteBatch.Draw(m_ImageBuyGame, new Rectangle(0, 0, 1280, 720), Color.White);
            // Layer depth 1 takes effect only if the caller's batch sorts by depth.
            m_SpriteBatch.Draw(m_ImageHighlightUnlockBtn, m_HighlightActPosition, m_HighlightActRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

            if (m_IsViewFinished)
                return m_IsViewFinished;
            return false;
        }

    }
}
