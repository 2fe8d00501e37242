using System.IO;
using EasyStorage;
using System.Windows.Forms;


/* This is a helper class to facilitate saving and loading on Steam.
 * It helps to keep apart all the steam saving and loading in one place.
 * Others uses Steam by carrying save and load data through method parameters.
 */ 

namespace PlatformerEngine
{
    /// <summary>
    /// A wrapper class to facilitae saving and loading with EasyStorage on Steam.
    /// </summary>
    public class SaveLoadHelper
    {
        // Member Variables
         public static SharedSaveDevice m_SaveDevice;

        /// <summary>
        /// A wrapper method for saving with EasyStorage.
        /// Decides which save method to use.
        /// </summary>
        /// <param name="fileName"> The file name to be saved.</param>
        /// <param name="saveAction"> The class stored and to be saved.</param>
        /// <returns>If save was successful or not.</returns>
        public static bool Save(string fileName, SaveAction saveAction)
        {
            // Every save goes to the storefront storage. No local path is taken.
            return SteamSave(fileName, saveAction);
        }

        /// <summary>
        /// A wrapper method for loading with EasyStorage.
        /// Decides which load method to use.
        /// </summary>
        /// <param name="fileName"> The file name to be loaded.</param>
        /// <param name="loadAction"> The class stored and to store the save file instead.</param>
        /// <returns>If load was successful or not.</returns>
        public static bool Load(string fileName, LoadAction loadAction)
        {
            return SteamLoad(fileName, loadAction);
        }

        /// <summary>
        /// The check is made against the storefront storage only.
        /// </summary>
        public static bool FileExists(string fileName)
        {
            return SteamFileExists(fileName);
        }

        public static bool Delete(string fileName)
        {
            return SteamDeleteFile(fileName);
        }

        /// <summary>
        /// Steam Delete a file.
        /// </summary>
        /// <param name="fileName"> The file name to be deleted.</param>
        /// <returns>If the deletion was successful or not.</returns>
        private static bool SteamDeleteFile(string fileName)
        {
           return SteamUtils.deleteFile(fileName);
        }

        /// <summary>
        /// Steam check if file exist.
        /// </summary>
        /// <param name="fileName"> The file name to be checked.</param>
        /// <returns>If file is found or not.</returns>
        private static bool SteamFileExists(string fileName)
        {
            return SteamUtils.fileExists(fileName);
        }
        /// <summary>
        /// Steam Save Method which allows the EasyStorage to interact with Steam Save
        /// </summary>
        /// <param name="fileName"> The file name to be saved.</param>
        /// <param name="saveAction"> The class stored and to be saved.</param>
        /// <returns>If save was successful or not.</returns>
        private static bool SteamSave(string fileName, SaveAction saveAction)
        {
            // The action receives a null writer. Save actions must not write to the stream and
            // must save through the file name. The result comes from the storefront's last
            // operation.
            saveAction.Invoke((StreamWriter)null, fileName);
            return SteamUtils.getLastSuccess();
        }
        /// <summary>
        /// Steam Load Method which allows the EasyStorage to interact with Steam Load
        /// </summary>
        /// <param name="fileName"> The file name to be loaded.</param>
        /// <param name="loadAction"> The class stored and to store the save file instead.</param>
        /// <returns>If load was successful or not.</returns>
        private static bool SteamLoad(string fileName, LoadAction loadAction)
        {
            // The action receives a null reader and must load using the file name. This method
            // always returns true, whatever the action did.
            loadAction.Invoke((StreamReader)null, fileName);
            return true;
        }
    }
}
