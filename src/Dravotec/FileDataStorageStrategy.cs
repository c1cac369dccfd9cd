/*
 * Keeps each IStorableData as a UTF-16 text file named after its data name plus .save inside one
 * directory. Every call does its work synchronously and reports through the callback before
 * returning, which is why IsReady is always true and IsProcessing always false. Save writes a .tmp
 * file first, copies it over the save file and then deletes it, so a failed write leaves the
 * previous save in place. Save and Load answer false without touching disk while the data object
 * is already loading or saving, and set its flag for their own duration.
 */
using System;
using System.IO;
using UnityEngine;

namespace Dravotec {
    public class FileDataStorageStrategy : IDataStorageStrategy {
        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian, and Save and Load must agree on it to read
        /// back what was written.
        /// </summary>
        private static readonly System.Text.Encoding encoding = System.Text.Encoding.Unicode;
        private const string fileExtension = ".save";
        private const string tmpfileExtension = ".tmp";
        private readonly string filePath;

        public FileDataStorageStrategy(string filePath) {
            if (string.IsNullOrEmpty(filePath)) {
                throw new ArgumentNullException("filePath");
            }

            this.filePath = filePath;
            // Adds the platform separator unless the path already ends in a slash, backslash or
            // that separator. Example: saves becomes saves/ where the separator is a forward
            // slash.
            if (!filePath.EndsWith("/") && !filePath.EndsWith("\\") && !filePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                this.filePath += Path.DirectorySeparatorChar;
            }
        }

        public bool IsReady {
            get { return true; }
        }

        public bool IsProcessing {
            get { return false; }
        }

        private string TmpPath(string dataName) {
            // Plain concatenation: data name slot1 gives the directory followed by slot1.tmp.
            return filePath + dataName + tmpfileExtension;
        }

        private string FullPath(string dataName) {
            return filePath + dataName + fileExtension;
        }

        public void Save(string dataName
            , string title
            , IStorableData data
            , DataStorageSaveResult resultCallback) {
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

            data.IsSaving = true;

            var fullPathTmpFile = TmpPath(dataName);
            var fullPathFromFile = FullPath(dataName);

            // Stays false when the data serializes to an empty string, or when the write or the
            // copy fails.
            var success = false;

            // Serialize instead of Get bytes
            var dataString = data.GetStringData();

            // Write to a temporary file
            if (!string.IsNullOrEmpty(dataString) && StoreDataToFile(fullPathTmpFile, dataString)) {
                // Copy the temporary file over the actual file
                if (CopyFile(fullPathTmpFile, fullPathFromFile)) {
                    // Remove the temporary file!
                    RemoveFile(fullPathTmpFile);
                    // Reached even when the temporary file could not be removed, since
                    // RemoveFile's result is not checked.
                    success = true;
                }
            }
            // The flag is cleared before the callback, so the callback can start another save or
            // load on the same data.
            data.IsSaving = false;
            resultCallback(success);
        }

        public void Load(string dataName
            , IStorableData data
            , DataStorageLoadResult resultCallback) {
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

            var fullPathFromFile = FullPath(dataName);

            // Read the data from file
            string dataString;
            try {
                // A missing file throws here, so it reports (false, false) like any other read
                // failure.
                dataString = File.ReadAllText(fullPathFromFile, encoding);
            } catch (Exception e) {
                Debug.LogError(String.Format("Failed reading data from {0}, error: {1}", fullPathFromFile, e.Message));
                data.IsLoading = false;
                resultCallback(false, false);
                return;
            }

            // An empty file reports (false, true) and leaves the data object unchanged.
            var hasDataBool = !String.IsNullOrEmpty(dataString);

            // Set data
            if (hasDataBool) {
                data.SetStringData(dataString);
            }
            data.IsLoading = false;

            resultCallback(hasDataBool, true);
        }

        public void HasData(string dataName
            , DataStorageHasDataResult resultCallback) {
            if (string.IsNullOrEmpty(dataName)) {
                throw new ArgumentNullException("dataName");
            }

            if (resultCallback == null) {
                throw new ArgumentNullException("resultCallback");
            }

            bool exists = File.Exists(FullPath(dataName));

            // Only the .save file counts; a leftover .tmp file does not.
            resultCallback(true, exists);
        }

        public void Delete(string dataName, DataStorageDeleteResult resultCallback) {
            if (string.IsNullOrEmpty(dataName)) {
                throw new ArgumentNullException("dataName");
            }

            if (resultCallback == null) {
                throw new ArgumentNullException("resultCallback");
            }

            // Get the full path and existence
            var filepath = FullPath(dataName);
            var exists = File.Exists(filepath);

            // If it exists, delete it
            if (exists) {
                // An exception from File.Delete is not caught, so it reaches the caller and the
                // callback is not called.
                File.Delete(filepath);
                resultCallback(true);
            } else {
                resultCallback(false);
            }
        }

        /// <summary>
        /// Each of the three file helpers turns an exception into a logged error and a false
        /// result.
        /// </summary>
        private bool StoreDataToFile(string fullFilePath, string data) {
            try {
                File.WriteAllText(fullFilePath, data, encoding);
            } catch (Exception e) {
                Debug.LogError(String.Format("Failed storing data to {0}, error: {1}", fullFilePath, e.Message));
                return false;
            }

            return true;
        }

        private bool CopyFile(string fromFilePath, string toFilePath) {
            try {
                // Overwrite is true so an existing save is replaced.
                File.Copy(fromFilePath, toFilePath, true);
            } catch (Exception e) {
                Debug.LogError(String.Format("Failed to copy file from {0} to {1}, error: {2}", fromFilePath, toFilePath, e.Message));
                return false;
            }

            return true;
        }

        private bool RemoveFile(string fullFilePath) {
            try {
                File.Delete(fullFilePath);
            } catch (Exception e) {
                Debug.LogError(String.Format("Failed to remove file {0}, error: {1}", fullFilePath, e.Message));
                return false;
            }

            return true;
        }
    }
}
