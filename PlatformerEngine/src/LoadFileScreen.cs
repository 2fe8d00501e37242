//Load File Screen

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Soopah.Xna.Input;
using Microsoft.Xna.Framework.Input;
using LevelLibrary;

namespace PlatformerEngine
{
    /// <summary>
    /// Shows the save-slot picker: a panel from the second element sheet, a highlight over the
    /// chosen slot, each slot's text from LevelHelper, and an optional delete-confirmation box from
    /// the first sheet. CallScreenUp or CallScreenUpForFirstTime opens the page; both clear the
    /// exit and prompt flags and ask LevelHelper to check the slots. Each Update then reads
    /// keyboard and gamepad presses to move the 1-based m_CurrentSaveSlot, open or answer the
    /// delete prompt, or leave. Loading and deleting go to LevelHelper, with the slot first written
    /// to SaveSlotIndex. Once m_DrawMenu is set, Draw and later Update calls return true so the
    /// caller can close the page.
    /// </summary>
    class LoadFileScreen : MenuPage
    {
        //Create Fonts
        protected SpriteFont m_Font;
        /// <summary>
        /// Set when the player leaves or picks a slot; only CallScreenUp and
        /// CallScreenUpForFirstTime clear it.
        /// </summary>
        protected bool m_DrawMenu;

        //The widths 
        protected Rectangle m_ImageWorldRect;
        /// <summary>
        /// Top-left screen spot for the save-slot panel, set to (420, 150) in the constructor.
        /// </summary>
        protected Vector2 m_ImageWorldPosition;

        //Create the height of the action bar
        protected Rectangle m_HighlightActRect;
        /// <summary>
        /// ToggleNext moves this X by 222 per slot from 461, matching the slot text positions.
        /// </summary>
        protected Vector2 m_HighlightActPosition;

        /// <summary>
        /// Holds the delete-confirmation art.
        /// </summary>
        protected Texture2D m_ElementImageSheetP1;
        /// <summary>
        /// Holds the save-slot panel and the highlight strip.
        /// </summary>
        protected Texture2D m_ElementImageSheetP2;

        //Current Save Information Panel
        protected Rectangle m_ConfirmDeleteRect;
        /// <summary>
        /// While true, Update only answers the delete prompt, and Draw adds the confirmation box.
        /// </summary>
        protected bool m_IsConfirmDeleteFile = false;

        /// <summary>
        /// True after a slot is accepted or the page is opened, false after backing out with K or
        /// Jump.
        /// </summary>
        public bool m_Selected = false;

        protected MenuScreen m_PointerCurrent = MenuScreen.PREVIOUS_SCREEN;

        /// <summary>
        /// Text positions for the three slots, 222 pixels apart on one row.
        /// </summary>
        protected Vector2 m_SaveSlotOnePos;
        protected Vector2 m_SaveSlotTwoPos;
        protected Vector2 m_SaveSlotThreePos;

        //Variables
        protected bool m_IsLoadGame;

        /// <summary>
        /// Highest selectable slot; cut to 1 in trial mode, which keeps m_CurrentSaveSlot at 1.
        /// </summary>
        private int m_MaxSaveSlot = 3;
        /// <summary>
        /// 1-based slot handed to LevelHelper.SaveSlotIndex on load or delete.
        /// </summary>
        public int m_CurrentSaveSlot = 1;

        protected bool m_IsFirstLoad = true;

        public LoadFileScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch,
            ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheetP1, ref Texture2D inElementImageSheetP2)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            //Save Slots Panel
            m_ImageWorldRect = new Rectangle(0, 1253, 710, 294);
            m_ImageWorldPosition = Vector2.Zero;

            m_ImageWorldPosition.X = 420;
            m_ImageWorldPosition.Y = 150;

            //Delete File Screen
            m_ConfirmDeleteRect = new Rectangle(908, 1476, 454, 156);

            //Highlight Panel
            m_HighlightActRect = new Rectangle(0, 1547, 186, 36);
            m_HighlightActPosition = Vector2.Zero;

            m_HighlightActPosition.X = 461;
            m_HighlightActPosition.Y = 186;

            m_SaveSlotOnePos = Vector2.Zero;
            m_SaveSlotOnePos.X = 461;
            m_SaveSlotOnePos.Y = 260;

