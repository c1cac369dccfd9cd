// Stand-in for Steamworks.NET SteamUGC (the Workshop): plain. The calls hand out new handles, and since there is no
// Workshop back end no call result comes back, no item is installed and a query has no results.
namespace Steamworks
{
    public static class SteamUGC
    {
        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType) { return NewCall(); }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
        {
            SteamAPI.RequireClient();
            return new UGCUpdateHandle_t(SteamAPI.NextHandle());
        }

        public static void SetItemTitle(UGCUpdateHandle_t handle, string pchTitle) { SteamAPI.RequireClient(); }

        public static void SetItemDescription(UGCUpdateHandle_t handle, string pchDescription) { SteamAPI.RequireClient(); }

        public static void SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder) { SteamAPI.RequireClient(); }

        public static void SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility eVisibility) { SteamAPI.RequireClient(); }

        public static void SetItemMetadata(UGCUpdateHandle_t handle, string pchMetaData) { SteamAPI.RequireClient(); }

        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote) { return NewCall(); }

        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
        {
            SteamAPI.RequireClient();
            punSizeOnDisk = 0;
            pchFolder = null;
            punTimeStamp = 0;
            return false;
        }

        public static void SubscribeItem(PublishedFileId_t nPublishedFileID) { SteamAPI.RequireClient(); }

        /// <summary>The item's EItemState flags: none, as nothing is subscribed, downloaded or installed.</summary>
        public static uint GetItemState(PublishedFileId_t nPublishedFileID)
        {
            SteamAPI.RequireClient();
            return 0;
        }

        public static void DownloadItem(PublishedFileId_t nPublishedFileID, bool bHighPriority) { SteamAPI.RequireClient(); }

        public static SteamAPICall_t SetUserItemVote(PublishedFileId_t nPublishedFileID, bool bVoteUp) { return NewCall(); }

        public static SteamAPICall_t GetUserItemVote(PublishedFileId_t nPublishedFileID) { return NewCall(); }

        public static UGCQueryHandle_t CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType, EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
        {
            SteamAPI.RequireClient();
            return new UGCQueryHandle_t(SteamAPI.NextHandle());
        }

        public static UGCQueryHandle_t CreateQueryAllUGCRequest(EUGCQuery eQueryType, EUGCMatchingUGCType eMatchingeMatchingUGCTypeFileType, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
        {
            SteamAPI.RequireClient();
            return new UGCQueryHandle_t(SteamAPI.NextHandle());
        }

        public static void SetReturnMetadata(UGCQueryHandle_t handle, bool bReturnMetadata) { SteamAPI.RequireClient(); }

        public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle) { return NewCall(); }

        public static bool GetQueryUGCMetadata(UGCQueryHandle_t handle, uint index, out string pchMetadata, uint cchMetadatasize)
        {
            SteamAPI.RequireClient();
            pchMetadata = null;
            return false;
        }

        public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t pDetails)
        {
            SteamAPI.RequireClient();
            pDetails = new SteamUGCDetails_t();
            return false;
        }

        static SteamAPICall_t NewCall()
        {
            SteamAPI.RequireClient();
            return new SteamAPICall_t(SteamAPI.NextHandle());
        }
    }
}
