/*
 * A static bridge to the native SteamWrapper library through P/Invoke. Most public methods forward
 * to one extern entry point. Some also adapt data: getPlayerName decodes a byte buffer, readFile
 * sizes its buffer from a file-size query, and writeFile stores its result for getLastSuccess.
 * Leaderboard results flow back through the two delegates given to leaderboardInit. Achievements
 * are addressed by integer index, in the order of EAchievements.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PlatformerEngine
{
    public static class SteamUtils
    {
        public const uint APP_ID = 0;
        public const uint APP_ID_TRIAL = 0;

        #region DLL entry points
        /// <summary>
        /// Native bool results are marshalled as one byte (I1) rather than the default four-byte
        /// Win32 BOOL, so the native side must return a single-byte value.
        /// </summary>
        [DllImport("SteamWrapper", EntryPoint = "steam_restartAppIfNecessary")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_restartAppIfNecessary(uint appID);

        [DllImport("SteamWrapper", EntryPoint = "steam_init")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_init();

        [DllImport("SteamWrapper", EntryPoint = "steam_shutdown")]
        private static extern void steam_shutdown();

        /// <summary>
        /// Native code fills the buffer and returns the byte count; getPlayerName decodes only that
        /// many bytes.
        /// </summary>
        [DllImport("SteamWrapper", EntryPoint = "steam_getPlayerName")]
        private static extern Int32 steam_getPlayerName([Out] byte[] buffer, Int32 bufferSize);

        [DllImport("SteamWrapper", EntryPoint = "ach_init")]
        private static extern void ach_init();

        [DllImport("SteamWrapper", EntryPoint = "ach_cleanup")]
        private static extern void ach_cleanup();

        [DllImport("SteamWrapper", EntryPoint = "steam_runCallbacks")]
        private static extern void steam_runCallbacks();

        [DllImport("SteamWrapper", EntryPoint = "ach_isInitialized")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool ach_isInitialized();

        [DllImport("SteamWrapper", EntryPoint = "ach_isUnlocked")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool ach_isUnlocked(Int32 index);

        [DllImport("SteamWrapper", EntryPoint = "ach_unlock")]
        private static extern void ach_unlock(Int32 index);

        [DllImport("SteamWrapper", EntryPoint = "ach_clearAll")]
        private static extern void ach_clearAll();

        /// <summary>
        /// Each filename is passed as a null-terminated ANSI string (LPStr), so characters outside
        /// the system code page do not survive the call.
        /// </summary>
        [DllImport("SteamWrapper", EntryPoint = "steam_getFileSize")]
        private static extern Int32 steam_getFileSize([MarshalAs(UnmanagedType.LPStr)] string filename);

        [DllImport("SteamWrapper", EntryPoint = "steam_writeFile")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_writeFile([MarshalAs(UnmanagedType.LPStr)] string filename, [In] byte[] data, Int32 len);

        [DllImport("SteamWrapper", EntryPoint = "steam_readFile")]
        private static extern Int32 steam_readFile([MarshalAs(UnmanagedType.LPStr)] string filename, [Out] byte[] buffer, Int32 len);

        [DllImport("SteamWrapper", EntryPoint = "steam_fileExists")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_fileExists([MarshalAs(UnmanagedType.LPStr)] string filename);

        [DllImport("SteamWrapper", EntryPoint = "steam_deleteFile")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_deleteFile([MarshalAs(UnmanagedType.LPStr)] string filename);

        [DllImport("SteamWrapper", EntryPoint = "steam_activeConnection")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_activeConnection();

        /// <summary>
        /// The delegates are marshalled to native function pointers, but the marshaller does not
        /// keep them alive. The caller must keep references for as long as native code may call
        /// them.
        /// </summary>
        [DllImport("SteamWrapper", EntryPoint = "leaderboard_init")]
        private static extern void leaderboard_init(OnFindLeaderboardCallback f, OnDownloadScoreCallback f2);

        [DllImport("SteamWrapper", EntryPoint = "leaderboard_cleanup")]
        private static extern void leaderboard_cleanup();

        [DllImport("SteamWrapper", EntryPoint = "steam_findLeaderboard")]
        private static extern void steam_findLeaderboard([MarshalAs(UnmanagedType.LPStr)] string leaderboardName);

        [DllImport("SteamWrapper", EntryPoint = "steam_uploadLeaderboardScore")]
        private static extern void steam_uploadLeaderboardScore(UInt64 scoreboardID, Int32 score);

        [DllImport("SteamWrapper", EntryPoint = "steam_downloadLeaderboardScore")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_downloadLeaderboardScore(UInt64 scoreboardID);

        [DllImport("SteamWrapper", EntryPoint = "steam_subscribed")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool steam_subscribed();

        [DllImport("SteamWrapper", EntryPoint = "get_appID")]
        private static extern UInt32 get_appID();

        [DllImport("SteamWrapper", EntryPoint = "get_result")]
        private static extern int get_result();
        [DllImport("SteamWrapper", EntryPoint = "gameOverlay")]
        private static extern void gameOverlay();

       [DllImport("SteamWrapper", EntryPoint = "activateGameOverlayToStore")]
        private static extern void activateGameOverlayToStore(uint id);
        #endregion

        /// <summary>
        /// Values follow declaration order, from COMPLETE_TOBE = 0 to GRAND_PYRAMID_COMPLETE = 12.
        /// Inserting or reordering members changes which index the achievement methods send.
        /// </summary>
        public enum EAchievements
        {
            COMPLETE_TOBE,
            COMPLETE_NANA,
			COMPLETE_COOP,
			COLLECT_TREASURES,
			COLLECT_ANIMALS,
			ESCAPE_MYSTIC_CAVE_SPEED,
			ESCAPE_FROZEN_CAVERN_SPEED,
			ESCAPE_PHOENIX_CAVE_SPEED,
			ESCAPE_GRAND_PYRAMID,
			MYSTIC_CAVE_COMPLETE,
			FROZERN_CAVERN_COMPLETE,
			PHOENIX_CAVE_COMPLETE,
			GRAND_PYRAMID_COMPLETE
        };

        /// <summary>
        /// Numbered explicitly so the integer sent for each member does not depend on declaration
        /// order.
        /// </summary>
        public enum ELeaderboardUploadScoreMethod
        {
            k_ELeaderboardUploadScoreMethodNone = 0,
            k_ELeaderboardUploadScoreMethodKeepBest = 1,
            k_ELeaderboardUploadScoreMethodForceUpdate = 2,
        };

        public enum EUniverse
        {
            k_EUniverseInvalid = 0,
            k_EUniversePublic = 1,
            k_EUniverseBeta = 2,
            k_EUniverseInternal = 3,
            k_EUniverseDev = 4,
            k_EUniverseRC = 5,
            k_EUniverseMax = 6
        };

        public static bool steamSucess;
        /// <summary>
        /// Result of the most recent writeFile; false until the first write.
        /// </summary>
        static bool lastSuccess;

        public static bool init()
        {
            return steam_init();
        }

        public static void shutdown()
        {
            steam_shutdown();
        }

        public static bool restartAppIfNecessary(uint ID)
        {
            return steam_restartAppIfNecessary(ID);

        }

        public static string getPlayerName()
        {
            // Names longer than 256 bytes cannot be returned in full. GetString throws if the
            // returned size is negative or above 256.
            byte[] bytes = new byte[256];
            int size = steam_getPlayerName(bytes, bytes.Length);
            string s = System.Text.Encoding.UTF8.GetString(bytes, 0, size);
            return s;
        }

        public static void achievementInit()
        {
            ach_init();
        }

        public static void achievementCleanup()
        {
            ach_cleanup();
        }

        public static void runCallbacks()
        {
            steam_runCallbacks();
        }

        public static bool achievementIsInitialized()
        {
            return ach_isInitialized();
        }

        public static bool achievementIsUnlocked(int index)
        {
            return ach_isUnlocked(index);
        }

        public static void achievementUnlock(int index)
        {
            ach_unlock(index);
        }

        public static void achievementClearAll()
        {
            ach_clearAll();
        }

        public static int getFileSize(string fileName)
        {
            return steam_getFileSize(fileName);
        }

        /// <summary>
        /// A null data array throws at data.Length before the native call, and lastSuccess keeps
        /// its previous value.
        /// </summary>
        public static bool writeFile(string fileName, byte[] data)
        {
            lastSuccess = steam_writeFile(fileName, data, data.Length);
            return lastSuccess;
        }

        public static bool getLastSuccess()
        {
            return lastSuccess;
        }

        /// <summary>
        /// Returns null when the reported size is zero or negative. Otherwise it returns a buffer
        /// of exactly that size, after the native read has filled it.
        /// </summary>
        public static byte[] readFile(string fileName)
        {
            byte[] bytes = null;
            int size = getFileSize(fileName);
            if (size > 0)
            {
                bytes = new byte[size];
                steam_readFile(fileName, bytes, size);
            }

            return bytes;
        }

        public static bool fileExists(string fileName)
        {
            steam_fileExists(fileName);
            // The second query's result is the one returned.
            return steam_fileExists(fileName);
        }

        public static bool deleteFile(string fileName)
        {
            return steam_deleteFile(fileName);
        }

        public static bool activeConnection()
        {
            return steam_activeConnection();
        }

        /// <summary>
        /// Registers the find and download callbacks with the native side before any leaderboard
        /// request is made.
        /// </summary>
        public static void leaderboardInit(OnFindLeaderboardCallback f, OnDownloadScoreCallback f2)
        {
            leaderboard_init(f, f2);
        }

        public static void leaderboardCleanup()
        {
            leaderboard_cleanup();
        }

        public static void findLeaderboard(string name)
        {
            steam_findLeaderboard(name);
        }

        /// <summary>
        /// The board ID is a 64-bit handle, passed unchanged to the native upload.
        /// </summary>
        public static void uploadLeaderboardScore(UInt64 boardID, int score)
        {
            steam_uploadLeaderboardScore(boardID, score);
        }

        public static bool downloadLeaderboardScore(UInt64 boardID)
        {
            return steam_downloadLeaderboardScore(boardID);
        }

        public static bool gameSubscribed()
        {
            return steam_subscribed();
        }

        public static uint getAppID()
        {
            return get_appID();
        }

        public static int getResult()
        {
            return get_result();
        }
        public static void overlay()
        {
            gameOverlay();
        }

        public static void activateStoreOverlay(uint id)
        {
            activateGameOverlayToStore(id);
        }
    }
}
