// Stands in for XNA 4.0's Microsoft.Xna.Framework.Storage (the storage device and its save
// containers), which MonoGame does not have. Only the members the game calls. The one device is a
// folder on disk: $XNA_STORAGE_FOLDER if set, else SavedGames/<program name> under the user's
// local data folder; each container is a folder in it named for the container.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A storage device: a folder on disk.
    /// </summary>
    public sealed class StorageDevice
    {
        readonly string folder;

        StorageDevice(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// There is one device, so, as XNA does then, it is chosen without showing the selector.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            string folder = System.Environment.GetEnvironmentVariable("XNA_STORAGE_FOLDER");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                    "SavedGames", Assembly.GetEntryAssembly().GetName().Name);
            }
            return Done(new StorageDevice(folder), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        /// <summary>
        /// The device is connected while its folder is there.
        /// </summary>
        public bool IsConnected
        {
            get { return Directory.Exists(folder); }
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return Done(new StorageContainer(Path.Combine(folder, displayName)), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }

        /// <summary>
        /// A finished operation holding its result, after calling back as XNA does.
        /// </summary>
        static IAsyncResult Done<T>(T value, AsyncCallback callback, object state)
        {
            TaskCompletionSource<T> done = new TaskCompletionSource<T>(state);
            done.SetResult(value);
            if (callback != null)
            {
                callback(done.Task);
            }
            return done.Task;
        }
    }

    /// <summary>
    /// A save container: a folder of files on the device.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool IsDisposed { get; private set; }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(folder, file), mode);
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
