// Stand-in for the Xbox One Storage plugin's container: plain, keeps the blobs submitted to it in memory and gives them back.
using System;
using System.Collections.Generic;

namespace Storage
{
    public class ContainerContext
    {
        readonly ConnectedStorage storage;
        readonly DataMap blobs = DataMap.Create();

        internal ContainerContext(ConnectedStorage storage)
        {
            this.storage = storage;
        }

        public void GetAsync(string[] blobNames, Action<ConnectedStorage, ContainerOp, DataMap> callback)
        {
            DataMap view = DataMap.Create();
            foreach (string name in blobNames)
            {
                byte[] buffer = blobs.GetBuffer(name);
                if (buffer != null) view.AddOrReplaceBuffer(name, buffer);
            }
            StorageManager.Complete(() => callback(storage, new ContainerOp(), view));
        }

        public void SubmitUpdatesAsync(DataMap updates, string[] blobsToDelete, Action<ConnectedStorage, ContainerOp> callback)
        {
            foreach (KeyValuePair<string, byte[]> blob in updates.Buffers) blobs.AddOrReplaceBuffer(blob.Key, blob.Value);
            foreach (string name in blobsToDelete) blobs.Buffers.Remove(name);
            StorageManager.Complete(() => callback(storage, new ContainerOp()));
        }

        public void QueryBlobInfoAsync(string blobName, Action<ConnectedStorage, ContainerOp> callback)
        {
            int count = blobs.Buffers.ContainsKey(blobName) ? 1 : 0;
            StorageManager.Complete(() => callback(storage, new ContainerOp { TotalResults = count }));
        }

        public void DeleteAsync(string[] blobNames, Action<ConnectedStorage, ContainerOp> callback)
        {
            foreach (string name in blobNames) blobs.Buffers.Remove(name);
            StorageManager.Complete(() => callback(storage, new ContainerOp()));
        }
    }
}
