#region File Description
//-----------------------------------------------------------------------------
// LevelHelper.cs
//
// This class contains the level information.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using LevelLibrary;
using EasyStorage;
#endregion

namespace PlatformerEngine
{
    /// <summary>
    /// Static holder for the level definitions, per-act progress and player record of the active
    /// save slot, and for the code that saves and loads that data, the control bindings and the
    /// screen size. Most queries and unlock checks read m_AllLevelInformation and
    /// CurrentPlayerInformation, so they expect LoadLevel to have filled both first.
    /// </summary>
    static class LevelHelper
    {
        #region Constants
        /// <summary>
        /// Used only as the treasure-score divisor in UpdateCurrentPlayerInfo. Every full 300
        /// points earns one step of rope or balloon capacity.
        /// </summary>
        private const int SLEEPTIME = 300;
        #endregion

        #region Fields
        /// <summary>
        /// Level definitions keyed by LevelName. Load fills it and ReplaceLevelData changes it.
        /// </summary>
        private static Dictionary<string, LevelData> m_LevelMap = new Dictionary<string, LevelData>();
        /// <summary>
        /// The list returned by the content pipeline in Load. Each entry is also reachable by name
        /// through m_LevelMap.
        /// </summary>
        private static List<LevelData> m_AllLevelData = new List<LevelData>();
        /// <summary>
        /// Per-act progress for the active slot. After LoadLevel it holds sixteen entries in
        /// world-then-act order, so an entry's index is (world - 1) * 4 + (act - 1). SetUnlockables
        /// and GetTheLastUnLockedLevel index it directly and depend on that order.
        /// </summary>
        private static List<LevelInformation> m_AllLevelInformation = new List<LevelInformation>();
        /// <summary>
        /// Level names in the order Load read them. Load appends and never clears, so a second call
        /// repeats the names.
        /// </summary>
        private static List<string> m_NameList = new List<string>();
        private static int m_CurrentIndex = 0;
        /// <summary>
        /// Cleared by SaveLevel(StorageDevice).
        /// </summary>
        private static bool m_GameSaveRequested = false;
        private static bool m_GameLoadRequested = false;
        private static bool m_GameResetRequested = false;
        private static bool m_GameFullLevelsRequested = false;
        /// <summary>
        /// The act entry that the save callback SaveIndividualInfoData serializes. SaveLevel and
        /// SaveNewLevelInformationData set it before each save call, because the callback receives
        /// only a writer and a file name.
        /// </summary>
        private static LevelInformation m_TempLI;
        /// <summary>
        /// Shared serializer. Each save and load callback replaces it with one for its own type
        /// before using it.
        /// </summary>
        private static XmlSerializer serializer;
        static IAsyncResult result;
        static object m_StateObj;
        /// <summary>
        /// The last device passed to any device overload of save, load, delete or slot check.
        /// </summary>
        static StorageDevice device;
        public static bool m_ShouldOpenDeviceDialog = false;
        /// <summary>
        /// Running totals, position and stat limits of the player for the active slot. LoadLevel,
        /// both CheckForAvailableSlots methods and SaveNewLevelInformationData replace it.
        /// </summary>
        public static PlayerInformation CurrentPlayerInformation;
        public static Dictionary<string, Texture2D> m_BackgroundMaps
           = new Dictionary<string, Texture2D>();
        public static Dictionary<string, Texture2D> m_SpriteSheetMaps
            = new Dictionary<string, Texture2D>();
        /// <summary>
        /// Unlock state by key. ResetUnlockables creates all fourteen keys. UnlockWorld and
        /// SetUnlockablesAndShowMsgBox read them through the indexer, so SetUnlockables must have
        /// run before them, or a missing key throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, bool> m_AllUnlockedAchievments
            = new Dictionary<string, bool>();
        public static Game m_Game;
        public static int m_PlayerOneControllerIndex = 0;
        public static int m_PlayerTwoControllerIndex = 1;
        /// <summary>
        /// Slot number used in file and container names. DeleteCurrentSaveSlot and the per-slot
        /// base limits in SaveNewLevelInformationData act only for 1, 2 or 3.
        /// </summary>
        public static int SaveSlotIndex = 0;
        /// <summary>
        /// Set to true when the slot holds a save (its World1Act1 file exists) and to false when it
        /// does not, whatever the name suggests.
        /// </summary>
        public static bool m_FirstSlotEmpty = false;
        public static bool m_SecondSlotEmpty = false;
        public static bool m_ThirdSlotEmpty = false;
        /// <summary>
        /// Menu label for the slot. It is "NewGame", "World" plus world and act such as "World2-3",
        /// or "Trial Lock".
        /// </summary>
        public static string m_FirstSlotString = "NewGame";
        public static string m_SecondSlotString = "NewGame";
        public static string m_ThirdSlotString = "NewGame";
        private static bool m_CheckSaveSlotRequested = false;
        /// <summary>
        /// Cleared by DeleteCurrentSaveSlot(StorageDevice).
        /// </summary>
        private static bool m_DeleteSaveSlotRequested = false;
        #endregion

        #region Name List
        /// <summary>
        /// Returns the field itself, so a caller that changes the list changes the helper's list.
        /// </summary>
        public static List<string> GetNameList()
        {
            return m_NameList;
        }
        #endregion

