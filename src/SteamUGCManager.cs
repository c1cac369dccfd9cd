using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Steamworks;

/// <summary>
/// An encapsulation of some of the Steamworks UGC API.
/// </summary>
public class SteamUGCManager {
	/// <summary>
	/// Represents a UGC item included in GetItemsForUser and GetItems.
	/// </summary>
	public struct UGCItem {
		/// <summary>
		/// The details that correspond with the item. See Steamworks API documentation for SteamUGC for more detail.
		/// </summary>
		public SteamUGCDetails_t details;
		/// <summary>
		/// The meta data that correspond with the item.
		/// </summary>
		public string metaData;
	}

	// This boolean is used to indicate if we are currently processing an instance of the GetItemsForUser method.
	private bool requestingUserUGC = false;
	// This boolean is used to indicate if we are currently processing an instance of the GetItems method.
	private bool requestingAllUGC = false;
	// Tally of currently fetched UserUGC in whatever page processing the FillUGC method is currently processing.
	private uint numberOfUserUGCReturned = 0;
	// Tally of currently fetched UGC in whatever page processing the FillUGC method is currently processing.
	private uint numberOfUGCReturned = 0;
	// List of fetched UserUGC on whatever page processing the FillUGC method is currently processing.
	private List<UGCItem> userUGC = new List<UGCItem>();
	// List of fetched UsGC on whatever page processing the FillUGC method is currently processing.
	private List<UGCItem> allUGC = new List<UGCItem>();

	// A callback and result from Steam related to when an item has been installed.
	protected Callback<ItemInstalled_t> itemInstalledCallback;
	// A callback and result from Steam related to when an item has been downloaded.
	protected Callback<DownloadItemResult_t> downloadItemResultCallback;

	// Dictionary of pending GetItemContent request where pair is < fileID, callback > . Used when items have not been installed yet, as callback is then called once the content has arrived.
	private Dictionary<PublishedFileId_t, Action<string>> pendingContentRequests = new Dictionary<PublishedFileId_t, Action<string>>();

	public SteamUGCManager () {
		// This functions as part of the initialization of the SteamUGCManager class.
		// In this pace these callbacks are set up to handle downloaded and installation events for when Steam downloads items.
		// This includes Steam Workshop items assuming UGC is enabled for the particular game the player is in.
        itemInstalledCallback = Callback<ItemInstalled_t>.Create((ItemInstalled_t result) => {
            Logger.Log("[SteamUGCManager] Installed item " + result.m_nPublishedFileId + ".", Logger.ELogLevel.Informative);
			Action<string> pendingCallback;
			// The entry is removed before the callback runs. This way the timeout in
			// GetItemContent sees the request as settled and stops, and the download callback will
			// not answer the same request again.
			if(pendingContentRequests.TryGetValue(result.m_nPublishedFileId, out pendingCallback)) {
				pendingContentRequests.Remove(result.m_nPublishedFileId);
				ulong sizeOnDisk;
				string folder;
				uint timeStamp;
				// 1024 is the size of the buffer for the install folder path.
				if(SteamUGC.GetItemInstallInfo(result.m_nPublishedFileId, out sizeOnDisk, out folder, 1024, out timeStamp)) {
					string content = LoadItemContent(folder);
					pendingCallback(content);
				} else {
					pendingCallback(null);
				}
			}
		});

		//It appears the above 'itemInstalledCallback' callback fires before 'downloadItemResultCallback', which causes the content request to fail.
		//Due to the (unneeded?) checking of item state in GetItemContent, it is better to wait with requesting the content to the next callback.
		//This should not have any adverse effects, as the item has been actually downloaded and installed by this point.
		//The item install info can be retrieved at this point, but this did not fix the issue as the item state can still not be set to 'Installed'.
		downloadItemResultCallback = Callback<DownloadItemResult_t>.Create((DownloadItemResult_t result) => {
            Logger.Log("[SteamUGCManager] Downloaded item " + result.m_nPublishedFileId + ".", Logger.ELogLevel.Informative);
			Action<string> pendingCallback;
			// Either this callback or the install callback handles a pending request, whichever
			// finds it first. Removing the entry ensures the caller is answered only once.
			if(pendingContentRequests.TryGetValue(result.m_nPublishedFileId, out pendingCallback)) {
				pendingContentRequests.Remove(result.m_nPublishedFileId);
				ulong sizeOnDisk;
				string folder;
				uint timeStamp;
				if(SteamUGC.GetItemInstallInfo(result.m_nPublishedFileId, out sizeOnDisk, out folder, 1024, out timeStamp)) {
					string content = LoadItemContent(folder);
					pendingCallback(content);
				} else {
					pendingCallback(null);
				}
			}
		});
	}

