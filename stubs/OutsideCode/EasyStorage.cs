// Stands in for the EasyStorage library (XNA save devices). The game saves through SteamUtils'
// cloud files; from EasyStorage it uses only the two action delegates and two field types.
using System.IO;

namespace EasyStorage
{
    /// <summary>Writes a save; the game passes a null writer and saves by file name.</summary>
    public delegate void SaveAction(StreamWriter writer, string fileName);

    /// <summary>Reads a save; the game passes a null reader and loads by file name.</summary>
    public delegate void LoadAction(StreamReader reader, string fileName);

    /// <summary>A save device; the game only declares a field of this type.</summary>
    public interface ISaveDevice
    {
    }

    /// <summary>The save device shared by all players; the game only declares a field of this type.</summary>
    public class SharedSaveDevice : ISaveDevice
    {
    }
}