        /// <summary>
        /// True only if every act's collected animals equal its maximum. An empty list gives true.
        /// </summary>
        public static bool CheckIfCollectedAllAnimals()
        {
            for (int i = 0; i < m_AllLevelInformation.Count; i++)
            {
                if (m_AllLevelInformation[i].m_AnimalsCollected != m_AllLevelInformation[i].m_AnimalsMax)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same test for treasure, comparing each act's m_Score with m_ScoreMax. An empty list
        /// gives true.
        /// </summary>
        public static bool CheckIfCollectedAllTreasure()
        {
            for ( int i = 0 ; i < m_AllLevelInformation.Count ; i++ )
            {
                if (m_AllLevelInformation[i].m_Score != m_AllLevelInformation[i].m_ScoreMax)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only entries of the given world are tested, so a world index with no entries gives true.
        /// </summary>
        public static bool CheckIfCollectedAllAnimalsInWorld(int worldIndex)
        {
            for (int i = 0; i < m_AllLevelInformation.Count; i++)
            {
                if (m_AllLevelInformation[i].m_WorldIndex == worldIndex && 
                    m_AllLevelInformation[i].m_AnimalsCollected != m_AllLevelInformation[i].m_AnimalsMax)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only entries of the given world are tested, so a world index with no entries gives true.
        /// </summary>
        public static bool CheckIfCollectedAllTreasureInWorld( int worldIndex )
        {
            for ( int i = 0 ; i < m_AllLevelInformation.Count ; i++ )
            {
                if (m_AllLevelInformation[i].m_WorldIndex == worldIndex && 
                    m_AllLevelInformation[i].m_Score != m_AllLevelInformation[i].m_ScoreMax)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when no act of the world has m_HasPlayerNeverBeenHit set to false. A world with no
        /// entries also gives true.
        /// </summary>
        public static bool CheckIfNeverBeenPlayerHitInWorld(int worldIndex)
        {
            for (int i = 0; i < m_AllLevelInformation.Count; ++i)
            {
                if (m_AllLevelInformation[i].m_WorldIndex == worldIndex &&
                    m_AllLevelInformation[i].m_HasPlayerNeverBeenHit == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sums the escape times of the world's acts as milliseconds, and any act with a zero time
        /// makes the result 0. Example: 12500 and 30250 give 42750, which the TimeSpan turns into
        /// 42.75 seconds. A world with no entries also returns 0.
        /// </summary>
        public static double CalculateTotalEscapeTimeInWorldInSeconds(int worldIndex)
        {
            double totalTime = 0;
            
            for ( int i = 0 ; i < m_AllLevelInformation.Count ; i++ )
            {
                if (m_AllLevelInformation[i].m_WorldIndex == worldIndex)
                {
                    totalTime += m_AllLevelInformation[i].m_TimeTakenToEscape;
                    // The zero check runs after the addition, but the early return discards the
                    // sum, so an act with no escape time still yields 0.
                    if (m_AllLevelInformation[i].m_TimeTakenToEscape == 0)
                    {
                        return 0;
                    }
                }
            }

            // The cast drops fractional milliseconds and needs the total to fit in an int, about
            // 24.8 days.
            TimeSpan tempTimeSpan = new TimeSpan(0, 0, 0, 0, (int)totalTime);
            return tempTimeSpan.TotalSeconds;
        }

        /// <summary>
        /// Adds up the leaderboard score of each act in the world. Each score comes from the act's
        /// finish time passed through Utils.MilisecToSec, its treasure score and its animals.
        /// Unplayed acts still go through CalculateScore with their stored values.
        /// </summary>
        public static int CalculateTotalScoreForWorld(int worldIndex)
        {
            int score = 0;
            for (int i = 0; i < m_AllLevelInformation.Count; i++)
            {
                if (m_AllLevelInformation[i].m_WorldIndex == worldIndex)
                {
                    int theScore = LeaderboardHelper.CalculateScore(Utils.MilisecToSec(m_AllLevelInformation[i].m_TimeFinished),
                        m_AllLevelInformation[i].m_Score, m_AllLevelInformation[i].m_AnimalsCollected);
                    score += theScore;
                }
            }
            return score;
        }

        /// <summary>
        /// Sums m_TimeTakenToFinish over the world's acts with no unit conversion. It returns 0 as
        /// soon as one act has a zero time, so a non-zero result means every act of the world has a
        /// time.
        /// </summary>
        public static double CalculateTotalTimeToFinish(int worldIndex)
        {
            double time = 0;
            for ( int i = 0 ; i < m_AllLevelInformation.Count ; i++ )
            {
                if ( m_AllLevelInformation[i].m_WorldIndex ==  worldIndex )
                {
                    double theTime = m_AllLevelInformation[i].m_TimeTakenToFinish;
                    if (theTime == 0)
                    {
                        return 0;
                    }
                    time += theTime;
                }
            }
            return time;
        }

        /// <summary>
        /// Replaces the first entry with the same world and act as the argument. If none matches,
        /// the list is left unchanged and nothing is added.
        /// </summary>
        public static void SetLevelInformation(LevelInformation inLevelInfo)
        {
            for (int i = 0; i < m_AllLevelInformation.Count; i++)
            {
                if (m_AllLevelInformation[i].m_WorldIndex == inLevelInfo.m_WorldIndex &&
            m_AllLevelInformation[i].m_ActIndex == inLevelInfo.m_ActIndex)
                {
                    m_AllLevelInformation[i] = inLevelInfo;
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds CurrentPlayerInformation from all acts in four steps. It stores the position
        /// unless called from level select, resets the totals and sets base limits for the
        /// character. It then sums score, animals and leaderboard score over every act, and finally
        /// adds bonus steps and applies caps.
        /// </summary>
        public static void UpdateCurrentPlayerInfo(LevelInformation inLevelInfo, bool isLevelSelect, bool isToby, bool isCoop)
        {
            if (isLevelSelect == false)
            {
                CurrentPlayerInformation.m_WorldIndex = inLevelInfo.m_WorldIndex;
                CurrentPlayerInformation.m_ActIndex = inLevelInfo.m_ActIndex;
            }
            CurrentPlayerInformation.m_Score = 0;
            CurrentPlayerInformation.m_AnimalsCollected = 0;
            CurrentPlayerInformation.m_TotalScore = 0;
            // Base limits are set first, and the coop call after them overrides whichever
            // character limits were set.
            if (isToby == true)
            {
                SetCurrentLevelInformationToTobe();
            }
            else
            {
                SetCurrentLevelInformationToNana();
            }
            if (isCoop == true)
            {
                SetCurrentLevelInformationToCoop();
            }
            // The totals cover every act in the list, not just the current world.
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                CurrentPlayerInformation.m_Score += item.m_Score;
                CurrentPlayerInformation.m_AnimalsCollected += item.m_AnimalsCollected;
                CurrentPlayerInformation.m_TotalScore += LeaderboardHelper.CalculateScore(Utils.MilisecToSec(item.m_TimeFinished),
                    item.m_Score, item.m_AnimalsCollected);
            }

            // Every ten animals give one bonus step, with odd steps raising health and even steps
            // raising continues. Example: 35 animals give 3 steps, so health +2 and continue +1.
            // From Tobe's base of 3 and 3, that makes 5 health and 4 continues.
            int health = CurrentPlayerInformation.m_AnimalsCollected / 10;
            for (int i = 1; i <= health; i++)
            {
                if (i % 2 != 0)
                {
                    CurrentPlayerInformation.m_MaxHealth += 1;
                }
                else
                {
                    CurrentPlayerInformation.m_MaxContinue += 1;
                }
            }

            // Same alternation for treasure score, in steps of SLEEPTIME. Example: a score of 1000
            // gives 3 steps, so rope +2 and balloon +1.
            int rope = CurrentPlayerInformation.m_Score / SLEEPTIME;
            for (int i = 1; i <= rope; i++)
            {
                if (i % 2 != 0)
                {
                    CurrentPlayerInformation.m_MaxRope += 1;
                }
                else
                {
                    CurrentPlayerInformation.m_MaxBalloon += 1; 
                }
            }
            // The caps depend only on isToby, so coop runs get the non-Toby caps of 4 health, 5
            // continues, 3 ropes and 3 balloons.
            if (isToby == true)
            {
                if (CurrentPlayerInformation.m_MaxHealth > 5)
                {
                    CurrentPlayerInformation.m_MaxHealth = 5;
                }
                if (CurrentPlayerInformation.m_MaxContinue > 5)
                {
                    CurrentPlayerInformation.m_MaxContinue = 5;
                }
                if (CurrentPlayerInformation.m_MaxRope > 5)
                {
                    CurrentPlayerInformation.m_MaxRope = 5;
                }
                if (CurrentPlayerInformation.m_MaxBalloon > 5)
                {
                    CurrentPlayerInformation.m_MaxBalloon = 5;
                }
            }
            else
            {
                if (CurrentPlayerInformation.m_MaxHealth > 4)
                {
                    CurrentPlayerInformation.m_MaxHealth = 4;
                }
                if (CurrentPlayerInformation.m_MaxContinue > 5)
                {
                    CurrentPlayerInformation.m_MaxContinue = 5;
                }
                if (CurrentPlayerInformation.m_MaxRope > 3)
                {
                    CurrentPlayerInformation.m_MaxRope = 3;
                }
                if (CurrentPlayerInformation.m_MaxBalloon > 3)
                {
                    CurrentPlayerInformation.m_MaxBalloon = 3;
                }
            }
        }

        #region Unlockables
        /// <summary>
        /// Creates or overwrites all fourteen keys with false. SetUnlockables calls it first, so
        /// later lookups by these keys find an entry.
        /// </summary>
        private static void ResetUnlockables()
        {
            m_AllUnlockedAchievments["Rope1"] = false;
            m_AllUnlockedAchievments["Balloon1"] = false;
            m_AllUnlockedAchievments["Rope2"] = false;
            m_AllUnlockedAchievments["Balloon2"] = false;
            m_AllUnlockedAchievments["Health1"] = false;
            m_AllUnlockedAchievments["Continue1"] = false;
            m_AllUnlockedAchievments["Health2"] = false;
            m_AllUnlockedAchievments["Continue2"] = false;
            m_AllUnlockedAchievments["World1"] = false;
            m_AllUnlockedAchievments["World2"] = false;
            m_AllUnlockedAchievments["World3"] = false;
            m_AllUnlockedAchievments["World4"] = false;
            m_AllUnlockedAchievments["PassWordMusic"] = false;
            m_AllUnlockedAchievments["PassWordImage"] = false;
        }

        /// <summary>
        /// Marks the world as unlocked, showing the unlock screen only the first time, then sets
        /// m_IsUnlocked on every act of that world. An index outside 1 to 4 skips the screen and
        /// the key but still runs the loop.
        /// </summary>
        public static void UnlockWorld(int index)
        {
            if (index == 1)
            {
                if (m_AllUnlockedAchievments["World1"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.WORLD, index);
                }
                m_AllUnlockedAchievments["World1"] = true;
            }
            else if (index == 2)
            {
                if (m_AllUnlockedAchievments["World2"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.WORLD, index);
                }
                m_AllUnlockedAchievments["World2"] = true;
            }
            else if (index == 3)
            {
                if (m_AllUnlockedAchievments["World3"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.WORLD, index);
                }
                m_AllUnlockedAchievments["World3"] = true;
            }
            else if (index == 4)
            {
                if (m_AllUnlockedAchievments["World4"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.WORLD, index);
                }
                m_AllUnlockedAchievments["World4"] = true;
            }

            // Each entry is read out, changed and stored back, so the list holds the change even
            // if LevelInformation is a value type.
            for (int i = 0; i < m_AllLevelInformation.Count; i++)
            {
                if (m_AllLevelInformation[i].m_WorldIndex == index)
                {
                    LevelInformation level = m_AllLevelInformation[i];
                    level.m_IsUnlocked = true;
                    m_AllLevelInformation[i] = level;
                }
            }
        }

        /// <summary>
        /// Grants at most one new unlock per call. Checks run in a fixed order: rope and balloon by
        /// score at 300, 600, 900 and 1200; then health, continue and music by animals at 10, 20,
        /// 40, 60 and 80; then image by score 1975. The first threshold met and not yet held is
        /// granted and blocks the rest. Example: score 650 with nothing held grants Rope1 now and
        /// Balloon1 on the next call.
        /// </summary>
        public static bool SetUnlockablesAndShowMsgBox()
        {
            bool shouldNotAddController = false;
            if (m_AllUnlockedAchievments["Rope1"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_Score >= 300)
            {
                if (m_AllUnlockedAchievments["Rope1"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.ROPE, 4);
                }
                m_AllUnlockedAchievments["Rope1"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["Balloon1"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_Score >= 600)
            {
                if (m_AllUnlockedAchievments["Balloon1"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.BALLOON, 4);
                }
                m_AllUnlockedAchievments["Balloon1"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["Rope2"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_Score >= 900)
            {
                if (m_AllUnlockedAchievments["Rope2"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.ROPE, 5);
                }
                m_AllUnlockedAchievments["Rope2"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["Balloon2"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_Score >= 1200)
            {
                if (m_AllUnlockedAchievments["Balloon2"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.BALLOON, 5);
                }
                m_AllUnlockedAchievments["Balloon2"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["Health1"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_AnimalsCollected >= 10)
            {
                if (m_AllUnlockedAchievments["Health1"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.HEALTH, 4);
                }
                m_AllUnlockedAchievments["Health1"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["Continue1"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_AnimalsCollected >= 20)
            {
                if (m_AllUnlockedAchievments["Continue1"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.CONTINUE, 4);
                }
                m_AllUnlockedAchievments["Continue1"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["Health2"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_AnimalsCollected >= 40)
            {
                if (m_AllUnlockedAchievments["Health2"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.HEALTH, 5);
                }
                m_AllUnlockedAchievments["Health2"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["Continue2"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_AnimalsCollected >= 60)
            {                
                if (m_AllUnlockedAchievments["Continue2"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.CONTINUE, 5);
                }
                m_AllUnlockedAchievments["Continue2"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["PassWordMusic"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_AnimalsCollected >= 80)
            {
                if (m_AllUnlockedAchievments["PassWordMusic"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.PASSWORD_MUSIC, 5);
                }
                m_AllUnlockedAchievments["PassWordMusic"] = true;
                shouldNotAddController = true;
            }
            if (m_AllUnlockedAchievments["PassWordImage"] == false && shouldNotAddController == false &&
                CurrentPlayerInformation.m_Score >= 1975 )
            {
                if (m_AllUnlockedAchievments["PassWordImage"] == false)
                {
                    UnlockScreen.ShowScreen(UNLOCKEDAWARD.PASSWORD_IMAGE, 5);
                }
                m_AllUnlockedAchievments["PassWordImage"] = true;
                shouldNotAddController = true;
            }
            // True means one unlock was granted and its screen shown; false means no threshold was
            // newly reached.
            return shouldNotAddController;
        }

        /// <summary>
        /// Rebuilds every unlock flag from scratch using the current totals and level states,
        /// without showing any screen. Unlike SetUnlockablesAndShowMsgBox, it sets every flag whose
        /// threshold is met at once.
        /// </summary>
        public static void SetUnlockables()
        {
            ResetUnlockables();
            if (CurrentPlayerInformation.m_Score >= 300)
            {
                m_AllUnlockedAchievments["Rope1"] = true;
            }
            if (CurrentPlayerInformation.m_Score >= 600)
            {
                m_AllUnlockedAchievments["Balloon1"] = true;
            }
            if (CurrentPlayerInformation.m_Score >= 900)
            {
                m_AllUnlockedAchievments["Rope2"] = true;
            }
            if (CurrentPlayerInformation.m_Score >= 1200)
            {
                m_AllUnlockedAchievments["Balloon2"] = true;
            }
            if (CurrentPlayerInformation.m_Score >= 1975)
            {
                m_AllUnlockedAchievments["PassWordImage"] = true;
            }
            if (CurrentPlayerInformation.m_AnimalsCollected >= 10)
            {
                m_AllUnlockedAchievments["Health1"] = true;
            }
            if (CurrentPlayerInformation.m_AnimalsCollected >= 20)
            {
                m_AllUnlockedAchievments["Continue1"] = true;
            }
            if (CurrentPlayerInformation.m_AnimalsCollected >= 40)
            {
                m_AllUnlockedAchievments["Health2"] = true;
            }
            if (CurrentPlayerInformation.m_AnimalsCollected >= 60)
            {
                m_AllUnlockedAchievments["Continue2"] = true;
            }
            if (CurrentPlayerInformation.m_AnimalsCollected >= 80)
            {
                m_AllUnlockedAchievments["PassWordMusic"] = true;
            }
            
            // Indexes 3, 7, 11 and 15 are the fourth act of worlds 1 to 4 in the order LoadLevel
            // builds, so each world flag follows the unlock state of that world's last act. The
            // list needs at least sixteen entries here.
            if (m_AllLevelInformation[3].m_IsUnlocked == true)
            {
                m_AllUnlockedAchievments["World1"] = true;
            }
            if (m_AllLevelInformation[7].m_IsUnlocked == true)
            {
                m_AllUnlockedAchievments["World2"] = true;
            }
            if (m_AllLevelInformation[11].m_IsUnlocked == true)
            {
                m_AllUnlockedAchievments["World3"] = true;
            }
            if (m_AllLevelInformation[15].m_IsUnlocked == true)
            {
                m_AllUnlockedAchievments["World4"] = true;
            }
        }
#endregion
        /// <summary>
        /// Finds the entry for the player's saved world and act, clamping each to at most 4, so
        /// world 5 act 1 maps to world 4 act 1. With no match it returns the first entry, and an
        /// empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public static LevelInformation GetLevelInformationFromCurrentPlayerInfo()
        {
            int i = 0;
            int currentActIndex = CurrentPlayerInformation.m_ActIndex;
            int currentWorldIndex = CurrentPlayerInformation.m_WorldIndex;
            if (currentActIndex > 4)
            {
                currentActIndex = 4;
            }
            if (currentWorldIndex > 4)
            {
                currentWorldIndex = 4;
            }
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                if (item.m_WorldIndex == currentWorldIndex && item.m_ActIndex == currentActIndex)
                {
                    return m_AllLevelInformation[i];
                }
                i++;
            }
            return m_AllLevelInformation[0];
        }

        /// <summary>
        /// Finds the entry by file name. It returns the first entry when none matches and throws on
        /// an empty list.
        /// </summary>
        public static LevelInformation GetLevelInformationBasedOnString(string filename)
        {
            int i = 0;
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                if (item.m_FileName == filename)
                {
                    return m_AllLevelInformation[i];
                }
                i++;
            }
            return m_AllLevelInformation[0];
        }

        /// <summary>
        /// Returns the first entry when no entry has this world and act, and throws on an empty
        /// list.
        /// </summary>
        public static LevelInformation GetLevelInformationBasedOnWorldAndAct(int world, int act)
        {
            int i = 0;
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                if (item.m_WorldIndex == world && item.m_ActIndex == act)
                {
                    return m_AllLevelInformation[i];
                }
                i++;
            }
            return m_AllLevelInformation[0];
        }

        /// <summary>
        /// Walks the list in order and returns the entry just before the first locked one, the
        /// furthest act reached. If the first act is locked it returns a default-constructed
        /// LevelInformation. Example: entries 0 to 5 unlocked and 6 locked returns entry 5, which
        /// is world 2 act 2.
        /// </summary>
        public static LevelInformation GetTheLastUnLockedLevel()
        {
            int i = 0;
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                if (item.m_IsUnlocked == false)
                {
                    if (i == 0)
                    {
                        LevelInformation emptyValue = new LevelInformation();
                        return emptyValue;
                    }
                    return m_AllLevelInformation[i-1];
                }
                i++;
            }
            // Reached only when no entry is locked, including the empty list. With entries
            // present, index 15 needs at least sixteen of them.
            if (m_AllLevelInformation.Count == 0)
            {
                return new LevelInformation();
            }
            return m_AllLevelInformation[15];
        }

        #region Save/Load
        /// <summary>
        /// Writes every act entry through SaveLoadHelper.Save, then the player record for the
        /// current slot. Names are "SaveSlot" + slot + m_FileName + ".xml", so slot 2 with
        /// m_FileName "World1Act1" gives "SaveSlot2World1Act1.xml".
        /// </summary>
        private static void SaveLevel()
        {
            string filePath = "";
            int count = 0;
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                // Set before each Save call, because SaveIndividualInfoData reads the entry from
                // this field.
                m_TempLI = m_AllLevelInformation[count];
                // LoadLevel rebuilds names from world and act, so data saved here loads back only
                // if m_FileName has the form World{w}Act{a}.
                filePath = "SaveSlot" + SaveSlotIndex + item.m_FileName + ".xml";
                SaveLoadHelper.Save(filePath, SaveIndividualInfoData);
                count+=1;
            }
            filePath = "SaveSlot" + SaveSlotIndex + "CurrentPlayerInformation.xml";
            SaveLoadHelper.Save(filePath, SavePlayerInformation);
        }

        /// <summary>
        /// The four binding files carry no slot prefix, so all slots share one set of controls.
        /// </summary>
        private static void SaveControls()
        {
            string filePath = "";
            filePath = "PlayerOneKeyBoard.xml";
            SaveLoadHelper.Save(filePath, SaveIndividualKeyPadDataOne);
            filePath = "PlayerTwoKeyBoard.xml";
            SaveLoadHelper.Save(filePath, SaveIndividualKeyPadDataTwo);
            filePath = "PlayerOneGamePad.xml";
            SaveLoadHelper.Save(filePath, SaveIndividualGamePadDataOne);
            filePath = "PlayerTwoGamePad.xml";
            SaveLoadHelper.Save(filePath, SaveIndividualGamePadDataTwo);
        }
        /// <summary>
        /// The screen size is likewise stored once, outside any slot.
        /// </summary>
        private static void SaveScreenSize()
        {
            string filePath = "ScreenSize.xml";
            SaveLoadHelper.Save(filePath, SaveScreenSizeInformation);
        }
        /// <summary>
        /// Writes the same data into the slot's storage container, one XML file per act plus
        /// CurrentPlayerInformation.xml. File.Create overwrites any existing file, and the
        /// container is disposed at the end.
        /// </summary>
        public static void SaveLevel( StorageDevice Device )
        {
            m_GameSaveRequested = false;
            device = Device;
            StorageContainer container
                = device.OpenContainer("VerticalAdventures" + SaveSlotIndex);
            string filePath;
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                filePath = Path.Combine(container.Path, item.m_FileName + ".xml");
                FileStream stream = File.Create(filePath);
                XmlSerializer serializer
                    = new XmlSerializer(typeof(LevelInformation));
                serializer.Serialize(stream, item);
                stream.Close();
            }
            filePath = Path.Combine(container.Path, "CurrentPlayerInformation.xml");
            FileStream levelStream = File.Create(filePath);
            XmlSerializer levelSerializer
                = new XmlSerializer(typeof(PlayerInformation));
            levelSerializer.Serialize(levelStream, CurrentPlayerInformation);
            levelStream.Close();
            container.Dispose();
        }

        /// <summary>
        /// Removes only the slot's World1Act1 file. CheckForAvailableSlots and LoadLevel test that
        /// file as the marker, so the slot then reads as "NewGame". The next load builds fresh
        /// defaults that overwrite the other files. A slot index outside 1 to 3, or a missing
        /// marker, changes nothing.
        /// </summary>
        private static void DeleteCurrentSaveSlot()
        {
            string filePath;
            if (SaveSlotIndex == 1)
            {
                filePath = "SaveSlot1World1Act1.xml";
                if (SaveLoadHelper.FileExists(filePath))
                {
                    SaveLoadHelper.Delete(filePath);
                    m_FirstSlotString = "NewGame";
                    m_FirstSlotEmpty = false;
                }
            }
            if (SaveSlotIndex == 2)
            {
                filePath = "SaveSlot2World1Act1.xml";
                if (SaveLoadHelper.FileExists(filePath))
                {
                    SaveLoadHelper.Delete(filePath);
                    m_SecondSlotString = "NewGame";
                    m_SecondSlotEmpty = false;
                }
            }
            if (SaveSlotIndex == 3)
            {
                filePath = "SaveSlot3World1Act1.xml";
                if (SaveLoadHelper.FileExists(filePath))
                {
                    SaveLoadHelper.Delete(filePath);
                    m_ThirdSlotString = "NewGame";
                    m_ThirdSlotEmpty = false;
                }
            }
        }

        /// <summary>
        /// Deletes World1Act1.xml in the slot's container, the marker that the device LoadLevel and
        /// slot check test, and resets that slot's label and flag.
        /// </summary>
        public static void DeleteCurrentSaveSlot(StorageDevice Device)
        {
            m_DeleteSaveSlotRequested = false;
            device = Device;
            string filePath;
            StorageContainer container;
            if (SaveSlotIndex == 1)
            {
                container = device.OpenContainer("VerticalAdventures1");
                filePath = Path.Combine(container.Path, "World1Act1.xml");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    m_FirstSlotString = "NewGame";
                    m_FirstSlotEmpty = false;
                }
                container.Dispose();
            }
            if (SaveSlotIndex == 2)
            {
                container = device.OpenContainer("VerticalAdventures2");
                filePath = Path.Combine(container.Path, "World1Act1.xml");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    m_SecondSlotString = "NewGame";
                    m_SecondSlotEmpty = false;
                }
                container.Dispose();
            }
            if (SaveSlotIndex == 3)
            {
                container = device.OpenContainer("VerticalAdventures3");
                filePath = Path.Combine(container.Path, "World1Act1.xml");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    m_ThirdSlotString = "NewGame";
                    m_ThirdSlotEmpty = false;
                }
                container.Dispose();
            }
        }

        /// <summary>
        /// Resets every slot to "NewGame", then checks each slot's World1Act1 file. For each slot
        /// that has one, it loads the player record and labels the slot with world and act, e.g.
        /// "World2-3". Each load replaces CurrentPlayerInformation, so afterwards it holds the
        /// record of the last slot found, not necessarily that of SaveSlotIndex.
        /// </summary>
        private static void CheckForAvailableSlots()
        {
            m_FirstSlotEmpty = false;
            m_SecondSlotEmpty = false;
            m_ThirdSlotEmpty = false;
            m_FirstSlotString = "NewGame";
            m_SecondSlotString = "NewGame";
            m_ThirdSlotString = "NewGame";
            string filePath = "SaveSlot1World1Act1.xml";
            if (SaveLoadHelper.FileExists(filePath))
            {
                SaveLoadHelper.Load("SaveSlot1CurrentPlayerInformation.xml", LoadPlayerInformation);
                m_FirstSlotString = "World" + CurrentPlayerInformation.m_WorldIndex + "-" + CurrentPlayerInformation.m_ActIndex;
                m_FirstSlotEmpty = true;
            }
            // In trial mode, slots 2 and 3 are labelled "Trial Lock" and never checked, even if
            // their files exist.
            if (TrialHelper.isTrial)
            {
                m_SecondSlotString = "Trial Lock";
                m_ThirdSlotString = "Trial Lock";
                return;
            }
            filePath = "SaveSlot2World1Act1.xml";
            if (SaveLoadHelper.FileExists(filePath))
            {
                SaveLoadHelper.Load("SaveSlot2CurrentPlayerInformation.xml", LoadPlayerInformation);
                m_SecondSlotString = "World" + CurrentPlayerInformation.m_WorldIndex + "-" + CurrentPlayerInformation.m_ActIndex;
                m_SecondSlotEmpty = true;
            }
            filePath = "SaveSlot3World1Act1.xml";
            if (SaveLoadHelper.FileExists(filePath))
            {
                SaveLoadHelper.Load("SaveSlot3CurrentPlayerInformation.xml", LoadPlayerInformation);
                m_ThirdSlotString = "World" + CurrentPlayerInformation.m_WorldIndex + "-" + CurrentPlayerInformation.m_ActIndex;
                m_ThirdSlotEmpty = true;
            }
        }

        /// <summary>
        /// This device version reads slots through the device field, set from the Device
        /// parameter.
        /// </summary>
        public static void CheckForAvailableSlots(StorageDevice Device)
        {
            device = Device;
            m_FirstSlotEmpty = false;
            m_SecondSlotEmpty = false;
            m_ThirdSlotEmpty = false;
            m_FirstSlotString = "NewGame";
            m_SecondSlotString = "NewGame";
            m_ThirdSlotString = "NewGame";
            string filePath;
            FileStream stream;
            XmlSerializer serializer;
            // Each slot's container is opened, tested for World1Act1.xml and disposed before the
            // next. As in the other overload, each record found replaces CurrentPlayerInformation.
            StorageContainer container = device.OpenContainer("VerticalAdventures1");
            filePath = Path.Combine(container.Path, "World1Act1.xml");
            if (File.Exists(filePath))
            {
                filePath = Path.Combine(container.Path, "CurrentPlayerInformation.xml");
                stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                serializer = new XmlSerializer(typeof(PlayerInformation));
                CurrentPlayerInformation = (PlayerInformation)serializer.Deserialize(stream);
                stream.Close();
                m_FirstSlotString = "World" + CurrentPlayerInformation.m_WorldIndex + "-" + CurrentPlayerInformation.m_ActIndex;
                m_FirstSlotEmpty = true;
            }
            container.Dispose();

            container = device.OpenContainer("VerticalAdventures2");
            filePath = Path.Combine(container.Path, "World1Act1.xml");
            if (File.Exists(filePath))
            {
                filePath = Path.Combine(container.Path, "CurrentPlayerInformation.xml");
                stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                serializer = new XmlSerializer(typeof(PlayerInformation));
                CurrentPlayerInformation = (PlayerInformation)serializer.Deserialize(stream);
                stream.Close();
                m_SecondSlotString = "World" + CurrentPlayerInformation.m_WorldIndex + "-" + CurrentPlayerInformation.m_ActIndex;
                m_SecondSlotEmpty = true;
            }
            container.Dispose();

            container = device.OpenContainer("VerticalAdventures3");
            filePath = Path.Combine(container.Path, "World1Act1.xml");
            if (File.Exists(filePath))
            {
                filePath = Path.Combine(container.Path, "CurrentPlayerInformation.xml");
                stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                serializer = new XmlSerializer(typeof(PlayerInformation));
                CurrentPlayerInformation = (PlayerInformation)serializer.Deserialize(stream);
                stream.Close();
                m_ThirdSlotString = "World" + CurrentPlayerInformation.m_WorldIndex + "-" + CurrentPlayerInformation.m_ActIndex;
                m_ThirdSlotEmpty = true;
            }
            container.Dispose();
        }

        /// <summary>
        /// Callback for SaveLoadHelper.Save: serializes m_TempLI to XML in memory and passes the
        /// bytes to writeFile under the given name.
        /// </summary>
        public static void SaveIndividualInfoData(StreamWriter writer, string fileName)
        {
            serializer = new XmlSerializer(typeof(LevelInformation));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, m_TempLI);
            SteamUtils.writeFile(fileName, stream.ToArray());
        }
        /// <summary>
        /// Same in-memory XML pattern for player one's game pad bindings.
        /// </summary>
        public static void SaveIndividualGamePadDataOne(StreamWriter writer, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStructForGamePad));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, PlayerControl.PlayerOneControlStructGamePad);
            SteamUtils.writeFile(fileName, stream.ToArray());
        }

        /// <summary>
        /// Same pattern for player one's keyboard bindings.
        /// </summary>
        public static void SaveIndividualKeyPadDataOne(StreamWriter writer, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStruct));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, PlayerControl.PlayerOneControlStruct);
            SteamUtils.writeFile(fileName, stream.ToArray());
        }
        /// <summary>
        /// Same pattern for player two's game pad bindings.
        /// </summary>
        public static void SaveIndividualGamePadDataTwo(StreamWriter writer, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStructForGamePad));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, PlayerControl.PlayerTwoControlStructGamePad);
            SteamUtils.writeFile(fileName, stream.ToArray());
        }
        /// <summary>
        /// Same pattern for player two's keyboard bindings.
        /// </summary>
        public static void SaveIndividualKeyPadDataTwo(StreamWriter writer, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStruct));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, PlayerControl.PlayerTwoControlStruct);
            SteamUtils.writeFile(fileName, stream.ToArray());
        }

        /// <summary>
        /// Serializes the current player record.
        /// </summary>
        private static void SavePlayerInformation(StreamWriter writer, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerInformation));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, CurrentPlayerInformation);
            SteamUtils.writeFile(fileName, stream.ToArray());
        }

        /// <summary>
        /// Serializes the screen size chosen in SelectSizeScreen.
        /// </summary>
        private static void SaveScreenSizeInformation(StreamWriter writer, string fileName)
        {
            serializer = new XmlSerializer(typeof(ScreenSize));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, SelectSizeScreen.ScreenSizeStruct);
            SteamUtils.writeFile(fileName, stream.ToArray());
        }
        /// <summary>
        /// Used when a slot has no save. It writes the freshly built act entries, then replaces
        /// CurrentPlayerInformation with a new record at world 1 act 1 with zero score and animals.
        /// Base limits are set by slot number before the record is saved; any other slot index
        /// leaves the limits as the new record has them.
        /// </summary>
        private static void SaveNewLevelInformationData()
        {
            string filePath = "";
            int count = 0;
            foreach (LevelInformation item in m_AllLevelInformation)
            {
                m_TempLI = m_AllLevelInformation[count];
                filePath = "SaveSlot" + SaveSlotIndex + item.m_FileName + ".xml";
                SaveLoadHelper.Save(filePath, SaveIndividualInfoData);
                count += 1;
            }
            filePath = "SaveSlot" + SaveSlotIndex + "CurrentPlayerInformation.xml";
            CurrentPlayerInformation = new PlayerInformation();
            CurrentPlayerInformation.m_ActIndex = 1;
            CurrentPlayerInformation.m_WorldIndex = 1;
            CurrentPlayerInformation.m_Score = 0;
            CurrentPlayerInformation.m_AnimalsCollected = 0;
            // The slot number alone picks the base limits here: slot 1 Tobe, slot 2 Nana, slot 3
            // coop.
            if (SaveSlotIndex == 1)
            {
                SetCurrentLevelInformationToTobe();
            }
            else if (SaveSlotIndex == 2)
            {
                SetCurrentLevelInformationToNana();
            }
            else if (SaveSlotIndex == 3)
            {
                SetCurrentLevelInformationToCoop();
            }
            SaveLoadHelper.Save(filePath, SavePlayerInformation);
        }

        /// <summary>
        /// Does nothing; the Request methods do their work at once when called.
        /// </summary>
        public static void Update()
        {
        }

        /// <summary>
        /// Deletes the slot's marker file at once; nothing is queued.
        /// </summary>
        public static void RequestDeleteSaveSlot()
        {
            DeleteCurrentSaveSlot();
        }

        /// <summary>
        /// Refreshes the three slot labels and flags, which also replaces CurrentPlayerInformation.
        /// </summary>
        public static void RequestCheckSaveSlot()
        {
            CheckForAvailableSlots();
        }

        /// <summary>
        /// Writes the four shared binding files at once.
        /// </summary>
        public static void RequestSaveControls()
        {
            SaveControls();
        }

        /// <summary>
        /// Writes the screen size file at once.
        /// </summary>
        public static void RequestSaveScreenSize()
        {
            SaveScreenSize();
        }

        /// <summary>
        /// Saves all act entries and the player record for SaveSlotIndex at once.
        /// </summary>
        public static void RequestSave()
        {
            SaveLevel();
        }

        private static void SaveToSteam()
        {
        }

        private static void LoadFromSteam()
        {
        }

        /// <summary>
        /// Loads the current slot's progress first, then the shared control bindings, then the
        /// screen size, which ends by updating the scale matrix.
        /// </summary>
        public static void RequestLoad()
        {
            LoadLevel();
            LoadControls();
            LoadScreenSize();
        }

        /// <summary>
        /// Callback for SaveLoadHelper.Load: reads the file's bytes through readFile and
        /// deserializes player one's game pad bindings from them.
        /// </summary>
        public static void LoadIndividualGamePadDataOne(StreamReader reader, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStructForGamePad));

            byte[] file_array = SteamUtils.readFile(fileName);
            MemoryStream stream = new MemoryStream(file_array);
            PlayerControl.PlayerOneControlStructGamePad = (PlayerControlsStructForGamePad)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Same read pattern for player one's keyboard bindings.
        /// </summary>
        public static void LoadIndividualKeyPadDataOne(StreamReader reader, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStruct));

            byte[] file_array = SteamUtils.readFile(fileName);
            MemoryStream stream = new MemoryStream(file_array);
            PlayerControl.PlayerOneControlStruct = (PlayerControlsStruct)serializer.Deserialize(stream);
        }
        /// <summary>
        /// Same read pattern for player two's game pad bindings.
        /// </summary>
        public static void LoadIndividualGamePadDataTwo(StreamReader reader, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStructForGamePad));

