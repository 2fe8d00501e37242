/*
 * Runs one level of a platformer. Load reads the level data and textures, builds one
 * ObstaclesManager per section, and places the spawn points, the RisingLava and the finish rope.
 * After that, Update and the Draw methods drive and render them each frame, so Load must run
 * before any of them. Update also runs the ascending phase: a countdown that starts once
 * TriggerLava is called, repeating camera quakes, and cut-scene restarts when time runs out or the
 * lava kills. A confirm input on the score screen leads to NextLevel, which stores best results,
 * saves, checks achievements, and then loads the next level or plays an ending.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Soopah.Xna.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;
using LevelLibrary;
namespace PlatformerEngine
{
    /// <summary>
    /// One instance serves every level played: the constructor loads the shared screens once, and
    /// Load resets the per-level fields, so nothing is rebuilt by creating a new TerrainSection.
    /// </summary>
    public class TerrainSection
    {
        /// <summary>
        /// A separate ContentManager for per-level textures. Load unloads it before loading the
        /// next level's sprite sheets and backgrounds, while assets loaded through m_Game.Content,
        /// such as the score screens and fonts, stay loaded.
        /// </summary>
        private ContentManager m_LevelContentManager;
        /// <summary>
        /// Holds one manager per section name, in load order, so a section's position in the level
        /// equals its index here.
        /// </summary>
        protected List<ObstaclesManager> m_ObstacleManagerArr = new List<ObstaclesManager>();

        protected Texture2D m_SpriteSheetTextureP1;
        protected Texture2D m_SpriteSheetTextureP2;
        protected Texture2D m_BackGroundTextureP1;
        protected Texture2D m_BackGroundTextureP2;
        protected IInputHandler m_IHandler;

        /// <summary>
        /// Extent of the level in grid units, copied from the most recently added manager. After
        /// Load it holds the last section's value; RisingLava sizing multiplies it by 32, and each
        /// new section starts at its Y.
        /// </summary>
        protected Vector2 m_MaxPoints;
        protected Vector2 m_GridSize;

        /// <summary>
        /// Index of the selected manager, or -1 when none is loaded. AddObstacleManager increments
        /// it, so right after Load it points at the last section until Reload or NextLevel sets it
        /// to 0.
        /// </summary>
        protected int m_CurrentOMIndex;

        protected LevelInformation m_CurrentLevelInformation;

        protected int[] m_Sequence;
        protected Game m_Game;
        protected Camera m_Camera;
        protected GameMode m_GameMode;

        protected string m_LevelName;

        protected List<SpawnPoint> m_SpawnPoints;
        /// <summary>
        /// Only the LastSpawnSpoint getter writes this value, setting it to the spawn point count
        /// minus two.
        /// </summary>
        protected int m_CurrentSpawnPointIndex = 1;

        /// <summary>
        /// Countdown in milliseconds for the ascending phase. Load overwrites it through
        /// CurrentGameTime, and Update subtracts elapsed time from it once the lava has been
        /// triggered.
        /// </summary>
        protected double m_CurrentTime = 60000;//1 * 60 * 1000;
        /// <summary>
        /// Load clears this flag. RestartPhase2 sets it when no player has continues left, instead
        /// of starting a restart.
        /// </summary>
        public bool m_KilledByPhase2 = true;
        protected bool m_HideDebug = true;

        protected PhysicsSimulator m_PhysicsSimulator;
        public LevelData m_LevelData;
        protected MiniGameManager m_MiniGameManager;

        /// <summary>
        /// Exposes the list object itself, so changes made through the getter affect this instance.
        /// Load clears it for each level.
        /// </summary>
        public List<Geom> RopeGeomList
        {
            get { return m_RopeGeomList; }
            set { m_RopeGeomList = value; }

        }

        private string m_Name;

        private Player m_Player;
        private bool m_FinishedGame;
        protected RisingLava m_RisingLava;
        protected GamePlayMode m_CurrentGamePlayMode;
        protected Vector2 m_FinishRopeGridPosition;
        protected Point m_FinishRopeGridCount;
        protected Rectangle m_FinishRopeRectangle;

        public LevelInformation CurrentLevelInformation
        {
            set { m_CurrentLevelInformation = value; }
            get { return m_CurrentLevelInformation; }
        }

        /// <summary>
        /// The value is in milliseconds. The getter truncates the double countdown to whole
        /// milliseconds.
        /// </summary>
        public int CurrentGameTime
        {
            set
            {
                // Setting both fields lets RestartPhase2 put the countdown back to the value the
                // level started with.
                m_CurrentTime = value;
                m_OriginalCurrentTime = value;
            }
            get { return (int)m_CurrentTime; }
        }

        /// <summary>
        /// Formats the countdown as minutes, seconds and hundredths, each padded to two digits. For
        /// example, 85000 ms gives "01:25:00" and 61234 ms gives "01:01:23".
        /// </summary>
        public string CurrentGameTimeString
        {
            get
            {
                string timeString = "";
                // TimeSpan.Minutes is 0 to 59, so any full hours in the countdown are left out of
                // the string.
                TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, (int)m_CurrentTime);

                if (timeSpan.Minutes < 10)
                {
                    timeString += "0" + timeSpan.Minutes + ":";
                }
                else
                {
                    timeString += timeSpan.Minutes + ":";
                }

                if (timeSpan.Seconds < 10)
                {
                    timeString += "0" + timeSpan.Seconds + ":";
                }
                else
                {
                    timeString += timeSpan.Seconds + ":";
                }

                // Milliseconds divided by 10 gives hundredths of a second, from 0 to 99. Values
                // below 10 get a leading zero.
                if (timeSpan.Milliseconds / 10 < 10)
                {
                    timeString += "0" + timeSpan.Milliseconds / 10;
                }
                else
                {
                    timeString += "" + timeSpan.Milliseconds / 10;
                }


                return timeString;
            }

        }

        protected Vector2 m_BackgroundPosition;
        protected Vector2 m_BackgroundPosition2;
        protected FinishRope m_FinishRope;
        protected RopeForFinishRope m_RopeForFinishRope;

        /// <summary>
        /// Setting the mode also pushes it to every section manager, so obstacles follow the same
        /// phase as the terrain.
        /// </summary>
        public GamePlayMode GamePlayMode
        {
            get { return m_CurrentGamePlayMode; }
            set
            {
                m_CurrentGamePlayMode = value;
                if (m_CurrentGamePlayMode == GamePlayMode.ASCENDING)
                {
                    // Restarting the shake timer means the first quake of the ascending phase
                    // waits the full 7000 ms that Update counts.
                    m_CurrentShakeTime = 0;
                }
                foreach (ObstaclesManager om in m_ObstacleManagerArr)
                {
                    om.GamePlayMode = m_CurrentGamePlayMode;
                }
            }
        }
        protected double m_TimeTakenToCompleteStage;
        protected double m_TimeTakenToEscape;

        /// <summary>
        /// The ref only passes the caller's variable. The field stores the object reference, and
        /// Load later hands it to each new ObstaclesManager.
        /// </summary>
        public void SetMiniGameManager(ref MiniGameManager inMiniGameManager)
        {
            m_MiniGameManager = inMiniGameManager;
        }

        protected bool m_ShowResults;
        protected String m_TimerText;
        protected String m_ScoreText;
        protected bool m_IsScoreBeingShow = false;
        protected Texture2D m_ScoreBackGroundTexture;

        protected Vector2 m_TimerTextPosition;
        protected Vector2 m_ScoreTextPosition;
        protected Vector2 m_TotalScoreTextPosition;
        protected SpriteFont m_Font;
        protected Texture2D m_ElementImageSheet;

        protected Rectangle m_ImageAnimalRect;
        protected Vector2 m_ImageAnimalPosition;

        protected bool m_WaitingForAnimationToFinish;

        /// <summary>
        /// Returns the last spawn point in the list. As a side effect it sets
        /// m_CurrentSpawnPointIndex to Count - 2. An empty list makes the indexer throw.
        /// </summary>
        public SpawnPoint LastSpawnSpoint
        {
            get
            {
                m_CurrentSpawnPointIndex = m_SpawnPoints.Count - 2;
                return m_SpawnPoints[m_SpawnPoints.Count - 1];
            }

        }
        /// <summary>
        /// The setter clears the selection on the old manager before switching, then selects item 0
        /// in the new one. It needs a valid current index, so it throws while m_CurrentOMIndex is
        /// -1.
        /// </summary>
        public int CurrentIndex
        {
            get { return m_CurrentOMIndex; }
            set
            {
                m_ObstacleManagerArr[m_CurrentOMIndex].ClearCurrentSelected();
                m_CurrentOMIndex = value;
                m_ObstacleManagerArr[m_CurrentOMIndex].ChangeCurrentSelectedIndex(0);
            }
        }
        /// <summary>
        /// These editor-style read-outs all go through m_CurrentOMIndex, so they need a loaded
        /// level with a valid index.
        /// </summary>
        public string CurrentObstacleSize
        {
            get { return m_ObstacleManagerArr[m_CurrentOMIndex].CurrentObstacleSize.ToString(); }
        }
        public string CurrentDrawDepth
        {
            get { return m_ObstacleManagerArr[m_CurrentOMIndex].CurrentDrawDepth; }
        }
        public string CurrentObstacleName
        {
            get { return m_ObstacleManagerArr[m_CurrentOMIndex].CurrentObstacleName; }
        }
        public string CurrentPointerPosition
        {
            get { return m_ObstacleManagerArr[m_CurrentOMIndex].CurrentObstaclePosition.ToString(); }
        }
        public string LevelName
        {
            get { return m_LevelName; }
        }

        /// <summary>
        /// The countdown value the level started with. Only the CurrentGameTime setter writes it,
        /// and RestartPhase2 restores m_CurrentTime from it.
        /// </summary>
        public int m_OriginalCurrentTime;



        public void TriggerLavaStarting()
        {
            m_RisingLava.TriggerStart();
        }
        /// <summary>
        /// Only act 4 moves the lava itself. m_LavaTriggered is set for every act, so the countdown
        /// in Update starts whatever the act index is.
        /// </summary>
        public void TriggerLava(float inSpeed)
        {
            if (m_CurrentLevelInformation.m_ActIndex == 4)
            {
                m_RisingLava.SetSpeed(inSpeed);
                m_RisingLava.Trigger();
            }
            m_LavaTriggered = true;
        }


        protected List<Geom> m_RopeGeomList = new List<Geom>();


        protected List<Geom> m_TempGeomList = new List<Geom>();


        protected Texture2D m_LevelDebug;

        protected bool m_IsFront = false;

        public Vector2 MaxPoints
        {
            get { return m_MaxPoints; }
        }

        /// <summary>
        /// Freezes play for the stage-clear screen. Pausing is disabled, the quake and the lava
        /// stop, and player two is paused. Update then waits on m_IsScoreBeingShow for the confirm
        /// input.
        /// </summary>
        public void CallScoreScreen()
        {
            PauseScreen.m_IsDisabled = true;
            m_IsScoreBeingShow = true;
            m_Camera.StopCameraShake();
            m_RisingLava.Stop();

            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.SetGamePause(true);
            }
            SavingScreen.ShowScreen();
        }

        /// <summary>
        /// Does the same teardown as CleanupStuff, and also resets the section index and hides the
        /// score screen. RisingLava, FinishRope, m_FFGM and RopeForFinishRope must exist, so a
        /// level must have been loaded first.
        /// </summary>
        public void StopLevel()
        {
            foreach (ObstaclesManager om in m_ObstacleManagerArr)
            {
                om.ClearAllObstacles();
            }
            m_SpawnPoints = new List<SpawnPoint>();
            m_MaxPoints = Vector2.Zero;
            m_RisingLava.Delete();
            m_FinishRope.Delete();
            m_FFGM.Stop();
            m_RopeForFinishRope.Delete();
            m_CurrentOMIndex = 0;
            m_IsScoreBeingShow = false;
        }
        /// <summary>
        /// Called from Update once the black blink after the score screen has finished. It unpauses
        /// the players, records this level's results, and then either ends the game or moves on to
        /// the next level.
        /// </summary>
        public void NextLevel()
        {
            m_ShowResults = false;
            m_Player.SetGamePause(false);
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.SetGamePause(false);
            }

            m_IsScoreBeingShow = false;

            // The name "Finish" as the next level marks the last level. That path plays an ending
            // cut scene instead of loading anything.
            if (m_LevelData.NextLevelName == "Finish")
            {
                AddCurrentLevelInfo();
                LevelHelper.SetLevelInformation(m_CurrentLevelInformation);
                AddToHighscore();
                EvaluateAchievement();
                
                if (m_Camera.IsTwoPlayer)
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.COMPLETE_COOP);
                }
                else if (m_Player.IsToby)
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.COMPLETE_TOBE);
                }
                else
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.COMPLETE_NANA);
                }
                
                AchievementHelper.UpdateAchievements();
                // Records the completed level's information before cleanup, because this path
                // never switches m_CurrentLevelInformation to a next level.
                LevelHelper.UpdateCurrentPlayerInfo(m_CurrentLevelInformation, IsLevelSelect, m_Player.IsToby, m_Camera.IsTwoPlayer);
                LevelHelper.UnlockWorld(m_CurrentLevelInformation.m_WorldIndex);
                LevelHelper.RequestSave();
                if (m_Player.IsToby)
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/Ending");
                    CutSceneHelper.CallCutScene("CutScene/Ending");
                }
                else
                {
                    CutSceneHelper.AddCutScene(m_Game, "CutScene/EndingNana");
                    CutSceneHelper.CallCutScene("CutScene/EndingNana");
                }

                PauseScreen.SoundManager.StopAll();
                PauseScreen.SoundManager.Play("Ender");

                // With m_FinishedGame set, Draw, DrawMiddle and DrawFront return true from then
                // on. m_ShowResults lets Update run its results handling next frame.
                m_FinishedGame = true;
                CleanupStuff();
                m_ShowResults = true;
            }
            else
            {
                AddCurrentLevelInfo();
                LevelHelper.SetLevelInformation(m_CurrentLevelInformation);
                AddToHighscore();
                EvaluateAchievement();

                if (m_CurrentLevelInformation.m_ActIndex == 4)
                {
                    LevelHelper.UnlockWorld(m_CurrentLevelInformation.m_WorldIndex);
                }

                // The level information must be switched before Load, because Load reads
                // m_CurrentLevelInformation.m_WorldIndex to pick the lava texture and set the
                // countdown.
                m_CurrentLevelInformation = LevelHelper.GetLevelInformationBasedOnString(m_LevelData.NextLevelName);
                LevelHelper.UpdateCurrentPlayerInfo(m_CurrentLevelInformation, IsLevelSelect, m_Player.IsToby, m_Camera.IsTwoPlayer);
                LevelHelper.SetLevelInformation(m_CurrentLevelInformation);
                LevelHelper.RequestSave();

                CleanupStuff();
                // Starts the no-hit record fresh for the next level, after AddCurrentLevelInfo has
                // stored the old value.
                m_Player.neverBeenHit = true;

                // When playing from level select and the next level is the first act of a world,
                // nothing is loaded. Only m_FinishedGame is set, which the Draw methods report by
                // returning true.
                if (IsLevelSelect && m_CurrentLevelInformation.m_ActIndex == 1)
                {
                    ScreenEffects.ShowEffects(SCREENEFFECTS.NONE);
                    m_FinishedGame = true;
                }
                else
                {
                    Load(m_LevelData.NextLevelName);
                    // Load leaves the index on the last section, so it is set back to the first
                    // before refreshing that manager.
                    m_CurrentOMIndex = 0;
                    GetCurrentOM().RefreshAllObstacles();
                    LoadingScreen.SetLevelInformation(CurrentLevelInformation);
                    m_ShowResults = true;
                }

            }

            // Runs on both paths, so the "Finish" path calls UpdateAchievements a second time
            // after its own call.
            AchievementHelper.UpdateAchievements();
        }

        /// <summary>
        /// Removes every level object but keeps the manager list, the section index and the level
        /// data. It needs the objects created by Load, because it calls Delete and Stop on them
        /// without null checks.
        /// </summary>
        public void CleanupStuff()
        {
            foreach (ObstaclesManager om in m_ObstacleManagerArr)
            {
                om.ClearAllObstacles();
            }
            m_SpawnPoints = new List<SpawnPoint>();
            m_MaxPoints = Vector2.Zero;
            m_RisingLava.Delete();
            m_FinishRope.Delete();
            m_FFGM.Stop();
            m_RopeForFinishRope.Delete();
        }

        /// <summary>
        /// Merges this run into the stored level record, keeping the best value of each stat. A
        /// stored 0 counts as "no record yet" for the time fields, so the first result always
        /// replaces it.
        /// </summary>
        private void AddCurrentLevelInfo()
        {
            if (m_CurrentLevelInformation.m_AnimalsCollected < m_Player.Inventory.GetItemCount("Animal"))
            {
                m_CurrentLevelInformation.m_AnimalsCollected = m_Player.Inventory.GetItemCount("Animal");
            }

            if (m_CurrentLevelInformation.m_Score < m_Player.Inventory.GetItemCount("Diamond"))
            {
                m_CurrentLevelInformation.m_Score = m_Player.Inventory.GetItemCount("Diamond");
            }

            // The stored value is the largest time left on the countdown. For example, a stored
            // 30000 is replaced by a run that ends with 42000 ms remaining.
            if (m_CurrentLevelInformation.m_TimeFinished < (int)m_CurrentTime || m_CurrentLevelInformation.m_TimeFinished == 0)
            {
                m_CurrentLevelInformation.m_TimeFinished = (int)m_CurrentTime;
            }

            // The stage and escape durations keep the smallest value, unlike the remaining time,
            // which keeps the largest.
            if (m_CurrentLevelInformation.m_TimeTakenToFinish > m_TimeTakenToCompleteStage || m_CurrentLevelInformation.m_TimeTakenToFinish == 0)
            {
                m_CurrentLevelInformation.m_TimeTakenToFinish = m_TimeTakenToCompleteStage;
            }

            // This flag is not a best-of value: it always takes the latest run's value.
            m_CurrentLevelInformation.m_HasPlayerNeverBeenHit = m_Player.neverBeenHit;

            if (m_CurrentLevelInformation.m_TimeTakenToEscape > m_TimeTakenToEscape || m_CurrentLevelInformation.m_TimeTakenToEscape == 0)
            {
                m_CurrentLevelInformation.m_TimeTakenToEscape = m_TimeTakenToEscape;
            }
        }

        /// <summary>
        /// Sends the whole world's total, as computed by LevelHelper, to the leaderboard entry
        /// built from TOTAL_SCORE and the world index, not just this level's score.
        /// </summary>
        private void AddToHighscore()
        { 
            int totalScore = LevelHelper.CalculateTotalScoreForWorld(m_CurrentLevelInformation.m_WorldIndex);
            LeaderboardHelper.AddHighscore(LeaderboardHelper.TOTAL_SCORE + m_CurrentLevelInformation.m_WorldIndex, totalScore);
        }

        /// <summary>
        /// Checks the world's total escape time in seconds against a limit for each world. For
        /// IsToby players it also needs every animal and treasure in the world collected. A total
        /// of 0 means no time is recorded, and the check stops.
        /// </summary>
        private void EvaluateAchievement()
        {
            if (m_Player.IsToby)
            {
                double tobeTime = LevelHelper.CalculateTotalEscapeTimeInWorldInSeconds(m_CurrentLevelInformation.m_WorldIndex);
                
                if (tobeTime == 0)
                {
                    return;
                }

                int currentWorldIndex = m_CurrentLevelInformation.m_WorldIndex;

                if (!LevelHelper.CheckIfCollectedAllAnimalsInWorld(currentWorldIndex))
                {
                    return;
                }

                if (!LevelHelper.CheckIfCollectedAllTreasureInWorld(currentWorldIndex))
                {
                    return;
                }

                // World indices 1 to 4 map to array slots 0 to 3. Any other world index unlocks
                // nothing.
                if (currentWorldIndex == 1 && tobeTime <= AchievementHelper.TOBE_ESCAPE_TIME_ARRAY[0])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.ESCAPE_MYSTIC_CAVE_SPEED);
                }
                if (currentWorldIndex == 2 && tobeTime <= AchievementHelper.TOBE_ESCAPE_TIME_ARRAY[1])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.ESCAPE_FROZEN_CAVERN_SPEED);
                }
                if (currentWorldIndex == 3 && tobeTime <= AchievementHelper.TOBE_ESCAPE_TIME_ARRAY[2])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.ESCAPE_PHOENIX_CAVE_SPEED);
                }
                if (currentWorldIndex == 4 && tobeTime <= AchievementHelper.TOBE_ESCAPE_TIME_ARRAY[3])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.ESCAPE_GRAND_PYRAMID);
                }
            }
            else
            {
                double nanaTime = LevelHelper.CalculateTotalEscapeTimeInWorldInSeconds(m_CurrentLevelInformation.m_WorldIndex);

                if (nanaTime == 0)
                {
                    return;
                }

                int currentWorldIndex = m_CurrentLevelInformation.m_WorldIndex;

                // The non-Toby branch has no collection requirement; only the total escape time is
                // compared.
                if (currentWorldIndex == 1 && nanaTime <= AchievementHelper.NANI_ESCAPE_TIME_ARRAY[0])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.MYSTIC_CAVE_COMPLETE);
                }
                if (currentWorldIndex == 2 && nanaTime <= AchievementHelper.NANI_ESCAPE_TIME_ARRAY[1])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.FROZERN_CAVERN_COMPLETE);
                }
                if (currentWorldIndex == 3 && nanaTime <= AchievementHelper.NANI_ESCAPE_TIME_ARRAY[2])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.PHOENIX_CAVE_COMPLETE);
                }
                if (currentWorldIndex == 4 && nanaTime <= AchievementHelper.NANI_ESCAPE_TIME_ARRAY[3])
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.GRAND_PYRAMID_COMPLETE);
                }

                Console.WriteLine("world inex: " + currentWorldIndex);
                Console.WriteLine("nanaTime: " + nanaTime);
            }
        }



        /// <summary>
        /// Restarts the current level from scratch. It clears obstacles, inventories and spawn
        /// points before Load, because Load appends spawn points without clearing the list. The
        /// level information is kept, so the same record is updated later.
        /// </summary>
        public void Reload()
        {

            foreach (ObstaclesManager om in m_ObstacleManagerArr)
            {
                om.ClearAllObstacles();
            }
            m_Player.Inventory.EmptyUpInventory();
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.Inventory.EmptyUpInventory();
            }
            m_SpawnPoints = new List<SpawnPoint>();
            m_MaxPoints = Vector2.Zero;
            Load(m_LevelData.LevelName);
            m_CurrentOMIndex = 0;
            GetCurrentOM().RefreshAllObstacles();
            m_IsScoreBeingShow = false;
            // Cancels any screen effect still running, such as a blink started before the reload.
            ScreenEffects.CancelCurrentEffect();
        }

        /// <summary>
        /// The default enum value (zero) selects item 0 in the current manager, and any other mode
        /// clears the selection. The new mode is then passed by ref to every section.
        /// </summary>
        public void SetCurrentGameMode(GameMode inGameMode)
        {
            m_GameMode = inGameMode;
            if (m_GameMode == default(GameMode))
            {
                m_ObstacleManagerArr[m_CurrentOMIndex].ChangeCurrentSelectedIndex(0);
            }
            else
            {
                m_ObstacleManagerArr[m_CurrentOMIndex].ClearCurrentSelected();
            }
            // The loop indexes up to m_LevelData.TotalSections, so the manager list must hold at
            // least that many entries. Load adds one per entry in SectionNames.
            for (int i = 0; i < m_LevelData.TotalSections; i++)
            {
                if (m_ObstacleManagerArr[i] != null)
                {
                    m_ObstacleManagerArr[i].SetGameMode(ref m_GameMode);
                }
            }
        }

        /// <summary>
        /// Stops every sound and plays the level's background track name with " 2" appended. For a
        /// track named "Cave", it plays "Cave 2".
        /// </summary>
        public void PlayAscendingSounds()
        {
            PauseScreen.SoundManager.StopAll();
            PauseScreen.SoundManager.Play(m_LevelData.BackgroundSoundFileName + " 2");
        }

        /// <summary>
        /// Loads the assets shared by all levels once and sets up the per-level ContentManager.
        /// Level-specific content waits for Load.
        /// </summary>
        public TerrainSection(
            Game inGame,
            ref Camera inCamera,
            ref PhysicsSimulator inPhysicsSimulator,
            Vector2 inGridSize,
            String inName,
            ref GameMode inGameMode,
            ref Player inPlayer
            )
        {
            m_Name = inName;
            m_GridSize = inGridSize;
            m_BackgroundPosition = Vector2.Zero;
            // The second background half sits 2048 pixels below the first. Update keeps that gap
            // when it shifts both by the camera offset.
            m_BackgroundPosition2 = new Vector2(0,2048);
            // Starting at -1 makes the first AddObstacleManager call land on index 0.
            m_CurrentOMIndex = -1;
            m_Game = inGame;
            m_Camera = inCamera;
            m_PhysicsSimulator = inPhysicsSimulator;
            m_MaxPoints = Vector2.Zero;
            m_GameMode = inGameMode;
            m_LevelContentManager = new ContentManager(m_Game.Services, m_Game.Content.RootDirectory);
            m_ScoreBackGroundTexture = m_Game.Content.Load<Texture2D>("StageClear");
            m_ScoreBackGroundTextureNana = m_Game.Content.Load<Texture2D>("StageClear_nana");
            m_TimeOutPicture = m_Game.Content.Load<Texture2D>("menu_times_up");
            m_DiedPicture = m_Game.Content.Load<Texture2D>("menu_died");

            m_Player = inPlayer;
            m_SpawnPoints = new List<SpawnPoint>();
            m_FinishedGame = false;

            m_TimerTextPosition = new Vector2(600,332);
            m_ScoreTextPosition = new Vector2(600, 362);
            m_TotalScoreTextPosition = new Vector2(521, 447);
            m_Font = m_Game.Content.Load<SpriteFont>("Fonts/Micro");
            m_ElementImageSheet = m_Game.Content.Load<Texture2D>("menu_element_part1");
            m_ImageAnimalRect = new Rectangle();
            m_ImageAnimalPosition = new Vector2(591, 392);
            m_ImageAnimalRect = new Rectangle(0, 1232, 22, 28);

            m_RisingSpikeTexture1 = m_Game.Content.Load<Texture2D>("Levels/rising spike1");
            m_RisingSpikeTexture2 = m_Game.Content.Load<Texture2D>("Levels/rising spike2");
            m_RisingSpikeTexture3 = m_Game.Content.Load<Texture2D>("Levels/rising spike3");
            m_RisingSpikeTexture4 = m_Game.Content.Load<Texture2D>("Levels/rising spike4");

            // Looked up from the game's services with "as", so the field stays null if no
            // IInputHandler is registered. Update reads its keyboard state on the score screen.
            m_IHandler = m_Game.Services.GetService(typeof(IInputHandler)) as IInputHandler;
            m_RopeGeomList = new List<Geom>();
        }

        /// <summary>
        /// Reaches every section, not just the current one, and uses the same TotalSections bound
        /// as the other per-section loops.
        /// </summary>
        public void ClearAllCrumblingObstacle()
        {
            for (int i = 0; i < m_LevelData.TotalSections; i++)
            {
                if (m_ObstacleManagerArr[i] != null)
                {
                    m_ObstacleManagerArr[i].DestroyAllCrumblingObstacles();
                }
            }
        }

        public void UnactivateAllCheckPoints()
        {
            for (int i = 0; i < m_LevelData.TotalSections; i++)
            {
                if (m_ObstacleManagerArr[i] != null)
                {
                    m_ObstacleManagerArr[i].UnactivateAllCheckPoints();
                }
            }
        }

        protected Texture2D m_TimeOutPicture;
        protected Texture2D m_DiedPicture;
        public bool m_DieBySpike = false;
        public int m_CurrentDelayTime = 0;

        /// <summary>
        /// Starts a restart of the ascending phase after death by the countdown (inByTime true) or
        /// by the lava. It blinks the screen black, restores the countdown, pauses the players,
        /// resets checkpoints and, in act 4, resets the lava. Update then plays the matching cut
        /// scene and unpauses.
        /// </summary>
        public void RestartPhase2(bool inByTime)
        {
            m_Camera.ShouldAnimateGUI = true;
            // Both restart flags are cleared first. They are set again below only if a player
            // still has continues, so with none left only m_KilledByPhase2 ends up true.
            m_IsRestartingPhase2 = false;
            m_IsDelayingRestartPhase2 = false;
            m_IsPlayerKilledByTime = inByTime;
            ScreenEffects.ShowEffects(SCREENEFFECTS.BLINK_BLACK);
            m_CurrentTime = m_OriginalCurrentTime;
            m_Player.SetGamePause(true);
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.SetGamePause(true);
            }
            UnactivateAllCheckPoints();
            if (m_CurrentLevelInformation.m_ActIndex == 4)
            {
                m_RisingLava.ResetLava();
            }

            if (!m_Camera.IsTwoPlayer)
            {
                if (m_Player.ContinuesLeft != 0)
                {
                    m_IsRestartingPhase2 = true;
                    m_IsDelayingRestartPhase2 = false;
                }
                else
                {
                    m_KilledByPhase2 = true;
                }
            }
            else
            {
                // In two-player play, a restart happens whenever at least one player has
                // continues. The first and last branches do the same thing, and only both players
                // at zero sets m_KilledByPhase2.
                if (m_Player.ContinuesLeft != 0 && m_Camera.PlayerTwo.ContinuesLeft != 0)
                {
                    m_IsRestartingPhase2 = true;
                    m_IsDelayingRestartPhase2 = false;
                }
                else if (m_Player.ContinuesLeft == 0 && m_Camera.PlayerTwo.ContinuesLeft == 0)
                {
                    m_KilledByPhase2 = true;
                }
                else
                {
                    m_IsRestartingPhase2 = true;
                    m_IsDelayingRestartPhase2 = false;
                }
            }
            m_CurrentDelayTime = 0;

            // Both players go back to the last spawn point in the list. The getter also moves
            // m_CurrentSpawnPointIndex to the second-to-last entry.
            m_Player.CurrentSpawnPoint = LastSpawnSpoint;
            // On a timeout, player one is only marked dead and keeps its health. A lava death also
            // sets health to 0.
            if (inByTime)
            {
                m_Player.PlayerIsDead = true;
            }
            else
            {
                m_Player.Health = 0;
                m_Player.PlayerIsDead = true;
            }
            m_Camera.MoveCameraToPlayer();
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.CurrentSpawnPoint = LastSpawnSpoint.GetTwoPlayerSpawnPoint;
                if (inByTime)
                {
                    // On a timeout, player two loses one health point and is not flagged dead. A
                    // lava death zeroes its health and flags it dead like player one.
                    m_Camera.PlayerTwo.Health -= 1;
                }
                else
                {
                    m_Camera.PlayerTwo.Health = 0;
                    m_Camera.PlayerTwo.PlayerIsDead = true;
                }
            }
        }

        /// <summary>
        /// Builds a level from its data name. It tears down the previous level's objects, reloads
        /// textures, creates one manager per section, respawns the players, creates the lava and
        /// finish rope, and resets the countdown, continues, health and inventories.
        /// m_CurrentLevelInformation must already describe this level, and m_SpawnPoints must have
        /// been emptied by the caller.
        /// </summary>
        public void Load(string inFileName)
        {
            PauseScreen.m_IsDisabled = false;

            PauseScreen.SoundManager.Stop("");
            PauseScreen.SoundManager.StopAll();

            // Emptying the cache makes the next GetAllObstaclesGeom call rebuild it from the new
            // sections.
            m_TempGeomList.Clear();
            m_KilledByPhase2 = false;
            // These objects are null before the first load, hence the checks. Later loads delete
            // the previous level's instances before new ones are made.
            if (m_RisingLava != null)
            {
                m_RisingLava.Delete();
            }
            if (m_FinishRope != null)
            {
                m_FinishRope.Delete();
            }
            if (m_RopeForFinishRope != null)
            {
                m_RopeForFinishRope.Delete();
            }
            m_LavaTriggered = false;
            m_TimeTakenToCompleteStage = 0;
            m_TimeTakenToEscape = 0;
            HideGUI = false;
            m_Camera.Reset();
            m_MiniGameManager.Reset();
            m_FinishedGame = false;
            m_WaitingForAnimationToFinish = false;

            // The list is emptied and the index set back to -1, so AddObstacleManager numbers the
            // new sections from 0.
            m_ObstacleManagerArr.Clear();
            m_CurrentOMIndex = -1;

            m_LevelData = LevelHelper.GetLevelDataGivenName(inFileName);

            // Releases the previous level's textures from the per-level manager before loading
            // this level's, so texture fields from the old level must not be drawn after this
            // point.
            m_LevelContentManager.Unload();
            m_SpriteSheetTextureP1 = m_LevelContentManager.Load<Texture2D>(m_LevelData.SpriteSheetName + "_part1");
            m_SpriteSheetTextureP2 = m_LevelContentManager.Load<Texture2D>(m_LevelData.SpriteSheetName + "_part2");

            m_Camera.MovementMaximums = m_LevelData.MovementMaximum;
            m_LevelName = m_LevelData.LevelName;
            m_BackGroundTextureP1 = m_LevelContentManager.Load<Texture2D>(m_LevelData.BackgroundFileName + "_part1");
            m_BackGroundTextureP2 = m_LevelContentManager.Load<Texture2D>(m_LevelData.BackgroundFileName + "_part2");

            // Spawn points are appended, not replaced. This relies on callers having reset
            // m_SpawnPoints, as Reload, CleanupStuff and StopLevel do.
            foreach (Vector2 v2 in m_LevelData.SpawnPoints)
            {
                m_SpawnPoints.Add(new SpawnPoint(v2));
            }

            foreach (string str in m_LevelData.SectionNames)
            {
                ObstaclesManager om = new ObstaclesManager(m_Game, ref m_Camera, ref m_PhysicsSimulator, m_GridSize, ref m_Player);
                om.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
                om.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
                // Each section starts at the Y of MaxPoints, which AddObstacleManager took from
                // the previous section, so sections are laid out one after another along Y. The
                // first one starts at 0.
                om.SetStartGridPos(new Vector2(0, MaxPoints.Y));
                om.SetMiniGameManager(ref m_MiniGameManager);
                om.TerrainSectionRef = this;
                om.LoadObstacles(str);
                // The order matters: obstacles are loaded before children, mode and sprite effects
                // are applied, and AddObstacleManager then updates MaxPoints for the next
                // iteration.
                om.AddChilds();
                om.SetGameMode(ref m_GameMode);
                om.UpdateAllSpriteEffectsForLaysAndObstacles();
                om.RefreshAllObstacles();
                AddObstacleManager(ref om);
            }

            // The first spawn point is the level start, so the level data needs at least one spawn
            // point or this indexer throws.
            m_Player.CurrentSpawnPoint = m_SpawnPoints[0];
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.CurrentSpawnPoint = m_SpawnPoints[0].GetTwoPlayerSpawnPoint;
                m_Camera.PlayerTwo.RespawnUsingBalloon();
                m_Camera.PlayerTwo.ClearSkull();
                m_Camera.PlayerTwo.PlayerIsDead = false;
            }
            m_Player.RespawnUsingBalloon();
            m_Player.ClearSkull();
            m_Player.PlayerIsDead = false;
            m_Camera.MoveCameraToPlayer();
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.CalculatePlayersRect();
            }

            // Worlds 1 to 3 each use their own rising spike texture. Every other world index falls
            // through to the fourth.
            if (m_CurrentLevelInformation.m_WorldIndex == 1)
            {
                m_RisingLava = new RisingLava(
                    m_Game,
                    ref m_Camera,
                    new Vector2((int)(32 * m_MaxPoints.X / 2), (int)(m_LevelData.LavaPos * 1.5) * 32f),
                    new Rectangle(0, 0, (int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    ref m_PhysicsSimulator,
                    new Point(1, 1),
                    new Vector2((int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    new Vector2(0, 0),
                    0.1f,
                    m_RisingSpikeTexture1, null,
                    this);
            }
            else if (m_CurrentLevelInformation.m_WorldIndex == 2)
            {
                m_RisingLava = new RisingLava(
                    m_Game,
                    ref m_Camera,
                    new Vector2((int)(32 * m_MaxPoints.X / 2), (int)(m_LevelData.LavaPos * 1.5) * 32f),
                    new Rectangle(0, 0, (int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    ref m_PhysicsSimulator,
                    new Point(1, 1),
                    new Vector2((int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    new Vector2(0, 0),
                    0.1f,
                    m_RisingSpikeTexture2, null,
                    this);
            }
            else if (m_CurrentLevelInformation.m_WorldIndex == 3)
            {
                m_RisingLava = new RisingLava(
                    m_Game,
                    ref m_Camera,
                    new Vector2((int)(32 * m_MaxPoints.X / 2), (int)(m_LevelData.LavaPos * 1.5) * 32f),
                    new Rectangle(0, 0, (int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    ref m_PhysicsSimulator,
                    new Point(1, 1),
                    new Vector2((int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    new Vector2(0, 0),
                    0.1f,
                    m_RisingSpikeTexture3, null,
                    this);
            }
            else
            {
                m_RisingLava = new RisingLava(
                    m_Game,
                    ref m_Camera,
                    new Vector2((int)(32 * m_MaxPoints.X / 2), (int)(m_LevelData.LavaPos * 1.5) * 32f),
                    new Rectangle(0, 0, (int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    ref m_PhysicsSimulator,
                    new Point(1, 1),
                    new Vector2((int)(m_MaxPoints.X * 32), (int)(m_MaxPoints.Y * 32)),
                    new Vector2(0, 0),
                    0.1f,
                    m_RisingSpikeTexture4, null,
                    this);
            }
            // Runs after the sections are added, because it needs this level's sprite sheet
            // textures. It also creates a new falling foreground manager.
            GenerateFinishRope();
            // Each level starts in the descending phase. The property setter pushes the mode to
            // every section before the players receive it.
            this.GamePlayMode = GamePlayMode.DESCENDING;
            m_Player.GamePlayMode = m_CurrentGamePlayMode;
            m_Player.SetGamePause(false);
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.GamePlayMode = m_CurrentGamePlayMode;
                m_Camera.PlayerTwo.SetGamePause(false);
            }
            if (m_CurrentLevelInformation.m_WorldIndex != 1)
            {
                // Worlds 1 and 2 both get 85000 ms (80000 + 5000). World 3 gets 90000 ms and world
                // 4 gets 95000 ms.
                CurrentGameTime = 80000 + 5000 * (m_CurrentLevelInformation.m_WorldIndex - 1);
            }
            else
            {
                CurrentGameTime = 80000 + 5000 * (m_CurrentLevelInformation.m_WorldIndex);
            }

            // Rope geoms from the previous level are dropped from both the shared list and each
            // player.
            m_RopeGeomList.Clear();
            m_Player.ClearRopeGeom();

            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.ClearRopeGeom();
                m_Camera.PlayerTwo.ContinuesLeft = LevelHelper.CurrentPlayerInformation.m_MaxContinue;
                m_Camera.PlayerTwo.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
            }

            // Continues and health come from the current player information, so every level starts
            // with the maximum values whatever happened before.
            m_Player.ContinuesLeft = LevelHelper.CurrentPlayerInformation.m_MaxContinue;
            m_Player.SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
            m_Player.Inventory.EmptyUpInventory();
            if (m_Camera.IsTwoPlayer)
            {
                m_Camera.PlayerTwo.Inventory.EmptyUpInventory();
            }
        }

        /// <summary>
        /// Builds the rope that hangs from the top of the level down to the finish, plus the finish
        /// point at its lower end. Positions are centres in pixels, so half the object's size is
        /// added to the grid position times the grid size.
        /// </summary>
        public void GenerateFinishRope()
        {
            Vector2 finishRopePosition = m_LevelData.FinishRopePosition;
            Vector2 tempVec2 = Vector2.Zero;
            m_FinishRopeGridPosition = new Vector2(finishRopePosition.X, 0);
            // The rope spans rows 0 to Y - 2 of the finish position, one cell wide. The rectangle
            // height uses one row fewer than the cell count.
            m_FinishRopeGridCount = new Point(1, (int)(finishRopePosition.Y - 1));
            m_FinishRopeRectangle = new Rectangle(
                    0,
                    0,
                    (int)(m_FinishRopeGridCount.X * m_GridSize.X),
                    (int)((m_FinishRopeGridCount.Y - 1) * m_GridSize.Y));
            Vector2 currentGridPosition = m_FinishRopeGridPosition;
            // tempVec2 holds minus half the rope's size, so subtracting it moves from the top-left
            // corner to the centre. With finish position (10, 50) and 32-pixel cells, the rope
            // centre is (336, 784).
            tempVec2.X = -(m_FinishRopeGridCount.X * (m_GridSize.X / 2));
            tempVec2.Y = -(m_FinishRopeGridCount.Y * (m_GridSize.Y / 2));
            Vector2 currentPosition = new Vector2(
                currentGridPosition.X * m_GridSize.X - tempVec2.X,
                currentGridPosition.Y * m_GridSize.Y - tempVec2.Y);

            // Eight positions and eight rope entries are passed together to FinishRope, so the two
            // arrays are kept the same length.
            Vector2[] checkPointPos =
                {
                    new Vector2((float) 1,(float) 68),
                    new Vector2((float) 2,(float) 68),
                    new Vector2((float) 3,(float) 68),
                    new Vector2((float) 4,(float) 68),
                    new Vector2((float) 5,(float) 68),
                    new Vector2((float) 6,(float) 68),
                    new Vector2((float) 7,(float) 68),
                    new Vector2((float) 8,(float) 68)
                };
            int[] ropeString =
                {
                    (int)'B',
                    (int)'B',
                    (int)'B',
                    (int)'B',
                    (int)'B',
                    (int)'B',
                    (int)'B',
                    (int)'B'
                };

            m_RopeForFinishRope = new RopeForFinishRope(
                    m_Game,
                    ref m_Camera,
                    currentPosition,
                    m_FinishRopeRectangle,
                    ref m_PhysicsSimulator,
                    m_FinishRopeGridCount,
                    m_GridSize,
                    new Vector2(0, 68),
                    0.1f,
                    m_SpriteSheetTextureP1,
                    m_SpriteSheetTextureP2,
                    ref m_Player,
                    this);

            currentGridPosition = finishRopePosition;
            tempVec2.X = -(1 * (m_GridSize.X / 2));
            tempVec2.Y = -(1 * (m_GridSize.Y / 2));
            // The finish point is one cell placed one row above the finish Y. With finish position
            // (10, 50) and 32-pixel cells, its centre is (336, 1584).
            currentPosition = new Vector2(
                currentGridPosition.X * m_GridSize.X - tempVec2.X,
                (currentGridPosition.Y - 1) * m_GridSize.Y - tempVec2.Y);
            m_FinishRope = new FinishRope(
                        m_Game,
                        ref m_Camera,
                        currentPosition,
                        new Rectangle(0, 0, 32, 32),
                        ref m_PhysicsSimulator,
                        new Point(1, 1),
                        m_GridSize,
                        new Vector2(1, 68),
                        0.1f,
                        m_SpriteSheetTextureP1,
                        m_SpriteSheetTextureP2,
                        ref m_Player,
                        this,
                        checkPointPos,
                        ropeString,
                        (int)finishRopePosition.Y);

            m_FFGM = new FallingForeGroundManager(ref m_SpriteSheetTextureP1, m_Game, ref m_Camera);
        }

        public void TriggerFFGM()
        {
            m_FFGM.Activate();
        }

        public void StopFFGM()
        {
            m_FFGM.Stop();
        }

        public void TriggerFinishRope()
        {
            m_FinishRope.Trigger();
            m_RopeForFinishRope.Trigger();
        }

        public void ActivateFinishRope()
        {
            m_FinishRope.Activate();
            m_RopeForFinishRope.Activate();
        }

        /// <summary>
        /// Throws while no level is loaded, because the index is then -1.
        /// </summary>
        public ObstaclesManager GetCurrentOM()
        {
            return m_ObstacleManagerArr[m_CurrentOMIndex];
        }

        /// <summary>
        /// Appends a section and makes it current. It selects item 0 so the mode can be set, then
        /// clears the selection. MaxPoints is overwritten with this manager's value, so later
        /// sections start below it.
        /// </summary>
        public void AddObstacleManager(ref ObstaclesManager inOManager)
        {
            m_CurrentOMIndex++;
            m_ObstacleManagerArr.Add(inOManager);
            m_ObstacleManagerArr[m_CurrentOMIndex].ChangeCurrentSelectedIndex(0);
            m_ObstacleManagerArr[m_CurrentOMIndex].SetGameMode(ref m_GameMode);
            m_ObstacleManagerArr[m_CurrentOMIndex].ClearCurrentSelected();
            m_MaxPoints = inOManager.MaxPoints;
        }

        #region Phase 2
        /// <summary>
        /// Milliseconds since the last quake started or stopped during the ascending phase.
        /// </summary>
        protected double m_CurrentShakeTime = 0;
        #endregion

        public FallingForeGroundManager m_FFGM;

        /// <summary>
        /// Runs one frame. While m_ShowResults is set, it only handles unlock messages, cut scenes
        /// and the loading screen and returns false. Otherwise it runs quakes, the score screen,
        /// restarts, the countdown and all level objects, and returns the value from the last
        /// section's Update.
        /// </summary>
        public bool Update(GameTime inGameTime)
        {

            if (m_ShowResults)
            {
                // Processing waits while SetUnlockablesAndShowMsgBox returns true. m_ShowResults
                // stays set, so the check repeats every frame until it returns false.
                if (!LevelHelper.SetUnlockablesAndShowMsgBox())
                {
                    // This is the same as "not (level select and act 1)". That level-select case
                    // set m_FinishedGame in NextLevel and loaded nothing.
                    if (!IsLevelSelect || (IsLevelSelect && m_CurrentLevelInformation.m_ActIndex != 1))
                    {
                        if (m_CurrentLevelInformation.m_ActIndex == 1 && m_CurrentLevelInformation.m_WorldIndex == 1 && !IsLevelSelect)
                        {
                            if (m_Player.IsToby)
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
                        }
                        else if (m_CurrentLevelInformation.m_ActIndex == 1 && m_CurrentLevelInformation.m_WorldIndex == 2 && !IsLevelSelect)
                        {
                            if (m_Player.IsToby)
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
                        }
                        else if (m_CurrentLevelInformation.m_ActIndex == 1 && m_CurrentLevelInformation.m_WorldIndex == 3 && !IsLevelSelect)
                        {
                            // Worlds 3 and 4 both play the Stage4 cut scene for their first act.
                            if (m_Player.IsToby)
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
                        else if (m_CurrentLevelInformation.m_ActIndex == 1 && m_CurrentLevelInformation.m_WorldIndex == 4 && !IsLevelSelect)
                        {
                            if (m_Player.IsToby)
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
                        // No loading screen after the final ending, because m_FinishedGame is then
                        // true.
                        if (!m_FinishedGame)
                        {
                            LoadingScreen.ShowLoadingScreen();
                        }
                    }

                    m_ShowResults = false;
                }
            }
            else
            {
                // QUAKE BY TIME
                if (m_Camera.CurrentAscendingState == ASCENDINGSTATE.START && !m_FinishRope.m_PlayerTouched)
                {
                    // Quakes cycle while the ascending phase is at START and the finish rope is
                    // untouched: 7000 ms of calm, then a shake with a rumble sound for 3000 ms,
                    // and so on. The counter resets at each switch.
                    m_CurrentShakeTime += (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    if (m_Camera.CameraShaking)
                    {
                        if (m_CurrentShakeTime >= 3000)
                        {
                            PauseScreen.SoundManager.Stop("phase2 rumble");
                            m_Camera.StopCameraShake();
                            m_CurrentShakeTime = 0;
                        }
                    }
                    else
                    {
                        if (m_CurrentShakeTime >= 7000)
                        {
                            m_Camera.ShakeCamera();
                            if (!PauseScreen.SoundManager.IsPlaying("phase2 rumble"))
                            {
                                PauseScreen.SoundManager.Play("phase2 rumble");
                            }
                            m_CurrentShakeTime = 0;
                        }
                    }
                }

                // DRAW SCORE RESULT
                if (m_IsScoreBeingShow)
                {
                    // The first confirm press from the keyboard J key or any listed pad action of
                    // either player starts a black blink. Further presses are ignored until
                    // NextLevel runs after the blink has finished.
                    if (!m_WaitingForAnimationToFinish)
                    {
                        if (m_IHandler.KeyboardState.WasKeyPressed(Keys.J)
                            || PlayerControl.WasGamePadKeyPress("Jump", true)
                            || PlayerControl.WasGamePadKeyPress("Jump", false)
                            || PlayerControl.WasGamePadKeyPress("UseItem", true)
                            || PlayerControl.WasGamePadKeyPress("UseItem", false)
                            || PlayerControl.WasGamePadKeyPress("Run", true)
                            || PlayerControl.WasGamePadKeyPress("Run", false)
                            )
                        {
                            m_WaitingForAnimationToFinish = true;
                            ScreenEffects.ShowEffects(SCREENEFFECTS.BLINK_BLACK);
                        }
                    }
                    else
                    {
                        if (ScreenEffects.m_EffectFinishUpdating)
                        {
                            NextLevel();
                        }
                    }
                }

                // RESET AFTER PHASE 2 KILLS YA
                #region CATSCEEN
                if (m_IsRestartingPhase2 && !m_IsDelayingRestartPhase2 && ScreenEffects.m_EffectFinishUpdating)
                {
                    if (m_IsPlayerKilledByTime)
                    {
                        if (!m_Player.IsToby)
                        {
                            CutSceneHelper.CallCutScene("CutScene/DieWithTimeNana");
                        }
                        else
                        {
                            CutSceneHelper.CallCutScene("CutScene/DieWithTime");
                        }
                        gotKilled = true;
                    }
                    else
                    {
                        if (!m_Player.IsToby)
                        {
                            CutSceneHelper.CallCutScene("CutScene/DieWithRisingSpikeNana");
                        }
                        else
                        {
                            CutSceneHelper.CallCutScene("CutScene/DieWithRisingSpike");
                        }
                        gotKilled = true;
                    }
                    m_DieBySpike = true;
                    m_IsDelayingRestartPhase2 = true;
                    m_CurrentDelayTime = 0;
                }

                // gotKilled makes the ascending music restart exactly once, after the death cut
                // scene has stopped.
                if (CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED && gotKilled == true)
                {
                    PlayAscendingSounds();
                    gotKilled = !gotKilled;
                }

                // Ends the restart once the cut scene is over. The screen reopens, act 4 lava
                // starts again, and both players are unpaused.
                if (m_IsDelayingRestartPhase2 && CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED)
                {
                    ScreenEffects.ShowEffects(SCREENEFFECTS.OPEN_BLINK);
                    m_IsRestartingPhase2 = false;
                    m_IsDelayingRestartPhase2 = false;
                    if (m_CurrentLevelInformation.m_ActIndex == 4)
                    {
                        m_RisingLava.Trigger();
                    }
                    if (m_Camera.IsTwoPlayer)
                    {
                        m_Camera.PlayerTwo.SetGamePause(false);
                    }
                    m_Player.SetGamePause(false);
                }
                #endregion
                
                // Both background halves move opposite to the camera offset, keeping their
                // 2048-pixel vertical gap.
                m_BackgroundPosition = Vector2.Zero - m_Camera.Offset;
                m_BackgroundPosition2 = new Vector2(0, 2048) - m_Camera.Offset;


                // The countdown and escape time only run after TriggerLava, before the finish rope
                // is touched, outside a restart, and while the camera is not animating the GUI.
                // Reaching 0 starts a timeout restart.
                if (m_LavaTriggered && !m_FinishRope.m_PlayerTouched && !m_IsRestartingPhase2 && !m_Camera.ShouldAnimateGUI)
                {
                    m_CurrentTime -= inGameTime.ElapsedGameTime.TotalMilliseconds;
                    m_TimeTakenToEscape += inGameTime.ElapsedGameTime.TotalMilliseconds;

                    if (m_CurrentTime <= 0)
                    {
                        RestartPhase2(true);
                    }
                }

                // The variable is overwritten on each pass, so only the last section's return
                // value reaches the caller.
                bool state = false;
                for (int i = 0; i < m_LevelData.TotalSections; i++)
                {
                    if (m_ObstacleManagerArr[i] != null)
                    {
                        state = m_ObstacleManagerArr[i].Update(inGameTime);
                    }
                }

                // Counts every gameplay frame, including restarts and the score screen, unlike the
                // escape time, which only runs with the countdown.
                m_TimeTakenToCompleteStage += inGameTime.ElapsedGameTime.TotalMilliseconds;
                m_FinishRope.Update(inGameTime);
                // In act 4 the lava updates even during a restart. In other acts it pauses while
                // restarting or after the finish rope is touched.
                if (m_CurrentLevelInformation.m_ActIndex == 4 || (!m_IsRestartingPhase2 && !m_FinishRope.m_PlayerTouched))
                {
                    m_RisingLava.Update(inGameTime);
                }
                m_RopeForFinishRope.Update(inGameTime);
                m_FFGM.Update(inGameTime);

                return state;
            }
            return false;
        }

        /// <summary>
        /// Draws the main layer of every section. It returns true once the game or a level-select
        /// run has finished, which tells the caller to leave the level.
        /// </summary>
        public bool Draw(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            for (int i = 0; i < m_LevelData.TotalSections; i++)
            {
                if (m_ObstacleManagerArr[i] != null)
                {
                    m_ObstacleManagerArr[i].Draw(inSpriteBatch, inGameTime);
                }
            }

            if (m_FinishedGame)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws the rope objects, the lava in act 4 only, and then the score screen, so the
        /// results are drawn after the lava in this batch. It always returns false.
        /// </summary>
        public bool DrawLava(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            m_FinishRope.Draw(inGameTime, inSpriteBatch);
            m_RopeForFinishRope.Draw(inGameTime, inSpriteBatch);
            if (m_CurrentLevelInformation.m_ActIndex == 4)
            {
                m_RisingLava.Draw(inGameTime, inSpriteBatch);
            }

            if (m_IsScoreBeingShow)
            {
                DrawScoreScreen(inSpriteBatch);
            }
            return false;
        }

        public bool DrawMiddle(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            for (int i = 0; i < m_LevelData.TotalSections; i++)
            {
                if (m_ObstacleManagerArr[i] != null)
                {
                    m_ObstacleManagerArr[i].DrawMiddle(inSpriteBatch, inGameTime);
                }
            }

            if (m_FinishedGame)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws one icon per animal in the level, 22 pixels apart from x 580. The first icons show
        /// as collected up to the inventory count, and the rest as missing. In world 2 the source X
        /// is 44 for collected icons and 66 for missing ones.
        /// </summary>
        public void DrawAnimals(SpriteBatch inSpriteBatch)
        {
            for (int i = 0; i < m_CurrentLevelInformation.m_AnimalsMax; i++)
            {
                m_ImageAnimalPosition.X = 580 + 22 * i;

                if (i > m_Player.Inventory.GetItemCount("Animal") - 1)
                {
                    m_ImageAnimalRect.X = (m_CurrentLevelInformation.m_WorldIndex - 1) * 2 * 22 + 22;
                }
                else
                {
                    m_ImageAnimalRect.X = (m_CurrentLevelInformation.m_WorldIndex - 1) * 2 * 22;
                }

                inSpriteBatch.Draw(
                m_ElementImageSheet,
                m_ImageAnimalPosition,
                m_ImageAnimalRect,
                Color.White,
                0,
                Vector2.Zero,
                1,
                SpriteEffects.None,
                1);
            }
        }

        /// <summary>
        /// Builds the timer, diamond and total-score strings from the live countdown and inventory
        /// each time it is drawn, then draws them over the background that matches the character.
        /// </summary>
        public void DrawScoreScreen(SpriteBatch inSpriteBatch)
        {
            TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, (int)m_CurrentTime);
            // Unlike CurrentGameTimeString, no fields are padded here. 61234 ms is shown as
            // "1:1:23".
            m_TimerText = ""
                + timeSpan.Minutes
                + ":"
                + timeSpan.Seconds
                + ":"
                + timeSpan.Milliseconds / 10;

            m_ScoreText = ""
                + m_Player.Inventory.GetItemCount("Diamond")
                + "/"
                + m_CurrentLevelInformation.m_ScoreMax;

            if (m_Camera.Player.IsToby)
            {
                inSpriteBatch.Draw(m_ScoreBackGroundTexture, Vector2.Zero, Color.White);
            }
            else
            {
                inSpriteBatch.Draw(m_ScoreBackGroundTextureNana, Vector2.Zero, Color.White);
            }


            inSpriteBatch.DrawString(
                m_Font,
                m_TimerText,
                m_TimerTextPosition,
                Color.White,
                0,
                Vector2.Zero,
                1,
                SpriteEffects.None,
                0.2f);

            inSpriteBatch.DrawString(
                m_Font,
                m_ScoreText,
                m_ScoreTextPosition,
                Color.White,
                0,
                Vector2.Zero,
                1,
                SpriteEffects.None,
                0.2f);

            DrawAnimals(inSpriteBatch);

            // The shown total uses the remaining countdown in seconds, the diamonds and the
            // animals from player one's inventory only.
            int totalScore = LeaderboardHelper.CalculateScore(Utils.MilisecToSec(m_CurrentTime), m_Player.Inventory.GetItemCount("Diamond"), m_Player.Inventory.GetItemCount("Animal"));
            Console.WriteLine("SCORE: " + totalScore);
            inSpriteBatch.DrawString(
                m_Font,
                totalScore.ToString(),
                m_TotalScoreTextPosition,
                Color.White,
                0,
                Vector2.Zero,
                1,
                SpriteEffects.None,
                0.2f);

        }

        /// <summary>
        /// Draws both background halves at the positions Update worked out from the camera offset.
        /// The debug overlay only appears when m_HideDebug is false.
        /// </summary>
        public void DrawBackground(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            inSpriteBatch.Draw(m_BackGroundTextureP1, m_BackgroundPosition, Color.White);
            inSpriteBatch.Draw(m_BackGroundTextureP2, m_BackgroundPosition2, Color.White);

            if (!m_IsFront && !m_HideDebug)
            {
                inSpriteBatch.Draw(m_LevelDebug, m_BackgroundPosition, Color.White);
            }
        }

        /// <summary>
        /// Draws the front layer of every section and then the falling foreground on top. It
        /// returns true under the same condition as Draw.
        /// </summary>
        public bool DrawFront(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            for (int i = 0; i < m_LevelData.TotalSections; i++)
            {
                if (m_ObstacleManagerArr[i] != null)
                {
                    m_ObstacleManagerArr[i].DrawFront(inSpriteBatch, inGameTime);
                }
            }

            if (m_IsFront && !m_HideDebug)
            {
                inSpriteBatch.Draw(m_LevelDebug, m_BackgroundPosition, Color.White);
            }

            m_FFGM.Draw(inSpriteBatch);

            if (m_FinishedGame)
            {
                return true;
            }

            return false;


        }

        /// <summary>
        /// Shows the died or time-out picture only while a restart waits for its cut scene to stop.
        /// The picture is chosen by the cause recorded in RestartPhase2.
        /// </summary>
        public void DrawMessageScreen(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            if (m_IsDelayingRestartPhase2)
            {
                if (!m_IsPlayerKilledByTime)
                {
                    inSpriteBatch.Draw(m_DiedPicture, Vector2.Zero, Color.White);
                }
                else
                {
                    inSpriteBatch.Draw(m_TimeOutPicture, Vector2.Zero, Color.White);
                }
            }
        }

        protected Texture2D m_ScoreBackGroundTextureNana;


        protected Texture2D m_RisingSpikeTexture1;
        protected Texture2D m_RisingSpikeTexture2;
        protected Texture2D m_RisingSpikeTexture3;
        protected Texture2D m_RisingSpikeTexture4;

        /// <summary>
        /// Set by TriggerLava and cleared by Load. It gates the countdown in Update.
        /// </summary>
        protected bool m_LavaTriggered = false;

        /// <summary>
        /// Set when a death cut scene starts, and cleared after the ascending sounds restart once
        /// that cut scene has stopped.
        /// </summary>
        protected bool gotKilled = false;

        /// <summary>
        /// Returns the cached list itself, so callers share one list. It needs at least one
        /// manager, because it checks element 0.
        /// </summary>
        public System.Collections.Generic.List<Geom> GetAllObstaclesGeom()
        {
            // The cache is rebuilt when it is empty or when the first manager reports a changed
            // geom list. It gathers the geoms of every section, so each section's floors hold.
            if (m_TempGeomList.Count == 0 || m_ObstacleManagerArr[0].IsGeomListChanged())
            {
                // A new list replaces the cache instead of clearing it, so a list a caller got
                // earlier keeps its old contents.
                m_TempGeomList = new List<Geom>();
                for (int i = 0; i < m_ObstacleManagerArr.Count; i++)
                {
                    m_TempGeomList.AddRange(m_ObstacleManagerArr[i].GetGeomList());
                }
                return m_TempGeomList;
            }

            return m_TempGeomList;
        }

        public void LoadLevel()
        {

        }

        /// <summary>
        /// Records whether the last RestartPhase2 came from the countdown. Update uses it to pick
        /// the cut scene and DrawMessageScreen to pick the picture.
        /// </summary>
        public bool m_IsPlayerKilledByTime = false;

        /// <summary>
        /// Set by RestartPhase2 when a restart should run. Update clears it once the death cut
        /// scene has finished.
        /// </summary>
        protected bool m_IsRestartingPhase2 = false;
        protected bool m_IsDelayingRestartPhase2 = false;

        /// <summary>
        /// Load sets this to false at the start of every level.
        /// </summary>
        public bool HideGUI;

        /// <summary>
        /// Changes what happens after a level is cleared: NextLevel stops before a world's first
        /// act, and Update skips the opening cut scenes.
        /// </summary>
        public bool IsLevelSelect;
    }
}
