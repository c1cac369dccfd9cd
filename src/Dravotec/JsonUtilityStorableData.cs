/*
 * Holds a T and converts it to and from JSON text with Unity's JsonUtility. Storage strategies
 * read and write it through GetStringData and SetStringData and set its IsLoading and IsSaving
 * flags. GetBytes and SetBytes reuse that text as raw UTF-16 code units.
 */
using System;
using UnityEngine;

namespace Dravotec {
    public class JsonUtilityStorableData<T> : IStorableData
        where T : class, new() {
        /// <summary>
        /// Gets or sets the data to be saved. <br/>
        /// NOTE: This MUST be set in order to call GetStringData()
        /// </summary>
        public T Data { get; set; }

        public bool IsLoading { get; set; }
        public bool IsSaving { get; set; }

        public bool HasData {
            get { return Data != null; }
        }

        public string GetStringData() {
            if (!HasData) {
                throw new InvalidOperationException("GetStringData: Data is not set");
            }

            var json = JsonUtility.ToJson(Data);
            Debug.Log("GetStringData: " + json);
            return json;
        }

        public void SetStringData(string data) {
            try {
                Debug.Log("SetStringData: " + data);
                // On a parse error the exception is logged and Data keeps its previous value.
                Data = JsonUtility.FromJson<T>(data);
            } catch (Exception e) {
                Debug.LogError("Unable to deserialize data: " + data + " error: " + e.Message);
            }
        }

        public byte[] GetBytes() {
            var dataString = GetStringData();
            var bytes = new byte[dataString.Length * sizeof(char)];
            System.Buffer.BlockCopy(dataString.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public void SetBytes(byte[] bytes) {
            // Each pair of bytes becomes one char, so 20 bytes rebuild a 10-character string.
            var chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            SetStringData(new string(chars));
        }
    }
}