            byte[] file_array = SteamUtils.readFile(fileName);
            MemoryStream stream = new MemoryStream(file_array);
            PlayerControl.PlayerTwoControlStructGamePad = (PlayerControlsStructForGamePad)serializer.Deserialize(stream);
        }
        /// <summary>
        /// Same read pattern for player two's keyboard bindings.
        /// </summary>
        public static void LoadIndividualKeyPadDataTwo(StreamReader reader, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerControlsStruct));

            byte[] file_array = SteamUtils.readFile(fileName);
            MemoryStream stream = new MemoryStream(file_array);
            PlayerControl.PlayerTwoControlStruct = (PlayerControlsStruct)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Appends rather than replaces, so LoadLevel clears the list first and calls this in
        /// world-then-act order to give each entry its index.
        /// </summary>
        public static void LoadIndividualLevelInfo(StreamReader reader, string fileName)
        {
            serializer = new XmlSerializer(typeof(LevelInformation));

            byte[] file_array = SteamUtils.readFile(fileName);
            MemoryStream stream = new MemoryStream(file_array);
            m_AllLevelInformation.Add((LevelInformation)serializer.Deserialize(stream));
        }

        /// <summary>
        /// Replaces CurrentPlayerInformation with the deserialized record.
        /// </summary>
        public static void LoadPlayerInformation(StreamReader reader, string fileName)
        {
            serializer = new XmlSerializer(typeof(PlayerInformation));

            byte[] file_array = SteamUtils.readFile(fileName);
            MemoryStream stream = new MemoryStream(file_array);
            CurrentPlayerInformation = (PlayerInformation)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Sets the screen size that LoadScreenSize then applies.
        /// </summary>
        private static void LoadScreenSizeInformation(StreamReader reader, string fileName)
        {
            serializer = new XmlSerializer(typeof(ScreenSize));

            byte[] file_array = SteamUtils.readFile(fileName);
            MemoryStream stream = new MemoryStream(file_array);
            SelectSizeScreen.ScreenSizeStruct = ((ScreenSize)serializer.Deserialize(stream));
        }

        /// <summary>
        /// Treats the slot as fresh or saved according to whether its World1Act1 file exists.
        /// </summary>
        private static void LoadLevel()
        {
            m_AllLevelInformation.Clear();
            string filePath = "SaveSlot" + SaveSlotIndex + "World1Act1.xml";

            if (!SaveLoadHelper.FileExists(filePath))
            {
                // Need to generate new levels ( 4 worlds of 4 acts )
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 1, false, 5, 100, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 2, false, 5, 110, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 3, false, 5, 110, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 4, false, 5, 120, 0, 0));

                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 1, false, 5, 91, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 2, false, 5, 122, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 3, false, 5, 123, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 4, false, 5, 128, 0, 0));
       
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 1, false, 5, 130, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 2, false, 5, 130, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 3, false, 5, 110, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 4, false, 5, 130, 0, 0));

                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 1, false, 5, 121, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 2, false, 5, 120, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 3, false, 5, 130, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 4, false, 5, 200, 0, 0));

                // Writes the fresh entries and a new player record for this slot, so the marker
                // now exists and the next load takes the saved branch. The unlock flags are then
                // rebuilt from that record.
                SaveNewLevelInformationData();
                SetUnlockables();
                LoadTextures();

                return;
            }
            // Loads sixteen files, worlds 1 to 4 and acts 1 to 4, so index = (world - 1) * 4 +
            // (act - 1). Example: World3Act2 lands at index 9.
            for (int i = 1; i <= 4 ; i ++ )
            {
                for ( int j = 1 ; j <= 4 ; j++ )
                {
                    filePath = "SaveSlot" + 
                    SaveSlotIndex +
                    "World" + i +
                    "Act" + j + ".xml";
                    SaveLoadHelper.Load(filePath, LoadIndividualLevelInfo);
                }
            }
            filePath = "SaveSlot" + SaveSlotIndex + "CurrentPlayerInformation.xml";
            SaveLoadHelper.Load(filePath, LoadPlayerInformation);
            // The unlock flags depend on both the level list and the player record, so this runs
            // after both are loaded.
            SetUnlockables();
            LoadTextures();
        }

        /// <summary>
        /// Only player one's keyboard file is tested. If it is missing, all four bindings get
        /// defaults and nothing is read; otherwise all four files are loaded.
        /// </summary>
        private static void LoadControls()
        {
            string filePath = "PlayerOneKeyBoard.xml";
            if (!SaveLoadHelper.FileExists(filePath))
            {
                PlayerControl.PlayerOneControlStruct
                = new PlayerControlsStruct(Keys.K, Keys.J, Keys.L, Keys.S, Keys.W, Keys.S, Keys.A, Keys.D, Keys.Escape);
                PlayerControl.PlayerTwoControlStruct
                    = new PlayerControlsStruct(Keys.NumPad2, Keys.NumPad1, Keys.NumPad3, Keys.Down, Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.NumPad4);

                PlayerControl.PlayerOneControlStructGamePad
                = new PlayerControlsStructForGamePad(1, 3, 2, 4, -1, -1, -1, -1, 10);
                PlayerControl.PlayerTwoControlStructGamePad
                = new PlayerControlsStructForGamePad(1, 3, 2, 4, -1, -1, -1, -1, 10);
                return;
            }
            filePath = "PlayerOneKeyBoard.xml";
            SaveLoadHelper.Load(filePath, LoadIndividualKeyPadDataOne);
            filePath = "PlayerTwoKeyBoard.xml";
            SaveLoadHelper.Load(filePath, LoadIndividualKeyPadDataTwo);
            filePath = "PlayerOneGamePad.xml";
            SaveLoadHelper.Load(filePath, LoadIndividualGamePadDataOne);
            filePath = "PlayerTwoGamePad.xml";
            SaveLoadHelper.Load(filePath, LoadIndividualGamePadDataTwo);
        }

        /// <summary>
        /// The scale update runs whether or not a saved size was found, using whatever
        /// ScreenSizeStruct holds.
        /// </summary>
        public static void LoadScreenSize()
        {
            string filePath = "ScreenSize.xml";
            if (SaveLoadHelper.FileExists(filePath))
            {
                SaveLoadHelper.Load(filePath, LoadScreenSizeInformation);
            }

            SelectSizeScreen.UpdateMatrixScale();
        }

        /// <summary>
        /// As with LoadLevel, the list is cleared first because entries are appended. The container
        /// comes from the device field, set from the Device parameter.
        /// </summary>
        public static void LoadLevel( StorageDevice Device )
        {
            m_AllLevelInformation.Clear();
            device = Device;
            StorageContainer container
                    = device.OpenContainer("VerticalAdventures" + SaveSlotIndex);
            string worldAndLevel = Path.Combine(container.Path, "World1Act1.xml");
            // As in the other overload, World1Act1.xml in the container marks a saved slot.
            if (!File.Exists(worldAndLevel))
            {
                // Need to generate new levels ( 4 worlds of 4 acts )
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 1, false, 5, 100, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 2, false, 5, 110, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 3, false, 5, 110, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 1, 4, false, 5, 120, 0, 0));

                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 1, false, 5, 90, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 2, false, 5, 120, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 3, false, 5, 120, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 2, 4, false, 5, 130, 0, 0));

                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 1, false, 5, 130, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 2, false, 5, 130, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 3, false, 5, 80, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 3, 4, false, 5, 130, 0, 0));

                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 1, false, 5, 120, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 2, false, 5, 120, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 3, false, 5, 120, 0, 0));
                m_AllLevelInformation.Add(new LevelInformation(0, 0, 0, 4, 4, false, 5, 200, 0, 0));

                // SaveNewLevelInformationData writes through SaveLoadHelper with slot-prefixed
                // names, not into this container, so the container is closed first.
                container.Dispose();
                SaveNewLevelInformationData();
                SetUnlockables();
                LoadTextures();
                return;
            }
            string filePath;
            FileStream stream;
            XmlSerializer serializer;
            // Reads the sixteen act files in world-then-act order, matching the index layout the
            // rest of the helper relies on.
            for (int i = 1; i <= 4; i++)
            {
                for (int j = 1; j <= 4; j++)
                {
                    filePath = Path.Combine(container.Path, "World" + i +
                        "Act" + j + ".xml");
                    stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                    serializer = new XmlSerializer(typeof(LevelInformation));
                    m_AllLevelInformation.Add((LevelInformation)serializer.Deserialize(stream));
                    stream.Close();
                }
            }
            filePath = Path.Combine(container.Path, "CurrentPlayerInformation.xml");
            stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
            serializer = new XmlSerializer(typeof(PlayerInformation));
            CurrentPlayerInformation = (PlayerInformation)serializer.Deserialize(stream);
            // Runs after the player record is read, since SetUnlockables uses its score and
            // animals.
            SetUnlockables();
            stream.Close();
            container.Dispose();
            LoadTextures();
        }
