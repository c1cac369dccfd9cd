// Stand-in for Steamworks.NET SteamUGC (the Workshop): while the stand-in client runs, its items are kept in memory as
// the user creates, updates and votes on them; an update takes the files of its content folder, a download installs them
// under the persistent data folder's workshop folder, and a query answers pages of 50 items. Asynchronous calls answer on the
// next SteamAPI.RunCallbacks. The user is the author of every item.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUGC
    {
        const int resultsPerPage = 50;

        class Item
        {
            public ulong id;
            public EWorkshopFileType type;
            public string title, description, metadata = string.Empty;
            public ERemoteStoragePublishedFileVisibility visibility = ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate;
            public Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            public int version, installedVersion;
            public bool subscribed, downloading;
            public bool? votedUp;

            public string Folder { get { return Path.Combine(Engine.PersistentDataPath, "workshop", id.ToString()); } }
        }

        class Update
        {
            public ulong item;
            public string title, description, metadata, contentFolder;
            public ERemoteStoragePublishedFileVisibility? visibility;
        }

        class Query
        {
            public bool all, returnMetadata;
            public uint page;
            public List<Item> results = new List<Item>();
        }

        static readonly Dictionary<ulong, Item> items = new Dictionary<ulong, Item>();
        static readonly Dictionary<ulong, Update> updates = new Dictionary<ulong, Update>();
        static readonly Dictionary<ulong, Query> queries = new Dictionary<ulong, Query>();

        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType)
        {
            SteamAPICall_t call = NewCall();
            Item item = new Item { id = SteamAPI.NextHandle(), type = eFileType };
            items.Add(item.id, item);
            SteamAPI.Complete(call, new CreateItemResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = Id(item.id) });
            return call;
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
        {
            SteamAPI.RequireClient();
            ulong handle = SteamAPI.NextHandle();
            updates.Add(handle, new Update { item = nPublishedFileID.m_PublishedFileId });
            return new UGCUpdateHandle_t(handle);
        }

        /// <summary>
        /// Unlike Steamworks.NET, whose setters return false for an invalid handle, these setters
        /// return nothing, and a change on an unknown handle goes to a throwaway Update from
        /// UpdateOf and is lost.
        /// </summary>
        public static void SetItemTitle(UGCUpdateHandle_t handle, string pchTitle) { UpdateOf(handle).title = pchTitle; }

        public static void SetItemDescription(UGCUpdateHandle_t handle, string pchDescription) { UpdateOf(handle).description = pchDescription; }

        public static void SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder) { UpdateOf(handle).contentFolder = pszContentFolder; }

        public static void SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility eVisibility) { UpdateOf(handle).visibility = eVisibility; }

        public static void SetItemMetadata(UGCUpdateHandle_t handle, string pchMetaData) { UpdateOf(handle).metadata = pchMetaData; }

        /// <summary>Applies the update's changes to the item, reading the files of its content folder; the item's version goes up.</summary>
        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote)
        {
            SteamAPICall_t call = NewCall();
            Update update;
            Item item;
            EResult result = EResult.k_EResultFileNotFound;
            if (updates.TryGetValue(handle.m_UGCUpdateHandle, out update) && items.TryGetValue(update.item, out item)
                && (update.contentFolder == null || Directory.Exists(update.contentFolder)))
            {
                item.title = update.title ?? item.title;
                item.description = update.description ?? item.description;
                item.metadata = update.metadata ?? item.metadata;
                item.visibility = update.visibility ?? item.visibility;
                if (update.contentFolder != null)
                    item.files = Directory.GetFiles(update.contentFolder).ToDictionary(file => Path.GetFileName(file), file => File.ReadAllBytes(file));
                item.version++;
                result = EResult.k_EResultOK;
            }
            updates.Remove(handle.m_UGCUpdateHandle);
            SteamAPI.Complete(call, new SubmitItemUpdateResult_t { m_eResult = result });
            return call;
        }

        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
        {
            SteamAPI.RequireClient();
            Item item;
            bool installed = items.TryGetValue(nPublishedFileID.m_PublishedFileId, out item) && item.installedVersion > 0;
            punSizeOnDisk = installed ? (ulong)item.files.Values.Sum(file => file.LongLength) : 0;
            pchFolder = installed ? item.Folder : null;
            // The time stamp here is the item's version when it was downloaded (1 after one
            // submitted update), where Steam gives a Unix time. cchFolderSize is ignored.
            punTimeStamp = installed ? (uint)item.installedVersion : 0;
            return installed;
        }

        public static void SubscribeItem(PublishedFileId_t nPublishedFileID)
        {
            SteamAPI.RequireClient();
            Item item;
            // Subscribing here only marks the item, which then reports download pending until
            // DownloadItem is called; Steam starts the download itself.
            if (items.TryGetValue(nPublishedFileID.m_PublishedFileId, out item)) item.subscribed = true;
        }

        /// <summary>The item's EItemState flags: installed, needing an update, downloading, or waiting to download once subscribed.</summary>
        public static uint GetItemState(PublishedFileId_t nPublishedFileID)
        {
            SteamAPI.RequireClient();
            Item item;
            if (!items.TryGetValue(nPublishedFileID.m_PublishedFileId, out item)) return 0;
            EItemState state = 0;
            // The subscribed flag that Steam sets for subscribed items is never set here.
            if (item.installedVersion > 0) state |= EItemState.k_EItemStateInstalled;
            if (item.installedVersion > 0 && item.installedVersion < item.version) state |= EItemState.k_EItemStateNeedsUpdate;
            if (item.downloading) state |= EItemState.k_EItemStateDownloading;
            else if (item.subscribed && item.installedVersion == 0) state |= EItemState.k_EItemStateDownloadPending;
            return (uint)state;
        }

        /// <summary>Downloads the item: on the next RunCallbacks its files are installed in its folder, then ItemInstalled_t and DownloadItemResult_t are posted.</summary>
        public static void DownloadItem(PublishedFileId_t nPublishedFileID, bool bHighPriority)
        {
            SteamAPI.RequireClient();
            Item item;
            if (!items.TryGetValue(nPublishedFileID.m_PublishedFileId, out item)) return;
            item.downloading = true;
            SteamAPI.Queue(() =>
            {
                if (Directory.Exists(item.Folder)) Directory.Delete(item.Folder, true);
                Directory.CreateDirectory(item.Folder);
                foreach (KeyValuePair<string, byte[]> file in item.files) File.WriteAllBytes(Path.Combine(item.Folder, file.Key), file.Value);
                item.installedVersion = item.version;
                item.downloading = false;
                SteamAPI.Dispatch(new ItemInstalled_t { m_nPublishedFileId = nPublishedFileID });
                SteamAPI.Dispatch(new DownloadItemResult_t { m_nPublishedFileId = nPublishedFileID });
            });
        }

        public static SteamAPICall_t SetUserItemVote(PublishedFileId_t nPublishedFileID, bool bVoteUp)
        {
            SteamAPICall_t call = NewCall();
            Item item;
            bool found = items.TryGetValue(nPublishedFileID.m_PublishedFileId, out item);
            if (found) item.votedUp = bVoteUp;
            SteamAPI.Complete(call, new SetUserItemVoteResult_t { m_eResult = found ? EResult.k_EResultOK : EResult.k_EResultFileNotFound });
            return call;
        }

        public static SteamAPICall_t GetUserItemVote(PublishedFileId_t nPublishedFileID)
        {
            SteamAPICall_t call = NewCall();
            Item item;
            bool found = items.TryGetValue(nPublishedFileID.m_PublishedFileId, out item);
            SteamAPI.Complete(call, new GetUserItemVoteResult_t
            {
                m_nPublishedFileId = nPublishedFileID,
                m_eResult = found ? EResult.k_EResultOK : EResult.k_EResultFileNotFound,
                m_bVotedUp = found && item.votedUp == true,
                m_bVotedDown = found && item.votedUp == false
            });
            return call;
        }

        /// <summary>A query of the user's published items, newest first.</summary>
        public static UGCQueryHandle_t CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType, EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
        {
            // Every argument but the page is ignored. All items with at least one submitted update
            // are listed, private ones included, newest id first.
            return NewQuery(new Query { page = unPage });
        }

        /// <summary>A query of every public item, ranked by the votes it has.</summary>
        public static UGCQueryHandle_t CreateQueryAllUGCRequest(EUGCQuery eQueryType, EUGCMatchingUGCType eMatchingeMatchingUGCTypeFileType, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
        {
            return NewQuery(new Query { all = true, page = unPage });
        }

        public static void SetReturnMetadata(UGCQueryHandle_t handle, bool bReturnMetadata)
        {
            SteamAPI.RequireClient();
            queries[handle.m_UGCQueryHandle].returnMetadata = bReturnMetadata;
        }

        public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle)
        {
            SteamAPICall_t call = NewCall();
            Query query = queries[handle.m_UGCQueryHandle];
            List<Item> matching = query.all
                ? items.Values.Where(item => item.visibility == ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic && item.version > 0)
                    .OrderByDescending(item => item.votedUp == true ? 1 : item.votedUp == false ? -1 : 0).ThenBy(item => item.id).ToList()
                : items.Values.Where(item => item.version > 0).OrderByDescending(item => item.id).ToList();
            query.results = matching.Skip((int)(query.page - 1) * resultsPerPage).Take(resultsPerPage).ToList();
            SteamAPI.Complete(call, new SteamUGCQueryCompleted_t
            {
                m_handle = handle,
                m_eResult = EResult.k_EResultOK,
                m_unNumResultsReturned = (uint)query.results.Count,
                m_unTotalMatchingResults = (uint)matching.Count
            });
            return call;
        }

        public static bool GetQueryUGCMetadata(UGCQueryHandle_t handle, uint index, out string pchMetadata, uint cchMetadatasize)
        {
            Item item = Result(handle, index);
            pchMetadata = item != null && queries[handle.m_UGCQueryHandle].returnMetadata ? item.metadata : null;
            return pchMetadata != null;
        }

        public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t pDetails)
        {
            Item item = Result(handle, index);
            // Only these fields are filled; the description, vote counts and other details that
            // Steam returns stay empty.
            pDetails = item == null ? new SteamUGCDetails_t() : new SteamUGCDetails_t
            {
                m_nPublishedFileId = Id(item.id),
                m_eResult = EResult.k_EResultOK,
                m_eFileType = item.type,
                m_rgchTitle = item.title,
                m_eVisibility = item.visibility,
                m_bAcceptedForUse = true
            };
            return item != null;
        }

        internal static void Forget()
        {
            items.Clear();
            updates.Clear();
            queries.Clear();
        }

        static Item Result(UGCQueryHandle_t handle, uint index)
        {
            SteamAPI.RequireClient();
            Query query;
            return queries.TryGetValue(handle.m_UGCQueryHandle, out query) && index < query.results.Count ? query.results[(int)index] : null;
        }

        static UGCQueryHandle_t NewQuery(Query query)
        {
            SteamAPI.RequireClient();
            ulong handle = SteamAPI.NextHandle();
            queries.Add(handle, query);
            return new UGCQueryHandle_t(handle);
        }

        static Update UpdateOf(UGCUpdateHandle_t handle)
        {
            SteamAPI.RequireClient();
            Update update;
            return updates.TryGetValue(handle.m_UGCUpdateHandle, out update) ? update : new Update();
        }

        static PublishedFileId_t Id(ulong id) { return new PublishedFileId_t { m_PublishedFileId = id }; }

        static SteamAPICall_t NewCall()
        {
            SteamAPI.RequireClient();
            return new SteamAPICall_t(SteamAPI.NextHandle());
        }
    }
}
