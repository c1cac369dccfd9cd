/*
 * Stores each data object's string form in Unity PlayerPrefs, using its data name as the key; the
 * title is ignored. Every call completes synchronously and reports through its callback before
 * returning, so IsReady is always true and IsProcessing always false. Save and Load answer false
 * while the data object is already loading or saving, and otherwise set its flag around their
 * work.
 */
using System;
using UnityEngine;

namespace Dravotec {
    public class PlayerPrefsDataStorageStrategy : IDataStorageStrategy {
        public bool IsProcessing {
            get { return false; }
        }

        public bool IsReady {
            get { return true; }
        }

        public void Save(string dataName, string title, IStorableData data, DataStorageSaveResult resultCallback) {
            if (string.IsNullOrEmpty(dataName)) {
                throw new ArgumentNullException("dataName");
            }

            if (data == null) {
                throw new ArgumentNullException("data");
            }

            if (resultCallback == null) {
                throw new ArgumentNullException("resultCallback");
            }

            if (data.IsLoading || data.IsSaving) {
                resultCallback(false);
                return;
            }

            // Set before GetStringData and cleared before the callback, so the callback may start
            // another operation on the same data.
            data.IsSaving = true;
            PlayerPrefs.SetString(dataName, data.GetStringData());
            data.IsSaving = false;
            resultCallback(true);
        }

        public void Load(string dataName, IStorableData data, DataStorageLoadResult resultCallback) {
            if (string.IsNullOrEmpty(dataName)) {
                throw new ArgumentNullException("dataName");
            }

            if (data == null) {
                throw new ArgumentNullException("data");
            }

            if (resultCallback == null) {
                throw new ArgumentNullException("resultCallback");
            }

            if (data.IsLoading || data.IsSaving) {
                resultCallback(false, false);
                return;
            }

            data.IsLoading = true;
            // No key check is made here: a missing key passes GetString's default to
            // SetStringData, and the callback still reports (true, true).
            data.SetStringData(PlayerPrefs.GetString(dataName));
            data.IsLoading = false;
            resultCallback(true, true);
        }

        public void Delete(string dataName, DataStorageDeleteResult resultCallback) {
            if (string.IsNullOrEmpty(dataName)) {
                throw new ArgumentNullException("dataName");
            }

            if (resultCallback == null) {
                throw new ArgumentNullException("resultCallback");
            }

            // Reports true only when a key was actually removed.
            if (PlayerPrefs.HasKey(dataName)) {
                PlayerPrefs.DeleteKey(dataName);
                resultCallback(true);
            } else {
                resultCallback(false);
            }
        }

        public void HasData(string dataName, DataStorageHasDataResult resultCallback) {
            if (string.IsNullOrEmpty(dataName)) {
                throw new ArgumentNullException("dataName");
            }

            if (resultCallback == null) {
                throw new ArgumentNullException("resultCallback");
            }

            // The first argument is always true; the second tells whether the key exists.
            resultCallback(true, PlayerPrefs.HasKey(dataName));
        }
    }
}
