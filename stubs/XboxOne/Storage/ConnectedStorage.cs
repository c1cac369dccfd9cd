// Stand-in for the Xbox One Storage plugin's ConnectedStorage: with no console no user's storage can be made, so CreateAsync fails; a storage keeps its containers in memory.
using System;
using System.Collections.Generic;

namespace Storage
{
    public class ConnectedStorage
    {
        readonly Dictionary<string, ContainerContext> containers = new Dictionary<string, ContainerContext>();

        public event Action<uint, ConnectedStorage> OnUserSignedOut;

        ConnectedStorage()
        {
        }

        public static CreateConnectedStorageOp CreateAsync(int userId, string containerDisplayName, Action<ConnectedStorage, CreateConnectedStorageOp> callback)
        {
            CreateConnectedStorageOp op = new CreateConnectedStorageOp(false, XboxOne.XboxOnePlugins.NoConsole);
            StorageManager.Complete(() => callback(null, op));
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
    }
}