	/// <summary>
	/// Creates an UGC item and adds it to Steam.
	/// <param name="title">Title of the item.</param>
	/// <param name="description">Description of the item.</param>
	/// <param name="metadata">Metadata for the item.</param>
	/// <param name="content">Content for the item.</param>
	/// <param name="visibility">Visibility of the item.</param>
	/// <param name="type">Type of the item.</param>
	/// <param name="callback">Callback which takes two arguments: success (a bool indicating if the operation succeeded) and fileID (the ID of the created item).</param>
	/// </summary>
	public void CreateItem(string title, string description, string metadata, string content, ERemoteStoragePublishedFileVisibility visibility, EWorkshopFileType type, Action<bool, PublishedFileId_t> callback) {
		string contentFolderName;
		contentFolderName = SaveToTemporaryFolder(content);
		if(string.IsNullOrEmpty(contentFolderName)) {
			// SaveToTemporaryFolder logged an error already.
			callback(false, new PublishedFileId_t());
			return;
		}
		SteamAPICall_t call = SteamUGC.CreateItem(SteamManager.appId, type);

		// The item must exist before StartItemUpdate can target its ID, so the title, content and
		// other fields are set only in this result handler.
		Action<CreateItemResult_t, bool> OnItemCreated = (createResult, createIOFailure) => {
			if(createResult.m_eResult == EResult.k_EResultOK && !createIOFailure) {
				// The above doesn't catch all cases it seems, so wait a few frames to allow things to settle down. (Decided 2 frames in testing, by doing nothing further.)
				// This also deals with a possible case where the creation fails. (I *think* it was the 3-month cooldown in one case.)
				// In that case, we should kick the user out of the Workshop area as they shouldn't be able to do anything.
				int framesToWaitLeft = 2;
				// The action returns true to run again next frame. The update starts on the frame
				// where the counter reaches zero, which is two frames after creation succeeded.
				UpdateAction.AddAction(() => {
					framesToWaitLeft--;
					if(framesToWaitLeft <= 0) { // Deal with non-50FPS cases by simply handling updates after 2 frames.
						// Only update the item after it is created!
						UGCUpdateHandle_t updateHandle = SteamUGC.StartItemUpdate(SteamManager.appId, createResult.m_nPublishedFileId);
						Logger.Log("Updating item (ID " + createResult.m_nPublishedFileId + ") after creation:\nContent folder: " + contentFolderName + "\nTitle: " + title + "\nDescription: " + description + "\nVisibility: " + visibility, Logger.ELogLevel.Informative);
						SteamUGC.SetItemTitle(updateHandle, title);
                    	SteamUGC.SetItemDescription(updateHandle, description);
						SteamUGC.SetItemContent(updateHandle, contentFolderName);
						SteamUGC.SetItemVisibility(updateHandle, visibility);
						SteamUGC.SetItemMetadata(updateHandle, metadata);
						SteamAPICall_t submitCall = SteamUGC.SubmitItemUpdate(updateHandle, null);

						bool callbackCalled = false;

						// callbackCalled is shared with the 5-second timeout below, so the caller
						// gets exactly one answer.
						CallResult<SubmitItemUpdateResult_t>.Create((updateResult, updateIOFailure) => {
							if(callbackCalled) {
								return;
							}
							callbackCalled = true;
							if(updateResult.m_eResult == EResult.k_EResultOK && !updateIOFailure) {
								Logger.Log("[SteamUGCManager] Created UGC. ID: " + createResult.m_nPublishedFileId + ". Title: " + title + ". Description: " + description, Logger.ELogLevel.Informative);
								callback(true, createResult.m_nPublishedFileId);
							} else {
								Debug.LogError("[SteamUGCManager] Error updating item after creating it. UGC ID: " + createResult.m_nPublishedFileId + ". Result: " + updateResult.m_eResult + ". IOFailure: " + updateIOFailure + ".");
								callback(false, createResult.m_nPublishedFileId);
							}
						}).Set(submitCall, null);

						float secondsToWaitLeft = 5;
						// If Steam gives no submit result within 5 seconds, the item is reported
						// as created successfully. Callers cannot tell this case apart from a
						// confirmed success.
						UpdateAction.AddAction(() => {
							secondsToWaitLeft -= Time.deltaTime;
							if(callbackCalled) {
								return false;
							}
							if(secondsToWaitLeft > 0) {
								return true;
							}
							callbackCalled = true;
							Logger.Log("[SteamUGCManager] Created UGC (no callback though). ID: " + createResult.m_nPublishedFileId + ". Title: " + title + ". Description: " + description, Logger.ELogLevel.Informative);
							callback(true, createResult.m_nPublishedFileId);
							return false;
						});
						return false;
					}
					return true;
				});
			} else {
				Debug.LogError("[SteamUGCManager] Error creating item. Result: " + createResult.m_eResult + ". IOFailure: " + createIOFailure + "."); // Note even without error, this happens occasionally on the first time uploading... ?
				callback(false, new PublishedFileId_t());
			}
		};
		CallResult<CreateItemResult_t>.Create(OnItemCreated).Set(call, null);
	}

