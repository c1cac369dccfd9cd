/*
 * Maps level IDs to streaming-install chunk IDs read from a JSON text asset, and uses
 * StreamingInstallManager to check which chunks are installed and to reorder installation. The
 * constructor creates the manager, subscribes to its completion, chunk and progress events, and
 * loads the mapping. It then records which chunks, numbered consecutively from 1001, are already
 * installed. A level request looks up its chunk and, if that chunk is not installed, rebuilds the
 * install order with it first, followed by the other uninstalled chunks in the range. Dispose
 * unsubscribes, destroys the manager and clears both dictionaries.
 */
using System;
using System.Collections.Generic;
using StreamingInstall;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// One entry of the JSON configuration; the field names must match the JSON keys, because
	/// JsonUtility maps public fields by name.
	/// </summary>
	[Serializable]
	public class ChunkIdMapping
	{
		public string levelID;
		public int chunkID;
	}

	[Serializable]
	public class ChunkIdMappings
	{
		/// <summary>
		/// JsonUtility cannot read a top-level array, so the configuration is an object that holds
		/// this list.
		/// </summary>
		public List<ChunkIdMapping> chunkMappings;
	}

	public class XboxOneStreamingInstaller : System.IDisposable, IStreamInstaller
	{
		/// <summary>
		/// Level ID to chunk ID, filled by loadConfiguration; Dictionary.Add throws if a level ID
		/// appears twice.
		/// </summary>
		private Dictionary<string, int> chunkIdMap;
		/// <summary>
		/// Installed flag for each chunk ID from 1001 up to 1001 plus the mapping count, exclusive.
		/// </summary>
		private Dictionary<int, bool> chunkIdLoaded;
		/// <summary>
		/// Installed chunk count. It is seeded at startup and incremented by OnChunkInstalled, and
		/// requestChunkInstall subtracts it from the mapping count to size its order array.
		/// </summary>
		private int chunksLoaded = 0;
		private readonly int applicationChunkID = 1001;

		public bool IsPackageFullyInstalled
		{
			get { return StreamingInstallManager.IsPackageFullyInstalled; }
		}

		public int StreamInstallProgress
		{
			get;
			private set;
		}

		public XboxOneStreamingInstaller(TextAsset chunkToLevelConfig)
		{
			Debug.Log("Setting up the Streaming Installer");
			if (chunkToLevelConfig == null)
			{
				throw new System.ArgumentNullException("chunkToLevelConfig");
			}
			StreamingInstallManager.Create(StreamingInstallManager.InstallModeType.Standard);

			StreamingInstallManager.OnInstallCompleted += OnInstallComplete;
			StreamingInstallManager.OnChunkInstalled += OnChunkInstalled;
			StreamingInstallManager.OnProgressChanged += OnProgressChanged;

			loadConfiguration(chunkToLevelConfig);

			// Get the state of all chunks when the game loads
			chunkIdLoaded = new Dictionary<int, bool>();
			// The scan treats the chunk IDs as consecutive from 1001, whatever the file lists.
			// With 3 mappings it checks 1001, 1002 and 1003.
			for (int i = applicationChunkID; i < applicationChunkID + chunkIdMap.Count; i++)
			{
				chunkIdLoaded.Add(i, isChunkInstalled(i));
				if (chunkIdLoaded[i])
					chunksLoaded++;
			}

			// Once gameplay starts, the chunk mapped to the level ID The_End is moved to the front
			// of the install order, unless it is already installed.
			GameBehaviour.SubscribeGameplayStartedEvent(gameBehaviour => {
				requestLevelInstall("The_End");
			});
		}

		public void Dispose()
		{
			StreamingInstallManager.OnInstallCompleted -= OnInstallComplete;
			StreamingInstallManager.OnChunkInstalled -= OnChunkInstalled;
			StreamingInstallManager.OnProgressChanged -= OnProgressChanged;
			StreamingInstall.StreamingInstallManager.Destroy();
			chunkIdMap.Clear();
			chunkIdLoaded.Clear();
		}

		private void loadConfiguration(TextAsset config)
		{
			ChunkIdMappings mappings = JsonUtility.FromJson<ChunkIdMappings>(config.text);
			chunkIdMap = new Dictionary<string, int>();
			for (int i = 0; i < mappings.chunkMappings.Count; i++)
			{
				if (string.IsNullOrEmpty(mappings.chunkMappings[i].levelID))
				{
					throw new System.ArgumentNullException("levelID inside ChunkIdMappings is null");
				}
				// The check is <= 1000, so 1001 is the smallest chunk ID accepted.
				if (mappings.chunkMappings[i].chunkID <= 1000)
				{
					throw new System.ArgumentException("chunkID is smaller then 1000, all chunks to 1000 are reserved by Unity");
				}
				chunkIdMap.Add(mappings.chunkMappings[i].levelID, mappings.chunkMappings[i].chunkID);
			}
		}

		/// <summary>
		/// An unknown level ID logs an error and is reported as not installed.
		/// </summary>
		public bool isLevelInstalled(string levelID)
		{
			if (chunkIdMap.ContainsKey(levelID))
			{
				return isChunkInstalled(chunkIdMap[levelID]);
			}
			Debug.LogError("[XboxOneStreamingInstaller.IsLevelInstalled] Level \"" + levelID + "\" was not found, make sure that the chunk configuration contains the correct data");
			return false;
		}

		/// <summary>
		/// Returns false for an unknown level and true when the chunk is already installed;
		/// otherwise it returns the result of reordering the install queue.
		/// </summary>
		public bool requestLevelInstall(string levelID)
		{
			if (!chunkIdMap.ContainsKey(levelID))
			{
				Debug.Log("[XboxOneStreamingInstaller.requestLevelInstall] Requested unknown level, make sure you the configuration contains the correct data");
				return false;
			}
			if (!isChunkInstalled(chunkIdMap[levelID]))
			{
				return requestChunkInstall(chunkIdMap[levelID]);
			}
			return true;
		}

		public bool isChunkInstalled(int chunkID)
		{
			return StreamingInstallManager.IsChunkInstalled(Convert.ToUInt32(chunkID));
		}

		public bool requestChunkInstall(int chunkID)
		{
			// The order array is sized by the count of mappings minus the chunks installed at
			// startup or reported installed since, and the requested chunk always goes first. For example, 5
			// mappings with 2 installed gives an array of 3.
			int amountOfChunks = chunkIdMap.Count - chunksLoaded;
			int[] order = new int[amountOfChunks];
			Debug.Log("Chunk requested: " + chunkID + "\nChunks left: " + amountOfChunks + "\nChuncks loaded:" + chunksLoaded + "\nChunks total: " + chunkIdMap.Count);
			order[0] = chunkID;

			int index = 1;
			// Walks the same consecutive range as the constructor, skipping installed chunks and
			// the requested one. index counts the entries written and starts at 1 because the
			// requested chunk already fills slot 0.
			for (int i = applicationChunkID; i < applicationChunkID + chunkIdMap.Count; i++)
			{
				if (!isChunkInstalled(i) && i != chunkID)
				{
					Debug.Log("Adding: " + i);
					order[index++] = i;
				}
			}
			if (index > amountOfChunks)
			{
				Debug.LogError("[XboxOneStreamingInstaller.requestChunkInstall] To much ids registered");
				Debug.Log("Index: " + index);
			}
			Debug.Log("New chunk order: " + order);
			// Only the first index entries of the array are given as the order length.
			bool didUpdate = StreamingInstallManager.UpdateInstallOrder(order, index);
			Debug.Log("Reordering Streaming Install was " + (didUpdate ? "succesfull" : "unsuccessfull"));
			return didUpdate;
		}

		private void OnInstallComplete()
		{
			Debug.Log("[XboxOneStreamingInstaller] Streaming Install complete.");
		}

		private void OnChunkInstalled(uint id)
		{
			Debug.Log("[XboxOneStreamingInstaller] Chunk " + id + " installed.");

			// Only IDs from 1001 to 1000000000 change the count. The flag is set only for IDs that
			// were in the startup range.
			if (System.Convert.ToInt64(id) >= applicationChunkID && id <= 1000000000)
			{
				chunksLoaded++;
				int idInt = System.Convert.ToInt32(id);

				if(chunkIdLoaded.ContainsKey(idInt)) {
					chunkIdLoaded[idInt] = true;
				}
			}
		}

		private void OnProgressChanged(uint id)
		{
			// The callback's value is stored unchanged; Convert.ToInt32 throws OverflowException
			// if it exceeds int.MaxValue.
			this.StreamInstallProgress = Convert.ToInt32(id);
		}
	}
}
