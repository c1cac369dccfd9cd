// Stand-in for the Xbox One Storage plugin's ConnectedStorage: a signed-in user's storage on the stand-in console, kept in
// memory while the console runs, with its containers; with no console, or for a user who is not signed in, CreateAsync fails.
using System;
using System.Collections.Generic;

namespace Storage
{
    public class ConnectedStorage
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_NO_SUCH_USER): the result for a user who is not signed in.</summary>
        const uint NoSuchUser = 0x80070525;

        static readonly Dictionary<int, ConnectedStorage> userStorages = new Dictionary<int, ConnectedStorage>();

        readonly Dictionary<string, ContainerContext> containers = new Dictionary<string, ContainerContext>();

        public event Action<uint, ConnectedStorage> OnUserSignedOut;

        ConnectedStorage()
        {
        }

        public static CreateConnectedStorageOp CreateAsync(int userId, string containerDisplayName, Action<ConnectedStorage, CreateConnectedStorageOp> callback)
        {
            CreateConnectedStorageOp op;
            ConnectedStorage storage = null;
            if (!XboxOne.XboxOnePlugins.consoleRunning)
                op = new CreateConnectedStorageOp(false, XboxOne.XboxOnePlugins.NoConsole);
            else if (!Users.UsersManager.Users.Exists(user => user.Id == userId))
                op = new CreateConnectedStorageOp(false, NoSuchUser);
            else
            {
                if (!userStorages.TryGetValue(userId, out storage)) userStorages[userId] = storage = new ConnectedStorage();
                op = new CreateConnectedStorageOp(true, 0);
            }
            StorageManager.Complete(() => callback(storage, op));
            return op;
        }

        public ContainerContext OpenOrCreateContainer(string name)
        {
            ContainerContext container;
            if (!containers.TryGetValue(name, out container))
            {
                container = new ContainerContext(this);
                containers[name] = container;
            }
            return container;
        }

        /// <summary>The user signed out: the storage's holders are told, and it is made again at the next sign-in.</summary>
        internal static void SignOut(int userId)
        {
            ConnectedStorage storage;
            if (!userStorages.TryGetValue(userId, out storage)) return;
            Action<uint, ConnectedStorage> handler = storage.OnUserSignedOut;
            if (handler != null) handler((uint)userId, storage);
        }

        internal static void Reset() { userStorages.Clear(); }
    }
}
