/*
 * Holds a T and converts it to and from JSON text with JsonFx. Storage strategies call
 * GetStringData and SetStringData on it and set its IsLoading and IsSaving flags. The byte form is
 * the JSON string's UTF-16 code units in memory order, two bytes per character.
 */
using System;
using JsonFx.Json;
using UnityEngine;

namespace Dravotec {
    public class JsonFxStorableData<T> : IStorableData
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

            return JsonWriter.Serialize(Data);
        }

        public void SetStringData(string data) {
            try {
                Debug.Log("SetStringData: " + data);
                // On a parse error the exception is logged and Data keeps its previous value.
                Data = (T)JsonReader.Deserialize<T>(data);
            } catch (Exception e) {
                Debug.LogError("Unable to deserialize data: " + data + " error: " + e.Message);
            }
        }

        public byte[] GetBytes() {
            var dataString = GetStringData();
            Debug.Log("GetStringData: " + dataString);
            // Two bytes per char: JSON text of 10 characters gives 20 bytes.
            var bytes = new byte[dataString.Length * sizeof(char)];
            System.Buffer.BlockCopy(dataString.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public void SetBytes(byte[] bytes) {
            var chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            SetStringData(new string(chars));
        }
    }
}
