/*
 * Declares the shared enumerations and plain data structs that the engine uses to name states and
 * modes and to carry player, screen and leaderboard data. None of these types has behaviour. Each
 * enum takes the default int values 0, 1, 2 and so on in declaration order, so reordering or
 * inserting members shifts the numbers behind any stored or compared value. The leaderboard entry
 * struct and the two delegates carry marshalling attributes, so their string and array handling
 * follow interop rules when they cross into unmanaged code.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using Soopah.Xna.Input;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Content;

namespace PlatformerEngine
{
    #region enum
    public enum ASCENDINGSTATE
    {
        NONE,
        UP,
        DOWN,
        START
    }
    public enum AddMode
    {
        OBSTACLES,
        TRAPS,
        COLLECTIBLES,
        OVERLAY,
        ENEMIES
    }
    /// <summary>
    /// Has no access modifier, so it is internal and usable only inside this assembly;
    /// GamePlayStates below is the same.
    /// </summary>
    enum CutsceneFlipState
    {
        FIRST,
        FIRSTUP,
        SECONDUP,
        SECOND
    }
    public enum DIRECTION
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        CENTER
    }
    public enum DRAWDEPTH
    {
        MIDDLE,
        BACK,
        FRONT
    }
    public enum ENEMYJUMPSTATE
    {
        IDLE,
        JUMPED,
        FALLING
    }
    public enum GATESTATES
    {
        CLOSED,
        OPENED,
        CLOSING,
        OPENING
    }
    public enum GameMode
    {
        EDIT,
        PLAY,
    }
    public enum GamePlayMode
    {
        DESCENDING,
        ASCENDING,
        MINI_GAME
    }
    enum GamePlayStates
    {
        DESCENDING,
        ASCENDING,
    }
    public enum LEVELSELECTOPTIONS
    {
        WORLD,
        HISCORE,
        CONFIRMATION
    }
    public enum MINIGAMERESULT
    {
        VERYGOOD,
        GOOD,
        BAD,
        NO_RESULTS
    }
    public enum MenuScreen
    {
        MAIN_SCREEN,
        OPTION_SCREEN,
        HELP_SCREEN,
        CREDIT_SCREEN,
        END_SCREEN,
        GAME_SCREEN,
        HIDE_SCREEN,
        NEXT_SCREEN,
        PREVIOUS_SCREEN,
        QUIT_SCREEN,
        CONTINUE_SCREEN,
        LEVELSELECT_SCREEN,
        CONFIRMEXIT_SCREEN,
        RETRY_SCREEN,
        MOVELIST_SCREEN,
        MORE_TOBE,
        BUY_GAME_SCREEN,
        LEADERBOARD_SCREEN
    }
    public enum SCREENEFFECTS
    {
        CINEMATIC,
        FLASH_WHITE,
        FLASH_BLACK,
        BLINK_BLACK,
        OPEN_BLINK,
        FLASH_DELAY,
        NONE
    }
    public enum SPRINGSTATE
    {
        NORMAL,
        READY,
        LAUNCHED,
        SPRUNG,
    }
    public enum UNLOCKEDAWARD
    {
        ROPE,
        BALLOON,
        HEALTH,
        CONTINUE,
        WORLD,
        PASSWORD_MUSIC,
        PASSWORD_IMAGE,
    }
    #endregion
    #region struct
    /// <summary>
    /// Groups the entries for one world's board with that world's number, a name and a 64-bit ID;
    /// the ID has the same UInt64 type as the board ID handed to the download callback.
    /// </summary>
    public struct LeaderboardOfWorld
    {
        public New_LeaderboardEntry_t[] leaderBoardEntrys;
        public int worldNum;
        public string name;
        public UInt64 ID;
    }
    public struct New_LeaderboardEntry_t
    {
        /// <summary>
        /// STEAM ID CSteamID
        /// </summary>
        public UInt32 m_steamUserID;
        // name others have to the user
        [MarshalAs(UnmanagedType.LPStr)]
        public string m_steamUserName;
        public Int32 m_nGlobalRank;
        public Int32 m_nScore;
    }
    /// <summary>
    /// SizeConst = 10 makes the marshaller build an array of exactly ten entries when unmanaged
    /// code invokes this delegate, however many ranks the board holds.
    /// </summary>
    public delegate void OnDownloadScoreCallback(
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 10)] New_LeaderboardEntry_t[] ids, UInt64 boardID
    );
    /// <summary>
    /// The name is marshalled from a null-terminated ANSI string pointer.
    /// </summary>
    public delegate void OnFindLeaderboardCallback(
        [MarshalAs(UnmanagedType.LPStr)] string name, UInt64 p
    );
    public struct PlayerInformation
    {
        public int m_Score;
        public int m_AnimalsCollected;
        public int m_WorldIndex;
        public int m_ActIndex;
        public int m_ScoreMax;
        public int m_AnimalsMax;
        public int m_MaxHealth;
        public int m_MaxContinue;
        public int m_MaxRope;
        public int m_MaxBalloon;
        public int m_TotalScore;
    }
    /// <summary>
    /// Serializable allows runtime serialization, which covers both public fields, so the scale and
    /// the full-screen flag are stored together.
    /// </summary>
    [Serializable]
    public struct ScreenSize
    {
        public Vector2 ScreenScale;
        public bool IsFullScreen;
    }
    #endregion
}
