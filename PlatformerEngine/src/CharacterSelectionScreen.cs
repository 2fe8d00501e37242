/*
 * Runs a three-option character menu that the player cycles with up and down and then confirms or
 * leaves. The flags m_IsToby and m_TwoPlayers together encode the option. Every navigation step
 * also moves the source rectangles and the highlight's Y, so Draw shows the matching picture and
 * highlight strip from one shared menu texture. Update and Draw return true once m_ShouldGoBack is
 * set, which is how the owner learns the screen is done, and IsPlayerSelected then tells whether
 * it ended by accepting or by backing out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
    class CharacterSelectionScreen : MenuPage
    {
        /// <summary>
        /// Paired with m_TwoPlayers to select one of three options: true/false is the first option
        /// (sheet column 0), false/false the second (column 162), false/true the third (column
        /// 324).
        /// </summary>
        protected bool m_IsToby = true;
        protected bool m_TwoPlayers; // false = 1 player
        
        protected Rectangle m_Background;
        protected Vector2 m_BackgroundPosition;        //where the options appear
        protected Rectangle m_PlayerChoiceHighLightRect;
        protected Vector2 m_PlayerChoiceHighlightPosition;
        protected Rectangle m_PlayerRect;
        protected Vector2 m_PlayerRectPosition; //position of player pics
        /// <summary>
        /// m_ShouldGoBack ends the screen on the next Update or Draw, and m_ChoiceSelected records
        /// whether that end came from accepting rather than backing out.
        /// </summary>
        protected bool m_ShouldGoBack, m_ChoiceSelected;

        protected Texture2D m_MenuElementsTextureSheet;
        protected Texture2D m_RecognizeSecondPlayerTexture;
        /// <summary>
        /// Gates the extra overlay in Draw; the reset paths below only ever clear it.
        /// </summary>
        protected bool m_IsRecogSecondPlayer = false;
        protected Texture2D m_MenuTextureTwo;


        /// <summary>
        /// Returns to the first option without moving the panel: the highlight Y is recomputed from
        /// the current background position, and the highlight and picture columns go back to 0.
        /// </summary>
        public void Reset()
        {
            m_TwoPlayers = false;
            m_ChoiceSelected = false;
            m_IsToby = true;
            m_ShouldGoBack = false;
            m_TwoPlayers = false; // false = 1 player
            m_PlayerChoiceHighLightRect.X = 0;
            m_PlayerChoiceHighlightPosition.Y = m_BackgroundPosition.Y + 260;
            m_PlayerRect.X = 0;
            m_IsRecogSecondPlayer = false;
        }

        /// <summary>
        /// Moves the whole panel to position, lays the highlight and picture out relative to it and
        /// resets to the first option; for position (440, 135) the highlight lands at (487, 395)
        /// and the picture at (487, 215).
        /// </summary>
        public void CallScreenUp(Vector2 position)
        {
            m_TwoPlayers = false;
            m_IsToby = true;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_TwoPlayers = false;
            m_IsRecogSecondPlayer = false;
            m_PlayerChoiceHighLightRect.X = 0;
            m_PlayerChoiceHighlightPosition.Y = 372;
            m_BackgroundPosition.X = position.X;
            m_BackgroundPosition.Y = position.Y;
            m_PlayerChoiceHighlightPosition.X = m_BackgroundPosition.X + 47;
            m_PlayerChoiceHighlightPosition.Y = m_BackgroundPosition.Y + 260;
            m_PlayerRect.X = 0;
            m_PlayerRectPosition.X = m_BackgroundPosition.X + 47;
            m_PlayerRectPosition.Y = m_BackgroundPosition.Y + 80;
        }

        /// <summary>
        /// Same reset as the other overload, but keeps the panel where it is and only re-derives
        /// the highlight and picture positions from it.
        /// </summary>
        public override void CallScreenUp()
        {
            m_IsToby = true;
            m_TwoPlayers = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_TwoPlayers = false;
            m_PlayerChoiceHighLightRect.X = 0;
            m_PlayerChoiceHighlightPosition.Y = 260;
            m_PlayerChoiceHighlightPosition.X = m_BackgroundPosition.X + 47;
            m_PlayerChoiceHighlightPosition.Y = m_BackgroundPosition.Y + 260;
            m_PlayerRect.X = 0;
            m_PlayerRectPosition.X = m_BackgroundPosition.X + 47;
            m_PlayerRectPosition.Y = m_BackgroundPosition.Y + 80;
            m_IsRecogSecondPlayer = false;
        }

        public bool IsToby { get { return m_IsToby; } }

        public bool IsTwoPlayer
        {
            get
            {
                return m_TwoPlayers;
            }

        } // false = 1 player

        public bool IsPlayerSelected { get { return m_ChoiceSelected; } }

        
        public CharacterSelectionScreen(Texture2D inBackground, Microsoft.Xna.Framework.Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheet)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            // Sheet layout: the background is 256 by 435 at the top, the highlight strips are 162
            // by 32 at Y 435, and the character pictures are 162 by 162 at Y 467, with each option
            // one 162-pixel column further right.
            m_Background = new Rectangle(0, 0, 256, 435);
            m_BackgroundPosition = Vector2.Zero;
            // Default panel position (440, 135); the highlight and picture positions assigned just
            // below are replaced further down by offsets from this one.
            m_BackgroundPosition.X = (float)(350 + 90);
            m_BackgroundPosition.Y = (float)(100 + 35);

            m_PlayerChoiceHighLightRect = new Rectangle(0, 435, 162, 32);
            m_PlayerChoiceHighlightPosition = Vector2.Zero;
            m_PlayerChoiceHighlightPosition.X = (float)(360 + 120);
            m_PlayerChoiceHighlightPosition.Y = (float)(100 + 72);

            m_PlayerRect = new Rectangle(0, 467, 162, 162);
            m_PlayerRectPosition = Vector2.Zero;
            m_PlayerRectPosition.X = (float)(360 + 120);
            m_PlayerRectPosition.Y = (float)(100 + 72);

            m_ChoiceSelected = false;

            m_MenuElementsTextureSheet = inElementImageSheet;

            // Loaded through the game's content manager, so this asset name must exist in the
            // built content.
            m_RecognizeSecondPlayerTexture = inGame.Content.Load<Texture2D>("menu_playrecogn");

            m_PlayerChoiceHighlightPosition.X = (float)(m_BackgroundPosition.X + 47);
            m_PlayerChoiceHighlightPosition.Y = (float)(m_BackgroundPosition.Y + 260);

            m_PlayerRectPosition.X = (float)(m_BackgroundPosition.X + 47);
            m_PlayerRectPosition.Y = (float)(m_BackgroundPosition.Y + 80);

            // Copy of the shared menu texture reference taken at construction; Draw reads
            // CutSceneHelper.m_MenuTextureTwo directly instead.
            m_MenuTextureTwo = CutSceneHelper.m_MenuTextureTwo;
        }
        
        /// <summary>
        /// Back or accept only set flags and return false here, so Draw in the same frame and every
        /// later Update return true.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            if (m_ShouldGoBack) { return true; }

            // Back is K or Jump on either gamepad slot (the true/false argument), and it leaves
            // with no choice.
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
            {
                PauseScreen.SoundManager.Play("negative");
                m_ShouldGoBack = true;
                m_ChoiceSelected = false;
            }

            // Accept is checked after back, so if both arrive in one frame the choice counts as
            // selected.
            if (Utils.AcceptPressed())
            {
                PauseScreen.SoundManager.Play("FX - interface2");
                m_ShouldGoBack = true;
                m_ChoiceSelected = true;
            }

            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) || PlayerControl.WasGamePadKeyPress("Up", true) || PlayerControl.WasGamePadKeyPress("Up", false))
            {
                // Up cycles third, second, first, third: from the first option it wraps to two
                // players, with the highlight moved 64 pixels down to background Y + 324.
                PauseScreen.SoundManager.Play("FX - interface");
                if (m_TwoPlayers)
                {
                    m_IsToby = false;
                    m_TwoPlayers = false;
                    m_PlayerRect.X = 162;
                    m_PlayerChoiceHighLightRect.X = 162;
                    m_PlayerChoiceHighlightPosition.Y = (float)(m_BackgroundPosition.Y + 260 + 32);
                }
                else if (m_IsToby)
                {
                    m_IsToby = false;
                    m_TwoPlayers = true;
                    m_PlayerChoiceHighLightRect.X = 324;
                    m_PlayerRect.X = 324;
                    m_PlayerChoiceHighlightPosition.Y = (float)(m_BackgroundPosition.Y + 260 + 64);
                }
                else if (!m_IsToby)
                {
                    m_IsToby = true;
                    m_TwoPlayers = false;
                    m_PlayerRect.X = 0;
                    m_PlayerChoiceHighLightRect.X = 0;
                    m_PlayerChoiceHighlightPosition.Y = (float)(m_BackgroundPosition.Y + 260);
                }
            }

            else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) || PlayerControl.WasGamePadKeyPress("Down", true) || PlayerControl.WasGamePadKeyPress("Down", false))
            {
                // Down is checked only when up was not pressed this frame; it cycles first,
                // second, third, first, each step 32 pixels lower until it wraps back to
                // background Y + 260.
                PauseScreen.SoundManager.Play("FX - interface");
                if (m_TwoPlayers)
                {
                    m_IsToby = true;
                    m_TwoPlayers = false;
                    m_PlayerRect.X = 0;
                    m_PlayerChoiceHighLightRect.X = 0;
                    m_PlayerChoiceHighlightPosition.Y = (float)(m_BackgroundPosition.Y + 260);
                }
                else if (m_IsToby)
                {
                    m_IsToby = false;
                    m_PlayerRect.X = 162;
                    m_PlayerChoiceHighLightRect.X = 162;
                    m_PlayerChoiceHighlightPosition.Y = (float)(m_BackgroundPosition.Y + 260 + 32);
                }
                else if (!m_IsToby)
                {
                    // This branch is reached from the second option, so m_IsToby is already false
                    // and only m_TwoPlayers needs setting.
                    m_TwoPlayers = true;
                    m_PlayerRect.X = 324;
                    m_PlayerChoiceHighLightRect.X = 324;
                    m_PlayerChoiceHighlightPosition.Y = (float)(m_BackgroundPosition.Y + 260 + 64);
                }
            }

            return false;
        }
        
        /// <summary>
        /// No Begin is made here, so this must run inside the caller's SpriteBatch Begin/End pair;
        /// background, highlight and picture are drawn in that order from the same texture at layer
        /// depth 1.
        /// </summary>
        public override bool Draw(GameTime gameTime)
        {
            m_SpriteBatch.Draw(CutSceneHelper.m_MenuTextureTwo, m_BackgroundPosition, m_Background, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            m_SpriteBatch.Draw(CutSceneHelper.m_MenuTextureTwo, m_PlayerChoiceHighlightPosition, m_PlayerChoiceHighLightRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            m_SpriteBatch.Draw(CutSceneHelper.m_MenuTextureTwo, m_PlayerRectPosition, m_PlayerRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            if (m_IsRecogSecondPlayer)
            {
                // The overlay is the full texture, placed at the highlight's position.
                m_SpriteBatch.Draw(m_RecognizeSecondPlayerTexture, m_PlayerChoiceHighlightPosition, Color.White);
            }
            // Returning true tells the owner the screen has finished, even though the panel was
            // still drawn this frame.
            if (m_ShouldGoBack) { return true; }
            return false;
        }
    }
}
