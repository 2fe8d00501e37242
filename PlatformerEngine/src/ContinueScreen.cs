namespace PlatformerEngine
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Soopah.Xna.Input;
    using GameLibraries;

    /// <summary>
    /// The ContinueScreen class.
    /// </summary>
    public class ContinueScreen : MenuPage
    {
        /// <summary>
        /// The pointer position.
        /// </summary>
        protected Vector2 m_PointerPosition = new Vector2();

        /// <summary>
        /// The current time.
        /// </summary>
        protected double m_CurrentTime = 0.0f;
        protected bool m_IsCalledUp;
        protected Texture2D m_Pointer;
        protected Texture2D m_TextureSelected;

        /// <summary>
        /// The pointer current.
        /// </summary>
        protected MenuScreen m_PointerCurrent = MenuScreen.PREVIOUS_SCREEN;

        /// <summary>
        /// The cons.
        /// </summary>
        /// <param name="inBackground">The in background.</param>
        /// <param name="inGame">The in game.</param>
        /// <param name="inParent">The in parent.</param>
        /// <param name="inSpriteBatch">The in sprite batch.</param>
        /// <param name="inMenuScreen">The in menu screen.</param>
        /// <param name="inPointer">The in pointer.</param>
        public ContinueScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inPointer)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            ToggleNextScreenPointer();
            m_Pointer = inPointer;
            m_TextureSelected = inGame.Content.Load<Texture2D>("ending");
        }

        /// <summary>
        /// The toggle.
        /// </summary>
        public void ToggleNextScreenPointer()
        {
            if (m_PointerCurrent == MenuScreen.PREVIOUS_SCREEN)
            {
                m_PointerCurrent = MenuScreen.HELP_SCREEN;
                m_PointerPosition = new Vector2(380, 470);
            }
        }
        
        /// <summary>
        /// The update.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <returns>The bool.</returns>
        public override bool Update(GameTime gameTime)
        {
            if (m_IsCalledUp)
            {
                return true;
            }
            if (!m_IsCalledUp)
            {
                m_CurrentTime += gameTime.ElapsedGameTime.TotalMilliseconds ;

                if (m_CurrentTime >= 30000)
                {
                    m_IsCalledUp = true;
                }
            }

            if (Utils.AcceptPressed())
            {
                m_IsCalledUp = true;
                PauseScreen.SoundManager.Play("FX - interface2");
            }

            return false;
        }
        
        /// <summary>
        /// The call screen up.
        /// </summary>
        public override void CallScreenUp()
        {
            m_IsCalledUp = false;
            ScreenEffects.ShowEffects(SCREENEFFECTS.BLINK_BLACK);
           
            //Reset my timer
            m_CurrentTime = 0.0f;
        }
        
        /// <summary>
        /// The draw.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <returns>The bool.</returns>
        public override bool Draw(GameTime gameTime)
        {
            m_SpriteBatch.Draw(m_TextureSelected, new Rectangle(0, 0, 1280, 720), Color.White);
            
            if (m_IsCalledUp)
            {
                return true;
            }

            return false;
        }
    }
}
