/*
 * Packs save bytes into a zero-padded buffer of fixed length. Also defines four request types that
 * each bundle a data name with a result callback, adding title, bytes and data for saves and data
 * for loads. Each request's properties are set only by its constructor.
 */
using System;
using UnityEngine;

namespace Dravotec {
    // ReSharper disable once InconsistentNaming
    public static class DataStorageUtility {
        /// <summary>
        /// Throws for a length of 0 or less. Example: 3 bytes with length 8 give the 3 bytes, five
        /// zeros and true.
        /// </summary>
        public static bool ConvertBytesToFixedSizeArray(byte[] data, int maxSaveGameLength, out byte[] dataBytes) {
            if (maxSaveGameLength <= 0) {
                throw new ArgumentException("maxSaveGameLength must be bigger than 0");
            }

            // Assigned before the size check, so on false the caller still receives a zeroed
            // buffer of the requested length.
            dataBytes = new byte[maxSaveGameLength];

            // Equal length is rejected too, so a successful result always ends in at least one
            // zero byte; 8 bytes with length 8 return false.
            if (data.Length >= maxSaveGameLength) {
                return false;
            }

            // padding with \0 in order to release the binary data format of WMC and those platform related stuff
            Array.Clear(dataBytes, 0, maxSaveGameLength);
            Array.Copy(data, dataBytes, data.Length);

            return true;
        }

        /// <summary>
        /// All members are read-only after construction, so a request's contents stay as they were
        /// created.
        /// </summary>
        public class SaveRequest {
            public SaveRequest(string dataName, string title, byte[] dataBytes, IStorableData data, DataStorageSaveResult resultCallback) {
                DataName = dataName;
                Title = title;
                DataBytes = dataBytes;
                Data = data;
                ResultCallback = resultCallback;
            }

            public string DataName { get; private set; }
            public string Title { get; private set; }
            public byte[] DataBytes { get; private set; }
            public IStorableData Data { get; private set; }
            public DataStorageSaveResult ResultCallback { get; private set; }
        }

        public class LoadRequest {
            public LoadRequest(string dataName, IStorableData data, DataStorageLoadResult resultCallback) {
                DataName = dataName;
                Data = data;
                ResultCallback = resultCallback;
            }

            public string DataName { get; private set; }
            public IStorableData Data { get; private set; }
            public DataStorageLoadResult ResultCallback { get; private set; }
        }

        public class HasDataRequest {
            public HasDataRequest(string dataName, DataStorageHasDataResult resultCallback) {
                DataName = dataName;
                ResultCallback = resultCallback;
            }

            public string DataName { get; private set; }
            public DataStorageHasDataResult ResultCallback { get; private set; }
        }

        public class DeleteRequest {
            public DeleteRequest(string dataName, DataStorageDeleteResult resultCallback) {
                DataName = dataName;
                ResultCallback = resultCallback;
            }

            public string DataName { get; private set; }
            public DataStorageDeleteResult ResultCallback { get; private set; }
        }
    }
}