	/// <summary>
	/// Updates an existing UGC item with new information.
	/// <param name="fileID">ID of the item that the player wishes to update.</param>
	/// <param name="title">New title of the item.</param>
	/// <param name="description">New description of the item.</param>
	/// <param name="metadata">New metadata for the item.</param>
	/// <param name="content">New content for the item.</param>
	/// <param name="visibility">New visibility of the item.</param>
	/// <param name="callback">Callback which takes one argument indicating whether the operation succeeded: success (a bool indicating if the operation succeeded).</param>
	/// </summary>
	public void UpdateItem(PublishedFileId_t fileID, string title, string description, string metadata, string content, ERemoteStoragePublishedFileVisibility visibility, Action<bool> callback) {
		string contentFolderName;
		contentFolderName = SaveToTemporaryFolder(content);
		if(string.IsNullOrEmpty(contentFolderName)) {
			// SaveToTemporaryFolder logged an error already.
			callback(false);
			return;
		}

		UGCUpdateHandle_t updateHandle = SteamUGC.StartItemUpdate(SteamManager.appId, fileID);
		SteamUGC.SetItemTitle(updateHandle, title);
		SteamUGC.SetItemDescription(updateHandle, description);
		SteamUGC.SetItemContent(updateHandle, contentFolderName);
		SteamUGC.SetItemVisibility(updateHandle, visibility);
		SteamUGC.SetItemMetadata(updateHandle, metadata);
		SteamAPICall_t call = SteamUGC.SubmitItemUpdate(updateHandle, null);

		bool callbackCalled = false;

		// callbackCalled is shared with the timeout below, so the caller gets exactly one answer.
		CallResult<SubmitItemUpdateResult_t>.Create((updateResult, updateIOFailure) => {
			if (callbackCalled) {
				return;
			}
			callbackCalled = true;
			if(updateResult.m_eResult == EResult.k_EResultOK && !updateIOFailure) {
				Logger.Log("[SteamUGCManager] Updated UGC. ID: " + fileID + ". Title: " + title + ". Description: " + description, Logger.ELogLevel.Informative);
				callback(true);
			} else {
				Debug.LogError("[SteamUGCManager] Error updating item. Result: " + updateResult.m_eResult + ". IOFailure: " + updateIOFailure + ".");
				callback(false);
			}
		}).Set(call, null);

		// If no submit result arrives within 5 seconds, the update is reported as successful.
		float secondsToWaitLeft = 5;
		UpdateAction.AddAction(() => {
			secondsToWaitLeft -= Time.deltaTime;
			if(callbackCalled) {
				return false;
			}
			if(secondsToWaitLeft > 0) {
				return true;
			}
			callbackCalled = true;
			Logger.Log("[SteamUGCManager] Updated UGC (no callback though). ID: " + fileID + ". Title: " + title + ". Description: " + description, Logger.ELogLevel.Informative);
			callback(true);
			return false;
		});
	}

	/// <summary>
	/// Requests all user UGC items corresponding to some SteamID.
	/// <param name="steamID">SteamID of the user for which to get UGC items.</param>
	/// <param name="callback">Callback to handle the list of infos about the UserUGC.</param>
	/// </summary>
	public void GetItemsForUser(ulong steamID, Action<bool, List<UGCItem>> callback) {
		// Check whether we are currently requesting user UGC for the GetItemsForUser method.
		if(requestingUserUGC) {
			// Only one GetItemsForUser can run at a time, because the paging shares userUGC and
			// numberOfUserUGCReturned. The flag is cleared only when a final result, an error or a
			// timeout is reported.
			throw new InvalidOperationException("Cannot GetItemsForUser when already requesting items for user.");
		}

		// Indicate that we are requesting the UGC for this method.
		requestingUserUGC = true;

		// Initialize a counter to track the amount of UserUGC found.
		numberOfUserUGCReturned = 0;

		// Request user UGC.
		FillUserUGC(steamID, callback);
	}

	/// <summary>
	/// Requests all UGC items.
	/// <param name="callback">Callback to handle the list of infos about the UserUGC.</param>
	/// </summary>
	public void GetItems(Action<bool, List<UGCItem>> callback) {
		// Check whether we are currently requesting user UGC for the method.
		if(requestingAllUGC) {
			// Only one GetItems can run at a time, because the paging shares allUGC and
			// numberOfUGCReturned.
			throw new InvalidOperationException("Cannot GetItems when already requesting items.");
		}

		// Indicate that we are requesting the UGC for this method.
		requestingAllUGC = true;

		// Initialize a counter to track the amount of UserUGC returned;
		numberOfUGCReturned = 0;

		// Request the all UGC;
		FillUGC(callback);
	}

