/*
 * Runs a menu page where the player picks one- or two-player mode from a box drawn out of a shared
 * menu texture sheet. Update reads keyboard and gamepad input: Up/W and Down/S move a highlight
 * between the two options, J confirms and K or Jump backs out. Confirming and backing out both set
 * m_ShouldGoBack, which makes Update and Draw report that the page is finished. The caller then
 * reads IsTwoPlayer and IsPlayerSelected to learn which option was chosen and whether it was
 * confirmed rather than cancelled. CallScreenUp or Reset clear the choice before the page is
 * reused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Soopah.Xna.Input;

using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;

namespace PlatformerEngine
{
    class PlayerNumSelectScreen : MenuPage
    {
        //state of the Screen
        protected bool m_TwoPlayers;
        //2 boxes for one player mode and two player mode
        protected Rectangle m_PlayerNumberChoiceBoxRect;
        /// <summary>
        /// Top-left of the choice box; the highlight's row offsets (+43 and +76) are measured from
        /// its Y.
        /// </summary>
        protected Vector2 m_PlayerNumberChoiceBoxPosition;
        //highlight box rectangle
        protected Rectangle m_PlayerNumberHighLightRect;
        protected Vector2 m_PlayerNumberHighlightPosition;
        protected bool m_ShouldGoBack;
        /// <summary>
        /// True only after a J confirm; backing out clears it.
        /// </summary>
        protected bool m_ChoiceSelected;
        
        //used to store the menu items texture sheet 
        protected Texture2D m_MenuElementsTextureSheet;

        //recognize image
        protected Texture2D m_RecognizeSecondPlayerTexture;
        /// <summary>
        /// When set, Draw overlays the recognition image at the highlight position.
        /// </summary>
        protected bool m_IsRecogSecondPlayer;

        /// <summary>
        /// Returns to one-player and unconfirmed. The highlight Y is set to the absolute 372 rather
        /// than the box-relative +43 used elsewhere, and its X is left as it was.
        /// </summary>
        public void Reset()
        {
            m_TwoPlayers = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;

            m_TwoPlayers = false;
            m_PlayerNumberHighLightRect.X = 0;
            m_PlayerNumberHighlightPosition.Y = 372;
            m_IsRecogSecondPlayer = false;
        }
        /// <summary>
        /// Moves the box to position and puts the highlight on the one-player row at +40, +43. For
        /// example, (440, 335) puts the highlight at (480, 378).
        /// </summary>
        public void CallScreenUp(Vector2 position)
        {
            m_TwoPlayers = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;

            m_TwoPlayers = false;
            m_IsRecogSecondPlayer = false;
            m_PlayerNumberHighLightRect.X = 0;
            m_PlayerNumberHighlightPosition.Y = 372;

            m_PlayerNumberChoiceBoxPosition.X = position.X;
            m_PlayerNumberChoiceBoxPosition.Y = position.Y;
            m_PlayerNumberHighlightPosition.X = m_PlayerNumberChoiceBoxPosition.X + 40;
            m_PlayerNumberHighlightPosition.Y = m_PlayerNumberChoiceBoxPosition.Y + 43;
        }

        /// <summary>
        /// Same reset as Reset, with the box left where it is.
        /// </summary>
        public override void CallScreenUp()
        {
            m_TwoPlayers = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;

            m_TwoPlayers = false;
            m_PlayerNumberHighLightRect.X = 0;
            m_PlayerNumberHighlightPosition.Y = 372;
            m_IsRecogSecondPlayer = false;
        }
        //setters and getters for private values
        public bool IsTwoPlayer
        {
            get { return m_TwoPlayers; }
        }
        public bool IsPlayerSelected 
        { 
            get { return m_ChoiceSelected; } 
        }

        public PlayerNumSelectScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheet)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen) 
        {
            // Source rectangles in the sheet: the box is 362 by 180 at (0, 1236), and the
            // highlight is 286 by 36 at (0, 1416), with the two-player variant directly to its
            // right at X 286.
            m_PlayerNumberChoiceBoxRect = new Rectangle(0, 1236, 362, 180);
            m_PlayerNumberChoiceBoxPosition = Vector2.Zero;
            m_PlayerNumberChoiceBoxPosition.X = 440;
            m_PlayerNumberChoiceBoxPosition.Y = 335;

            m_PlayerNumberHighLightRect = new Rectangle(0, 1416, 286, 36);
            m_PlayerNumberHighlightPosition = Vector2.Zero;
            m_PlayerNumberHighlightPosition.X = 480; 
            m_PlayerNumberHighlightPosition.Y = 372;

            m_ChoiceSelected = false;

            m_MenuElementsTextureSheet = inElementImageSheet;

            // The recognition overlay is loaded from content as its own texture, not from the
            // shared sheet.
            m_RecognizeSecondPlayerTexture = inGame.Content.Load<Texture2D>(@"menu_playrecogn");
        }

        /// <summary>
        /// returns true when a player has been selected and should end this MenuPage.
        /// returns false if either mode is still being selected.
        /// false is the usual value
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public override bool Update(GameTime gameTime)
        {
            // A back or confirm seen in an earlier call ends the page here; the call that detects
            // the key still returns false, so the caller learns of it one Update later.
            if (m_ShouldGoBack)
                return true;

            //return to the former page
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) ||
                PlayerControl.WasGamePadKeyPress("Jump", false))
            {
                PauseScreen.SoundManager.Play("negative");
                m_ShouldGoBack = true;
                m_ChoiceSelected = false;
            }
            //select
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.J))
            {
                PauseScreen.SoundManager.Play("FX - interface2");
                m_ShouldGoBack = true;
                m_ChoiceSelected = true;
            }
            //Select one player mode
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Up)
                || PlayerControl.WasGamePadKeyPress("Up", true) || PlayerControl.WasGamePadKeyPress("Up", false))
            {
                PauseScreen.SoundManager.Play("FX - interface");
                if (m_TwoPlayers)
                {
                    m_TwoPlayers = false; 
                    m_PlayerNumberHighLightRect.X = 0;
                    m_PlayerNumberHighlightPosition.Y = m_PlayerNumberChoiceBoxPosition.Y + 43;
                }
            }
            else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Down)
                || PlayerControl.WasGamePadKeyPress("Down", true) || PlayerControl.WasGamePadKeyPress("Down", false))
            {
                PauseScreen.SoundManager.Play("FX - interface");
                // The two-player row takes its highlight image from X 286 in the sheet and is
                // drawn 76 below the box's top.
                if(!m_TwoPlayers) 
                {
                    m_TwoPlayers = true;
                    m_PlayerNumberHighLightRect.X = 286;
                    m_PlayerNumberHighlightPosition.Y = m_PlayerNumberChoiceBoxPosition.Y + 76;
                }
            }
            return false;
        }

        /// <summary>
        /// returns true when this menu has been aborted and the player will like to go to the previous menu
        /// if it doesn't work out, then false is returned
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public override bool Draw(GameTime gameTime)
        {
            // The box is drawn before the highlight, both at layer depth 1, so the highlight
            // appears over it.
            m_SpriteBatch.Draw(m_MenuElementsTextureSheet, m_PlayerNumberChoiceBoxPosition, m_PlayerNumberChoiceBoxRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            m_SpriteBatch.Draw(m_MenuElementsTextureSheet, m_PlayerNumberHighlightPosition, m_PlayerNumberHighLightRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

            if (m_IsRecogSecondPlayer)
            {
                m_SpriteBatch.Draw(m_RecognizeSecondPlayerTexture, m_PlayerNumberHighlightPosition, Color.White);
            }
            //return
            if (m_ShouldGoBack)
                return true;

            return false;
        }
    }
}
