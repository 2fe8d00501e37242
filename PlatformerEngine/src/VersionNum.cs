using System;

namespace PlatformerEngine
{
    /// <summary>
    /// A static wrapper class for the GAME VERSION.
    /// This class simply acts as a constant string.
    /// </summary>
    public static class VersionNum
    {
        /// <summary>
        /// The GAME VERSION.
        /// </summary>
        public const string VERSION_NUM = "1.06";

        /// <summary>
        /// Edition labels kept next to the version string.
        /// </summary>
        public const String VERSION_IS_STEAM = "Steam";
        public const String VERSION_IS_FULL = "Full";

        public static bool showVersion; 
    }
}