	/// <summary>
	/// Gets the file contents of some UGC item.
	/// <param name="fileID">The ID corresponding to the file for which to fetch the contents.</param>
	/// <param name="callback">Callback to handle the file contents.</param>
	/// </summary>
	public void GetItemContent(PublishedFileId_t fileID, Action<string> callback) {

		// The item is subscribed to so that Steam will download and install it. The states checked
		// below decide whether this call has to wait.
		SteamUGC.SubscribeItem(fileID);

		float secondsToWaitLeft = 5;

		// Define the callback that will be fired, as this can be called by various variation of item statusses below.
		Func<bool> timeout = () => {
			secondsToWaitLeft -= Time.deltaTime;
			if(!pendingContentRequests.ContainsKey(fileID)) {
				return false;
			}
			if(secondsToWaitLeft > 0) {
				return true;
			}
			pendingContentRequests.Remove(fileID);
			callback(null);
			return false;
		};

		EItemState itemState = (EItemState)SteamUGC.GetItemState(fileID);
		Logger.Log("[SteamUGCManager.GetItemContent] Getting item " + fileID + ". Item state: " + itemState + ".", Logger.ELogLevel.Informative);
		// NeedsUpdate and DownloadPending are checked first, because the item may carry several
		// flags at once, including Installed.
		if((itemState & EItemState.k_EItemStateNeedsUpdate) == EItemState.k_EItemStateNeedsUpdate || (itemState & EItemState.k_EItemStateDownloadPending) == EItemState.k_EItemStateDownloadPending) {
			Logger.Log("[SteamUGCManager.GetItemContent] Downloading item " + fileID + "...", Logger.ELogLevel.Informative);
			// Dictionary.Add throws if this fileID is already pending, so only one GetItemContent
			// per item can be waiting at a time.
			pendingContentRequests.Add(fileID, callback);
			UpdateAction.AddAction(timeout);

			SteamUGC.DownloadItem(fileID, true);
		} else if((itemState & EItemState.k_EItemStateDownloading) == EItemState.k_EItemStateDownloading) {
			Logger.Log("[SteamUGCManager.GetItemContent] Waiting for download of item " + fileID + "...", Logger.ELogLevel.Informative);
			pendingContentRequests.Add(fileID, callback);
			UpdateAction.AddAction(timeout);
		} else if((itemState & EItemState.k_EItemStateInstalled) != EItemState.k_EItemStateInstalled) {
			Logger.Log("[SteamUGCManager.GetItemContent] Waiting for install of item " + fileID + "...", Logger.ELogLevel.Informative);
			pendingContentRequests.Add(fileID, callback);
			UpdateAction.AddAction(timeout);
		} else {
			string folder;
			ulong sizeOnDisk;
			uint timestamp;
			// Even when the state says installed, the install info can still fail. In that case
			// the request waits for a later download or install callback, or for the timeout.
			if(SteamUGC.GetItemInstallInfo(fileID, out sizeOnDisk, out folder, 1024, out timestamp)) {
				string content = LoadItemContent(folder);
				callback(content);
			} else {
				Logger.Log("[SteamUGCManager.GetItemContent] Error. Waiting for install of item " + fileID + "...", Logger.ELogLevel.Informative);
				pendingContentRequests.Add(fileID, callback);
				UpdateAction.AddAction(timeout);
			}
		}
	}

	/// <summary>
	/// Votes for or against some UGC item.
	/// <param name="fileID">The ID corresponding to the file for which to vote.</param>
	/// <param name="upVote">Whether to add a positive vote. If true, an upvote is added, otherwise a negative vote is added.</param>
	/// <param name="callback">Callback to indicate whether the operation succeeded.</param>
	/// </summary>
	public void VoteItem(PublishedFileId_t fileID, bool upVote, Action<bool> callback) {
		bool callbackCalled = false;

		SteamAPICall_t call = SteamUGC.SetUserItemVote(fileID, upVote);
		// callbackCalled is shared with the timeout below, so the caller gets exactly one answer.
		// A timeout counts as failure.
		CallResult<SetUserItemVoteResult_t>.Create((result, ioFailure) => {
			if (callbackCalled) {
				return;
			}
			callbackCalled = true;
			callback(result.m_eResult == EResult.k_EResultOK && !ioFailure);
		}).Set(call, null);

		float secondsToWaitLeft = 5;
		UpdateAction.AddAction(() => {
			secondsToWaitLeft -= Time.deltaTime;
			if(callbackCalled) {
				return false;
			}
			if(secondsToWaitLeft > 0) {
				return true;
			}
			callbackCalled = true;
			callback(false);
			return false;
		});
	}

