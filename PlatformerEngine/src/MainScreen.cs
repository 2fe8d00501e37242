/*
 * Runs the main menu as a state machine keyed on the inherited m_CurrentScreen. The screens come
 * in this order: a press-start splash, then a controls overlay, then an option list that opens
 * sub-screens for save slots, story mode, level select, options, leaderboard, purchase, credits,
 * exit confirmation and the end screen. Update mostly forwards input to the active sub-screen.
 * Draw renders that sub-screen and, when its Draw returns true, either goes back to the list
 * through CallMainMenu or flags a game start, which Draw then reports once by returning true.
 * ToggleNextScreenPointer moves the selection through SetScreenPointer and derives the highlight's
 * sheet rectangle and screen position from the resulting row index.
 */
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LevelLibrary;

namespace PlatformerEngine
{
    /// <summary>
    /// Owns the sub-screens and the menu textures they share; every sub-screen is built in the
    /// constructor and receives sheets that the constructor has already loaded.
    /// </summary>
    class MainScreen : MenuPage
    {
        /// <summary>
        /// Y of the first highlight row on the P1 sheet. It equals the height of the start image
        /// cut from the sheet's top-left, so the menu rows begin directly below that image.
        /// </summary>
        private const int MENU_HIGHTLIGHT_RECT_START_Y = 38;
        /// <summary>
        /// Y of the second highlight row, 36 pixels below the first (38 + 36 = 74); rows 3, 6 and 7
        /// of the menu are cut from it.
        /// </summary>
        private const int MENU_HIGHTLIGHT_RECT_SECOND_ROW_Y = 74;


        private AnimatedText m_StartText = null;
        /// <summary>
        /// UI font, also used for the version string drawn on the splash.
        /// </summary>
        public SpriteFont m_SpriteFont = null;
        /// <summary>
        /// Loaded before m_ContinueScreen is constructed, because that screen receives it by
        /// reference.
        /// </summary>
        protected Texture2D m_PointerTexture = null;
        /// <summary>
        /// Moved by the parameterless ToggleNextScreenPointer between y 502 and y 539 at x 560.
        /// </summary>
        protected Vector2 m_PointerPosition;

        protected HelpScreen m_HelpScreen = null;
        protected ContinueScreen m_ContinueScreen = null;
        /// <summary>
        /// Set in Draw when the story-mode or level-select screen finishes with a start choice.
        /// CallMainMenu clears it, and so does Draw once it has returned true for it.
        /// </summary>
        protected bool m_ShouldStartGame = false;

        /// <summary>
        /// Full-screen splash, stretched to 1280x720 while m_IsPauseScreen holds.
        /// </summary>
        protected Texture2D m_PressStartScreenTexture = null;
        /// <summary>
        /// Source rectangle of the blinking start image on the P1 sheet: 190x38 at the sheet's
        /// origin, drawn at (530, 500).
        /// </summary>
        protected Rectangle m_PressStartScreenStartRect;
        protected Vector2 m_PressStartScreenStartPosition;

        /// <summary>
        /// P1 holds the menu row highlights, the start image, the controls panel and the exit
        /// prompt. P2 holds the save-slot strip and the credits images. Most sub-screens receive
        /// one or both sheets by reference.
        /// </summary>
        public Texture2D m_MenuElementsTextureSheetP1 = null; // all elements that are used in the menu
        public Texture2D m_MenuElementsTextureSheetP2 = null;
        protected Rectangle m_TitleSafeArea;

        public Texture2D m_PurchaseScreen = null;

        /// <summary>
        /// 264x36 cut at Y 1583 on P2, always drawn at (36, 331). Its X picks the plain save-slot
        /// image as (slot - 1) * 264, so slot 2 reads X 264.
        /// </summary>
        protected Rectangle m_SlotHighlightRect;
        /// <summary>
        /// Source rectangle of the current row's highlight. Draw takes it from P1 for rows 1 to 7
        /// and from P2 for row 0, which is the save-slot strip at Y 1583.
        /// </summary>
        protected Rectangle m_MenuHighlightRect;
        /// <summary>
        /// Screen position of the row highlight; ToggleNextScreenPointer recomputes it after every
        /// move.
        /// </summary>
        protected Vector2 m_MenuHighlightPosition;
        

        /// <summary>
        /// Credits image, 716x488 on P2, drawn at m_CreditsImagePosition; m_MoreTobeRect is drawn
        /// at the same position.
        /// </summary>
        protected Rectangle m_CreditsImageRect;
        protected Rectangle m_MoreTobeRect;
        protected Vector2 m_CreditsImagePosition;
        /// <summary>
        /// Exit prompt, 454x156 on P1, drawn at (400, 365) while the confirm-exit screen is
        /// current.
        /// </summary>
        protected Rectangle m_ImageExitConfirmRect;
        protected Vector2 m_ImageExitConfirmPosition;

