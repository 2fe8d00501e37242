/*
 * Base class for menu pages. It stores references to the game, the input-handler service, the
 * sprite batch, a background texture, a parent page and a child list, along with selection,
 * enabled, shake-timer and title-safe-area state. CallScreenUp, ParentCallback, Update and Draw
 * are virtual hooks. Here they do nothing, and Update and Draw return false. GetHidden compares
 * m_CurrentScreen with HIDE_SCREEN.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GameLibraries;

namespace PlatformerEngine
{
    public class MenuPage
    {
        /// <summary>
        /// Child pages. The constructor creates this list empty, and nothing in this class adds to
        /// it.
        /// </summary>
        protected List<MenuPage> m_Child;

        protected IInputHandler m_IHandler;

        protected MenuPage m_Parent;

        /// <summary>
        /// m_BackPos and m_BackOffset both start at Vector2.Zero in the constructor.
        /// </summary>
        protected Vector2 m_BackPos;
        protected Vector2 m_BackOffset;
        protected Texture2D m_BackgroundTexture;
        protected SpriteBatch m_SpriteBatch;

        MenuScreen m_CurrentMenuScreen;

        protected bool m_Selected = false;
        protected Game m_Game;

        protected Vector2 m_Size;

        protected bool m_Enabled = false;

        protected MenuScreen m_CurrentScreen;

        protected IInputHandler m_Input;

        /// <summary>
        /// The constructor starts the shake timer at 0 and sets the duration to 0.5.
        /// </summary>
        protected float m_ShakeTimer;
        protected float m_ShakerTimerDuration;

        /// <summary>
        /// Holds the value of the MenuScreen argument the constructor receives by ref. Only that
        /// value is stored, not the reference.
        /// </summary>
        protected MenuScreen m_CurrentOption;
        protected Rectangle m_TitleSafeArea;
        protected Texture2D m_MenuElementTexture;

        protected int m_SaveSlotSelected;

        protected bool m_IsTutorialScreen = false;

        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        public bool Selected
        {
            get
            {
                return m_Selected;
            }
            set
            {
                m_Selected = value;
            }
        }

        /// <summary>
        /// True only when m_CurrentScreen equals HIDE_SCREEN. Any other screen value, including the
        /// field's default, gives false.
        /// </summary>
        public bool GetHidden()
        {
            if (m_CurrentScreen == MenuScreen.HIDE_SCREEN)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// Both m_IHandler and m_Input come from the same service lookup, so they refer to the same
        /// handler. The title-safe area is read once here, so a later viewport change is not
        /// reflected.
        /// </summary>
        public MenuPage(Texture2D inBackground,
                        Game inGame, MenuPage inParent,
                        ref SpriteBatch inSpriteBatch,
                        ref MenuScreen inMenuScreenn)
        {
            // If no IInputHandler service is registered, GetService returns null and the cast
            // leaves the field null.
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));

            m_ShakeTimer = 0.0f;
            m_ShakerTimerDuration = 0.5f;

            m_CurrentOption = inMenuScreenn;

            m_BackOffset = Vector2.Zero;
            m_BackPos = Vector2.Zero;

            m_BackgroundTexture = inBackground;

            m_Game = inGame;

            m_SpriteBatch = inSpriteBatch;

            m_Selected = false;

            m_Child = new List<MenuPage>();

            m_Parent = inParent;

            m_Input = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));

            m_TitleSafeArea = inGame.GraphicsDevice.Viewport.TitleSafeArea;
        }

        public virtual void CallScreenUp()
        {
 
        }

        public virtual void ParentCallback(MenuScreen inScreen)
        {

        }

        /// <summary>
        /// The base implementation handles no input and returns false.
        /// </summary>
        public virtual bool Update(GameTime gameTime)
        {
            return false;
        }

        // return true to disable parent
        public virtual bool Draw(GameTime gameTime)
        {
            return false;
        }
    }
}