            m_SaveSlotTwoPos = Vector2.Zero;
            m_SaveSlotTwoPos.X = 683;
            m_SaveSlotTwoPos.Y = 260;

            m_SaveSlotThreePos = Vector2.Zero;
            m_SaveSlotThreePos.X = 905;
            m_SaveSlotThreePos.Y = 260;


            m_ElementImageSheetP1 = inElementImageSheetP1;

            m_ElementImageSheetP2 = inElementImageSheetP2;

            m_Font = m_Game.Content.Load<SpriteFont>("Fonts/Micro");

            if (TrialHelper.isTrial)
            {
                m_MaxSaveSlot = 1;
            }
        }

        /// <summary>
        /// Moves m_CurrentSaveSlot one step, with isMoveUp stepping toward 1, and wraps within 1 to
        /// m_MaxSaveSlot. With three slots, up from 1 gives 3 and down from 3 gives 1.
        /// </summary>
        public void ToggleNext(bool isMoveUp)
        {
            if (m_CurrentSaveSlot <= m_MaxSaveSlot - 1)
            {
                if (isMoveUp)
                {
                    m_CurrentSaveSlot--;

                    if (m_CurrentSaveSlot < 1)
                    {
                        m_CurrentSaveSlot = m_MaxSaveSlot;
                    }
                }
                else
                {
                    m_CurrentSaveSlot++;

                    if (m_CurrentSaveSlot > m_MaxSaveSlot)
                    {
                        m_CurrentSaveSlot = 1;
                    }
                }
            }
            else
            {
                if (isMoveUp)
                {
                    m_CurrentSaveSlot--;

                    if (m_CurrentSaveSlot < 1)
                    {
                        m_CurrentSaveSlot = m_MaxSaveSlot;
                    }
                }
                else
                {
                    m_CurrentSaveSlot++;

                    if (m_CurrentSaveSlot > m_MaxSaveSlot)
                    {
                        m_CurrentSaveSlot = 1;
                    }
                }
            }

            // The strip holds one 186-pixel frame per slot side by side. For slot 3 the source X
            // is 372 and the screen X is 461 + 2 * 222 = 905.
            m_HighlightActRect.X = (m_CurrentSaveSlot - 1) * 186;
            m_HighlightActPosition.X = 461 + (m_CurrentSaveSlot - 1) * 222;
        }

        public void HandleEnter()
        {
            // The request takes no slot argument, so the slot is passed through
            // LevelHelper.SaveSlotIndex first.
            LevelHelper.SaveSlotIndex = m_CurrentSaveSlot;
            LevelHelper.RequestLoad();
        }

        public void DeleteFile()
        {
            LevelHelper.SaveSlotIndex = m_CurrentSaveSlot;
            LevelHelper.RequestDeleteSaveSlot();
        }

        public override bool Update(GameTime gameTime)
        {
            // Once the page has been left, input is ignored, and true tells the caller to close
            // it.
            if (m_DrawMenu == true)
            {
                return true;
            }

            #region Delete Prompt
            if (m_IsConfirmDeleteFile)
            {
                // K or the Jump button closes the prompt without deleting.
                if (m_IHandler.KeyboardState.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.K) ||
                PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                {
                    PauseScreen.SoundManager.Play("negative");
                    m_IsConfirmDeleteFile = false;
                }

                // Accept closes the prompt, then deletes the slot in m_CurrentSaveSlot.
                if (Utils.AcceptPressed())
                {
                    PauseScreen.SoundManager.Play("FX - interface2");
                    m_IsConfirmDeleteFile = false;

                    DeleteFile();
                }
            }
            else
            {
                //Escape
                if (m_IHandler.KeyboardState.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.K) ||
                PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                {
                    // Backing out: m_Selected false marks that no slot was picked.
                    m_Selected = false;

                    PauseScreen.SoundManager.Play("negative");

                    //Unload
                    m_DrawMenu = true;
                }

                //Enter
                if (Utils.AcceptPressed())
                {
                    m_Selected = true;
                    PauseScreen.SoundManager.Play("FX - interface2");

                    //Unload
                    m_DrawMenu = true;

                    // The load is requested in this same frame. This call still returns false, and
                    // the next Update returns true.
                    HandleEnter();
                }

                // Delete works only from the keyboard. It just opens the prompt; deletion needs
                // Accept on a later frame, since the prompt branch is not entered this frame.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Delete))
                {
                    PauseScreen.SoundManager.Play("FX - interface2");

                    m_IsConfirmDeleteFile = true;
                }

                //Move to the left
                if (m_IHandler.KeyboardState.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.A) ||
                    m_IHandler.KeyboardState.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.Left) ||
                    PlayerControl.WasGamePadKeyPress("Left", true) || PlayerControl.WasGamePadKeyPress("Left", false))
                {

                    PauseScreen.SoundManager.Play("FX - interface");

                    // m_SaveSlotSelected cycles 0 to 2 on its own. ToggleNext moves the 1-based
                    // slot that is drawn and used for loading.
                    if (m_SaveSlotSelected > 0)
                    {
                        m_SaveSlotSelected--;
                    }
                    else
                    {
                        m_SaveSlotSelected = 2;
                    }

                    ToggleNext(true);
                }
                //Move to the right
                else if (m_IHandler.KeyboardState.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.D) ||
                    m_IHandler.KeyboardState.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.Right) ||
                    PlayerControl.WasGamePadKeyPress("Right", true) || PlayerControl.WasGamePadKeyPress("Right", false))
                {

                    PauseScreen.SoundManager.Play("FX - interface");

                    if (m_SaveSlotSelected < 2)
                    {
                        m_SaveSlotSelected++;
                    }
                    else
                    {
                        m_SaveSlotSelected = 0;
                    }
 
                    ToggleNext(false);
                }
            }
            #endregion

            return false;
        }

        public void CallScreenUp(bool isLoadGame)
        {
            m_IsConfirmDeleteFile = false;

            m_DrawMenu = false;

            m_Selected = true;

            m_IsLoadGame = isLoadGame;

            // The player information is kept across RequestCheckSaveSlot and written back
            // afterward. Whatever that call leaves in CurrentPlayerInformation is replaced with
            // the earlier value.
            PlayerInformation temp = LevelHelper.CurrentPlayerInformation;
            //Check our save slot
            LevelHelper.RequestCheckSaveSlot();
            LevelHelper.CurrentPlayerInformation = temp;
        }

        /// <summary>
        /// Opens the page and at once loads the current slot without waiting for input. Because
        /// m_DrawMenu is set here, the next Update returns true. Unlike CallScreenUp, it does not
        /// restore CurrentPlayerInformation after the check.
        /// </summary>
        public void CallScreenUpForFirstTime(bool isLoadGame)
        {
            m_IsConfirmDeleteFile = false;

            m_DrawMenu = false;

            m_Selected = true;

            m_IsLoadGame = isLoadGame;

            //Check our save slot
            LevelHelper.RequestCheckSaveSlot();

            m_Selected = true;
            //Unload
            m_DrawMenu = true;

            HandleEnter();
        }

        //Draws the saved information above the boxes.
        public void DrawSaveFileInformation()
        {
            m_SpriteBatch.DrawString(m_Font, LevelHelper.m_FirstSlotString, m_SaveSlotOnePos, Color.White);
            m_SpriteBatch.DrawString(m_Font, LevelHelper.m_SecondSlotString, m_SaveSlotTwoPos, Color.White);
            m_SpriteBatch.DrawString(m_Font, LevelHelper.m_ThirdSlotString, m_SaveSlotThreePos, Color.White);
        }

        public override bool Draw(GameTime gameTime)
        {
            // The panel is drawn first, then the highlight and slot text over it.
            m_SpriteBatch.Draw
            (m_ElementImageSheetP2,
            m_ImageWorldPosition,
            m_ImageWorldRect,
            Color.White,
            0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

            m_SpriteBatch.Draw
            (m_ElementImageSheetP2,
            m_HighlightActPosition,
            m_HighlightActRect,
            Color.White,
            0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

            DrawSaveFileInformation();

            if (m_IsConfirmDeleteFile)
            {
                // The confirmation box is drawn last, at the fixed spot (400, 365), so it covers
                // the panel.
                m_SpriteBatch.Draw
                (m_ElementImageSheetP1,
                new Vector2(400, 365),
                m_ConfirmDeleteRect,
                Color.White,
                0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }

            // Draw returns m_DrawMenu, so it reports true in the same frame Update sets it.
            if (m_DrawMenu == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