        /// <summary>
        /// we use these screens for all menu of the game
        /// </summary>
        protected LevelSelectScreen m_LevelSelectScreen = null;
        protected StoryModeSelectScreen m_StoryModeSelectScreen = null;
        protected ControlScreen m_ControlScreen = null;
        protected GameStatusScreen m_GameStatusScreen = null;
        protected LoadFileScreen m_LoadFileScreen = null;
        protected BuyGameScreen m_BuyGameScreen = null;
        protected LeaderboardScreen m_LeaderboardScreen = null;

        /// <summary>
        /// Milliseconds gathered since the start image last toggled; Update resets it once it
        /// reaches 500.
        /// </summary>
        protected float m_CurrentBlinkTime = 0;

        /// <summary>
        /// Store references to the textures that we can use through out the game
        /// if you have a texture that gets use in more than one screens add it to these list
        /// </summary>
        protected Texture2D m_OptionScreenTexture = null;
        protected Texture2D m_ConfigControlScreenTexture = null;

        
        /// <summary>
        /// Reads from the level-select screen while that screen is current, otherwise from the
        /// story-mode screen, so the answer follows whichever path the player is on.
        /// </summary>
        public bool IsTwoPlayer
        {
            get 
            {
                if (m_CurrentScreen == MenuScreen.LEVELSELECT_SCREEN)
                {
                    return m_LevelSelectScreen.IsTwoPlayer;
                }
                else
                {
                    return m_StoryModeSelectScreen.IsTwoPlayer;   
                }
                
            }
        }

        /// <summary>
        /// Uses the same source rule as IsTwoPlayer: level select while it is current, otherwise
        /// story mode.
        /// </summary>
        public bool IsToby
        {
            get
            {
                if (m_CurrentScreen == MenuScreen.LEVELSELECT_SCREEN)
                {
                    return m_LevelSelectScreen.IsToby;
                }
                else
                {
                    return m_StoryModeSelectScreen.IsToby;
                }

            }
        }

        /// <summary>
        /// Only the story-mode screen carries this flag, whatever screen is current.
        /// </summary>
        public bool IsLoadGame
        {
            get
            {
                return m_StoryModeSelectScreen.IsLoadGame;
            }
        }

        /// <summary>
        /// Passes straight through to the level-select screen in both directions.
        /// </summary>
        public LevelInformation CurrentLevelInformation
        {
            get
            {
                return m_LevelSelectScreen.CurrentLevelInformation;
            }
            set
            {
                m_LevelSelectScreen.CurrentLevelInformation = value;
            }
        }
        /// <summary>
        /// pointer to the current screen
        /// </summary>
        public MenuScreen CurrentScreen
        {
            get
            {
                return m_CurrentScreen;
            }
            set
            {
                m_CurrentScreen = value;
            }
        }

        /// <summary>
        /// Either GAME_SCREEN or HELP_SCREEN for the parameterless toggle; with any other value
        /// that toggle changes nothing.
        /// </summary>
        protected MenuScreen m_PointerCurrent = MenuScreen.GAME_SCREEN;

        /// <summary>
        /// True only until the first accept on the splash; nothing in this class sets it back to
        /// true.
        /// </summary>
        protected bool m_IsPauseScreen = true;
        /// <summary>
        /// Option indexes on main screen
        /// </summary>
        enum MAINSCREENOPTIONS
        {
            /// <summary>
            /// These values are identifiers, not screen order. SetScreenPointer maps them to row
            /// indexes; for example LEADERBOARD (10) becomes row 3.
            /// </summary>
            SLOTSELECT = 0,
            NEWGAME = 1,
            CONTINUE = 2,
            LEVELSELECT = 3,
            OPTIONS = 4,
            CREDIT = 5,
            QUIT = 6,
            MENU_CONTROLS = 7,
            MORE_TOBE = 8,
            BUY_GAME = 9,
            LEADERBOARD = 10,
        }

        /// <summary>
        /// Current index into the option list
        /// </summary>
        private MAINSCREENOPTIONS m_CurrentScreenOptions = MAINSCREENOPTIONS.BUY_GAME;

        /// <summary>
        /// Screen row of the selection, from 0 (save-slot row) to 7 (buy row). The constructor's
        /// first toggle replaces this starting 5 with 0.
        /// </summary>
        protected int m_MenuHighlightIndex = 5;

        /// <summary>
        /// Blink phase of the start image; Update flips it every 500 ms while the splash shows.
        /// </summary>
        protected bool m_IsButtonShown = true;

        /// <summary>
        /// Loads the shared textures, builds every sub-screen and puts the selection on the
        /// save-slot row. Each texture is loaded before the screen that takes it by reference.
        /// </summary>
        public MainScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            // The rectangles set up below are cut from the P1 and P2 sheets. The positions are
            // screen pixels on the same 1280x720 area that the full-screen draws cover.
            m_CreditsImageRect = new Rectangle(716, 64, 716, 488);
            m_CreditsImagePosition = Vector2.Zero;
            m_CreditsImagePosition.X = 400;
            m_CreditsImagePosition.Y = 180;

            m_MoreTobeRect = new Rectangle(0, 64, 716, 490);

