// Stand-in for Microsoft.Xna.Framework.Storage, the console's storage device, which MonoGame
// does not have. There is one device: a folder named by the STORAGE_DEVICE environment variable
// (by default a folder under the user's local application data). The selector picks it at once,
// and its containers are folders in it.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        private readonly string path;

        private StorageDevice(string path)
        {
            this.path = path;
        }

        public bool IsConnected => true;

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            string path = Environment.GetEnvironmentVariable("STORAGE_DEVICE");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StorageDevice");
            }
            IAsyncResult result = new SelectorResult(new StorageDevice(path), state);
            callback?.Invoke(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((SelectorResult)result).Device;
        }

        public StorageContainer OpenContainer(string name)
        {
            return new StorageContainer(Path.Combine(path, name));
        }

        /// <summary>The selector's call, complete from the start.</summary>
        private class SelectorResult : IAsyncResult
        {
            public readonly StorageDevice Device;

            public SelectorResult(StorageDevice device, object state)
            {
                Device = device;
                AsyncState = state;
            }

            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously => true;
            public bool IsCompleted => true;
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string path)
        {
            this.path = path;
            Directory.CreateDirectory(path);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(path, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(path, file), mode);
        }

        public void Dispose()
        {
        }
    }
}
