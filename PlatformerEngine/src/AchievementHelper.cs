/*
 * Keeps a name-to-flag achievement dictionary and two four-entry escape-time tables, and unlocks
 * Steam achievements through SteamUtils, doing nothing in trial mode.
 */
using System.Collections.Generic;

namespace PlatformerEngine
{
    static class AchievementHelper
    {
        static public Dictionary<string, bool> ListOfAchievements = new Dictionary<string, bool>();
        public static double[] TOBE_ESCAPE_TIME_ARRAY = new double[]
        {120, 130, 145, 190};
        public static double[] NANI_ESCAPE_TIME_ARRAY = new double[]
        {100, 90, 95, 145};

        static public void InitAchievements()
        {
        }

        static public void UpdateAchievements()
        {
        }

        public static void TryUnlockAchievement(SteamUtils.EAchievements ach)
        {
            if (TrialHelper.isTrial)
                return;
            // Already-unlocked achievements return early, so repeated calls for the same
            // achievement send only one unlock request.
            if(SteamUtils.achievementIsUnlocked((int)ach))
                return;
            SteamUtils.achievementUnlock((int)ach);
        }
    }
}
