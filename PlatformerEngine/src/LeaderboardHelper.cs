/*
 * Locates Steam leaderboards named "Total Score 1", "Total Score 2" and so on one after another,
 * and keeps each one found with its world number. Each find callback stores the board and starts
 * the next search, while downloads run one board at a time from a queue of board IDs that the
 * download callback drains. It also uploads a score to a board by name and computes scores. In
 * trial mode the init, redownload and upload methods return without calling Steam.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PlatformerEngine
{
    static class LeaderboardHelper
    {
        /// <summary>
        /// Delegates stay referenced in static fields for as long as the native callbacks may fire.
        /// </summary>
        static OnFindLeaderboardCallback myFindCallBack;
        static OnDownloadScoreCallback myDownloadCallBack;

        static public string ESCAPE_TIME = "Escape Time";
        /// <summary>
        /// Trailing space lets the board number be appended directly, giving "Total Score 1".
        /// </summary>
        static public string TOTAL_SCORE = "Total Score ";
        /// <summary>
        /// Number of searches issued; the next board searched is count + 1.
        /// </summary>
        static int count = 0;

        static public List<LeaderboardOfWorld> leaderboardList;

        static public List<ulong> toDownloadBuffer;

        /// <summary>
        /// True while a download chain runs; DownloadScoreAgain is ignored while it is set.
        /// </summary>
        static bool isDownloading;

        static public void InitLeaderboard()
        {
            isDownloading = false;
            if (TrialHelper.isTrial)
                return;
            myFindCallBack = new OnFindLeaderboardCallback(SetLeaderboardID);
            myDownloadCallBack = new OnDownloadScoreCallback(RecieveScoreCallback);

            SteamUtils.leaderboardInit(myFindCallBack, myDownloadCallBack);
            FindNextLeaderboard();
            leaderboardList = new List<LeaderboardOfWorld>();
            toDownloadBuffer = new List<ulong>();
        }

        public static void FindNextLeaderboard()
        {
            // With count 0 this searches "Total Score 1" and count becomes 1.
            String boardToFind = TOTAL_SCORE + (count + 1);
            SteamUtils.findLeaderboard(boardToFind);
            count++;
        }

        private static void SetLeaderboardID([MarshalAs(UnmanagedType.LPStr)]String name, ulong id)
        {
            LeaderboardOfWorld newLeaderBoard = new LeaderboardOfWorld();

            newLeaderBoard.ID = id;
            newLeaderBoard.name = name;
            // Ten slots, matching the ten entries the download callback is marshalled with.
            newLeaderBoard.leaderBoardEntrys = new New_LeaderboardEntry_t[10];
            // Takes only the final character of the name, e.g. "Total Score 3" gives world 3.
            newLeaderBoard.worldNum = Convert.ToInt32(name.Remove(0, name.Length - 1));
            leaderboardList.Add(newLeaderBoard);
            Console.WriteLine("lb.worldNum: " + newLeaderBoard.worldNum);

            // Only download if nothing else is going to be downloaded
            // and add to list
            if (toDownloadBuffer.Count == 0)
            {
                // Downloading starts at once only when the queue is empty; the ID is then added at
                // index 0, which the receive callback removes when its scores arrive. Otherwise
                // the running chain reaches this ID later.
                SteamUtils.downloadLeaderboardScore(id);
                isDownloading = true;
            }
            toDownloadBuffer.Add(id);
            // Each found board starts the search for the next number.
            FindNextLeaderboard();
        }

        public static void DownloadScoreAgain()
        {
            if (TrialHelper.isTrial || isDownloading)
                return;
            isDownloading = true;
            // Queue is rebuilt from every known board, replacing whatever it held.
            toDownloadBuffer.Clear();
            for (int i = 0; i < leaderboardList.Count; i++)
            {
                toDownloadBuffer.Add(leaderboardList[i].ID);
            }
            TryStartDownloadScore();
        }

        private static void TryStartDownloadScore()
        {
            if (toDownloadBuffer.Count == 0)
                return;
            // Downloads only the first ID; RecieveScoreCallback continues the chain through the
            // rest.
            SteamUtils.downloadLeaderboardScore(toDownloadBuffer[0]);
        }

        private static void RecieveScoreCallback([MarshalAs(UnmanagedType.LPArray, SizeConst = 10)]New_LeaderboardEntry_t[] entryArray, ulong boardID)
        {
            Console.WriteLine(entryArray);
            for (int i = 0; i < leaderboardList.Count; i++)
            {
                // Entries are copied into every board with this ID, one slot per returned entry.
                if (leaderboardList[i].ID == boardID)
                {
                    for (int j = 0; j < entryArray.Length; j++)
                    {
                        leaderboardList[i].leaderBoardEntrys[j] = entryArray[j];
                    }
                }
            }
            // Removing the finished ID brings the next queued one to index 0, which is downloaded
            // next; the flag is cleared only when the queue empties.
            toDownloadBuffer.Remove(boardID);
            if (toDownloadBuffer.Count > 0)
            {
                SteamUtils.downloadLeaderboardScore(toDownloadBuffer[0]);
                return;
            }
            isDownloading = false;
        }

        public static void AddHighscore(string boardName, int score)
        {
            if(TrialHelper.isTrial)
                return;

            ulong newID = 0;

            Console.WriteLine("high score board: " + boardName);

            for(int j = 0; j < leaderboardList.Count; j++)
            {
                // Exact name match; the score goes to the first matching board, and with no match
                // nothing is uploaded.
                if(leaderboardList[j].name != boardName)
                {
                    continue;
                }

                newID = (ulong)leaderboardList[j].ID;
                SteamUtils.uploadLeaderboardScore(newID, score);
                break;
                            
            }
        }

        public static int CalculateScore(int time, int treasures, int animals)
        {
            int score;
            
            // Each time unit and treasure is worth 100 and each animal 1000, e.g. time 90, 3
            // treasures, 2 animals gives 9000 + 300 + 2000 = 11300.
            score = (time * 100) + (treasures * 100) + (animals * 1000);

            return score;
        }
    }
}