            m_ImageExitConfirmRect = new Rectangle(0, 1476, 454, 156);
            m_ImageExitConfirmPosition = Vector2.Zero;
            m_ImageExitConfirmPosition.X = 400;
            m_ImageExitConfirmPosition.Y = 365;

            m_MenuControlRectangle = new Rectangle(0, 1632, 440, 260);
            
            m_SlotHighlightRect = new Rectangle(0, 1583, 264, 36);
            
            // Its height reuses MENU_HIGHTLIGHT_RECT_START_Y, so the start image occupies the
            // sheet strip just above the first highlight row.
            m_PressStartScreenStartRect = new Rectangle(0, 0, 190, MENU_HIGHTLIGHT_RECT_START_Y);
            m_PressStartScreenStartPosition = Vector2.Zero;
            m_PressStartScreenStartPosition.X = 530;
            m_PressStartScreenStartPosition.Y = 500;

            // Row 1 of the highlight on P1: 264 wide, 32 high, starting at Y 38.
            // ToggleNextScreenPointer later shifts its X and Y per row.
            m_MenuHighlightRect = new Rectangle(0, MENU_HIGHTLIGHT_RECT_START_Y, 264, 32);
            m_MenuHighlightPosition = Vector2.Zero;

            m_TitleSafeArea = inGame.GraphicsDevice.Viewport.TitleSafeArea;

            // The trial and full builds use different menu backgrounds. Only the full build can
            // open the leaderboard, as goLeaderboardScreen shows.
            if (TrialHelper.isTrial)
            {
                this.m_BackgroundTexture = inGame.Content.Load<Texture2D>("menu_BGtrial");
            }
            else
            {
                this.m_BackgroundTexture = inGame.Content.Load<Texture2D>("menu_BGLeaderboard");
            }

            m_PointerTexture = inGame.Content.Load<Texture2D>("menu_highlight");

            /// loads the press start texture
            m_PressStartScreenTexture = inGame.Content.Load<Texture2D>("menu_pressstart");

            /// Load up the regular font that we will be using
            m_SpriteFont = inGame.Content.Load<SpriteFont>("Fonts/UIFont");

            // Both sheets must be loaded before the sub-screen constructors below, which receive
            // them by reference.
            m_MenuElementsTextureSheetP1 = inGame.Content.Load<Texture2D>("menu_element_part1");
            m_MenuElementsTextureSheetP2 = inGame.Content.Load<Texture2D>("menu_element_part2");

            m_PurchaseScreen = inGame.Content.Load<Texture2D>("menu_purchase");

            /// Load up your textures used by the menues here
            /// if the textures will be use over more than one screen cache it on the top of this class
            /// 
            m_ConfigControlScreenTexture = inGame.Content.Load<Texture2D>("Key_config"); 

            /// load reference to the start text animation
            m_StartText = new AnimatedText(ref this.m_SpriteFont, ref inGame, "Start", new Vector2(0, 3), new Vector2(0, -3), new Vector2(0, 0.01f), new Vector2(0.5f, 0.5f), Color.White, Color.Red);

            /// initialize all the screens
            m_ContinueScreen = new ContinueScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, ref m_PointerTexture);
            // The option starts at BUY_GAME, and a downward move from BUY_GAME always gives
            // SLOTSELECT, so this places the selection on row 0. Passing isStarting as true skips
            // the move sound.
            ToggleNextScreenPointer(false, true);

