/*
 * Lets each of two players rebind Pause, the four directions, Run, Jump and UseItem, on keyboard
 * or gamepad, inside a menu page. Update runs a per-frame state machine for the player whose panel
 * is shown. In the idle menu, left or right switches player, L opens the keyboard-or-gamepad
 * choice and J or Run arms picking. Picking is started by StartConfigure. While picking, each
 * frame reads the first pressed key or pad button and passes it through DoButtonChecks or its pad
 * form. The value is stored in PlayerControl's static binding structs, and MoveUpOrDown advances
 * the cursor until USEITEM is bound and a save is requested. Draw only reads what Update, the
 * movement methods and the setup calls write, while the static input choices, m_DelayBool and
 * m_IndexForDefault are shared by every instance and kept between visits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;


namespace PlatformerEngine
{
    /// <summary>
    /// This is the page where the user can pick what control setting they would like/load/save
    /// </summary>
    class ConfigControlScreen : MenuPage
    {
        #region Protected Variables
          //Rectangle for our background
        protected Rectangle m_BackgroundRect;
        //the Vector to draw our background
        protected Vector2 m_BackgroundPos;
        //current state of our menu
        protected ConfigControlScreenState m_CurrentState;
        //shouldGoBack
        protected bool m_ShouldGoBack;
        //has a choice been selected
        protected bool m_ChoiceSelected;
        //current control we are currently configuring
        protected Keys m_CurrentControl;
        //Texture sheet for our background and our other drawings, such as the control images
        protected Texture2D m_TextureSheet;
        //rectangle per control image
        protected Rectangle m_ControlsImageRect;
        //vector2 for drawing our control image
        protected Vector2 m_ControlsImagePosition;
        //Fonts
        protected SpriteFont m_SpriteFont;
        protected SpriteFont m_SpriteFontBig;
        //is enter key pressed
        protected bool m_WasEnterKeyPressed;
        //is picking a key
        protected bool m_IsPickingKey;
        //should delay the entire two frame
        protected bool m_ShouldDelayTwoFrame;
        //Current blink time
        protected float m_CurrentBlinkTime;
        //is an arrow shown
        protected bool m_IsArrowShown;
        //is first player or not
        protected bool m_IsFirstPlayer = true;
        //drawing image rectangle
        protected Rectangle m_ImageChoiceRect = new Rectangle(0, 508, 480, 216);
        //drawing image rectangle
        protected Rectangle m_PopUpRect = new Rectangle(964, 508, 240 + 242, 30 + 90 + 50);
        //is each control configured
        protected bool LeftDone;
        protected bool StartDone;
        /// <summary>
        /// These flags, together with LeftDone above, record which entries the cursor has already
        /// left during the current picking run. Draw shows a row's tick only while its flag is set.
        /// It shows the row's binding text when the flag is set or when no picking is going on.
        /// StartConfigure clears the flags still to be picked, and each cursor move sets the flag
        /// of the entry being left.
        /// </summary>
        protected bool RightDone;
        protected bool UpDone;
        protected bool DownDone;
        protected bool ActionDone;
        protected bool JumpDone;
        protected bool UseItemDone;
        protected bool RunDone;
        protected bool PauseDone;
        //timer for info
        protected float m_CurrentInfoTime;
        protected bool m_ShowInfo;
        //vector2s
        protected Vector2 m_LeftPosition;
        /// <summary>
        /// These are the tick positions, filled in by the constructor, one for each drawn entry,
        /// and m_LeftPosition above belongs to the same set. The left column at x 536 holds Pause,
        /// Up, Left, Right and Down. The right column at x 918 holds Run, Jump and UseItem.
        /// </summary>
        protected Vector2 m_RightPosition;
        protected Vector2 m_UpPosition;
        protected Vector2 m_DownPosition;
        protected Vector2 m_PausePosition;
        protected Vector2 m_ActionPos;
        protected Vector2 m_JumpPosition;
        protected Vector2 m_UseItemPosition;
        protected Vector2 m_RunPosition;
        //is picking a input
        protected bool m_ChoosingInputType;
        //bool
        protected bool ErrorMsg;
        //delays
        public static bool m_DelayBool;
        //for oldscool PC delay
        public static int m_IndexForDefault;
        //is inputtype gamepad
        public static bool m_IsGamePadForPlayerOne;
        //is inputtype gamepad
        public static bool m_IsGamePadForPlayerTwo;

        #endregion


        /// <summary>
        /// initializes all we need to start the menupage
        /// </summary>
        public override void  CallScreenUp()     
        {
            // Clearing the warning flag first means a pop-up left open on an earlier visit is not
            // drawn again. The first Update then goes to the idle menu instead of the warning
            // branch.
            ErrorMsg = false;
            // The screen always opens on player one with the keyboard image.
            // m_IsGamePadForPlayerOne and m_IsGamePadForPlayerTwo are static and are not reset
            // here, so each player's input choice is kept across visits.
            m_IsFirstPlayer = true;
            // X 0 cuts player one's panel out of the background sheet, matching m_IsFirstPlayer
            // being set just above. Leaving it at 796 would show player two's panel next to player
            // one's bindings.
            m_BackgroundRect.X = 0;
            // With picking and the choice image both off, the first Update goes to the idle menu.
            // There, Jump or K leaves, L opens the input choice, left or right switches player,
            // and J or Run arms picking.
            m_IsPickingKey = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_WasEnterKeyPressed = false;
            m_ShowInfo = false;
            m_ShouldDelayTwoFrame = false;
            // The arrow point here is 560, 301. It is not drawn yet, because m_IsArrowShown is
            // cleared below and only the picking branch of Update flips it. StartConfigure sets
            // its own point before picking starts.
            m_ControlsImagePosition.X = 320 + 240;
            m_ControlsImagePosition.Y = 151 + 150;
            // PAUSE is the first entry in both the keyboard and the gamepad order, so
            // StartConfigure and the movement methods agree on where a run begins.
            m_CurrentState = ConfigControlScreenState.PAUSE;
            m_IsArrowShown = false;
            // Every entry starts as done, so all bindings and ticks show while no picking is
            // taking place.
            LeftDone = true;
            RightDone = true;
            UpDone = true;
            DownDone = true;
            ActionDone = true;
            PauseDone = true;
            JumpDone = true;
            UseItemDone = true;
            RunDone = true;
            m_CurrentInfoTime = 0.0f;
            m_CurrentBlinkTime = 0.0f;
            // Rebuilding the rectangle puts X back to 0, the keyboard frame. Before the choice
            // image opens, the L handler in Update sets X again from the shown player's saved
            // gamepad flag, so the frame always matches the stored choice when it appears.
            m_ImageChoiceRect = new Rectangle(0, 508, 480, 216);
            m_ChoosingInputType = false;
        }

        /// <summary>
        /// Called when the config choice is switched
        /// </summary>
        public void CallSwitchPlayer()
        {         
            // This resets the picking state for the player about to be shown. The caller flips
            // m_IsFirstPlayer afterwards and then overrides m_CurrentState.
            m_IsArrowShown = false;
            // Picking and the choice image are closed, so the newly shown player starts in the
            // idle menu. Any armed J or Run press is dropped too, so it cannot start a run for the
            // other player.
            m_IsPickingKey = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_WasEnterKeyPressed = false;
            m_ShowInfo = false;
            m_ShouldDelayTwoFrame = false;
            // Here the arrow point is 560, 261, above the PAUSE row. It stays hidden because
            // m_IsArrowShown was cleared above, and StartConfigure places the arrow again before
            // anything is picked.
            m_ControlsImagePosition.X = 320 + 240;
            m_ControlsImagePosition.Y = 151 + 110;
            m_CurrentState = ConfigControlScreenState.PAUSE;
            m_ShowInfo = false;
            // Every entry is marked done, so Draw puts a tick on each row of the newly shown
            // player's panel next to all of that player's stored bindings.
            LeftDone = true;
            RightDone = true;
            PauseDone = true;
            UpDone = true;
            DownDone = true;
            ActionDone = true;
            JumpDone = true;
            UseItemDone = true;
            RunDone = true;
            m_CurrentInfoTime = 0.0f;
            m_CurrentBlinkTime = 0.0f;
        }

        /// <summary>
        /// Called when it's time to configure
        /// </summary>
        public void StartConfigure()
        {
            // Each player's bindings are reset for the input type that player has chosen before
            // picking starts. When picking begins, every entry shown comes from the reset.
            if (m_IsFirstPlayer)
            {
                PlayerControl.ResetPlayerControls(m_IsFirstPlayer, m_IsGamePadForPlayerOne);
            }
            else
            {
                PlayerControl.ResetPlayerControls(m_IsFirstPlayer, m_IsGamePadForPlayerTwo);
            }

            // The timers and the arrow start from a fixed point on each run. The arrow is hidden
            // and first appears after 500 ms of picking, when Update's blink check turns it on.
            m_ShowInfo = false;
            m_CurrentInfoTime = 0.0f;
            m_CurrentBlinkTime = 0.0f;
            m_IsArrowShown = false;
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_WasEnterKeyPressed = false;
            // From here on, Update takes its picking branch on every frame until the USEITEM entry
            // is bound. The idle menu, the player switch and the back keys are not read during a
            // run.
            m_IsPickingKey = true;
            // With the delay off, the keyboard path may read a key on the very next frame, so any
            // key still held at that point is taken as the Pause binding.
            m_ShouldDelayTwoFrame = false;
            // On the keyboard the arrow starts at 560, 289 on the PAUSE row. Once the cursor
            // moves, MoveUpOrDown places it at x 536, the same column the gamepad branch below
            // uses from the start.
            m_ControlsImagePosition.X = 320 + 240;
            m_ControlsImagePosition.Y = 151 + 138;
            // Picking always opens on PAUSE, whatever entry the cursor was on in the idle menu.
            // After a player switch, that entry is UP.
            m_CurrentState = ConfigControlScreenState.PAUSE;
            // PauseControls stays on for the whole picking sequence. It is turned off only after
            // the USEITEM entry has been bound.
            PlayerControl.PauseControls = true;

            // On a gamepad the four directions are fixed to the D-Pad. They start as done, so Draw
            // shows them as bound. Only the five button entries start as not done.
            if (m_IsGamePadForPlayerOne && m_IsFirstPlayer)
            {
                // This X is 24 pixels left of the keyboard arrow position, and it matches the 536
                // used by the movement code for PAUSE.
                m_ControlsImagePosition.X = 320 + 216;
                // 151 + 139 gives 290, the PAUSE row Y used by both movement methods, so the pad
                // arrow does not jump when the cursor later wraps back to PAUSE.
                m_ControlsImagePosition.Y = 151 + 139;
                m_CurrentState = ConfigControlScreenState.PAUSE;
                LeftDone = true;
                RightDone = true;
                UpDone = true;
                DownDone = true;
                ActionDone = false;
                JumpDone = false;
                UseItemDone = false;
                RunDone = false;
                PauseDone = false;
            }
            else if (m_IsGamePadForPlayerTwo && !m_IsFirstPlayer)
            {
                // Player two's pad setup is the same as player one's. The arrow goes to 536, 290
                // on PAUSE, the four directions are marked done, and the button flags are cleared.
                m_ControlsImagePosition.X = 320 + 216;
                m_ControlsImagePosition.Y = 151 + 139;
                m_CurrentState = ConfigControlScreenState.PAUSE;
                LeftDone = true;
                RightDone = true;
                UpDone = true;
                DownDone = true;
                ActionDone = false;
                JumpDone = false;
                UseItemDone = false;
                RunDone = false;
                PauseDone = false;
            }
            else 
            {
                // Keyboard picking clears all the flags. Draw therefore hides every binding and
                // tick while the run is in progress, and shows each row again only once the cursor
                // has left it.
                LeftDone = false;
                RightDone = false;
                UpDone = false;
                DownDone = false;
                ActionDone = false;
                JumpDone = false;
                UseItemDone = false;
                RunDone = false;
                PauseDone = false;
            }
        }

        /// <summary>
        /// resets all our keys to null
        /// </summary>
        private void ResetAllKeys()
        {
        }

        /// <summary>
        /// checks if a button is already being used
        /// </summary>
        /// <param name="inKey"></param>
        /// <returns></returns>
        public bool CheckIfButtonUsable(Keys inKey)
        {
            // This method has no player check. Both players' keyboard bindings are always
            // compared, so the two players can never share a keyboard key for these actions.
            if (PlayerControl.PlayerOneControlStruct.Up == inKey)
            {
                // Any single match rejects the key. Eight fields are compared for each player: Up,
                // Down, Left, Right, Jump, Run, UseItem and Pause. No other binding is looked at.
                return false;
            }
            if (PlayerControl.PlayerOneControlStruct.Down == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerOneControlStruct.Left == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerOneControlStruct.Right == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerOneControlStruct.Jump == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerOneControlStruct.Run == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerOneControlStruct.UseItem == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerOneControlStruct.Pause == inKey)
            {
                return false;
            }

            // Player two's fields are compared in the same order. For example, with player one's
            // Jump on Space, offering Space for player two's Run matches player one's Jump above
            // and returns false before player two is checked at all.
            if (PlayerControl.PlayerTwoControlStruct.Up == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerTwoControlStruct.Down == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerTwoControlStruct.Left == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerTwoControlStruct.Right == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerTwoControlStruct.Jump == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerTwoControlStruct.Run == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerTwoControlStruct.UseItem == inKey)
            {
                return false;
            }
            if (PlayerControl.PlayerTwoControlStruct.Pause == inKey)
            {
                return false;
            }
            // True is reached only after all sixteen comparisons have failed, meaning the key is
            // held by none of the listed bindings of either player.
            return true;
        }

        /// <summary>
        /// Pad form of the clash check. It takes the integer button code that Update gets from
        /// PlayerControl.ReturnGamePadKeyThatsPressed. For example, with player one's Jump on
        /// button 3, offering 3 for player one's Run returns false, while player two may still bind
        /// 3 on their own pad.
        /// </summary>
        public bool CheckIfButtonUsableForGamePad(int inKey)
        {
            // A button value of -1 marks an empty gamepad binding. It can never be accepted as a
            // pick.
            if (-1 == inKey)
            {
                return false;
            }
            // Gamepad buttons are compared only against the current player's own pad bindings. The
            // two players may use the same button number because each has a separate pad. Up,
            // Down, Left and Right are not compared, since the D-Pad always gives those.
            if (m_IsFirstPlayer)
            {
                // Pause, Jump, Run and UseItem are the four entries the pad sequence visits, so
                // these are the only pad bindings a new button has to avoid.
                if (PlayerControl.PlayerOneControlStructGamePad.Pause == inKey)
                {
                    return false;
                }
                if (PlayerControl.PlayerOneControlStructGamePad.Jump == inKey)
                {
                    return false;
                }
                if (PlayerControl.PlayerOneControlStructGamePad.Run == inKey)
                {
                    return false;
                }
                if (PlayerControl.PlayerOneControlStructGamePad.UseItem == inKey)
                {
                    return false;
                }
            }
            else 
            {
                // Player two's pad bindings are checked only while player two's panel is shown,
                // because m_IsFirstPlayer picks the branch.
                if (PlayerControl.PlayerTwoControlStructGamePad.Pause == inKey)
                {
                    return false;
                }
                if (PlayerControl.PlayerTwoControlStructGamePad.Jump == inKey)
                {
                    return false;
                }
                if (PlayerControl.PlayerTwoControlStructGamePad.Run == inKey)
                {
                    return false;
                }
                if (PlayerControl.PlayerTwoControlStructGamePad.UseItem == inKey)
                {
                    return false;
                }            
            }
            // True means the button is not -1 and is not held by any of the shown player's four
            // pad button entries.
            return true;
        }
        /// <summary>
        /// does all the necessary checks for the button choice
        /// </summary>
        /// <param name="inKey"></param>
        /// <returns></returns>
        public bool DoButtonChecks(Keys inKey)
        {

            //if it's not usable we must reset the config
            if (!CheckIfButtonUsable(inKey))
            {
                // On a clash, the entry under the cursor is cleared for the shown player and the
                // cursor stays put, so the next free key fills it. For example, if UP was bound to
                // W earlier in the run, pressing W on LEFT clears Left to (Keys)0 and leaves the
                // cursor on LEFT.
                if (m_IsFirstPlayer)
                {
                    // There is no ACTION case, since neither movement method ever sets that state.
                    // (Keys)0 is Keys.None, which Draw prints as None.
                    switch (m_CurrentState)
                    {
                        case ConfigControlScreenState.PAUSE:
                            // Clearing also settles a self clash. If the entry under the cursor
                            // already holds the pressed key, the first frame matches it and clears
                            // it to (Keys)0. If no other binding holds that key and it is still
                            // held on the next frame, it now passes and is stored.
                            PlayerControl.PlayerOneControlStruct.Pause = (Keys)0;
                            break;
                        case ConfigControlScreenState.UP:
                            PlayerControl.PlayerOneControlStruct.Up = (Keys)0;
                            break;
                        case ConfigControlScreenState.LEFT:
                            PlayerControl.PlayerOneControlStruct.Left = (Keys)0;
                            break;
                        case ConfigControlScreenState.RIGHT:
                            PlayerControl.PlayerOneControlStruct.Right = (Keys)0;
                            break;
                        case ConfigControlScreenState.DOWN:
                            PlayerControl.PlayerOneControlStruct.Down = (Keys)0;
                            break;
                        case ConfigControlScreenState.RUN:
                            PlayerControl.PlayerOneControlStruct.Run = (Keys)0;
                            break;
                        case ConfigControlScreenState.JUMP:
                            PlayerControl.PlayerOneControlStruct.Jump = (Keys)0;
                            break;
                        case ConfigControlScreenState.USEITEM:
                            PlayerControl.PlayerOneControlStruct.UseItem = (Keys)0;
                            break;
                    }
                }
                else 
                {
                      // Player two's entries are cleared the same way. Player one's bindings are
                      // not changed while player two is shown.
                      switch (m_CurrentState)
                      {
                          case ConfigControlScreenState.PAUSE:
                              PlayerControl.PlayerTwoControlStruct.Pause = (Keys)0;
                              break;
                          case ConfigControlScreenState.UP:
                              PlayerControl.PlayerTwoControlStruct.Up = (Keys)0;
                              break;
                          case ConfigControlScreenState.LEFT:
                              PlayerControl.PlayerTwoControlStruct.Left = (Keys)0;
                              break;
                          case ConfigControlScreenState.RIGHT:
                              PlayerControl.PlayerTwoControlStruct.Right = (Keys)0;
                              break;
                          case ConfigControlScreenState.DOWN:
                              PlayerControl.PlayerTwoControlStruct.Down = (Keys)0;
                              break;
                          case ConfigControlScreenState.RUN:
                              PlayerControl.PlayerTwoControlStruct.Run = (Keys)0;
                              break;
                          case ConfigControlScreenState.JUMP:
                              PlayerControl.PlayerTwoControlStruct.Jump = (Keys)0;
                              break;
                          case ConfigControlScreenState.USEITEM:
                              PlayerControl.PlayerTwoControlStruct.UseItem = (Keys)0;
                              break;
                      }
                }
                // False makes Update return before storing, playing a sound or moving, so the
                // entry keeps (Keys)0 until a free key is read.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pad form of DoButtonChecks, with the same return meaning. The cleared entry holds -1, a
        /// value the pad clash check never accepts as a pick, so a cleared entry can never itself
        /// cause a later clash.
        /// </summary>
        public bool DoButtonChecksForGamePad(int inKey)
        {
            // On a clash, only Pause, Run, Jump and UseItem are set to -1. These are the only
            // entries the gamepad path ever lands on.
            if (!CheckIfButtonUsableForGamePad(inKey))
            {
                // Only the shown player's pad struct is edited. The other player's pad bindings
                // stay as they are.
                if (m_IsFirstPlayer)
                {
                    // There are no cases for the D-Pad states. On a gamepad the cursor never stops
                    // on UP, LEFT, RIGHT or DOWN.
                    switch (m_CurrentState)
                    {
                        case ConfigControlScreenState.PAUSE:
                            PlayerControl.PlayerOneControlStructGamePad.Pause = -1;
                            break;
                        case ConfigControlScreenState.RUN:
                            PlayerControl.PlayerOneControlStructGamePad.Run = -1;
                            break;
                        case ConfigControlScreenState.JUMP:
                            PlayerControl.PlayerOneControlStructGamePad.Jump = -1;
                            break;
                        case ConfigControlScreenState.USEITEM:
                            PlayerControl.PlayerOneControlStructGamePad.UseItem = -1;
                            break;
                    }
                }
                else
                {
                    switch (m_CurrentState)
                    {
                        case ConfigControlScreenState.PAUSE:
                            PlayerControl.PlayerTwoControlStructGamePad.Pause = -1;
                            break;
                        case ConfigControlScreenState.RUN:
                            PlayerControl.PlayerTwoControlStructGamePad.Run = -1;
                            break;
                        case ConfigControlScreenState.JUMP:
                            PlayerControl.PlayerTwoControlStructGamePad.Jump = -1;
                            break;
                        case ConfigControlScreenState.USEITEM:
                            PlayerControl.PlayerTwoControlStructGamePad.UseItem = -1;
                            break;
                    }
                }
                // Update returns right after this, so no sound plays, the cursor stays, and the
                // next frame reads the pad again.
                return false;
            }
            return true;
        }
        /// <summary>
        /// called to move up or down on choice
        /// </summary>
        /// <param name="isDown"></param>
        public void MoveUpOrDownForGamePad(bool isDown, Keys inKey)
        {
            // Any pending start armed by J or Run is dropped whenever the cursor moves.
            m_WasEnterKeyPressed = false;

            // This is the gamepad order: PAUSE, RUN, JUMP, USEITEM, then back to PAUSE. Moving up
            // from PAUSE goes to USEITEM. The D-Pad cases stay in place so that a state set from
            // outside, such as UP after switching player, still leads back into the sequence.
            switch (m_CurrentState)
            {
                case ConfigControlScreenState.PAUSE:
                    // Leaving an entry marks it as done, so Draw shows its binding and its tick.
                    // The entry is marked whichever way the cursor moves.
                    PauseDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.RUN;
                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.USEITEM;

                    }
                    break;
                case ConfigControlScreenState.UP:
                    UpDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.LEFT;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.PAUSE;

                    }
                    break;
                case ConfigControlScreenState.LEFT:
                    LeftDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.RIGHT;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.UP;
                    }
                    break;
                case ConfigControlScreenState.RIGHT:
                    RightDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.DOWN;
                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.LEFT;
                    }
                    break;
                case ConfigControlScreenState.DOWN:
                    DownDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.RUN;
                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.RIGHT;
                    }
                    break;
                // Up from RUN goes to DOWN, not PAUSE. Moving up through the gamepad order
                // therefore leaves the four button entries and walks the D-Pad rows: RUN, DOWN,
                // RIGHT, LEFT, UP, PAUSE.
                case ConfigControlScreenState.RUN:
                    RunDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.JUMP;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.DOWN;

                    }
                    break;
                case ConfigControlScreenState.JUMP:
                    JumpDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.USEITEM;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.RUN;

                    }
                    break;
                // Both orders end here. Down wraps to PAUSE, while up returns to JUMP.
                case ConfigControlScreenState.USEITEM:
                    UseItemDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.PAUSE;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.JUMP;
                    }
                    break;
            }
            // Each position places the arrow just left of that entry's row. The left column is at
            // x 536 and the right column at x 918. The Y values are within a pixel of the tick
            // positions set in the constructor.
            switch (m_CurrentState)
            {
                case ConfigControlScreenState.PAUSE:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 290;
                    break;
                case ConfigControlScreenState.UP:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 332;
                    break;
                case ConfigControlScreenState.LEFT:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 377;
                    break;
                case ConfigControlScreenState.RIGHT:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 423;
                    break;
                case ConfigControlScreenState.DOWN:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 470;
                    break;
                case ConfigControlScreenState.RUN:
                    // RUN, JUMP and USEITEM, like LEFT and RIGHT, place the arrow exactly on the
                    // tick point set in the constructor. A row's tick appears only after the
                    // cursor leaves it, so the arrow marks where that tick will show.
                    m_ControlsImagePosition.X = 918;
                    m_ControlsImagePosition.Y = 329;
                    break;
                case ConfigControlScreenState.JUMP:
                    m_ControlsImagePosition.X = 918;
                    m_ControlsImagePosition.Y = 386;
                    break;
                case ConfigControlScreenState.USEITEM:
                    m_ControlsImagePosition.X = 918;
                    m_ControlsImagePosition.Y = 443;
                    break;
            }
        }
        /// <summary>
        /// called to move up or down on choice
        /// </summary>
        /// <param name="isDown"></param>
        public void MoveUpOrDown(bool isDown, Keys inKey)
        {
            // The gamepad path is used only when the player on screen has chosen a pad. Otherwise
            // the keyboard order below is used, and it also visits the D-Pad directions.
            if (m_IsGamePadForPlayerOne && m_IsFirstPlayer || m_IsGamePadForPlayerTwo && !m_IsFirstPlayer)
            {
                MoveUpOrDownForGamePad(isDown, inKey);
                return;
            }

            m_WasEnterKeyPressed = false;

            // This is the keyboard order: PAUSE, UP, LEFT, RIGHT, DOWN, RUN, JUMP, USEITEM, then
            // back to PAUSE. Moving up reverses it. The Update methods only ever move forward.
            switch (m_CurrentState)
            {
                case ConfigControlScreenState.PAUSE:
                    PauseDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.UP;
                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.USEITEM;

                    }
                    break;
                // For example, when W is bound on UP, Update calls this with isDown true. UpDone
                // is set, the cursor moves to LEFT at 536, 377, and Draw then shows W with a tick,
                // while LEFT stays blank until its key is read.
                case ConfigControlScreenState.UP:
                    UpDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.LEFT;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.PAUSE;

                    }
                    break;
                case ConfigControlScreenState.LEFT:
                    LeftDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.RIGHT;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.UP;
                    }
                    break;
                case ConfigControlScreenState.RIGHT:
                    RightDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.DOWN;
                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.LEFT;
                    }
                    break;
                // DOWN is the last row of the left column. Moving down crosses to RUN at the top
                // of the right column, and moving up from RUN crosses back here.
                case ConfigControlScreenState.DOWN:
                    DownDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.RUN;
                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.RIGHT;
                    }
                    break;
                case ConfigControlScreenState.RUN:
                    RunDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.JUMP;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.DOWN;

                    }
                    break;
                case ConfigControlScreenState.JUMP:
                    JumpDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.USEITEM;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.RUN;

                    }
                    break;
                case ConfigControlScreenState.USEITEM:
                    UseItemDone = true;
                    if (isDown)
                    {
                        m_CurrentState = ConfigControlScreenState.PAUSE;

                    }
                    else
                    {
                        m_CurrentState = ConfigControlScreenState.JUMP;
                    }
                    break;
            }
            // This point table matches the one in MoveUpOrDownForGamePad. A layout change has to
            // be made in both, and in the tick points set by the constructor.
            switch (m_CurrentState)
            {
                case ConfigControlScreenState.PAUSE:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 290;
                    break;
                case ConfigControlScreenState.UP:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 332;
                    break;
                case ConfigControlScreenState.LEFT:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 377;
                    break;
                case ConfigControlScreenState.RIGHT:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 423;
                    break;
                case ConfigControlScreenState.DOWN:
                    m_ControlsImagePosition.X = 536;
                    m_ControlsImagePosition.Y = 470;
                    break;
                case ConfigControlScreenState.RUN:
                    m_ControlsImagePosition.X = 918;
                    m_ControlsImagePosition.Y = 329;
                    break;
                case ConfigControlScreenState.JUMP:
                    m_ControlsImagePosition.X = 918;
                    m_ControlsImagePosition.Y = 386;
                    break;
                case ConfigControlScreenState.USEITEM:
                    m_ControlsImagePosition.X = 918;
                    m_ControlsImagePosition.Y = 443;
                    break;
            }
        }
        /// <summary>
        /// Called to choose input device
        /// </summary>
        /// <param name="isRight"></param>
        public void MoveLeftOrRight(bool isRight)
        {
        }
        /// <summary>
        /// True while the keyboard-or-gamepad choice image is open. Update sets it when L is
        /// accepted, and clears it on Jump, K, a J release or Run. Draw shows the image while it is
        /// set.
        /// </summary>
        public bool IsPlayerSelected
        {
            get { return m_ChoiceSelected; }
        }
        /// <summary>
        /// Initializes our Page
        /// </summary>
        /// <param name="inBackground"></param>
        /// <param name="inGame"></param>
        /// <param name="inParent"></param>
        /// <param name="inSpriteBatch"></param>
        /// <param name="inMenuScreen"></param>
        /// <param name="inElementImageSheet"></param>

        public ConfigControlScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, Texture2D inElementImageSheet) :
            base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            //rect for background
            m_BackgroundRect = new Rectangle(0, 0, 796, 245 + 245);
            //for drawing the background
            m_BackgroundPos = Vector2.Zero;
            // The 796 by 490 panel from the sheet is drawn at 360, 160. m_BackgroundRect.X later
            // selects which player's panel is cut out.
            m_BackgroundPos.X = 320 + 40;
            m_BackgroundPos.Y = 151 + 9;
            //have we chosen anything.
            m_ChoiceSelected = false;

            //for drawing the control images
            m_ControlsImageRect = new Rectangle(0, 245 + 245, 18, 18);
            // The 18 by 18 sprite at sheet row 490 sits just below the panels. It serves as both
            // the blinking arrow and every tick.
            m_ControlsImagePosition = Vector2.Zero;
            m_ControlsImagePosition.X = 320 + 240;
            m_ControlsImagePosition.Y = 151 + 149;
            //set the texture sheet
            m_TextureSheet = inElementImageSheet;
            //set the font
            m_SpriteFont = m_Game.Content.Load<SpriteFont>("Fonts/micromini");
            // Both fonts are loaded through the game's content manager when the page is built.
            // Draw writes every binding with m_SpriteFont.
            m_SpriteFontBig = m_Game.Content.Load<SpriteFont>("Fonts/Micro");

            //vector2s for drawings
            m_UpPosition = new Vector2(536, 331);
            // In the left column the rows sit at 289, 331, 377, 423 and 469, between 42 and 46
            // pixels apart. In the right column they sit at 329, 386 and 443, 57 pixels apart.
            m_LeftPosition = new Vector2(536, 377);
            m_RightPosition = new Vector2(536, 423);
            m_DownPosition = new Vector2(536, 469);
            m_PausePosition = new Vector2(536, 289);
            m_RunPosition = new Vector2(918, 329);
            m_JumpPosition = new Vector2(918, 386);
            m_UseItemPosition = new Vector2(918, 443);
        }
        /// <summary>
        /// Called each frame
        /// </summary>
        /// <param name="gameTime"></param>
        public override bool Update(GameTime gameTime)
        {
            // A back request returns true before any input is read, so the caller sees it one
            // frame after Jump or K set it. The flag is cleared again only by CallScreenUp,
            // CallSwitchPlayer or StartConfigure.
            if (m_ShouldGoBack)
            {
                return true;
            }
            // The two halves that follow are near copies: this one serves player one's panel and
            // the else half serves player two's. Each checks picking first, then the warning
            // pop-up, then the idle menu, so only one of the three runs per frame.
            if (m_IsFirstPlayer)
            {
                // m_IndexForDefault picks which element of the pressed-key list is taken as the
                // player's key. It becomes 0 when nothing is pressed and 1 when the first reported
                // key has value 0; otherwise it keeps its last value. For example, a list of {0,
                // W} sets it to 1, so W is read from element 1.
                if (m_IHandler.KeyboardState.GetAllPressedKeys().Length == 0)
                {
                    m_IndexForDefault = 0;
                }
                else if ((int)m_IHandler.KeyboardState.GetAllPressedKeys()[0] == 0) // aka nothing keypress
                {
                    m_IndexForDefault = 1;
                }
                if (m_IsPickingKey)
                {
                    m_CurrentBlinkTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // Comparing against 500 ms gives a blink half-period of half a second. Elapsed
                    // time keeps adding up until the threshold is crossed, and then it is reset to
                    // zero.
                    if (m_CurrentBlinkTime >= 500.0f)
                    {
                        m_CurrentBlinkTime = 0.0f;
                        m_IsArrowShown = !m_IsArrowShown;
                    }
                    // Player one's pad choice decides the read path for the whole run. While a pad
                    // is chosen, the keyboard is not read for bindings.
                    if (m_IsGamePadForPlayerOne)
                    {
                        // A result of -1 is ignored and the frame ends quietly. Any other value is
                        // taken as the button to bind to the entry under the cursor.
                        int tempInt = PlayerControl.ReturnGamePadKeyThatsPressed(true);
                        if (tempInt != -1)
                        {
                            //do button checks
                            if (!DoButtonChecksForGamePad(tempInt))
                            {
                                return false;
                            }

                            // The delay flag is cleared here and set again only once the binding
                            // has been stored and the cursor has moved.
                            m_ShouldDelayTwoFrame = false;
                            switch (m_CurrentState)
                            {
                                case ConfigControlScreenState.PAUSE:
                                    PlayerControl.PlayerOneControlStructGamePad.Pause = tempInt;
                                    break;
                                case ConfigControlScreenState.UP:
                                    PlayerControl.PlayerOneControlStructGamePad.Up = tempInt;
                                    break;
                                case ConfigControlScreenState.LEFT:
                                    PlayerControl.PlayerOneControlStructGamePad.Left = tempInt;
                                    break;
                                case ConfigControlScreenState.RIGHT:
                                    PlayerControl.PlayerOneControlStructGamePad.Right = tempInt;
                                    break;
                                case ConfigControlScreenState.DOWN:
                                    PlayerControl.PlayerOneControlStructGamePad.Down = tempInt;
                                    break;
                                case ConfigControlScreenState.RUN:
                                    PlayerControl.PlayerOneControlStructGamePad.Run = tempInt;
                                    break;
                                case ConfigControlScreenState.JUMP:
                                    PlayerControl.PlayerOneControlStructGamePad.Jump = tempInt;
                                    break;
                                // USEITEM is the last entry in the sequence. Binding it ends key
                                // picking, turns PauseControls off and asks for the bindings to be
                                // saved.
                                case ConfigControlScreenState.USEITEM:
                                    PlayerControl.PlayerOneControlStructGamePad.UseItem = tempInt;
                                    m_IsPickingKey = false;
                                    // The flag lives for the rest of this frame and is cleared at
                                    // the end of Update. While it is set, the L check cannot open
                                    // the input-type choice on the same frame that picking
                                    // finished.
                                    m_DelayBool = true;
                                    PlayerControl.PauseControls = false;
                                    LevelHelper.RequestSaveControls();
                                    break;
                            }
                            // The interface sound plays once for each stored binding, the last one
                            // included. A rejected pick plays nothing.
                            PauseScreen.SoundManager.Play("FX - interface");
                            // Passing true always moves the cursor forward. After USEITEM it wraps
                            // back to PAUSE, so the arrow comes back to the top once the last
                            // binding is written.
                            MoveUpOrDown(true, 0);
                            // The pad path does not check this flag while picking, so the next
                            // button can be read on the very next frame. The flag takes effect
                            // once USEITEM ends the run, when the idle branch spends a frame
                            // clearing it.
                            m_ShouldDelayTwoFrame = true;
                            return false;
                        }//end of tempInt check
                    }
                    else
                    {
                        //if we're two frame delaying, wait until the entire keys have been 
                        if (m_ShouldDelayTwoFrame)
                        {
                            // After a key is bound, the screen waits until the pressed-key count
                            // falls back to the skipped-slot baseline. Only then does it accept
                            // the next key. This stops a key that is still held from being bound
                            // to the next entry as well.
                            if (m_IHandler.KeyboardState.GetAllPressedKeys().Length == m_IndexForDefault)
                            {
                                m_ShouldDelayTwoFrame = false;
                            }
                            return false;
                        }
                        // This needs at least one pressed key past the skipped slot. For example,
                        // with m_IndexForDefault at 1, two entries must be reported before element
                        // 1 is read. Without the check, reading that element would throw on a
                        // short array.
                        if (m_IHandler.KeyboardState.GetAllPressedKeys().Length >= m_IndexForDefault + 1)
                        {
                            //do button checks
                            if (!DoButtonChecks(m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault]))
                            {
                                return false;
                            }

                            m_ShouldDelayTwoFrame = false;
                            switch (m_CurrentState)
                            {
                                case ConfigControlScreenState.PAUSE:
                                    // The pressed-key list is fetched again for each store. The
                                    // element stored is the same one DoButtonChecks just accepted,
                                    // at index m_IndexForDefault.
                                    PlayerControl.PlayerOneControlStruct.Pause = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.UP:
                                    PlayerControl.PlayerOneControlStruct.Up = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.LEFT:
                                    PlayerControl.PlayerOneControlStruct.Left = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.RIGHT:
                                    PlayerControl.PlayerOneControlStruct.Right = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.DOWN:
                                    PlayerControl.PlayerOneControlStruct.Down = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.RUN:
                                    PlayerControl.PlayerOneControlStruct.Run = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.JUMP:
                                    PlayerControl.PlayerOneControlStruct.Jump = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.USEITEM:
                                    PlayerControl.PlayerOneControlStruct.UseItem = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    m_IsPickingKey = false;
                                    PlayerControl.PauseControls = false;
                                    m_DelayBool = true;
                                    LevelHelper.RequestSaveControls();
                                    break;
                            }
                            PauseScreen.SoundManager.Play("FX - interface");
                            // Player one's pad flag is off on this path, so MoveUpOrDown uses the
                            // keyboard order. Binding Pause moves the cursor to UP here, where the
                            // pad path moves it to RUN.
                            MoveUpOrDown(true, 0);
                            m_ShouldDelayTwoFrame = true;
                            return false;
                        }//end of key test
                    }
                }
                else if (ErrorMsg)
                {
                    // While the warning is shown, only Jump or K is read. Pressing either one
                    // closes the warning.
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                    {
                        // The negative sound marks the warning closing. The screen stays open and
                        // the idle menu runs again on the next frame.
                        PauseScreen.SoundManager.Play("negative");
                        ErrorMsg = false;
                    }
                }
                else
                {
                    //if we're two frame delaying, wait until the entire keys have been 
                    if (m_ShouldDelayTwoFrame)
                    {
                        // Outside picking, this flag costs one frame in which no input is read.
                        // Traced after the last binding: the finishing frame returns early with
                        // m_DelayBool set, and this frame clears the delay and returns. The frame
                        // after that runs the idle menu with the L test blocked, and the flag is
                        // cleared at the end of that frame.
                        m_ShouldDelayTwoFrame = false;
                        return false;
                    }
                    //wasKeyPress
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                    {
                        // Jump or K leaves the screen only when no binding or choice is in
                        // progress. Update returns true on the next frame.
                        if (!m_IsPickingKey && !m_ChoiceSelected)
                        {
                            PauseScreen.SoundManager.Play("negative");
                            m_ShouldGoBack = true;
                            m_ChoiceSelected = false;
                        }
                    }
                    // J or Run only arms the start here. The start itself sits in the branch
                    // below, which runs while the choice image is closed and waits for the press
                    // to end.
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.J) || PlayerControl.WasGamePadKeyPress("Run", true) || PlayerControl.WasGamePadKeyPress("Run", false))
                    {
                        if (!m_IsPickingKey && !m_ChoiceSelected)
                        {
                            m_WasEnterKeyPressed = true;
                        }
                    }
                    // While the choice image is open, left or right toggles the shown player's
                    // input type, and Jump, K, a J release or Run closes the image.
                    if (m_ChoiceSelected)
                    {
                        // Keyboard A, D, Left or Right, or pad Left or Right, give one toggle per
                        // frame, because the tests are joined by or and the toggle runs once.
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) || m_IHandler.KeyboardState.WasKeyPressed(Keys.D) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Left) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Right) ||
                            PlayerControl.WasGamePadKeyPress("Right", true) || PlayerControl.WasGamePadKeyPress("Right", false) || PlayerControl.WasGamePadKeyPress("Left", true) || PlayerControl.WasGamePadKeyPress("Left", false))
                        {
                            if (!m_IsPickingKey)
                            {
                                PauseScreen.SoundManager.Play("FX - interface");
                                if (m_IsFirstPlayer)
                                {
                                    // The toggle is written straight into the static flag. There
                                    // is no confirm step, so closing the image keeps whatever
                                    // value was shown last.
                                    m_IsGamePadForPlayerOne = !m_IsGamePadForPlayerOne;
                                    if (!m_IsGamePadForPlayerOne)
                                    {
                                        // The choice image holds two 480-pixel frames side by
                                        // side. X 0 shows the keyboard frame and X 480 shows the
                                        // gamepad frame.
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                                else
                                {
                                    m_IsGamePadForPlayerTwo = !m_IsGamePadForPlayerTwo;
                                    if (!m_IsGamePadForPlayerTwo)
                                    {
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                            }
                        }
                        //wasKeyPress
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                        {
                            if (!m_IsPickingKey)
                            {
                                m_ChoiceSelected = false;
                                PauseScreen.SoundManager.Play("negative");
                            }
                        }
                        //wasKeyPress
                        if ((m_IHandler.KeyboardState.HasReleasedKey(Keys.J)) || PlayerControl.WasGamePadKeyPress("Run", true) || PlayerControl.WasGamePadKeyPress("Run", false)
                             || PlayerControl.WasGamePadKeyPress("Run", true) || PlayerControl.WasGamePadKeyPress("Run", false))
                        {
                            if (!m_IsPickingKey)
                            {
                                m_ChoiceSelected = false;
                                PauseScreen.SoundManager.Play("negative");
                                m_ChoiceSelected = false;
                            }
                        }

                    }
                    else
                    {
                        // L opens the keyboard-or-gamepad choice only when a pad is free for this
                        // player. If none is free, the warning pop-up is shown instead. The check
                        // is the same for both players; only the helper differs.
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.L) && !m_IsPickingKey && !m_ChoiceSelected && !m_DelayBool)
                        {
                            if (GotGamePadForFirstPlayer())
                            {
                                PauseScreen.SoundManager.Play("FX - interface");
                                if (m_IsFirstPlayer)
                                {
                                    // The image opens on the frame matching the saved choice, so
                                    // the player first sees the current setting.
                                    if (!m_IsGamePadForPlayerOne)
                                    {
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                                else
                                {
                                    if (!m_IsGamePadForPlayerTwo)
                                    {
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                                m_ChoiceSelected = true;
                            }
                            else
                            {
                                // ErrorMsg sends the next frames to the warning branch above and
                                // makes Draw add the pop-up. The choice image is not opened.
                                ErrorMsg = true;
                                PauseScreen.SoundManager.Play("negative");
                            }

                        }
                        // In the idle menu, left or right switches to the other player's panel.
                        // Toggling the input type happens only while the choice image is open.
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) || m_IHandler.KeyboardState.WasKeyPressed(Keys.D) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Left) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Right) ||
                            PlayerControl.WasGamePadKeyPress("Right", true) || PlayerControl.WasGamePadKeyPress("Right", false) || PlayerControl.WasGamePadKeyPress("Left", true) || PlayerControl.WasGamePadKeyPress("Left", false))
                        {
                            if (!m_IsPickingKey && !m_ChoiceSelected)
                            {
                                PauseScreen.SoundManager.Play("FX - interface");
                                // The state is reset first and the player is flipped after.
                                // Otherwise the reset would still describe the player who was
                                // shown before.
                                CallSwitchPlayer();
                                m_IsFirstPlayer = !m_IsFirstPlayer;
                                if (!m_IsFirstPlayer)
                                {
                                    // The background sheet holds the two players' panels side by
                                    // side, each 796 pixels wide. X 796 picks player two's panel.
                                    m_BackgroundRect.X = 796;
                                }
                                else
                                {
                                    m_BackgroundRect.X = 0;
                                }
                                // UP is set here after the reset to PAUSE.
                                m_CurrentState = ConfigControlScreenState.UP;
                            }
                        }
                        if (m_WasEnterKeyPressed)
                        {
                            // A J or Run press arms m_WasEnterKeyPressed, and picking starts once
                            // that key or button is let go. Waiting for the release stops the same
                            // press from being read as the first binding.
                            if (m_IHandler.KeyboardState.HasReleasedKey(Keys.J) || (!m_IHandler.KeyboardState.IsKeyDown(Keys.J) &&
                                PlayerControl.IsGamePadKeyReleased("Run", true) && PlayerControl.IsGamePadKeyReleased("Run", false)))
                            {
                                if (!m_IsPickingKey)
                                {
                                    // A player who has chosen a gamepad can start picking only
                                    // while a pad is still free for them. A keyboard player can
                                    // always start.
                                    if (m_IsGamePadForPlayerOne)
                                    {
                                        if (GotGamePadForFirstPlayer())
                                        {
                                            PauseScreen.SoundManager.Play("FX - interface");
                                            m_IsPickingKey = true;
                                            m_WasEnterKeyPressed = false;
                                            // StartConfigure resets this player's bindings for the
                                            // chosen input type, clears the flags of the entries
                                            // still to be picked, and puts the cursor on PAUSE.
                                            StartConfigure();
                                        }
                                    }
                                    else
                                    {
                                        PauseScreen.SoundManager.Play("FX - interface");
                                        m_IsPickingKey = true;
                                        m_WasEnterKeyPressed = false;
                                        StartConfigure();
                                    }
                                }
                            }
                        }
                        //wasKeyPress
                        if ((m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false)) && !m_IsPickingKey)
                        {
                            m_ChoiceSelected = false;
                            PauseScreen.SoundManager.Play("negative");
                            m_ShouldGoBack = true;
                            m_ChoiceSelected = false;
                        }
                    }
                }
            }
            else
            {
                // Same index rule as in player one's half. m_IndexForDefault is static, so both
                // halves, and every instance, share one value.
                if (m_IHandler.KeyboardState.GetAllPressedKeys().Length == 0)
                {
                    m_IndexForDefault = 0;
                }
                else if ((int)m_IHandler.KeyboardState.GetAllPressedKeys()[0] == 0) // aka nothing keypress
                {
                    m_IndexForDefault = 1;
                }

                if (m_IsPickingKey)
                {
                    m_CurrentBlinkTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (m_CurrentBlinkTime >= 500.0f)
                    {
                        m_CurrentBlinkTime = 0.0f;
                        m_IsArrowShown = !m_IsArrowShown;
                    }
                    // Player two's pad choice decides the read path. The helper is passed false
                    // where player one's half passes true.
                    if (m_IsGamePadForPlayerTwo)
                    {
                        int tempInt = PlayerControl.ReturnGamePadKeyThatsPressed(false);
                        if (tempInt != -1)
                        {
                            //do button checks
                            if (!DoButtonChecksForGamePad(tempInt))
                            {
                                return false;
                            }

                            m_ShouldDelayTwoFrame = false;
                            switch (m_CurrentState)
                            {
                                case ConfigControlScreenState.PAUSE:
                                    PlayerControl.PlayerTwoControlStructGamePad.Pause = tempInt;
                                    break;
                                case ConfigControlScreenState.UP:
                                    PlayerControl.PlayerTwoControlStructGamePad.Up = tempInt;
                                    break;
                                case ConfigControlScreenState.LEFT:
                                    PlayerControl.PlayerTwoControlStructGamePad.Left = tempInt;
                                    break;
                                case ConfigControlScreenState.RIGHT:
                                    PlayerControl.PlayerTwoControlStructGamePad.Right = tempInt;
                                    break;
                                case ConfigControlScreenState.DOWN:
                                    PlayerControl.PlayerTwoControlStructGamePad.Down = tempInt;
                                    break;
                                case ConfigControlScreenState.RUN:
                                    PlayerControl.PlayerTwoControlStructGamePad.Run = tempInt;
                                    break;
                                case ConfigControlScreenState.JUMP:
                                    PlayerControl.PlayerTwoControlStructGamePad.Jump = tempInt;
                                    break;
                                case ConfigControlScreenState.USEITEM:
                                    PlayerControl.PlayerTwoControlStructGamePad.UseItem = tempInt;
                                    m_IsPickingKey = false;
                                    PlayerControl.PauseControls = false;
                                    LevelHelper.RequestSaveControls();
                                    m_DelayBool = true;
                                    break;
                            }
                            PauseScreen.SoundManager.Play("FX - interface");
                            // With m_IsFirstPlayer false, MoveUpOrDown checks player two's pad
                            // flag, so the pad order is used here and the cursor goes from PAUSE
                            // to RUN.
                            MoveUpOrDown(true, 0);
                            m_ShouldDelayTwoFrame = true;
                            return false;
                        }//end of tempInt check
                    }
                    else
                    {
                        //if we're two frame delaying, wait until the entire keys have been 
                        if (m_ShouldDelayTwoFrame)
                        {
                            // This waits for every key to be released, the same way as for player
                            // one. The held key would otherwise fill the next entry straight away.
                            if (m_IHandler.KeyboardState.GetAllPressedKeys().Length == m_IndexForDefault)
                            {
                                m_ShouldDelayTwoFrame = false;
                            }
                            return false;
                        }
                        //0 is impossble key!!!
                        if (m_IHandler.KeyboardState.GetAllPressedKeys().Length >= m_IndexForDefault + 1)
                        {
                            //do button checks
                            if (!DoButtonChecks(m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault]))
                            {
                                return false;
                            }
                            m_ShouldDelayTwoFrame = false;
                            switch (m_CurrentState)
                            {
                                case ConfigControlScreenState.PAUSE:
                                    PlayerControl.PlayerTwoControlStruct.Pause = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.UP:
                                    PlayerControl.PlayerTwoControlStruct.Up = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.LEFT:
                                    PlayerControl.PlayerTwoControlStruct.Left = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.RIGHT:
                                    PlayerControl.PlayerTwoControlStruct.Right = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.DOWN:
                                    PlayerControl.PlayerTwoControlStruct.Down = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.RUN:
                                    PlayerControl.PlayerTwoControlStruct.Run = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.JUMP:
                                    PlayerControl.PlayerTwoControlStruct.Jump = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    break;
                                case ConfigControlScreenState.USEITEM:
                                    PlayerControl.PlayerTwoControlStruct.UseItem = m_IHandler.KeyboardState.GetAllPressedKeys()[m_IndexForDefault];
                                    m_IsPickingKey = false;
                                    PlayerControl.PauseControls = false;
                                    LevelHelper.RequestSaveControls();
                                    m_DelayBool = true;
                                    break;
                            }
                            PauseScreen.SoundManager.Play("FX - interface");
                            MoveUpOrDown(true, 0);
                            m_ShouldDelayTwoFrame = true;
                            return false;
                        }//end of key test
                    }
                }
                else if (ErrorMsg)
                {
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                    {
                        PauseScreen.SoundManager.Play("negative");
                        ErrorMsg = false;
                    }
                }
                else
                {
                    //if we're two frame delaying, wait until the entire keys have been 
                    if (m_ShouldDelayTwoFrame)
                    {
                        m_ShouldDelayTwoFrame = false;
                        return false;
                    }
                    //wasKeyPress
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                    {
                        if (!m_IsPickingKey && !m_ChoiceSelected)
                        {
                            PauseScreen.SoundManager.Play("negative");
                            m_ShouldGoBack = true;
                            m_ChoiceSelected = false;
                        }
                    }
                    // Player two arms the start through Utils.AcceptPressed, where player one uses
                    // J or Run. The start still waits for a J release or a Run press.
                    if (Utils.AcceptPressed() && !m_IsPickingKey && !m_ChoiceSelected)
                    {
                        m_WasEnterKeyPressed = true;
                    }
                    if (m_ChoiceSelected)
                    {
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) || m_IHandler.KeyboardState.WasKeyPressed(Keys.D) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Left) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Right) ||
                            PlayerControl.WasGamePadKeyPress("Right", true) || PlayerControl.WasGamePadKeyPress("Right", false) || PlayerControl.WasGamePadKeyPress("Right", true) || PlayerControl.WasGamePadKeyPress("Right", false) || PlayerControl.WasGamePadKeyPress("Left", true) || PlayerControl.WasGamePadKeyPress("Left", false))
                        {
                            if (!m_IsPickingKey)
                            {
                                PauseScreen.SoundManager.Play("FX - interface");
                                if (m_IsFirstPlayer)
                                {
                                    m_IsGamePadForPlayerOne = !m_IsGamePadForPlayerOne;
                                    if (!m_IsGamePadForPlayerOne)
                                    {
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                                else
                                {
                                    m_IsGamePadForPlayerTwo = !m_IsGamePadForPlayerTwo;
                                    if (!m_IsGamePadForPlayerTwo)
                                    {
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                            }
                        }
                        //wasKeyPress
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                        {
                            if (!m_IsPickingKey)
                            {
                                m_ChoiceSelected = false;
                                PauseScreen.SoundManager.Play("negative");
                            }
                        }
                        //wasKeyPress
                        if ((m_IHandler.KeyboardState.HasReleasedKey(Keys.J) || PlayerControl.WasGamePadKeyPress("Run", true) || PlayerControl.WasGamePadKeyPress("Run", false)) && !m_IsPickingKey)
                        {
                                m_ChoiceSelected = false;
                                PauseScreen.SoundManager.Play("negative");
                                m_ChoiceSelected = false;
                        }

                    }
                    else
                    {
                        // Player two's L test uses GotGamePadForSecondPlayer, which refuses a lone
                        // pad that player one already holds. Otherwise the flow matches player
                        // one's.
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.L) && !m_IsPickingKey && !m_ChoiceSelected && !m_DelayBool)
                        {
                            if (GotGamePadForSecondPlayer())
                            {
                                PauseScreen.SoundManager.Play("FX - interface");
                                if (m_IsFirstPlayer)
                                {
                                    if (!m_IsGamePadForPlayerOne)
                                    {
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                                else
                                {
                                    if (!m_IsGamePadForPlayerTwo)
                                    {
                                        m_ImageChoiceRect.X = 0;
                                    }
                                    else
                                    {
                                        m_ImageChoiceRect.X = 480;
                                    }
                                }
                                m_ChoiceSelected = true;
                            }
                            else
                            {
                                ErrorMsg = true;
                                PauseScreen.SoundManager.Play("negative");
                            }
                        }
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) || m_IHandler.KeyboardState.WasKeyPressed(Keys.D) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Left) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Right) ||
                            PlayerControl.WasGamePadKeyPress("Right", true) || PlayerControl.WasGamePadKeyPress("Right", false) || PlayerControl.WasGamePadKeyPress("Left", true) || PlayerControl.WasGamePadKeyPress("Left", false))
                        {
                            if (!m_IsPickingKey && !m_ChoiceSelected)
                            {
                                PauseScreen.SoundManager.Play("FX - interface");
                                // Same switch as in player one's half. From player two's panel it
                                // flips back to player one and background X 0.
                                CallSwitchPlayer();
                                m_IsFirstPlayer = !m_IsFirstPlayer;
                                if (!m_IsFirstPlayer)
                                {
                                    m_BackgroundRect.X = 796;
                                }
                                else
                                {
                                    m_BackgroundRect.X = 0;
                                }
                                m_CurrentState = ConfigControlScreenState.UP;
                            }
                        }
                        if (m_WasEnterKeyPressed)
                        {
                            // Player two's start accepts a J release or a fresh Run press. Player
                            // one's start needs a J release, or J up with Run released on both
                            // pads.
                            if (m_IHandler.KeyboardState.HasReleasedKey(Keys.J) || PlayerControl.WasGamePadKeyPress("Run", true) || PlayerControl.WasGamePadKeyPress("Run", false))
                            {
                                if (!m_IsPickingKey)
                                {
                                    // If player two has chosen a pad, the run can start only while
                                    // GotGamePadForSecondPlayer passes. A keyboard player two can
                                    // always start.
                                    if (m_IsGamePadForPlayerTwo)
                                    {
                                        if (GotGamePadForSecondPlayer())
                                        {
                                            PauseScreen.SoundManager.Play("FX - interface");
                                            m_IsPickingKey = true;
                                            m_WasEnterKeyPressed = false;
                                            StartConfigure();
                                        }
                                    }
                                    else
                                    {
                                        PauseScreen.SoundManager.Play("FX - interface");
                                        m_IsPickingKey = true;
                                        m_WasEnterKeyPressed = false;
                                        StartConfigure();
                                    }
                                }
                            }
                        }
                        //wasKeyPress
                        if ((m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false)) && !m_IsPickingKey)
                        {
                            m_ChoiceSelected = false;
                            PauseScreen.SoundManager.Play("negative");
                            m_ShouldGoBack = true;
                            m_ChoiceSelected = false;
                        }
                    }
                }
            }
            // The flag is cleared at the end of every Update. Any frame that sets it only blocks
            // input for the rest of that frame.
            if (m_DelayBool)
            {
                m_DelayBool = false;
            }
            // Every path that does not leave the page returns false. Only the back check at the
            // top returns true.
            return false;
        }//end of update
        /// <summary>
        /// Draws the shown player's panel and bindings, the blinking arrow and the ticks, then any
        /// choice image or warning. It returns true once a back request is pending, and reads only
        /// state written by Update, the movement methods and the setup calls.
        /// </summary>
        public override bool Draw(GameTime gameTime)
        {
            // m_IsFirstPlayer picks whose structs and gamepad flag are drawn. The panel itself is
            // chosen by m_BackgroundRect.X, which the player switch in Update changes together
            // with this flag.
            if (m_IsFirstPlayer)
            {
                //draw the background
                m_SpriteBatch.Draw(m_TextureSheet, m_BackgroundPos, m_BackgroundRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                // A pad player's direction rows show fixed D-Pad labels, since those directions
                // are not rebound. The four button rows show the stored button numbers.
                if (m_IsGamePadForPlayerOne)
                {
                    // Text shows when the entry is done or no run is going on. During keyboard
                    // picking, the row under the cursor and every row after it stay blank.
                    if (PauseDone || !m_IsPickingKey)
                    {
                        // Gamepad bindings are drawn as raw button numbers. An entry that was just
                        // rejected shows -1 until a free button is pressed.
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStructGamePad.Pause.ToString(), new Vector2(570, 284), Color.White);
                    }
                    if (UpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Up", new Vector2(570, 328), Color.White);
                    }
                    if (LeftDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Left", new Vector2(570, 373), Color.White);
                    }
                    if (RightDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Right", new Vector2(570, 419), Color.White);
                    }
                    if (DownDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Down", new Vector2(570, 466), Color.White);
                    }
                    if (RunDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStructGamePad.Run.ToString(), new Vector2(947, 328), Color.White);
                    }
                    if (JumpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStructGamePad.Jump.ToString(), new Vector2(947, 383), Color.White);
                    }
                    if (UseItemDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStructGamePad.UseItem.ToString(), new Vector2(947, 442), Color.White);
                    }
                }
                else
                {
                    // Keyboard rows show the Keys name of each binding, such as Space. An entry
                    // cleared by a clash holds (Keys)0 and prints None.
                    if (PauseDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.Pause.ToString(), new Vector2(570, 284), Color.White);
                    }
                    if (UpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.Up.ToString(), new Vector2(570, 328), Color.White);
                    }
                    if (LeftDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.Left.ToString(), new Vector2(570, 373), Color.White);
                    }
                    if (RightDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.Right.ToString(), new Vector2(570, 419), Color.White);
                    }
                    if (DownDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.Down.ToString(), new Vector2(570, 466), Color.White);
                    }
                    if (RunDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.Run.ToString(), new Vector2(947, 328), Color.White);
                    }
                    if (JumpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.Jump.ToString(), new Vector2(947, 383), Color.White);
                    }
                    if (UseItemDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerOneControlStruct.UseItem.ToString(), new Vector2(947, 442), Color.White);
                    }
                }
                // The arrow blinks only during picking. Update flips m_IsArrowShown every 500 ms
                // of game time.
                if (m_IsArrowShown)
                {
                    // The arrow goes at m_ControlsImagePosition, set by StartConfigure and the
                    // movement methods. It shows only while the blink has it on.
                    m_SpriteBatch.Draw(m_TextureSheet, m_ControlsImagePosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                }
            }
            else
            {
                //draw the background
                m_SpriteBatch.Draw(m_TextureSheet, m_BackgroundPos, m_BackgroundRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                // Player two's half reads the PlayerTwo structs and uses the same text points as
                // player one's half.
                if (m_IsGamePadForPlayerTwo)
                {
                    if (PauseDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStructGamePad.Pause.ToString(), new Vector2(570, 284), Color.White);
                    }
                    if (UpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Up", new Vector2(570, 328), Color.White);
                    }
                    if (LeftDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Left", new Vector2(570, 373), Color.White);
                    }
                    if (RightDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Right", new Vector2(570, 419), Color.White);
                    }
                    if (DownDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, "D-Pad Down", new Vector2(570, 466), Color.White);
                    }
                    if (RunDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStructGamePad.Run.ToString(), new Vector2(947, 328), Color.White);
                    }
                    if (JumpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStructGamePad.Jump.ToString(), new Vector2(947, 383), Color.White);
                    }
                    if (UseItemDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStructGamePad.UseItem.ToString(), new Vector2(947, 442), Color.White);
                    }
                }
                else
                {
                    if (PauseDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.Pause.ToString(), new Vector2(570, 284), Color.White);
                    }
                    if (UpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.Up.ToString(), new Vector2(570, 328), Color.White);
                    }
                    if (LeftDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.Left.ToString(), new Vector2(570, 373), Color.White);
                    }
                    if (RightDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.Right.ToString(), new Vector2(570, 419), Color.White);
                    }
                    if (DownDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.Down.ToString(), new Vector2(570, 466), Color.White);
                    }
                    if (RunDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.Run.ToString(), new Vector2(947, 328), Color.White);
                    }
                    if (JumpDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.Jump.ToString(), new Vector2(947, 383), Color.White);
                    }
                    if (UseItemDone || !m_IsPickingKey)
                    {
                        m_SpriteBatch.DrawString(m_SpriteFont, PlayerControl.PlayerTwoControlStruct.UseItem.ToString(), new Vector2(947, 442), Color.White);
                    }
                }
                if (m_IsArrowShown)
                {
                    m_SpriteBatch.Draw(m_TextureSheet, m_ControlsImagePosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                }
              
            }
            // Ticks are drawn for every entry that is done, using the same sprite as the arrow.
            // This happens outside the per-player branches, so the flags always describe the
            // player on screen.
            if (PauseDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_PausePosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (UpDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_UpPosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (LeftDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_LeftPosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (RightDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_RightPosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (DownDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_DownPosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (RunDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_RunPosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (JumpDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_JumpPosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (UseItemDone)
            {
                m_SpriteBatch.Draw(m_TextureSheet, m_UseItemPosition, m_ControlsImageRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            
            // The 480 by 216 choice image is drawn at 300, 400, with its frame picked by
            // m_ImageChoiceRect.X.
            if (m_ChoiceSelected)
            {
                m_SpriteBatch.Draw(m_TextureSheet, new Vector2(300, 400), m_ImageChoiceRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            if (ErrorMsg)
            {
                // The 482 by 170 warning pop-up is drawn at 350, 300 while ErrorMsg is set. It is
                // the last sprite this method draws.
                m_SpriteBatch.Draw(m_TextureSheet, new Vector2(350, 300), m_PopUpRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            // Draw also reports going back, so the caller can leave from either Update or Draw.
            if (m_ShouldGoBack)
            {
                return true;
            }
            return false;
        }//end of draw

        /// <summary>
        /// checks if we got gamepad for first player
        /// </summary>
        /// <returns></returns>
        private bool GotGamePadForFirstPlayer()
        {
            // One pad cannot serve both players. With a single pad that player two already holds,
            // player one is refused.
            int count = PlayerControl.GetGamePadCount();

            // With no pad reported, neither player can open the choice or start a pad run.
            if (count <= 0)
            {
                return false;
            }
            // For example, with one pad and player two on it, the check returns false. With two
            // pads it returns true, whatever player two has chosen. With one pad and player two on
            // the keyboard, it also returns true.
            if (count == 1 && m_IsGamePadForPlayerTwo)
            {
                return false;
            }
            return true;
        }///end of function

        /// <summary>
        /// checks if we got gamepad for second player
        /// </summary>
        /// <returns></returns>
        private bool GotGamePadForSecondPlayer()
        {
            // This mirrors the first-player check. With a single pad that player one holds, player
            // two is refused.
            int count = PlayerControl.GetGamePadCount();

            if (count <= 0)
            {
                return false;
            }
            // For example, one pad with player one on the keyboard passes, so the pad can go to
            // player two. One pad with player one on it fails.
            if (count == 1 && m_IsGamePadForPlayerOne)
            {
                return false;
            }
            return true;
        }///end of function

        /// <summary>
        /// the different states of our Config Controls menu
        /// </summary>
        protected enum ConfigControlScreenState
        {
            /// <summary>
            /// The numeric values do not follow the screen order. The switches and point tables
            /// name each state directly, and nothing converts a state to a number.
            /// </summary>
            PAUSE = 0,
            LEFT,
            RIGHT,
            UP,
            DOWN,
            ACTION,
            USEITEM,
            JUMP,
            RUN
        }
    }//end of class
}//end of namspace
