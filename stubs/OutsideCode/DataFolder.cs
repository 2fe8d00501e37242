// Not a stand-in itself: the one local data folder every stand-in here (and the native
// SteamWrapper stand-in) keeps its files in.
using System;
using System.IO;

namespace OutsideCode
{
    /// <summary>
    /// $PLATFORMER_DATA_DIR, or $HOME/.platformer when that is unset or empty; created on first use.
    /// </summary>
    internal static class DataFolder
    {
        public const string Variable = "PLATFORMER_DATA_DIR";

        public static string Path
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(Variable);
                if (string.IsNullOrEmpty(dir))
                {
                    string home = Environment.GetEnvironmentVariable("HOME");
                    if (string.IsNullOrEmpty(home))
                        home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    dir = System.IO.Path.Combine(home, ".platformer");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
