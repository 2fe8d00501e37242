/*
 * Shows a full-screen controls image with a pointer and reports completion to the menu system once
 * Enter is pressed; CallScreenUp clears that state so the page can be shown again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace PlatformerEngine
{
    public class HelpScreen : MenuPage
    {
        protected Vector2 m_PointerPosition;
        protected bool m_IsDone;
        protected Texture2D m_pointer;
        protected Texture2D m_helpScreen;
        protected MenuScreen m_PointerCurrent = MenuScreen.PREVIOUS_SCREEN;

        public HelpScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inPointer)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            // The pointer starts as PREVIOUS_SCREEN, so this call in the constructor moves it to
            // HELP_SCREEN at (260,507); later calls change nothing.
            ToggleNextScreenPointer();
            m_pointer = inPointer;
            m_helpScreen = inGame.Content.Load<Texture2D>("controls_menu2");
                
        }

        public void ToggleNextScreenPointer()
        {
            if (m_PointerCurrent == MenuScreen.PREVIOUS_SCREEN)
            {
                m_PointerCurrent = MenuScreen.HELP_SCREEN;
                m_PointerPosition = new Vector2(260, 507);
            }
        }

		//Update Method of Help Screen
        public override bool Update(GameTime gameTime)
        {
            if (m_IsDone)
                return true;

            // Enter only sets the flag, so Update returns false on that frame and true from the
            // next one until CallScreenUp.
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Enter))
                m_IsDone = true;

            return false;
        }

        public override void CallScreenUp()
        {
            m_IsDone = false;
        }

        public override bool Draw(GameTime gameTime)
        {
            // The image is stretched to 1280x720 whatever its size, and the return value mirrors
            // the Enter flag.
            m_SpriteBatch.Draw(m_helpScreen, new Rectangle(0, 0, 1280, 720), Color.White);
            m_SpriteBatch.Draw(m_pointer, m_PointerPosition, Color.White);
            if (m_IsDone)
                return true;
            return false;
        }

    }
}
