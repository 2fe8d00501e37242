/*
 * Runs a play session: it builds one physics simulator, two players with separate sprite-sheet
 * animation managers, a camera, the terrain, the GUIs and the mini-game manager, and links them by
 * reference. NewGame and LoadGame pick one- or two-player setup from the save slot index, load a
 * level and push the current game mode to the terrain, camera and player two. Each Update handles
 * deaths, continues and respawn delays, then advances terrain, players, physics, camera, GUI and
 * mini-games in a fixed order. Draw renders the world into a render target, then copies it to the
 * back buffer either scaled or rotated for camera shake, and reports when the level has finished.
 */
using System.Collections.Generic;
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    internal class GameScreen
    {
        protected Game m_Game;
        protected Camera m_Camera;
        protected IInputHandler m_IHandler; // input handling
        protected GamePlayMode m_CurrentGamePlayMode; // Current Gamemode
        /// <summary>
        /// Both players are always constructed. Player two's geometry is only active after
        /// SetTwoPlayer; SetOnePlayer deactivates it.
        /// </summary>
        private Player m_Player, m_PlayerTwo;
        private SpriteBatch m_SpriteBatch;
        private PhysicsSimulator m_PhysicsSimulator;
        private PhysicsSimulatorView m_PhysicsSimulatorView;

        /// <summary>
        /// Passed by ref into the EditorGUI constructor; nothing in this class reads or changes it.
        /// </summary>
        private AddMode m_CurrentAddMode;

        /// <summary>
        /// The first manager loads the "Player" sheet and the second the "Player2" sheet.
        /// SetOnePlayer lets player one use either one.
        /// </summary>
        private CelAnimationManager m_AnimationManager, m_AnimationManagerTwo;

        private GUI m_GUI, m_PlayerTwoGUI;
        private EditorGUI m_EditorGUI;
        /// <summary>
        /// Sized to the back buffer in the constructor. Each frame the world is drawn into it, and
        /// it is then used as m_SceneTexture, since a RenderTarget2D is itself a Texture2D.
        /// </summary>
        private RenderTarget2D m_RenderTarget;
        private Texture2D m_SceneTexture;
        public TerrainSection m_TerrainSection;
        private MiniGameManager m_MiniGameManager;
        private List<Geom> m_RopeGeomList;
        public void StopLevel()
        {
            m_TerrainSection.StopLevel();
        }
        /// <summary>
        /// Player one gets the Toby stats, texture 1 and the first sheet; player two gets the other
        /// stats, texture 2 and the second sheet. Registering player two with the camera matters
        /// because Update's two-player branch reaches player two only through m_Camera.PlayerTwo.
        /// </summary>
        public void SetTwoPlayer()
        {
            m_Player.IsToby = true;
            m_Player.SetPlayStats(true);
            m_Player.TextureNumber = 1;
            m_Player.AnimationManager = m_AnimationManager;
            m_PlayerTwo.IsToby = false;
            m_PlayerTwo.TextureNumber = 2;
            m_PlayerTwo.SetPlayStats(false);
            m_PlayerTwo.AnimationManager = m_AnimationManagerTwo;
            m_PlayerTwo.ActivateGeom();
            m_Camera.PlayerTwo = m_PlayerTwo;
            
        }
        /// <summary>
        /// The same single player is reconfigured for either character: isToby picks the sheet,
        /// texture number and stats together. Player two's geometry is deactivated and removed from
        /// the camera.
        /// </summary>
        public void SetOnePlayer(bool isToby)
        {
            if (isToby)
            {
                m_Player.AnimationManager = m_AnimationManager;
                m_Player.TextureNumber = 1;
            }
            else
            {
                m_Player.AnimationManager = m_AnimationManagerTwo;
                m_Player.TextureNumber = 2;
            }
            m_Player.IsToby = isToby;
            m_Player.SetPlayStats(isToby);
            m_PlayerTwo.DeactivateGeom();
            m_Camera.PlayerTwo = null;
        }
        /// <summary>
        /// Clears the finished latch before reloading so that Draw can report completion again. The
        /// background track is named as the level's file name plus " 1", and it is only started
        /// when it isn't already playing, so a reload doesn't restart music that is running.
        /// </summary>
        public void ReloadLevel()
        {
            m_GameFinished = false;
            m_TerrainSection.SetCurrentGameMode(m_GameMode);
            m_TerrainSection.Reload();
            if (!PauseScreen.SoundManager.IsPlaying(m_TerrainSection.m_LevelData.BackgroundSoundFileName + " 1"))
            {
                PauseScreen.SoundManager.Play(m_TerrainSection.m_LevelData.BackgroundSoundFileName + " 1");
            }//end if the background sound file is different than the one we're playing
        }
        /// <summary>
        /// Save slot 1 sets up Toby alone, 2 sets up the other character alone, and 3 sets up both
        /// players. Any other index leaves the previous setup in place. Controller indexes are
        /// assigned to both players even in one-player mode.
        /// </summary>
        public void NewGame()
        {
            if (LevelHelper.SaveSlotIndex == 1)
            {
                SetOnePlayer(true);
            }
            else if (LevelHelper.SaveSlotIndex == 2)
            {
                SetOnePlayer(false);
            }
            else if (LevelHelper.SaveSlotIndex == 3)
            {
                SetTwoPlayer();
            }

            m_Player.SetControllerIndex(LevelHelper.m_PlayerOneControllerIndex);
            m_PlayerTwo.SetControllerIndex(LevelHelper.m_PlayerTwoControllerIndex);

            m_TerrainSection.IsLevelSelect = false;
            m_GameFinished = false;
            // The section index is reset to 0 after Load, so GetCurrentOM refreshes the obstacles
            // of the first section of the newly loaded level.
            m_TerrainSection.Load("World1Act1");
            m_TerrainSection.CurrentIndex = 0;
            m_TerrainSection.GetCurrentOM().RefreshAllObstacles();
            // Camera and TerrainSection received m_GameMode by ref in their constructors, but a
            // ref parameter can't be kept as an alias in a field. They therefore only see the mode
            // through these setters.
            m_TerrainSection.SetCurrentGameMode(m_GameMode);
            m_Camera.GameMode = m_GameMode;
            m_PlayerTwo.GameMode = m_GameMode;
            m_TerrainSection.CurrentLevelInformation = LevelHelper.GetLevelInformationBasedOnString("World1Act1");
            LoadingScreen.SetLevelInformation(m_TerrainSection.CurrentLevelInformation);
            // The loading screen is shown last, after the level and its information are fully set
            // up.
            LoadingScreen.ShowLoadingScreen();
        }

        /// <summary>
        /// Works like NewGame, except that the level comes from inLevelInfo, and arriving from
        /// level select both marks the terrain and suppresses the story cut scenes below.
        /// </summary>
        public void LoadGame(LevelInformation inLevelInfo, bool isLevelSelect)
        {
            if (LevelHelper.SaveSlotIndex == 1)
            {
                SetOnePlayer(true);
            }
            else if (LevelHelper.SaveSlotIndex == 2)
            {
                SetOnePlayer(false);
            }
            else if (LevelHelper.SaveSlotIndex == 3)
            {
                SetTwoPlayer();
            }

            m_Player.SetControllerIndex(LevelHelper.m_PlayerOneControllerIndex);
            m_PlayerTwo.SetControllerIndex(LevelHelper.m_PlayerTwoControllerIndex);

            m_TerrainSection.IsLevelSelect = isLevelSelect;

            m_GameFinished = false;
            m_TerrainSection.CurrentLevelInformation = inLevelInfo;
            m_TerrainSection.Load(inLevelInfo.m_FileName);
            m_TerrainSection.CurrentIndex = 0;
            m_TerrainSection.GetCurrentOM().RefreshAllObstacles();
            m_TerrainSection.SetCurrentGameMode(m_GameMode);
            m_Camera.GameMode = m_GameMode;
            m_PlayerTwo.GameMode = m_GameMode;

            LoadingScreen.SetLevelInformation(inLevelInfo);

            // Act 1 of worlds 1 to 4 opens with a cut scene chosen by player one's character,
            // whenever the level is not entered through level select. The scene is added and then
            // called under the same key. For example, world 2 act 1 with IsToby false plays
            // "CutScene/Stage2Nana" with the "intermission" track. Only world 1 uses "Opener".
            if (inLevelInfo.m_ActIndex == 1 && inLevelInfo.m_WorldIndex == 1 && isLevelSelect == false)
            {
                if (m_Player.IsToby == true)
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Opening");
                    CutSceneHelper.CallCutScene("CutScene/Opening");
                }
                else
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/OpeningNana");
                    CutSceneHelper.CallCutScene("CutScene/OpeningNana");
                }
                PauseScreen.SoundManager.Play("Opener");
            }//end checking if this is the first level
            else if (inLevelInfo.m_ActIndex == 1 && inLevelInfo.m_WorldIndex == 2 && isLevelSelect == false)
            {
                if (m_Player.IsToby == true)
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Stage2");
                    CutSceneHelper.CallCutScene("CutScene/Stage2");
                }
                else
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Stage2Nana");
                    CutSceneHelper.CallCutScene("CutScene/Stage2Nana");
                }
                PauseScreen.SoundManager.Play("intermission");
            }//end level two
            else if (inLevelInfo.m_ActIndex == 1 && inLevelInfo.m_WorldIndex == 3 && isLevelSelect == false)
            {
                if (m_Player.IsToby == true)
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Stage3");
                    CutSceneHelper.CallCutScene("CutScene/Stage3");
                }
                else
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Stage3Nana");
                    CutSceneHelper.CallCutScene("CutScene/Stage3Nana");
                }
                PauseScreen.SoundManager.Play("intermission");
            }//end level three
            else if (inLevelInfo.m_ActIndex == 1 && inLevelInfo.m_WorldIndex == 4 && isLevelSelect == false)
            {
                if (m_Player.IsToby == true)
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Stage4");
                    CutSceneHelper.CallCutScene("CutScene/Stage4");
                }
                else
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Stage4Nana");
                    CutSceneHelper.CallCutScene("CutScene/Stage4Nana");
                }
                PauseScreen.SoundManager.Play("intermission");
            }

            LoadingScreen.ShowLoadingScreen();
        }


        /// <summary>
        /// Switches the running level between play and edit, through the setters a level load
        /// uses.
        /// </summary>
        public void ToggleGameMode()
        {
            m_GameMode = (m_GameMode == GameMode.PLAY) ? GameMode.EDIT : GameMode.PLAY;
            // Without these calls the terrain, camera and player two would keep the old mode,
            // because toggling the field alone doesn't reach them.
            m_TerrainSection.SetCurrentGameMode(m_GameMode);
            m_Camera.GameMode = m_GameMode;
            m_PlayerTwo.GameMode = m_GameMode;
        }

        /// <summary>
        /// Latched to true by Draw when TerrainSection.Draw returns true. Only NewGame, LoadGame
        /// and ReloadLevel clear it.
        /// </summary>
        private bool m_GameFinished = false;
        protected GameMode m_GameMode = GameMode.PLAY; // the current game mode we are in
        
        public GameScreen(Game inGame)
        {
            m_Game = inGame;
            m_MatrixScale = Matrix.CreateScale(0.9f, 1f, 1f);
            m_MatrixScale *= Matrix.CreateTranslation(64, 0, 0);
            
            // We need to make our physics simulator, along with their views as well
            m_PhysicsSimulator = new PhysicsSimulator(new Vector2(0, 100));
            m_PhysicsSimulatorView = new PhysicsSimulatorView(m_PhysicsSimulator);
            m_PhysicsSimulatorView.AABBColor = Color.White;
            m_PhysicsSimulatorView.VerticeColor = Color.White;
            m_PhysicsSimulatorView.EdgeColor = Color.White;
            m_PhysicsSimulatorView.LoadContent(m_Game.GraphicsDevice, m_Game.Content);

            m_AnimationManager = new CelAnimationManager(m_Game, @"SpriteSheets\Player");
            m_AnimationManagerTwo = new CelAnimationManager(m_Game, @"SpriteSheets\Player2");
            m_Game.Components.Add(m_AnimationManager);
            m_Game.Components.Add(m_AnimationManagerTwo);

            // The camera starts at the centre of the viewport and receives the game mode by ref.
            m_Camera = new Camera(m_Game, new Vector2(m_Game.GraphicsDevice.Viewport.Width / 2, m_Game.GraphicsDevice.Viewport.Height / 2), new Vector2(0, 0), ref m_GameMode);
            m_SpriteBatch = new SpriteBatch(m_Game.GraphicsDevice);

            // Update dereferences this handler every frame, so an IInputHandler service has to be
            // registered on the game before a GameScreen is built.
            m_IHandler = (IInputHandler)m_Game.Services.GetService(typeof(IInputHandler));

            // Both players start at X 32, one above the other (Y 192 and 160). They share the
            // simulator and camera, and each gets its own animation manager.
            m_Player = new Player(m_Game, ref m_Camera, new Rectangle(0, 0, 1, 1), new Vector2(32, 192), new Vector2(64, 62), ref m_PhysicsSimulator, ref m_AnimationManager, 1,"player","climb", true);
            m_PlayerTwo = new Player(m_Game, ref m_Camera, new Rectangle(0, 0, 1, 1), new Vector2(32, 160), new Vector2(64, 62), ref m_PhysicsSimulator, ref m_AnimationManagerTwo, 2,"player","climb", true);
            m_RopeGeomList = new List<Geom>();
            // Each player is given a reference to the other, and the camera follows player one.
            m_Player.GetPlayer(m_PlayerTwo);
            m_PlayerTwo.GetPlayer(m_Player);
            m_Camera.SetFollowingPlayer(ref m_Player);
            m_Camera.GamePlayMode = m_CurrentGamePlayMode;

            // The terrain is built before the editor GUI, GUI and mini-game manager because each
            // of them takes it by ref. The mini-game manager also needs the GUI's sprite sheet, so
            // m_GUI has to exist first.
            m_TerrainSection = new TerrainSection(m_Game, ref m_Camera, ref m_PhysicsSimulator, new Vector2(32, 32), "LevelTESTER",ref m_GameMode, ref m_Player);

            m_EditorGUI = new EditorGUI(inGame, ref m_Player, ref m_TerrainSection, ref m_CurrentAddMode);
            m_GUI = new GUI(inGame, ref m_Player, ref m_TerrainSection, ref m_Camera);
            m_MiniGameManager = new MiniGameManager(ref m_Game, ref m_Player, ref m_PlayerTwo, ref m_Camera, m_GUI.GUISpriteSheet);

            m_TerrainSection.SetMiniGameManager(ref m_MiniGameManager);

            PresentationParameters pp = m_Game.GraphicsDevice.PresentationParameters;
            m_RenderTarget = new RenderTarget2D(m_Game.GraphicsDevice,
              pp.BackBufferWidth, pp.BackBufferHeight, false,
              m_Game.GraphicsDevice.DisplayMode.Format, DepthFormat.None);

            // The rectangle covers the whole back buffer but is positioned at its centre; for
            // example, 1280x720 gives X 640 and Y 360. Draw rotates around an origin at half the
            // width and height, so the scene turns about its middle and still lands on the screen.
            Rectangle shakeRect = new Rectangle(0, 0, pp.BackBufferWidth, pp.BackBufferHeight);
            shakeRect.X = shakeRect.Width / 2;
            shakeRect.Y = shakeRect.Height / 2;
            m_Camera.ShakeRectangle = shakeRect;


            // Sets the narrow-phase collider through the static property for all collision checks.
            PhysicsSimulator.NarrowPhaseCollider = NarrowPhaseCollider.SAT;

            LevelHelper.Load(m_Game, "AllLevels");

            m_PlayerTwoGUI = new GUI(inGame, ref m_PlayerTwo, ref m_TerrainSection, ref m_Camera);

            m_PlayerTwoGUI.IsPlayerTwo(ref m_PlayerTwo);

        }
        public Matrix m_MatrixScale;

        /// <summary>
        /// Respawn delays in milliseconds, used only in two-player mode. A delay ends once its
        /// count reaches 3000.
        /// </summary>
        public double m_CurrentDelayTime = 0;
        public bool m_DelayingRespawn = false;
        public double m_CurrentDelayTimeForPlayerTwo = 0;
        public bool m_DelayingRespawnForPlayerTwo = false;

        /// <summary>
        /// The order of steps matters. Deaths and continues are resolved first, then pause input,
        /// then terrain and player updates. Physics steps after the players' input, and camera, GUI
        /// and mini-games follow the physics step.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // While any overlay screen is shown, nothing advances, including the physics step.
            if (PauseScreen.m_IsPauseScreen == true || LoseScreen.m_IsLoseScreen == true || LoadingScreen.m_IsScreenShown == true || UnlockScreen.m_IsScreen == true)
            {
                return;
            }

            // Pressing L sets the count to 8000, which already passes the 3000 ms check, so the
            // waiting player respawns on this same update.
            if (m_DelayingRespawn == true && m_IHandler.KeyboardState.WasKeyPressed(Keys.L) == true)
            {
                m_CurrentDelayTime = 8000;
            }//end if the player wants to skip respawn timer
            if (m_DelayingRespawnForPlayerTwo == true && m_IHandler.KeyboardState.WasKeyPressed(Keys.L) == true)
            {
                m_CurrentDelayTimeForPlayerTwo = 8000;
            }//end if the player wants to skip respawn timer

            // In one-player mode there is no delay. A death with continues left spends one,
            // refills health and respawns at once. A death with none left shows the lose screen
            // and restores health and continues to their maximums.
            if (m_Camera.IsTwoPlayer == false)
            {
                if (m_Player.PlayerIsDead == true)
                {
                    if (m_Player.ContinuesLeft <= 0)
                    {
                        // The lose screen variant that receives the timed-death flag and the
                        // character is used only when the terrain reports a phase-2 kill.
                        if (m_TerrainSection.m_KilledByPhase2 == true)
                        {

                            LoseScreen.ShowLose(m_TerrainSection.m_IsPlayerKilledByTime,m_Player.IsToby);
                        }
                        else
                        {
                            LoseScreen.ShowLose();
                        }
                        m_Player.PlayerIsDead = false;

                        m_Player.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
                        m_Player.ContinuesLeft = LevelHelper.CurrentPlayerInformation.m_MaxContinue;

                    }
                    else
                    {
                        m_Player.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
                        m_Player.ContinuesLeft -= 1;
                        m_Player.PlayerIsDead = false;
                        m_Player.Respawn();

                        m_Camera.MoveCameraToPlayer();
                    }
                }
            }
            else
            {
                /////////Handing Player One
                if (m_Player.PlayerIsDead == true)
                {
                    // While a delay runs, frame time accumulates. When it reaches 3000 ms, the
                    // player is healed and placed next to player two if player two is alive;
                    // otherwise the player goes to the normal respawn.
                    if (m_DelayingRespawn == true)
                    {
                        m_CurrentDelayTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentDelayTime >= 3000)
                        {
                            m_Player.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
                            m_Player.PlayerIsDead = false;
                            if (m_Camera.PlayerTwo.PlayerIsDead == false)
                            {
                                m_Player.RespawnToPlayer(true);
                            }
                            else
                            {
                                m_Player.Respawn();
                            }
                            m_Camera.MoveCameraToPlayer();
                            m_CurrentDelayTime = 0;
                            m_DelayingRespawn = false;
                        }//end checking if delay is complete
                    }//end checking if we are delay respawn
                    else
                    {
                        // On the first update after a death, a player with continues left spends
                        // one and starts the delay. A player with no continues stays dead until
                        // the partner is also out of continues. For example, with player one at 0
                        // and player two at 2, player one waits while player two keeps playing.
                        if (m_Player.ContinuesLeft <= 0)
                        {
                            if (m_Camera.PlayerTwo.ContinuesLeft <= 0)
                            {
                                if (m_TerrainSection.m_KilledByPhase2 == true)
                                {
                                    LoseScreen.ShowLose(m_TerrainSection.m_IsPlayerKilledByTime, m_Player.IsToby);
                                }
                                else
                                {
                                    LoseScreen.ShowLose();
                                }
                                m_Player.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
                                m_Player.ContinuesLeft = LevelHelper.CurrentPlayerInformation.m_MaxContinue;
                                m_Player.PlayerIsDead = false;
                            }
                        }
                        else
                        {
                            m_Player.ContinuesLeft -= 1;
                            m_Player.Health = 0;
                            m_DelayingRespawn = true;
                            m_CurrentDelayTime = 0;
                        }
                    }//end if we shouldn't be delaying respawn
                }

                /////////Handling Player Two
                if (m_Camera.PlayerTwo.PlayerIsDead == true)
                {
                    if (m_DelayingRespawnForPlayerTwo == true)
                    {
                        m_CurrentDelayTimeForPlayerTwo += gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentDelayTimeForPlayerTwo >= 3000)
                        {
                            m_Camera.PlayerTwo.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
                            m_Camera.PlayerTwo.PlayerIsDead = false;
                            if (m_Camera.Player.PlayerIsDead == false)
                            {
                                m_Camera.PlayerTwo.RespawnToPlayer(false);
                            }
                            else
                            {
                                m_Camera.PlayerTwo.Respawn();
                            }
                            m_CurrentDelayTimeForPlayerTwo = 0;
                            m_DelayingRespawnForPlayerTwo = false;
                        }//end checking if delay is complete
                    }
                    else
                    {
                        if (m_Camera.PlayerTwo.ContinuesLeft <= 0)
                        {
                            if (m_Player.ContinuesLeft <= 0)
                            {
                                if (m_TerrainSection.m_KilledByPhase2 == true)
                                {
                                    LoseScreen.ShowLose(m_TerrainSection.m_IsPlayerKilledByTime, m_Player.IsToby);
                                }
                                else
                                {
                                    LoseScreen.ShowLose();
                                }
                                m_Camera.PlayerTwo.PlayerIsDead = false;
                                m_Camera.PlayerTwo.ContinuesLeft = LevelHelper.CurrentPlayerInformation.m_MaxContinue;
                                m_Camera.PlayerTwo.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
                            }
                        }
                        else
                        {
                            m_Camera.PlayerTwo.ContinuesLeft -= 1;
                            m_Camera.PlayerTwo.Health = 0;
                            m_DelayingRespawnForPlayerTwo = true;
                            m_CurrentDelayTimeForPlayerTwo = 0;
                        }//end if the player has more continues left
                    }//end if Player 2 isn't just dead
                }//end Player Two
            }



            // Either player's keyboard pause key or either gamepad's pause opens the pause screen.
            // It is not opened while the camera's ascending state is UP.
            if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Pause) == true ||
                m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Pause) == true ||
                PlayerControl.WasGamePadKeyPress("Pause", true) == true ||
                PlayerControl.WasGamePadKeyPress("Pause", false) == true)
            {
                if (m_Camera.CurrentAscendingState != ASCENDINGSTATE.UP)
                {
                    PauseScreen.ShowPause();

                }
            }

            m_TerrainSection.Update(gameTime);
            m_Player.Update(gameTime);
            if (m_Camera.IsTwoPlayer == true)
            {
                m_PlayerTwo.Update(gameTime);
            }
            // Each player receives the current rope list and returns the list to store. Because of
            // this, player two works with any rope change player one made in the same update.
            m_Player.UpdateAndInput(m_IHandler, gameTime, m_TerrainSection.GetAllObstaclesGeom(), m_TerrainSection.RopeGeomList);
            m_TerrainSection.RopeGeomList = m_Player.GetRopeListGeom(m_TerrainSection.RopeGeomList);

            if (m_Camera.IsTwoPlayer == true)
            {
                m_PlayerTwo.UpdateAndInput(m_IHandler, gameTime, m_TerrainSection.GetAllObstaclesGeom(), m_TerrainSection.RopeGeomList);
                m_TerrainSection.RopeGeomList = m_PlayerTwo.GetRopeListGeom(m_TerrainSection.RopeGeomList);
            }
                // Elapsed milliseconds are multiplied by 0.001 to give seconds; for example, a
                // 16.67 ms frame steps the simulator by 0.01667.
                m_PhysicsSimulator.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);

            // Offsets are calculated after the physics step so they reflect the new positions.
            // This runs for player two even in one-player mode.
            m_Player.CalculateOffset();
            m_PlayerTwo.CalculateOffset();
            m_Camera.Update(gameTime);
            m_GUI.Update(gameTime);
            m_MiniGameManager.Update(gameTime);
        }
        /// <summary>
        /// Returns true on every frame once the level has finished, until a load or reload clears
        /// the latch.
        /// </summary>
        public bool Draw(GameTime gameTime)
        {
            m_Game.GraphicsDevice.Clear(Color.Black);

            // The world layers are drawn from back to front: background, main terrain, middle,
            // ropes, players, front and lava. Later layers cover earlier ones.
            m_SpriteBatch.Begin();
            m_Game.GraphicsDevice.SetRenderTarget(m_RenderTarget);
            m_TerrainSection.DrawBackground(m_SpriteBatch, gameTime);
            if (m_TerrainSection.Draw(m_SpriteBatch, gameTime) == true)
            {
                m_GameFinished = true;
            }
            m_TerrainSection.DrawMiddle(m_SpriteBatch, gameTime);
            m_Player.DrawRope(gameTime, m_SpriteBatch);
            if (m_Camera.IsTwoPlayer == true)
            {
                m_PlayerTwo.DrawRope(gameTime, m_SpriteBatch);
            }
            m_Player.Draw(gameTime, m_SpriteBatch);
            if (m_Camera.IsTwoPlayer == true)
            {
                m_PlayerTwo.Draw(gameTime, m_SpriteBatch);
            }
            m_TerrainSection.DrawFront(m_SpriteBatch, gameTime);
            m_TerrainSection.DrawLava(m_SpriteBatch, gameTime);
            // While the camera shakes, only the world is kept in the target. The debug view, GUIs
            // and mini-games are drawn later, directly over the rotated scene, so they don't
            // shake.
            if (m_Camera.CameraShaking == true)
            {
                m_SpriteBatch.End(); // end this spritebatch's session, as at this point there is nothing left to be drawn.
                // Grabbing the world texture out of the render target
                m_Game.GraphicsDevice.SetRenderTarget(null);
                m_SceneTexture = m_RenderTarget;
            }

            else
            {
                // Without shake, the physics debug view (in edit mode), the GUIs and the
                // mini-games go into the render target together with the world. The finished
                // target is then copied to the back buffer through SelectSizeScreen.MatrixScale
                // with point sampling.
                if (m_GameMode == GameMode.EDIT)
                {
                    m_PhysicsSimulatorView.Draw(m_SpriteBatch);
                }
                if (m_GameMode == GameMode.EDIT)
                {
                    m_EditorGUI.Draw(m_SpriteBatch);
                }
                else
                {
                    m_GUI.Draw(m_SpriteBatch);
                    if (m_Camera.IsTwoPlayer)
                    {
                        m_PlayerTwoGUI.Draw(m_SpriteBatch);
                    }//end 2player GUI

                }
                
                m_MiniGameManager.Draw(m_SpriteBatch);
                m_SpriteBatch.End(); // end this spritebatch's session, as at this point there is nothing left to be drawn.
                // Grabbing the world texture out of the render target
                m_Game.GraphicsDevice.SetRenderTarget(null);
                m_SceneTexture = m_RenderTarget;

                // And drawing to the backbuffer
                m_Game.GraphicsDevice.Clear(Color.Black);
                m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, SelectSizeScreen.MatrixScale);
                
                m_SpriteBatch.Draw(m_SceneTexture, Vector2.Zero, Color.White);
                
                m_SpriteBatch.End(); // end this spritebatch's session, as at this point there is nothing left to be drawn.
            }

            if (m_Camera.CameraShaking == true)
            {
                // Clears both the colour and depth buffers before the rotated scene is drawn.
                m_Game.GraphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Black, 1.0f, 0);
                m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, SelectSizeScreen.MatrixScale);

                // The shake rotation is stored in degrees and converted here. The origin is given
                // in texture pixels; it equals the rectangle's centre because the rectangle has
                // the back buffer's size, just like the render target.
                m_SpriteBatch.Draw(m_SceneTexture, m_Camera.ShakeRectangle, null, Color.White, 
                    MathHelper.ToRadians(m_Camera.ShakeRotation), new Vector2(m_Camera.ShakeRectangle.Width/2, m_Camera.ShakeRectangle.Height/2), SpriteEffects.None, 1);

                if (m_GameMode == GameMode.EDIT)
                {
                    m_EditorGUI.Draw(m_SpriteBatch);
                }
                else
                {
                    m_GUI.Draw(m_SpriteBatch);
                    if (m_Camera.IsTwoPlayer)
                    {
                        m_PlayerTwoGUI.Draw(m_SpriteBatch);
                    }//end 2player GUI

                }
                m_MiniGameManager.Draw(m_SpriteBatch);
                m_SpriteBatch.End(); // end this spritebatch's session, as at this point there is nothing left to be drawn.
            }


            if (m_GameFinished == true)
            {
                return true;
            }

            return false;
        }
    }
}
