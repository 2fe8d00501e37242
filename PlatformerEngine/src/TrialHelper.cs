namespace PlatformerEngine
{
    /// <summary>
    /// Helper the keep track of the trial state and limitation
    /// </summary>
    internal static class TrialHelper
    {
        /// <summary>
        /// Is this current game a trial version ?
        /// </summary>
        public static bool isTrial = false;

        /// <summary>
        /// Set to true to go buy the game menu when entering the level selection and the world map
        /// </summary>
        public static bool goBuyGameScreen = false;

        /// <summary>
        /// Limit of the worlds that are accessible in the trial
        /// At the moment, only one world is available.
        /// </summary>
        public static int worldLimit = 1;

        /// <summary>
        /// Limit of the acts available in the trial (all the levels fr now)
        /// </summary>
        public static int actLimit = 4;
    }
}