	/// <summary>
	/// Fetches whether the user has voted against some UGC item.
	/// <param name="fileID">The ID corresponding to the file for which to fetch the result.</param>
	/// <param name="callback">Callback to indicate whether the operation succeeded (first parameter) and the GetUserItemVoteResult_t info (second parameter)</param>
	/// </summary>
	public void GetUserVoted(PublishedFileId_t fileID, Action<bool, GetUserItemVoteResult_t> callback) {
		bool callbackCalled = false;

		SteamAPICall_t call = SteamUGC.GetUserItemVote(fileID);
		CallResult<GetUserItemVoteResult_t>.Create((result, ioFailure) => {
			if (callbackCalled) {
				return;
			}
			callbackCalled = true;
			callback(result.m_eResult == EResult.k_EResultOK && !ioFailure, result);
		}).Set(call, null);

		// This waits 10 seconds, twice the wait used for voting. On timeout the caller gets false
		// and an empty result struct.
		float secondsToWaitLeft = 10;
		UpdateAction.AddAction(() => {
			secondsToWaitLeft -= Time.deltaTime;
			if(callbackCalled) {
				return false;
			}
			if(secondsToWaitLeft > 0) {
				return true;
			}
			callbackCalled = true;
			callback(false, new GetUserItemVoteResult_t());
			return false;
		});
	}

	/// <summary>
	/// Loads the content from a certain folder from a file within that folder, namely the file 'content'.
	/// <param name="folder">String folder indicating a certain path.</param>
	/// </summary>
	private string LoadItemContent(string folder) {
		string filePath;
		// Any failure in building the path or reading the file returns null, which callers receive
		// as "no content".
		try {
            // Content is always read from a file named "content". This matches the name
            // SaveToTemporaryFolder writes.
            filePath = Path.Combine(folder, "content");
        } catch (Exception e) {
            Debug.LogError("[SteamUGCManager.LoadItemContent] Exception in Path.Combine: " + e.ToString());
            return null;
        }
		
		string contents;
		try {
            contents = File.ReadAllText(filePath);
        } catch (Exception e) {
            Debug.LogError("[SteamUGCManager.LoadItemContent] Exception in File.ReadAllText: " + e.ToString());
            return null;
        }
		return contents;
	}

	/// <summary>
	/// Serializes some object into JSON format saved to a temporary file.
	/// </summary>
	public string SaveToTemporaryFile<T>(T data) {
		if(data == null) {
			throw new ArgumentNullException("data");
		}
		
		string contents;
		try {
            // A serialization failure is logged and returns null instead of throwing. Only a null
            // argument throws.
            contents = JsonWriter.Serialize(data);
        } catch (Exception e) {
            Debug.LogError("[SteamUGCManager.SaveToTemporaryFile] Exception in JsonWriter.Serialize: " + e.ToString());
            return null;
        }
		return SaveToTemporaryFile(contents);
	}

	/// <summary>
	/// Writes some string content to a temporary file.
	/// </summary>
	public string SaveToTemporaryFile(string contents) {
		if(contents == null) {
			throw new ArgumentNullException("contents");
		}

		string filePath = null;
		try {
            // GetTempFileName creates an empty file on disk, which is then overwritten with the
            // contents.
            filePath = Path.GetTempFileName();
        } catch (Exception e) {
            Debug.LogError("[SteamUGCManager.SaveToTemporaryFile] Exception in GetTempFileName: " + e.ToString());
            return null;
        }

		Logger.Log("[SteamUGCManager] Writing to temporary file: " + contents, Logger.ELogLevel.Verbose);

		try {
			File.WriteAllText(filePath, contents);
		} catch (Exception e) {
			Debug.LogError("[SteamUGCManager.SaveToTemporaryFile] Exception writing to " + filePath + ": " + e.ToString());
			return null;
		}

		return filePath;
	}

	/// <summary>
	/// Writes some string content to a temporary folder.
	/// </summary>
	public string SaveToTemporaryFolder(string contents) {
		if(contents == null) {
			throw new ArgumentNullException("contents");
		}

		// Just to make sure we always have a directory with a unique name, let's generate GUIDs until we get a name not taken yet.
		// Though in all likelyhood the first one won't exist, as most would use Path.GetTempFileName().
		string tempPath = null;
		try {
            tempPath = Path.GetTempPath();
        } catch (Exception e) {
            Debug.LogError("[SteamUGCManager.SaveToTemporaryFolder] Exception in GetTempPath: " + e.ToString());
            return null;
        }

		string folderPath = null;
		try {
            // The GUID is regenerated until no directory with that name exists, so a new folder is
            // never merged with an existing one.
            do {
                folderPath = Path.Combine(tempPath, Guid.NewGuid().ToString());
            } while (Directory.Exists(folderPath));
        } catch (Exception e) {
            Debug.LogError("[SteamUGCManager.SaveToTemporaryFolder] Exception generating unique folder name: " + e.ToString());
            return null;
        }

		try {
            Directory.CreateDirectory(folderPath);
        } catch (Exception e) {
            Debug.LogError("[SteamUGCManager.SaveToTemporaryFolder] Exception creating folder: " + e.ToString());
            return null;
        }

		// Steam uploads the whole folder, and LoadItemContent later reads this file back from the
		// installed folder under the same name.
		string filePath = Path.Combine(folderPath, "content");

		Logger.Log("[SteamUGCManager] Writing to temporary folder: " + contents, Logger.ELogLevel.Verbose);

		try {
			File.WriteAllText(filePath, contents);
		} catch (Exception e) {
			Debug.LogError("[SteamUGCManager.SaveToTemporaryFolder] Exception writing to " + filePath + ": " + e.ToString());
			return null;
		}

		// This returns the folder rather than the file, because SetItemContent expects a
		// directory.
		return folderPath;
	}

