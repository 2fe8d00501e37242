// Stands in for XNA 3.1's Microsoft.Xna.Framework.Storage (gone from MonoGame): a storage
// container is a folder of that name under the local data folder (PLATFORMER_DATA_DIR).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        /// <summary>Opens (creating when needed) the folder named titleName under the data folder.</summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(System.IO.Path.Combine(OutsideCode.DataFolder.Path, titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        /// <summary>The container's folder; its files are read and written with System.IO.</summary>
        public string Path { get; }

        /// <summary>Nothing to release: the files are written when their streams close.</summary>
        public void Dispose()
        {
        }
    }
}
