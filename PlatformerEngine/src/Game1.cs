#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using LevelLibrary;
using GameLibraries;
using EasyStorage;


#endregion

namespace PlatformerEngine
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class Game1 : Microsoft.Xna.Framework.Game
	{
        public const int MAX_SPRITESHEET_SIZE = 2048;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        GameScreen m_GameScreen;
        MainScreen m_MenuPage;

		ISaveDevice saveDevice;

        MenuScreen m_CurrentMenuScreen;

        InputHandler	m_IHandler;
        FPS m_Fps;

        FlipCutscene testCutscene;

		LoadFileScreen m_LoadFileScreen;

		private bool loadedOnce = false;
		TimeSpan timer = TimeSpan.Zero;

		public Game1()
		{
            graphics = new GraphicsDeviceManager(this);

            // for standard resolution
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Starts windowed. SelectSizeScreen's copy of the flag must follow every change, as
            // the L toggle in Update does.
            graphics.IsFullScreen = false;
            SelectSizeScreen.ScreenSizeStruct.IsFullScreen = graphics.IsFullScreen;

            Content.RootDirectory = "Content";
            IsMouseVisible = false;

            LeaderboardHelper.InitLeaderboard();

            // if settings to be DirectX and XNA 3.1
            if (SteamUtils.steamSucess && OperatingSystem.IsWindows())
            {
                // Only when Steam started, on Windows: writes a DWORD value of 1 under the current user's
                // registry key for each name.
                WriteRegistryDWord("XNA 3.1");
                WriteRegistryDWord("DirectX");
            }
		}

        private void WriteRegistryDWord(string name)
        {
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\Valve\\Steam\\Apps\\STEAM_APP_ID", 
            name, 1, Microsoft.Win32.RegistryValueKind.DWord);
        }

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			// force the size of viewport
			Viewport tempViewport = this.graphics.GraphicsDevice.Viewport;
			// The viewport is fixed to 1280x720 to match the back buffer, since the screens draw
			// in these coordinates.
			tempViewport.Width = 1280;
			tempViewport.Height = 720;
			this.GraphicsDevice.Viewport = tempViewport;

			// Added before base.Initialize so the input component is initialized along with the
			// other components.
			m_IHandler = new InputHandler(this);
			Components.Add(m_IHandler);

			base.Initialize();

            // Built after base.Initialize. Its constructor loads textures and fetches
            // IInputHandler from Services.
            testCutscene = new FlipCutscene(this);


            // use point filtering
            // Nearest-neighbour sampling on stage 0 keeps scaled pixel art sharp instead of
            // blurred.
            graphics.GraphicsDevice.SamplerStates[0] = SamplerState.PointClamp;


		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent()
		{
            // initializing enemies texture
            EnemyHelper.InitAllEnemiesTexture(this);

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
			m_GameScreen = new GameScreen(this);
			// MainScreen must exist before the screen Init calls below, which take its menu
			// texture sheets.
			m_MenuPage = new MainScreen(null, this, null, ref spriteBatch,
				ref m_CurrentMenuScreen);

			// initialize pause screen
            Texture2D inTexture;
			inTexture = Content.Load<Texture2D>(@"paused");

            Texture2D inGameOverTexture;
            inGameOverTexture = Content.Load<Texture2D>(@"CutScene/Cutscene_die/gameover03");

            Texture2D inUpgradesTexture;
            inUpgradesTexture = Content.Load<Texture2D>(@"upgrades");

            PauseScreen.Init(ref inTexture, m_MenuPage.m_MenuElementsTextureSheetP1, this);
            LoseScreen.Init(ref inGameOverTexture, m_MenuPage.m_MenuElementsTextureSheetP1, this);
            SavingScreen.Init(ref m_MenuPage.m_MenuElementsTextureSheetP2, this);
            UnlockScreen.Init(ref inUpgradesTexture, this);
            // Must run before LoadingScreen.Init, which takes ScreenEffects' flash texture field
            // by ref.
            ScreenEffects.Init(this);
            LoadingScreen.Init(ref ScreenEffects.m_FlashTexture, this);
            // CutSceneHelper.Init must come before every AddCutScene call.
            CutSceneHelper.Init(this);

            PauseScreen.SoundManager.Play("VA Menu 1");

			LevelHelper.m_Game = this;

			// load all cutscene
            //stupid way 1, is to import modified cutscene that will mark as DieWithCutScene
			CutSceneHelper.AddCutScene(this, "CutScene/DieWithTime");            
            // The names matter. CutScene treats the intro, the game-over scene and any name
            // containing "DieWith" specially when flashing and unloading.
            CutSceneHelper.AddCutScene(this, "CutScene/IntroScene");

            CutSceneHelper.AddCutScene(this, "CutScene/DieWithRisingSpike");
            CutSceneHelper.AddCutScene(this, "CutScene/GameOver");
            CutSceneHelper.AddCutScene(this, "CutScene/DieWithGameOverRisingSpike");
            CutSceneHelper.AddCutScene(this, "CutScene/DieWithGameOverTime");

            //stupid way 2 is to load diewith nana cutscene
            CutSceneHelper.AddCutScene(this, "CutScene/DieWithTimeNana");
            CutSceneHelper.AddCutScene(this, "CutScene/DieWithRisingSpikeNana");
            CutSceneHelper.AddCutScene(this, "CutScene/DieWithGameOverRisingSpikeNana");
            CutSceneHelper.AddCutScene(this, "CutScene/DieWithGameOverTimeNana");

            // The intro is started at the end of LoadContent, so the first Update frames take the
            // cutscene path.
            CutSceneHelper.CallCutScene("CutScene/IntroScene");

            PlayerControl.InitControls();
            Utils.InitController(this);
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent()
		{

		}

        private void SteamStuff()
        {
            // steam crap
            SteamUtils.runCallbacks();
        }

        private void SomeDebugKeys()
        {
            // F5 to F11 work only after Home is pressed while PageUp is held, which sets
            // VersionNum.showVersion.
            if (VersionNum.showVersion)
            {
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.F7))
                {
                    Console.WriteLine("is unlocked: " + SteamUtils.achievementIsUnlocked(5));
                }
                
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.F8))
                {
                    LevelHelper.RequestSave();
                }

                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.F9))
                {
                    SteamUtils.achievementUnlock(2);
                }
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.F10))
                {
                    SteamUtils.achievementClearAll();
                }
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.F5))
                {
                    CutSceneHelper.CallCutScene("CutScene/DieWithRisingSpikeNana");

                }
                // The level editor: F6 switches the running level between play and edit, F11
                // writes its current section as "<section name>.xml" for the content pipeline.
                if (m_CurrentMenuScreen == MenuScreen.GAME_SCREEN)
                {
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.F6))
                    {
                        m_GameScreen.ToggleGameMode();
                    }
                    if (m_IHandler.KeyboardState.WasKeyPressed(Keys.F11))
                    {
                        TerrainSection tTerrain = m_GameScreen.m_TerrainSection;
                        tTerrain.GetCurrentOM().SaveObstacles(tTerrain.m_LevelData.SectionNames[tTerrain.CurrentIndex]);
                    }
                }
            }
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Home) &&
                m_IHandler.KeyboardState.IsHoldingKey(Keys.PageUp))
            {
                VersionNum.showVersion = true;
            }
        }

        private void LeaderboardUpdateTimer(GameTime gameTime)
        {
            // Game stays in running state, even if task manager is not active...
            // so this should be good
            timer += gameTime.ElapsedGameTime;
            // Elapsed game time drives the refresh, and the counter restarts after each download,
            // so it fires about every 40 s.
            if (timer.TotalSeconds > 40)
            {
                LeaderboardHelper.DownloadScoreAgain();
                timer = TimeSpan.Zero;
            }
        }

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{
			// steam crap
            SteamStuff();

            // dev debug stuff
            SomeDebugKeys();

            // leaderboard fetch score every 40 seconds
            LeaderboardUpdateTimer(gameTime);

			// Shares the leaderboard timer. The one-time save load runs once more than 3 s have
			// passed since start, before the first 40 s reset.
			if (!loadedOnce && timer.TotalSeconds > 3)
			{
				LevelHelper.RequestLoad();
                // check if error
				LevelHelper.RequestCheckSaveSlot();
				loadedOnce = true;
			} 

			PauseScreen.SoundManager.Update(gameTime);

            PlayerControl.UpdateControls();

            // During a cutscene, only Steam callbacks, debug keys, timers, sound, controls,
            // components and screen effects update, and the rest of the frame is skipped.
            if (CutSceneHelper.CurentCutsceneState != CutsceneState.STOPED)
            {
                CutSceneHelper.Update(gameTime);
                base.Update(gameTime);
                // If the cutscene stopped during this update, the normal update below runs in the
                // same frame.
                if (CutSceneHelper.CurentCutsceneState != CutsceneState.STOPED)
                {
                    // Effects must keep updating here, because CutScene waits for them to reach
                    // NONE before it stops.
                    if (ScreenEffects.m_CurrentScreenEffects != SCREENEFFECTS.NONE)
                        ScreenEffects.Update(gameTime);
                    return;
                }
            }

            // The full-screen toggle works only while the size screen is shown. The flag is read
            // back from graphics afterwards so the copy matches the real state.
            if ( SelectSizeScreen.IsScreen
                 &&m_IHandler.KeyboardState.WasKeyPressed(Keys.L))
            {
                graphics.ToggleFullScreen();
                SelectSizeScreen.ScreenSizeStruct.IsFullScreen = graphics.IsFullScreen;
            }

            bool beforeScreenResize = SelectSizeScreen.ScreenSizeStruct.IsFullScreen;
            bool afterScreenResize = (graphics.IsFullScreen);

            // Every frame outside a cutscene stops "Ender", so it can keep playing only while a
            // cutscene runs.
            if (PauseScreen.SoundManager.IsPlaying("Ender"))
            {
                PauseScreen.SoundManager.Stop("Ender");
            }

            // level need to use this!
            LevelHelper.Update();

            // Only one of game and menu updates per frame; the overlay screens below update on top
            // of either.
            if (m_CurrentMenuScreen == MenuScreen.GAME_SCREEN)
            {
                m_GameScreen.Update(gameTime);
            }
            else
            {
                m_MenuPage.Update(gameTime);
            }

            if (UnlockScreen.m_IsScreen)
                UnlockScreen.Update(gameTime);

            if (PauseScreen.m_IsPauseScreen)
                PauseScreen.Update(gameTime);

            if (LoseScreen.m_IsLoseScreen)
                LoseScreen.Update(gameTime);

            if (ScreenEffects.m_CurrentScreenEffects != SCREENEFFECTS.NONE)
                ScreenEffects.Update(gameTime);

            if (LoadingScreen.m_IsScreenShown)
                LoadingScreen.Update(gameTime);

            if (SavingScreen.m_IsScreen)
                SavingScreen.Update(gameTime);

            base.Update(gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime)
		{
            GraphicsDevice.Clear(Color.Black);


            // Cutscene frames draw only the cutscene and effects. When the background page has
            // Fade, effects go over the pages; otherwise they go under them.
            if (CutSceneHelper.CurentCutsceneState!= CutsceneState.STOPED)
            {
                spriteBatch.Begin();
                if (!CutSceneHelper.IsFade() &&
                    ScreenEffects.m_CurrentScreenEffects != SCREENEFFECTS.NONE)
                    ScreenEffects.Draw(spriteBatch);

                CutSceneHelper.Draw(spriteBatch);

                if (CutSceneHelper.IsFade() &&
                    ScreenEffects.m_CurrentScreenEffects != SCREENEFFECTS.NONE)
                    ScreenEffects.Draw(spriteBatch);
                spriteBatch.End();
                return;
            }

            if (TrialHelper.goBuyGameScreen)
            {
                //A bad case, as we dont know if eye level is null or not.
                m_GameScreen.m_TerrainSection.CleanupStuff();

                m_CurrentMenuScreen= MenuScreen.MAIN_SCREEN;
                m_MenuPage.CallEndScreen();
                return;
            }

            // Screen switches happen here in Draw: GameScreen.Draw and MainScreen.Draw return true
            // when they hand control to the other.
            if (m_CurrentMenuScreen == MenuScreen.GAME_SCREEN)
            {
                if (m_GameScreen.Draw(gameTime))
                {
                    m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
                    m_MenuPage.CallEndScreen();
                }
            }
            else
            {
                if (m_MenuPage.Draw(gameTime))
                {
                    if (m_MenuPage.CurrentScreen == MenuScreen.GAME_SCREEN)
                    {
                        if (m_MenuPage.IsLoadGame)
                        {
                            m_GameScreen.LoadGame(LevelHelper.GetLevelInformationFromCurrentPlayerInfo(), false);
                        }
                        else
                        {
                            m_GameScreen.LoadGame(LevelHelper.GetLevelInformationFromCurrentPlayerInfo(), false);
                        }
                    } 
                    else if (m_MenuPage.CurrentScreen == MenuScreen.LEVELSELECT_SCREEN)
                    {
                        // Level-select starts pass true to LoadGame; the other paths pass false.
                        m_GameScreen.LoadGame(m_MenuPage.CurrentLevelInformation, true);
                    }
                    m_CurrentMenuScreen = MenuScreen.GAME_SCREEN;

                }
            }

            if (PauseScreen.m_IsPauseScreen ||
                ScreenEffects.m_CurrentScreenEffects != SCREENEFFECTS.NONE ||
                CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED ||
                LoseScreen.m_IsLoseScreen ||
                LoadingScreen.m_IsScreenShown||
                UnlockScreen.m_IsScreen||
                SavingScreen.m_IsScreen)
            {

                // One batch holds all overlays, and call order sets the stacking, with the loading
                // screen drawn last and on top.
                spriteBatch.Begin();

                if (SavingScreen.m_IsScreen)
                    SavingScreen.Draw(spriteBatch);

                if (ScreenEffects.m_CurrentScreenEffects != SCREENEFFECTS.NONE)
                    ScreenEffects.Draw(spriteBatch);

                if (UnlockScreen.m_IsScreen)
                    UnlockScreen.Draw(spriteBatch);

                if (LoseScreen.m_IsLoseScreen && LoseScreen.Draw(spriteBatch))
                {
                    if (LoseScreen.m_CurrentMenuScreen == MenuScreen.RETRY_SCREEN)
                    {
                        // Retry from the lose screen opens with a blink effect, while retry from
                        // pause clears effects instead.
                        ScreenEffects.ShowEffects(SCREENEFFECTS.OPEN_BLINK);
                        m_CurrentMenuScreen = MenuScreen.GAME_SCREEN;
                        m_GameScreen.ReloadLevel();

                    }
                    if (LoseScreen.m_CurrentMenuScreen == MenuScreen.MAIN_SCREEN)
                    {
                        ScreenEffects.ShowEffects(SCREENEFFECTS.OPEN_BLINK);
                        m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
                        m_GameScreen.StopLevel();
                        m_MenuPage.CallMainMenu();
                    }
                }

                if (PauseScreen.m_IsPauseScreen && PauseScreen.Draw(spriteBatch,gameTime))
                {
				
                    if (PauseScreen.m_CurrentMenuScreen == MenuScreen.CONTINUE_SCREEN)
                    {
                        m_CurrentMenuScreen = MenuScreen.GAME_SCREEN;
                    }
                    if (PauseScreen.m_CurrentMenuScreen == MenuScreen.RETRY_SCREEN)
                    {
                        ScreenEffects.ShowEffects(SCREENEFFECTS.NONE);
                        m_CurrentMenuScreen = MenuScreen.GAME_SCREEN;
                        m_GameScreen.ReloadLevel();

                    }

                    if (PauseScreen.m_CurrentMenuScreen == MenuScreen.MAIN_SCREEN)
                    {
                        ScreenEffects.ShowEffects(SCREENEFFECTS.NONE);
                        m_CurrentMenuScreen = MenuScreen.MAIN_SCREEN;
                        m_GameScreen.StopLevel();
                        m_MenuPage.CallMainMenu();
                    }
                }

                if (LoadingScreen.m_IsScreenShown)
                    LoadingScreen.Draw(spriteBatch);

                spriteBatch.End();
            }

            if (SelectSizeScreen.IsScreen)
            {
                // Drawn after the overlay batch has ended, outside it.
                SelectSizeScreen.Draw(gameTime, ref spriteBatch);
            }

            base.Draw(gameTime);
		}
	}
}