	/// <summary>
	/// Loads a file that can be deserialized into a certain type.
	/// <param name="fileName">Name of the file.</param>
	/// <param name="data">Reference to variable which gets set to the deserialized contents (if any; otherwise null).</param>
	/// </summary>
	public bool LoadFile<T>(string fileName, out T data) {
		// A null or empty name throws, while a missing file or bad JSON returns false with data
		// set to default(T).
		if(string.IsNullOrEmpty(fileName)) {
			throw new ArgumentException("fileName cannot be null or empty", "fileName");
		}

		string fileContents;
		if(LoadFile(fileName, out fileContents)) {
			try {
				// Returning true here means the file existed and parsed. The result can still be
				// null if the JSON itself was null.
				data = JsonReader.Deserialize<T>(fileContents);
				return true;
			} catch (Exception e) {
				Debug.LogError("[SteamUGCManager.LoadFile] Exception loading " + fileName + ": " + e.ToString());
			}
		}

		data = default(T);
		return false;
	}

	private bool LoadFile(string fileName, out string contents) {
		if(string.IsNullOrEmpty(fileName)) {
			throw new ArgumentException("fileName cannot be null or empty", "fileName");
		}

		if(File.Exists(fileName)) {
			try {
				contents = File.ReadAllText(fileName);
				return true;
			} catch (Exception e) {
				Debug.LogError("[SteamUGCManager.LoadFile] Exception reading " + fileName + ": " + e.ToString());
			}
		} else {
			Debug.LogError("[SteamUGCManager.LoadFile] File does not exist: " + fileName);
		}

		contents = null;
		return false;
	}

