/*
 * Implements IDataStorageStrategy on Steam Remote Storage, synchronously. Each call does its Steam
 * file operation immediately and invokes the result callback before returning, which matches
 * IsProcessing always being false. Save passes the data through DataStorageUtility into an array
 * bounded by a 64 KB limit and writes it under dataName. Load reads into one shared buffer of that
 * size and hands a trimmed copy to the IStorableData. IsReady reflects whether SteamManager has
 * initialized, and the public File helpers pass straight through to SteamRemoteStorage.
 */
using System;

using UnityEngine;


using Steamworks;






namespace Dravotec{
	public class SteamCloudDataStorageStrategy : IDataStorageStrategy {
		
		/// <summary>
		/// 64 KB gives maxSaveGameLength = 64 * 1024 = 65536 bytes, which is the bound for saves
		/// and the size of readBuffer.
		/// </summary>
		private const int maxSaveGameLengthKb = 64;
		
		private readonly int maxSaveGameLength;
		
		/// <summary>
		/// Allocated once and reused by every load on this instance, so loads share it.
		/// </summary>
		private byte[] readBuffer;
		
		public SteamCloudDataStorageStrategy(){
			maxSaveGameLength = maxSaveGameLengthKb * 1024;
			readBuffer = new byte[maxSaveGameLength];
		}
		
		#region IDataStorageStrattegy implementation
		
		public bool IsProcessing{
			get{ 
				return false;
			}
		}
		
		public bool IsReady{ 
			get{ 
				return SteamManager.Initialized;
			} 
		}
		
		/// <summary>
		/// Arguments are validated eagerly, throwing instead of reporting through the callback. An
		/// empty dataName is treated like null.
		/// </summary>
		public void Save(string dataName, string title, IStorableData data, DataStorageSaveResult resultCallback){
			if(string.IsNullOrEmpty(dataName)){
				throw new ArgumentNullException("dataName");
			}
			if(data == null){
				throw new ArgumentNullException("data");
			}
			if(resultCallback == null){
				throw new ArgumentNullException("resultCallback");
			}
			
			//Fix bytes to fixed size
			byte[] fixedSaveData;
			// When the conversion fails, the callback receives false and nothing is written.
			bool success = DataStorageUtility.ConvertBytesToFixedSizeArray(data.GetBytes(), maxSaveGameLength, out fixedSaveData);
			if(!success){
				Debug.LogError(string.Format("[XboxOneDataStorageStrategy] SaveData blobToUpdate is bigger than maxLength: Aborting. dataBytes.Length: {0} maxSaveGameLength: {1}", fixedSaveData.Length, maxSaveGameLength));
				resultCallback(false);
				return;
			}
			
			// IsSaving is raised only for the duration of the synchronous write.
			data.IsSaving = true;
			success = SaveDataToFile(dataName, fixedSaveData);
			data.IsSaving = false;
			resultCallback(success);
		}
		
		public void Load(string dataName, IStorableData data, DataStorageLoadResult resultCallback){
			if(string.IsNullOrEmpty(dataName)){
				throw new ArgumentNullException("dataName");
			}
			if(data == null){
				throw new ArgumentNullException("data");
			}
			if(resultCallback == null){
				throw new ArgumentNullException("resultCallback");
			}
			
			data.IsLoading = true;
			byte[] rawData;
			bool success = LoadDataFromFile(dataName, out rawData);
			if(success){
				data.SetBytes(rawData);
			}
			data.IsLoading = false;
			// Both callback arguments receive the same success flag. On failure SetBytes is
			// skipped, so data keeps its previous bytes.
			resultCallback(success, success);
		}
		
		public void HasData(string dataName, DataStorageHasDataResult resultCallback){
			if(string.IsNullOrEmpty(dataName)){
				throw new ArgumentNullException("dataName");
			}
			if(resultCallback == null){
				throw new ArgumentNullException("resultCallback");
			}
			
			bool doesFileExist = SteamRemoteStorage.FileExists(dataName);
			// The first argument is always true. The second reports whether the file exists.
			resultCallback(true, doesFileExist);
		}
		
		public void Delete(string dataName, DataStorageDeleteResult resultCallback){
			if(string.IsNullOrEmpty(dataName)){
				throw new ArgumentNullException("dataName");
			}
			if(resultCallback == null){
				throw new ArgumentNullException("resultCallback");
			}

			// The callback reports true when the file existed and deletion was requested, and
			// false when there was nothing to delete.
			bool doesFileExist = SteamRemoteStorage.FileExists(dataName);
			if(doesFileExist){
				SteamRemoteStorage.FileDelete(dataName);
				resultCallback(true);
			} else {
				resultCallback(false);
			}
		}

		#endregion

		public bool SaveDataToFile(string fileName, byte[] data){
			Logger.Log("[SteamCloudManager] Saving data: " + data.Length + " bytes", Logger.ELogLevel.Verbose);
			return SteamRemoteStorage.FileWrite(fileName, data, data.Length);
		}
		
		public bool LoadDataFromFile(string fileName, out byte[] data){
			if(SteamRemoteStorage.FileExists(fileName)){
				// Reads at most maxSaveGameLength bytes, and dataRead is the count placed in
				// readBuffer. For example, a 1200-byte file yields a 1200-byte result array.
				int dataRead = SteamRemoteStorage.FileRead(fileName, readBuffer, maxSaveGameLength);
				data = new byte[dataRead];
				// Copying out keeps the returned array separate from readBuffer, which the next
				// load overwrites.
				Buffer.BlockCopy(readBuffer, 0, data, 0, dataRead);
				Logger.Log("[SteamCloudManager] Loaded data: " + dataRead + " bytes", Logger.ELogLevel.Verbose);
				return true;
			} else {
				Logger.Log("[SteamCloudManager] Load data failed because file doesn't exist", Logger.ELogLevel.Verbose);
				data = null;
				return false;
			}
		}
		
		public bool FileExists(string fileName){
			return SteamRemoteStorage.FileExists(fileName);
		}

		public bool FileDelete(string fileName){
			return SteamRemoteStorage.FileDelete(fileName);
		}

		public bool FileForget(string fileName){
			return SteamRemoteStorage.FileForget(fileName);
		}

		public bool FilePersisted(string fileName){
			return SteamRemoteStorage.FilePersisted(fileName);
		}

		public int GetFileSize(string fileName){
			return SteamRemoteStorage.GetFileSize(fileName);
		}
	}
}