#endregion

        /// <summary>
        /// Loads the level definition list through the content pipeline and maps each entry by
        /// LevelName. A repeated name keeps the later entry in the map but appears twice in the
        /// name list. It then loads each level's obstacle sections.
        /// </summary>
        public static void Load( Game inGame, string inFileName )
        {
            // Replaces the stored list, while the map and name list are added to, not cleared.
            m_AllLevelData = inGame.Content.Load<List<LevelData>>(inFileName);
            foreach (var item in m_AllLevelData)
            {
                m_LevelMap[item.LevelName] = item;
                m_NameList.Add(item.LevelName);
                ObstacleDataHelper.Load(inGame, item.SectionNames);
            }
        }

        public static void LoadTextures()
        {
        }

        /// <summary>
        /// Adds or overwrites the map entry only. m_NameList and m_AllLevelData are not changed, so
        /// a new name is reachable by GetLevelDataGivenName but not listed.
        /// </summary>
        public static void ReplaceLevelData( string inName,  LevelData inData )
        {
            m_LevelMap[inName] = inData;
        }
       

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a name not in the map.
        /// </summary>
        public static LevelData GetLevelDataGivenName( string inName )
        {
            return m_LevelMap[inName];
        }

        /// <summary>
        /// Coop matches Tobe's continues, balloons and ropes but starts with one health, like Nana.
        /// </summary>
        private static void SetCurrentLevelInformationToCoop()
        {
            CurrentPlayerInformation.m_MaxHealth = 1;
            CurrentPlayerInformation.m_MaxContinue = 3;
            CurrentPlayerInformation.m_MaxBalloon = 2;
            CurrentPlayerInformation.m_MaxRope = 2;
        }

        /// <summary>
        /// Tobe has the highest base limits of the three. UpdateCurrentPlayerInfo later caps each
        /// limit at 5.
        /// </summary>
        private static void SetCurrentLevelInformationToTobe()
        {
            CurrentPlayerInformation.m_MaxHealth = 3;
            CurrentPlayerInformation.m_MaxContinue = 3;
            CurrentPlayerInformation.m_MaxBalloon = 2;
            CurrentPlayerInformation.m_MaxRope = 2;
        }


        /// <summary>
        /// Nana has the lowest base limits. UpdateCurrentPlayerInfo caps her health at 4 and her
        /// ropes and balloons at 3.
        /// </summary>
        private static void SetCurrentLevelInformationToNana()
        {
            CurrentPlayerInformation.m_MaxHealth = 1;
            CurrentPlayerInformation.m_MaxContinue = 3;
            CurrentPlayerInformation.m_MaxBalloon = 1;
            CurrentPlayerInformation.m_MaxRope = 1;
        }
    }
}