	/// <summary>
	/// Requests UGC items for a certain user.
	/// <param name="steamID">SteamID of the user.</param>
	/// <param name="doneCallback">Callback to handle the list of UserUGC.</param>
	/// <param name="page">Page number of the user's UGC.</param>
	/// </summary>
	private void FillUserUGC(ulong steamID, Action<bool, List<UGCItem>> doneCallback, uint page = 1) {
		// Steam's user query takes a 32-bit account ID, so only the low 32 bits of the 64-bit
		// SteamID are passed on. For example, 0x0110000100000005 becomes account 5.
		UGCQueryHandle_t handle = SteamUGC.CreateQueryUserUGCRequest(new AccountID_t((uint)(steamID & 0xFFFFFFFFul)), EUserUGCList.k_EUserUGCList_Published, EUGCMatchingUGCType.k_EUGCMatchingUGCType_UsableInGame, EUserUGCListSortOrder.k_EUserUGCListSortOrder_CreationOrderDesc, SteamUtils.GetAppID(), SteamUtils.GetAppID(), page);
		SteamUGC.SetReturnMetadata(handle, true);
		SteamAPICall_t call = SteamUGC.SendQueryUGCRequest(handle);

		bool callbackCalled = false;

		Logger.Log("[SteamUGCManager.FillUserUGC] Loading UGC page " + page + "...", Logger.ELogLevel.Verbose);

		CallResult<SteamUGCQueryCompleted_t>.Create((result, ioFailure) => {
			// The timeout below clears requestingUserUGC, so a result that arrives after it is
			// ignored and doneCallback is never called twice for one request.
			if(!requestingUserUGC) {
				// GetItemsForUser() has been cancelled, so stop.
				Logger.Log("[SteamUGCManager.FillUserUGC] Stopping because !requestingUserUGC", Logger.ELogLevel.Verbose);
				return;
			}

			Logger.Log("[SteamUGCManager.FillUserUGC] Loading UGC page " + page + " returned with response: " + result.m_eResult + (ioFailure ? " IOFAILURE!" : string.Empty), Logger.ELogLevel.Verbose);

			if (result.m_eResult == EResult.k_EResultOK && !ioFailure) {
				bool metaDataAndDetailsSuccessful = true;
				// The loop stops at the first item whose metadata or details cannot be read. The
				// remaining items on that page are not added, but they still count toward the
				// tally.
				for(uint p = 0; metaDataAndDetailsSuccessful && p < result.m_unNumResultsReturned; p ++) {
					string metaData;
					bool metaDataSuccess = SteamUGC.GetQueryUGCMetadata(result.m_handle, p, out metaData, 1024);

					SteamUGCDetails_t details;
					bool detailsSuccess = SteamUGC.GetQueryUGCResult(result.m_handle, p, out details);
					metaDataAndDetailsSuccessful &= metaDataSuccess && detailsSuccess;

					if(metaDataAndDetailsSuccessful) {
						UGCItem item = new UGCItem();
						item.details = details;
						item.metaData = metaData;
						userUGC.Add(item);

						Logger.Log("[SteamUGCManager.FillUserUGC] Adding UGC item: " +
							"m_rgchTitle " + details.m_rgchTitle +
							", m_eResult " + details.m_eResult +
							", m_eFileType " + details.m_eFileType +
							", m_bAcceptedForUse " + details.m_bAcceptedForUse +
							", m_eVisibility " + details.m_eVisibility +
							".", Logger.ELogLevel.Verbose);
					} else {
						Debug.LogError("[SteamUGCManager.FillUserUGC] Error status returned from SteamUGC.GetQueryUGCMetadata() for item: metaDataSuccess " + metaDataSuccess + ", detailsSuccess " + detailsSuccess);
					}
				}

				numberOfUserUGCReturned += result.m_unNumResultsReturned;
				// Paging stops once the running tally reaches the total Steam reports. For
				// example, with 120 matches and 50 results per page, the tally goes 50, 100, 150,
				// so page 3 ends it. The tally adds every returned result, including ones skipped
				// after a read failure below.
				if(numberOfUserUGCReturned >= result.m_unTotalMatchingResults) {
					callbackCalled = true;
					requestingUserUGC = false;
					// The list is copied before the shared buffer is cleared, so the caller keeps
					// its own list and the next GetItemsForUser starts empty.
					List<UGCItem> filledItems = new List<UGCItem>(userUGC);
					userUGC.Clear();
					doneCallback(true, filledItems);
				} else {
					// Each page gets its own query and its own 10-second timeout. The overall
					// request can therefore take longer than 10 seconds, as long as every single
					// page answers in time.
					callbackCalled = true;
					FillUserUGC(steamID, doneCallback, page + 1);
				}
			} else {
				Debug.LogError("[SteamUGCManager.FillUserUGC] Error in SteamUGCQueryCompleted_t callback. result.m_eResult " + result.m_eResult + ", ioFailure " + ioFailure + ".");
				callbackCalled = true;
				requestingUserUGC = false;
				// If we got an error, we still want to call through with what data we got so far before getting an error.
				// Worth noting is that both callbacks through which this could return false or true also return data that could be incomplete or erronous;
				// so it might be wise to add further error handling on the front-end of the UI.
				List<UGCItem> filledItems = new List<UGCItem>(userUGC);
				userUGC.Clear();
				doneCallback(false, filledItems);
			}
		}).Set(call, null);

		float secondsToWait = 10;
		float secondsToWaitLeft = secondsToWait;
		// The action returns true to be run again on the next frame and false once it is done.
		// callbackCalled is shared with the CallResult above, so whichever side finishes first is
		// the only one that reports.
		UpdateAction.AddAction(() => {
			secondsToWaitLeft -= Time.deltaTime;
			if(callbackCalled) {
				return false;
			}
			if(secondsToWaitLeft > 0) {
				return true;
			}
			callbackCalled = true;
			requestingUserUGC = false;
			// If we got an error, we still want to call through with what data we got so far before getting an error.
			// Worth noting is that both callbacks through which this could return false or true also return data that could be incomplete or erronous;
			// so it might be wise to add further error handling on the front-end of the UI.
			List<UGCItem> filledItems = new List<UGCItem>(userUGC);
			userUGC.Clear();
			Debug.LogError("[SteamUGCManager.FillUserUGC] Stopping because SendQueryUGCRequest response took longer than " + secondsToWait + " seconds (" + filledItems.Count + " results so far).");
			doneCallback(false, filledItems);
			return false;
		});
	}