            // Set up all the screens 
            m_OptionScreenTexture = inGame.Content.Load<Texture2D>("menu_option");
            m_LevelSelectScreen = new LevelSelectScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, ref m_MenuElementsTextureSheetP1);
            m_LoadFileScreen = new LoadFileScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, ref m_MenuElementsTextureSheetP1, ref m_MenuElementsTextureSheetP2);
            m_BuyGameScreen = new BuyGameScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, ref m_MenuElementsTextureSheetP1);
            m_LeaderboardScreen = new LeaderboardScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, ref m_MenuElementsTextureSheetP1);
            m_StoryModeSelectScreen = new StoryModeSelectScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, 
                ref m_MenuElementsTextureSheetP1, ref m_MenuElementsTextureSheetP2);
            m_ControlScreen = new ControlScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, 
                ref m_MenuElementsTextureSheetP1, ref m_OptionScreenTexture);
            m_GameStatusScreen = new GameStatusScreen(inBackground, inGame, null, ref m_SpriteBatch, ref inMenuScreen, ref m_MenuElementsTextureSheetP1,
                ref m_MenuElementsTextureSheetP2);
            // Gives PauseScreen the control screen built here, so both use the same instance.
            PauseScreen.SetControlScreen(ref m_ControlScreen);
            SelectSizeScreen.Init(ref m_Game);
        }

        private bool m_loadCalled = false;

        /// <summary>
        /// Returns to the option list and cancels any pending start. The menu music restarts only
        /// when it is not already playing, and every other sound is stopped first.
        /// </summary>
        public void CallMainMenu()
        {
            m_ShouldStartGame = false;
            if (!PauseScreen.SoundManager.IsPlaying("VA Menu 1"))
            {
                PauseScreen.SoundManager.StopAll();
                PauseScreen.SoundManager.Play("VA Menu 1");
            }
            m_CurrentScreen = MenuScreen.MAIN_SCREEN;
        }

        /// <summary>
        /// Shows the end screen unless TrialHelper.goBuyGameScreen is set. In that case the
        /// main-menu reset runs first, the purchase screen replaces it, and the flag is cleared so
        /// the redirect happens once.
        /// </summary>
        public void CallEndScreen()
        {
            m_CurrentScreen = MenuScreen.END_SCREEN;
            if (TrialHelper.goBuyGameScreen)
            {
                CallMainMenu();
                goBuyGameScreen();
                TrialHelper.goBuyGameScreen = false;
            }
        }

        /// <summary>
        /// Enter with current option sub menu
        /// Do something with the rest of the list of options
        /// </summary>
        public void EnterCurrentMenu()
        {
            // Options with no branch here (CONTINUE, QUIT, MENU_CONTROLS) only play the sound;
            // ToggleNextScreenPointer never selects them.
            PauseScreen.SoundManager.Play("FX - interface2");
            if (m_CurrentScreenOptions == MAINSCREENOPTIONS.SLOTSELECT)
            {
                this.m_CurrentScreen = MenuScreen.CONTINUE_SCREEN;
                PauseScreen.SoundManager.Play("FX - interface2");
                // Opens the save-slot picker with its selection cleared. While it is open,
                // Update's CONTINUE_SCREEN branch keeps the slot highlights in step with it.
                this.m_LoadFileScreen.CallScreenUp(false);
                this.m_LoadFileScreen.m_Selected = false;
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.NEWGAME)
            {
                // CONTINUE_SCREEN holds only while CallScreenUp runs. The screen then becomes
                // GAME_SCREEN, which Update and Draw route to the story-mode screen.
                this.m_CurrentScreen = MenuScreen.CONTINUE_SCREEN;
                this.m_StoryModeSelectScreen.CallScreenUp();
                m_CurrentScreen = MenuScreen.GAME_SCREEN;
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.LEVELSELECT)
            {
                m_CurrentScreen = MenuScreen.LEVELSELECT_SCREEN;
                // Level select is entered on its own path; while it is current, IsTwoPlayer and
                // IsToby read from it instead of story mode.
                this.m_LevelSelectScreen.CallScreenUp();
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.OPTIONS)
            {
                m_CurrentScreen = MenuScreen.HELP_SCREEN;
                this.m_ControlScreen.CallScreenUp();
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.CREDIT)
            {
                m_CurrentScreen = MenuScreen.CREDIT_SCREEN;
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.MORE_TOBE)
            {
                m_CurrentScreen = MenuScreen.MORE_TOBE;
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.BUY_GAME)
            {
                // Goes to the purchase screen through the same helper that CallEndScreen uses.
                goBuyGameScreen();
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.LEADERBOARD)
            {
                goLeaderboardScreen();
            }

        }

        /// <summary>
        /// Does nothing in the trial or when SteamUtils.activeConnection is false, so the menu
        /// stays put. The row-3 highlight art is chosen by the same two checks.
        /// </summary>
        private void goLeaderboardScreen()
        {
            if (TrialHelper.isTrial)
                return;

            if (SteamUtils.activeConnection() == false)
                return;

            m_LeaderboardScreen.Reset();
            m_CurrentScreen = MenuScreen.LEADERBOARD_SCREEN;
        }

        /// <summary>
        /// Public so CallEndScreen can reach the purchase screen. Reset runs every time this screen
        /// opens, after the screen switch.
        /// </summary>
        public void goBuyGameScreen()
        {
            m_CurrentScreen = MenuScreen.BUY_GAME_SCREEN;
            m_BuyGameScreen.Reset();
        }

        /// <summary>
        /// Toggle within the options on the main screen
        /// </summary>
        private void SetScreenPointer (MAINSCREENOPTIONS screen)
        {
            // Turns the option into its on-screen row: save slot 0, new game 1, level select 2,
            // leaderboard 3, options 4, credits 5, more 6, buy 7.
            switch (screen)
            {
                case MAINSCREENOPTIONS.SLOTSELECT:
                    this.m_MenuHighlightIndex = 0;
                    break;
                case MAINSCREENOPTIONS.NEWGAME:
                    this.m_MenuHighlightIndex = 1;
                    break;
                case MAINSCREENOPTIONS.LEVELSELECT:
                    this.m_MenuHighlightIndex = 2;
                    break;
                case MAINSCREENOPTIONS.LEADERBOARD:
                    this.m_MenuHighlightIndex = 3;
                    break;
                case MAINSCREENOPTIONS.OPTIONS:
                    this.m_MenuHighlightIndex = 4;
                    break;
                case MAINSCREENOPTIONS.CREDIT:
                    this.m_MenuHighlightIndex = 5;
                    break;
                case MAINSCREENOPTIONS.MORE_TOBE:
                    this.m_MenuHighlightIndex = 6;
                    break;
                case MAINSCREENOPTIONS.BUY_GAME:
                    this.m_MenuHighlightIndex = 7;
                    break;
                // Options without a listed row get 9001; the only caller passes listed options.
                default:
                    this.m_MenuHighlightIndex = 9001;
                    break;
            }
            m_CurrentScreenOptions = screen;

            // Zeroed here; ToggleNextScreenPointer recomputes the position right after this call.
            m_MenuHighlightPosition.X = 0;
            m_MenuHighlightPosition.Y = 0;
        }

        /// <summary>
        /// Moves the selection one row up or down with wraparound, then rebuilds the highlight
        /// rectangles and position. The cycle is save slot, new game, level select, leaderboard,
        /// options, credits, more, then buy in the trial only, and back to save slot.
        /// </summary>
        public void ToggleNextScreenPointer(bool isMoveUp, bool isStarting)
        {
            if (!isStarting)
            {
                PauseScreen.SoundManager.Play("FX - interface");
            }
            if (m_CurrentScreenOptions == MAINSCREENOPTIONS.SLOTSELECT)
            {
                if (isMoveUp)
                {
                    // Wrapping upward from the top lands on buy in the trial and on more
                    // otherwise, mirroring the downward wrap from more.
                    if (TrialHelper.isTrial)
                    {
                        this.SetScreenPointer(MAINSCREENOPTIONS.BUY_GAME);
                    }
                    else
                    {
                        this.SetScreenPointer(MAINSCREENOPTIONS.MORE_TOBE);
                    }                    
                }
                else
                {
                    this.SetScreenPointer(MAINSCREENOPTIONS.NEWGAME);
                }
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.NEWGAME)
            {
                if (isMoveUp)
                {
                    this.SetScreenPointer(MAINSCREENOPTIONS.SLOTSELECT);
                }
                else
                {
                    this.SetScreenPointer(MAINSCREENOPTIONS.LEVELSELECT);
                }
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.LEVELSELECT)
            {
                if (isMoveUp)
                {
                    SetScreenPointer(MAINSCREENOPTIONS.NEWGAME);
                }
                else
                {
                    SetScreenPointer(MAINSCREENOPTIONS.LEADERBOARD);
                }
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.LEADERBOARD)
            {
                if (isMoveUp)
                {
                    SetScreenPointer(MAINSCREENOPTIONS.LEVELSELECT);
                }
                else
                {
                    SetScreenPointer(MAINSCREENOPTIONS.OPTIONS);
                }
            }                
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.OPTIONS)
            {
                if (isMoveUp)
                {
                    SetScreenPointer(MAINSCREENOPTIONS.LEADERBOARD);
                }
                else
                {
                    SetScreenPointer(MAINSCREENOPTIONS.CREDIT);
                }
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.CREDIT)
            {
                if (isMoveUp)
                {
                    SetScreenPointer(MAINSCREENOPTIONS.OPTIONS);
                }
                else
                {
                    SetScreenPointer(MAINSCREENOPTIONS.MORE_TOBE);
                }
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.MORE_TOBE)
            {
                if (isMoveUp)
                {
                    SetScreenPointer(MAINSCREENOPTIONS.CREDIT);
                }
                else
                {
                    // Downward from more: in the trial the buy row comes before wrapping,
                    // otherwise the move wraps straight to the save-slot row.
                    if (TrialHelper.isTrial)
                    {
                        SetScreenPointer(MAINSCREENOPTIONS.BUY_GAME);
                    }
                    else
                    {
                        SetScreenPointer(MAINSCREENOPTIONS.SLOTSELECT);
                    }
                }
            }
            else if (m_CurrentScreenOptions == MAINSCREENOPTIONS.BUY_GAME)
            {
                // Both moves from buy are fixed whatever the trial state; the constructor relies
                // on the downward one.
                if (isMoveUp)
                {
                    SetScreenPointer(MAINSCREENOPTIONS.MORE_TOBE);
                }
                else
                {
                    SetScreenPointer(MAINSCREENOPTIONS.SLOTSELECT);
                }
            }

            // The plain slot image's column is slot - 1: slot 1 gives X 0 and slot 3 gives X 528.
            this.m_SlotHighlightRect.X = (LevelHelper.SaveSlotIndex - 1) * 264;

            // Default for rows 1 and 2: column index - 1 on the row at Y 38, so row 2 reads X 264.
            this.m_MenuHighlightRect.X = (this.m_MenuHighlightIndex - 1) * 264;
            this.m_MenuHighlightRect.Y = MENU_HIGHTLIGHT_RECT_START_Y;

            // Rows are 36 pixels apart, starting at Y 367 for row 1. Row 0 works out to 331, the
            // same Y the slot strip is drawn at.
            this.m_MenuHighlightPosition.Y = 1 * 367 + (this.m_MenuHighlightIndex - 1) * 36;
            this.m_MenuHighlightPosition.X = 36;

            // Rows 4 and 5 shift one column left of the default: row 4 reads X 528 and row 5 reads
            // X 792, both at Y 38.
            if (this.m_MenuHighlightIndex > 3)
            {
                this.m_MenuHighlightRect.X = (this.m_MenuHighlightIndex - 2) * 264;
            }

            // Rows 6 and 7 come from the second sheet row starting at column 0 (row 6 X 0, row 7 X
            // 264) and draw 10 pixels lower, so row 6 lands at Y 557.
            if (this.m_MenuHighlightIndex > 5)
            {
                this.m_MenuHighlightRect.X = (this.m_MenuHighlightIndex - 6) * 264;
                this.m_MenuHighlightRect.Y = MENU_HIGHTLIGHT_RECT_SECOND_ROW_Y;

                this.m_MenuHighlightPosition.Y = 1 * 367 + (this.m_MenuHighlightIndex - 1) * 36 + 10;
            }

            // Row 0 takes the highlighted image from the slot strip on P2 at Y 1583, three columns
            // right of the plain one: slot 1 gives X 792 here against X 0 in m_SlotHighlightRect.
            if (this.m_MenuHighlightIndex == 0)
            {
                this.m_MenuHighlightRect.X = (2 + LevelHelper.SaveSlotIndex) * 264;
                this.m_MenuHighlightRect.Y = 1583;
            }
            else if (this.m_MenuHighlightIndex == 3)
            {
                // Row 3 replaces the default X 528 by state: trial art at X 792, online art at X
                // 528, offline art at X 1056, all on the second sheet row.
                this.m_MenuHighlightRect.Y = MENU_HIGHTLIGHT_RECT_SECOND_ROW_Y;

                if (TrialHelper.isTrial)
                {
                    this.m_MenuHighlightRect.X = 264*3;
                }
                else if (SteamUtils.activeConnection())
                {
                    this.m_MenuHighlightRect.X = 264*2;
                }
                else
                {
                    this.m_MenuHighlightRect.X = 264 * 4;
                }

            }
        }

        /// <summary>
        /// Toggle within the options on the main screen
        /// </summary>
        public void ToggleNextScreenPointer()
        {
            // Flips between two pointer spots at x 560: y 539 when moving to HELP_SCREEN and y 502
            // when moving back to GAME_SCREEN.
            if (m_PointerCurrent == MenuScreen.GAME_SCREEN)
            {
                m_PointerCurrent = MenuScreen.HELP_SCREEN;
                m_PointerPosition = new Vector2(560, 499 + 40);
            }
            else if (m_PointerCurrent == MenuScreen.HELP_SCREEN)
            {
                m_PointerCurrent = MenuScreen.GAME_SCREEN;
                m_PointerPosition = new Vector2(560, 462 + 40);
            }

        }

        /// <summary>
        /// Controls panel, 440x260 on P1. Draw puts it at (440, 320) after every screen branch, so
        /// it sits on top.
        /// </summary>
        protected Rectangle m_MenuControlRectangle;

        /// <summary>
        /// Set once the splash is accepted. While true, Update only waits for accept and skips all
        /// other screen input.
        /// </summary>
        public bool m_IsShowingMenuControls = false;

        /// <summary>
        /// Returns m_ShouldStartGame as it stands after this frame. While the controls overlay is
        /// up, it returns false before any screen updates run.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            if (m_IsShowingMenuControls)
            {
                // Leaving the overlay syncs both slot images before the menu shows. The plain one
                // follows the load-file screen's m_CurrentSaveSlot, and the highlighted one uses
                // the row-0 formula on LevelHelper.SaveSlotIndex.
                if (Utils.AcceptPressed())
                {
                    m_CurrentScreen = MenuScreen.MAIN_SCREEN;
                    PauseScreen.SoundManager.Play("FX - interface2");
                    this.m_LoadFileScreen.CallScreenUpForFirstTime(false);
                    m_IsShowingMenuControls = false;
                    m_SlotHighlightRect.X = (-1 + this.m_LoadFileScreen.m_CurrentSaveSlot) * 264;
                    this.m_MenuHighlightRect.X = (2 + LevelHelper.SaveSlotIndex) * 264;
                    this.CallMainMenu();
                }

                return false;
            }

            switch (m_CurrentScreen)
            {
                case (MenuScreen.MAIN_SCREEN):
                    if (m_IsPauseScreen) // Show up hit enter
                    {
                        // Adds this frame's milliseconds; at 500 or more the image toggles, so it
                        // shows for about half a second and then hides for about the same.
                        m_CurrentBlinkTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentBlinkTime >= 500)
                        {
                            m_CurrentBlinkTime = 0;
                            m_IsButtonShown = !m_IsButtonShown;
                        }                        

                        // Accept on the splash opens the controls overlay, not the menu. The
                        // overlay's own accept check runs at the top of a later Update, so this
                        // same press does not also close it.
                        if (Utils.AcceptPressed())
                        {
                            m_IsPauseScreen = false;
                            PauseScreen.SoundManager.Play("FX - interface2");
                            m_IsShowingMenuControls = true;
                        }
                    }
                    else
                    {
                        // Escape switches to the exit prompt, but the remaining input checks in
                        // this branch still run in the same frame.
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Escape))
                        {
                            this.m_CurrentScreen = MenuScreen.CONFIRMEXIT_SCREEN;
                            PauseScreen.SoundManager.Play("negative");
                        }
                        // The input handler's mapped buttons are read for player index 0 only.
                        bool wasUpHandled = m_IHandler.ButtonHandler.WasButtonPressed(0, GameLibraries.InputHandler.ButtonType.MoveUpButton);
                        if (wasUpHandled)
                        {
                            ToggleNextScreenPointer(true, false);
                        }
                        bool wasDownHandled = m_IHandler.ButtonHandler.WasButtonPressed(0, GameLibraries.InputHandler.ButtonType.MoveDownButton);
                        if (wasDownHandled)
                        {
                            ToggleNextScreenPointer(false, false);
                        }
                        // Keyboard and game-pad directions are checked alongside the input
                        // handler's buttons, and only count when the handler did not already
                        // move the selection in that direction this frame.
                        if (!wasUpHandled && (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) ||
                            m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) || PlayerControl.WasGamePadKeyPress("Up", true) || PlayerControl.WasGamePadKeyPress("Up", false)))
                        {
                            ToggleNextScreenPointer(true, false);
                        }
                        if (!wasDownHandled && (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) ||
                            PlayerControl.WasGamePadKeyPress("Down", true) || PlayerControl.WasGamePadKeyPress("Down", false)))
                        {
                            ToggleNextScreenPointer(false, false);
                        }
                        // Accept opens whatever option is selected; EnterCurrentMenu plays the
                        // confirm sound itself.
                        if (Utils.AcceptPressed())
                        {
                            EnterCurrentMenu();
                        }
                    }

                    break;
                case (MenuScreen.OPTION_SCREEN):
                    // Forwards to the first child page held by the base class.
                    this.m_Child[0].Update(gameTime);
                    break;
                case (MenuScreen.CONTINUE_SCREEN):
                    this.m_LoadFileScreen.Update(gameTime);
                    // Runs every frame while the picker is open, so the strip drawn behind it
                    // follows the cursor: the plain image uses m_CurrentSaveSlot and the
                    // highlighted one uses LevelHelper.SaveSlotIndex.
                    this.m_SlotHighlightRect.X = (-1 + this.m_LoadFileScreen.m_CurrentSaveSlot) * 264;
                    this.m_MenuHighlightRect.X = (2 + LevelHelper.SaveSlotIndex) * 264;
                    break;
                case (MenuScreen.GAME_SCREEN):
                    this.m_StoryModeSelectScreen.Update(gameTime);
                    break;
                case (MenuScreen.CREDIT_SCREEN):
                    // K, or the Jump action checked with both true and false as the second
                    // argument, backs out to the menu.
                    if ((m_IHandler.KeyboardState.WasKeyPressed(Keys.K)) || (PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false)))
                    {
                        PauseScreen.SoundManager.Play("negative");
                        this.m_CurrentScreen = MenuScreen.MAIN_SCREEN;
                    }
                    break;
                case (MenuScreen.MORE_TOBE):
                    if ((m_IHandler.KeyboardState.WasKeyPressed(Keys.K)) || (PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false)))
                    {
                        PauseScreen.SoundManager.Play("negative");
                        this.m_CurrentScreen = MenuScreen.MAIN_SCREEN;
                    }
                    break;
                case (MenuScreen.LEADERBOARD_SCREEN):                    
                    this.m_LeaderboardScreen.Update(gameTime);
                    break;
               case (MenuScreen.BUY_GAME_SCREEN):                    
                    this.m_BuyGameScreen.Update(gameTime);
                    break;                  
                case (MenuScreen.HELP_SCREEN):
                    this.m_ControlScreen.Update(gameTime);
                    break;
                case (MenuScreen.LEVELSELECT_SCREEN):
                    this.m_LevelSelectScreen.Update(gameTime);
                    break;
                case (MenuScreen.CONFIRMEXIT_SCREEN):
                    // The same back input cancels the exit prompt, and accept closes the game
                    // through Game.Exit.
                    if ((m_IHandler.KeyboardState.WasKeyPressed(Keys.K)) || (PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false)))
                    {
                        this.m_CurrentScreen = MenuScreen.MAIN_SCREEN;
                        PauseScreen.SoundManager.Play("negative");
                    }
                    
                    if (Utils.AcceptPressed())
                    {
                        PauseScreen.SoundManager.Play("FX - interface2");
                        this.m_Game.Exit();
                    }
                    break;
                case (MenuScreen.END_SCREEN):
                    // The end screen updates here; Draw returns to the menu when that screen's
                    // Draw reports true.
                    this.m_ContinueScreen.Update(gameTime);
                    break;
            }

            if (this.m_ShouldStartGame == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Opens one sprite batch for the whole frame, so every sub-screen Draw call below renders
        /// inside it. Returns true when a start is pending and clears it.
        /// </summary>
        public override bool Draw(GameTime gameTime)
        {
            m_SpriteBatch.Begin();

            if (m_IsPauseScreen) // Show up hit enter
            {
                m_SpriteBatch.Draw(this.m_PressStartScreenTexture, new Rectangle(0, 0, 1280, 720), Color.White);

                // The version string is drawn only when VersionNum.showVersion is set.
                if (VersionNum.showVersion)
                {
                    this.m_SpriteBatch.DrawString(this.m_SpriteFont, "v1.06 | Steam | Full", new Vector2(100, 100), Color.Red);
                }
                                 
                if (m_IsButtonShown)
                {
                    m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP1, m_PressStartScreenStartPosition, m_PressStartScreenStartRect, Color.White);
                }
                

            }
            else
            {
                m_SpriteBatch.Draw(this.m_BackgroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);
                // Outside the picker, row 0 draws only the highlighted slot image from P2 at (36,
                // 331). Every other row draws its P1 highlight plus the plain slot image.
                if (this.m_CurrentScreen != MenuScreen.CONTINUE_SCREEN)
                {
                    if (this.m_MenuHighlightIndex != 0)
                    {
                        m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP1, this.m_MenuHighlightPosition, this.m_MenuHighlightRect, Color.White);
                        m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP2, new Vector2(36, 331), this.m_SlotHighlightRect, Color.White);
                    }
                    else
                    {
                        m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP2, m_MenuHighlightPosition, this.m_MenuHighlightRect, Color.White);
                    }                    
                }
                else
                {
                    // Inside the picker, only the plain slot image is drawn here.
                    m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP2, new Vector2(36, 331), this.m_SlotHighlightRect, Color.White);
                }
            }

            switch (m_CurrentScreen)
            {                
                case (MenuScreen.OPTION_SCREEN):
                    this.m_Child[0].Draw(gameTime);
                    break;
                case (MenuScreen.CREDIT_SCREEN):
                    this.m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP2, m_CreditsImagePosition, m_CreditsImageRect, Color.White);
                    break;
                case (MenuScreen.MORE_TOBE):
                    this.m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP2, m_CreditsImagePosition, m_MoreTobeRect, Color.White);
                    break;
                case (MenuScreen.LEADERBOARD_SCREEN):
                    // A finished leaderboard, purchase, options or end screen always returns to
                    // the menu.
                    if (this.m_LeaderboardScreen.Draw(gameTime) == true)
                    {
                        this.CallMainMenu();
                    }
                    break;
                case (MenuScreen.BUY_GAME_SCREEN):
                    if (this.m_BuyGameScreen.Draw(gameTime) == true)
                    {
                        this.CallMainMenu();
                    }
                    break;
                case (MenuScreen.HELP_SCREEN):
                    if (this.m_ControlScreen.Draw(gameTime) == true)
                    {
                        this.CallMainMenu();
                    }
                    break;
                case (MenuScreen.LEVELSELECT_SCREEN):
                    if (this.m_LevelSelectScreen.Draw(gameTime) == true)
                    {
                        // A finished level select starts the game only when it ended on HISCORE;
                        // any other option returns to the menu.
                        if (this.m_LevelSelectScreen.CurrentLevelSelectionOption == LEVELSELECTOPTIONS.HISCORE)
                        {
                            m_ShouldStartGame = true;
                        }
                        else
                        {
                            this.CallMainMenu();
                        }
                        
                    }
                    break;
                case (MenuScreen.CONFIRMEXIT_SCREEN):
                    this.m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP1, m_ImageExitConfirmPosition, m_ImageExitConfirmRect, Color.White);
                    break;
                case (MenuScreen.CONTINUE_SCREEN):
                    /// load all game runs
                    if (this.m_LoadFileScreen.Draw(gameTime) == true)
                    {
                        // Both outcomes of the load screen return to the menu; m_Selected does not
                        // change the result here.
                        if (this.m_LoadFileScreen.m_Selected == true)
                        {
                            this.CallMainMenu();
                        }
                        else
                        {
                            this.CallMainMenu();
                        }
                    }
                    break;
                case (MenuScreen.GAME_SCREEN):
                    if (this.m_StoryModeSelectScreen.Draw(gameTime) == true)
                    {
                        // ChoiceSelected keeps GAME_SCREEN and requests a start; otherwise the
                        // story selection was backed out of and the menu returns.
                        if (this.m_StoryModeSelectScreen.ChoiceSelected == true)
                        {
                            m_CurrentScreen = MenuScreen.GAME_SCREEN;
                            this.m_ShouldStartGame = true;
                        }
                        else
                        {
                            this.CallMainMenu();
                        }
                    }
                    break;
                case (MenuScreen.END_SCREEN):
                    if (this.m_ContinueScreen.Draw(gameTime) == true)
                    {
                        this.CallMainMenu();
                    }
                    break;
            }

            // Drawn last so the controls panel covers the menu and any screen under it.
            if (m_IsShowingMenuControls)
            {
                m_SpriteBatch.Draw(this.m_MenuElementsTextureSheetP1, new Vector2(440, 320), m_MenuControlRectangle, Color.White);
            }

            m_SpriteBatch.End();

            // The flag is cleared as it is reported, so each start request makes Draw return true
            // once.
            if (m_ShouldStartGame)
            {
                m_ShouldStartGame = false;
                return true;
            }
            return false;
        }
    }
}