	/// <summary>
	/// Fills all UGC items.
	/// <param name="doneCallback">Callback to handle the list of UGC.</param>
	/// <param name="page">Page number of the UGC.</param>
	/// </summary>
	private void FillUGC(Action<bool, List<UGCItem>> doneCallback, uint page = 1) {
		UGCQueryHandle_t handle = SteamUGC.CreateQueryAllUGCRequest(EUGCQuery.k_EUGCQuery_RankedByVote, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, SteamUtils.GetAppID(), SteamUtils.GetAppID(), page);
		SteamUGC.SetReturnMetadata(handle, true);
		SteamAPICall_t call = SteamUGC.SendQueryUGCRequest(handle);

		bool callbackCalled = false;

		Logger.Log("[SteamUGCManager.FillUGC] Loading UGC page " + page + "...", Logger.ELogLevel.Verbose);

		CallResult<SteamUGCQueryCompleted_t>.Create((result, ioFailure) => {
			// The timeout below clears requestingAllUGC, so a result that arrives after it is
			// ignored and doneCallback is never called twice for one request.
			if(!requestingAllUGC) {
				// GetItems() has been cancelled, so stop.
				Logger.Log("[SteamUGCManager.FillUGC] Stopping because !requestingAllUGC", Logger.ELogLevel.Verbose);
				return;
			}

			Logger.Log("[SteamUGCManager.FillUGC] Loading UGC page " + page + " returned with response: " + result.m_eResult + (ioFailure ? " IOFAILURE!" : string.Empty), Logger.ELogLevel.Verbose);

			if (result.m_eResult == EResult.k_EResultOK && !ioFailure) {
				bool metaDataAndDetailsSuccessful = true;
				// The loop stops at the first item whose metadata or details cannot be read. The
				// rest of that page is dropped, but its count still goes into numberOfUGCReturned.
				for(uint p = 0; metaDataAndDetailsSuccessful && p < result.m_unNumResultsReturned; p ++) {
					string metaData;
					bool metaDataSuccess = SteamUGC.GetQueryUGCMetadata(result.m_handle, p, out metaData, 1024);

					SteamUGCDetails_t details;
					bool detailsSuccess = SteamUGC.GetQueryUGCResult(result.m_handle, p, out details);
					metaDataAndDetailsSuccessful &= metaDataSuccess && detailsSuccess;

					if(metaDataAndDetailsSuccessful) {
						UGCItem item = new UGCItem();
						item.details = details;
						item.metaData = metaData;
						allUGC.Add(item);

						Logger.Log("[SteamUGCManager.FillUGC] Adding UGC item: " +
							"m_rgchTitle " + details.m_rgchTitle +
							", m_eResult " + details.m_eResult +
							", m_eFileType " + details.m_eFileType +
							", m_bAcceptedForUse " + details.m_bAcceptedForUse +
							", m_eVisibility " + details.m_eVisibility +
							".", Logger.ELogLevel.Verbose);
					} else {
						Debug.LogError("[SteamUGCManager.FillUGC] Error status returned from SteamUGC.GetQueryUGCMetadata() for item: metaDataSuccess " + metaDataSuccess + ", detailsSuccess " + detailsSuccess);
					}
				}

				numberOfUGCReturned += result.m_unNumResultsReturned;
				// Paging stops once the running tally reaches the total Steam reports. For
				// example, 30 matches returned 50 per page finish after page 1.
				if(numberOfUGCReturned >= result.m_unTotalMatchingResults) {
					callbackCalled = true;
					requestingAllUGC = false;
					// The list is copied before the shared buffer is cleared, so the caller keeps
					// its own list and the next GetItems starts empty.
					List<UGCItem> filledItems = new List<UGCItem>(allUGC);
					allUGC.Clear();
					doneCallback(true, filledItems);
				} else {
					callbackCalled = true;
					FillUGC(doneCallback, page + 1);
				}
			} else {
				Debug.LogError("[SteamUGCManager.FillUGC] Error in SteamUGCQueryCompleted_t callback. result.m_eResult " + result.m_eResult + ", ioFailure " + ioFailure + ".");
				callbackCalled = true;
				requestingAllUGC = false;
				// If we got an error, we still want to call through with what data we got so far before getting an error.
				// Worth noting is that both callbacks through which this could return false or true also return data that could be incomplete or erronous;
				// so it might be wise to add further error handling on the front-end of the UI.
				List<UGCItem> filledItems = new List<UGCItem>(allUGC);
				allUGC.Clear();
				doneCallback(false, filledItems);
			}
		}).Set(call, null);

		float secondsToWait = 10;
		float secondsToWaitLeft = secondsToWait;
		UpdateAction.AddAction(() => {
			secondsToWaitLeft -= Time.deltaTime;
			if(callbackCalled) {
				return false;
			}
			if(secondsToWaitLeft > 0) {
				return true;
			}
			callbackCalled = true;
			requestingAllUGC = false;
			// If we got an error, we still want to call through with what data we got so far before getting an error.
			// Worth noting is that both callbacks through which this could return false or true also return data that could be incomplete or erronous;
			// so it might be wise to add further error handling on the front-end of the UI.
			List<UGCItem> filledItems = new List<UGCItem>(allUGC);
			allUGC.Clear();
			Logger.Log("[SteamUGCManager.FillUGC] Stopping because SendQueryUGCRequest response took longer than " + secondsToWait + " seconds (" + filledItems.Count + " results so far).", Logger.ELogLevel.Critical);
			doneCallback(false, filledItems);
			return false;
		});
	}
}
