// Stand-in for Sony.PS4.SavedGame SaveLoad: plain; with no PS4 there is no save data, and a save, load or delete is never started.
using System;
using Sony.PS4.SavedGame.Messages;

namespace Sony.PS4.SavedGame
{
    public static class SaveLoad
    {
        public struct SavedGameSlotParams
        {
            public int userId;
            public string titleId;
            public string newTitle;
            public string dirName;
            public string fileName;
            public int sizeKiB;
            public string title;
            public string subTitle;
            public string detail;
            public string iconPath;
            public DialogSysmsgType noSpaceSysMsg;
        }

        public enum DialogSysmsgType
        {
            GAME_DATA_SYSMSG_TYPE_CONFIRM_YES_NO
        }

        /// <summary>The result Exists gives when the slot holds no save data.</summary>
        const uint NotFound = 0x809F0008;

        /// <summary>
        /// This stub never raises any of these events; with the PS4 plugin they report how each
        /// started operation ended.
        /// </summary>
        public static event Action<PluginMessage> OnGameSaved;
        public static event Action<PluginMessage> OnSaveError;
        public static event Action<PluginMessage> OnCanceled;
        public static event Action<PluginMessage> OnGameLoaded;
        public static event Action<PluginMessage> OnLoadError;
        public static event Action<PluginMessage> OnLoadNoData;
        public static event Action<PluginMessage> OnGameDeleted;

        public static bool IsBusy { get { return false; } }

        public static bool IsDialogOpen { get { return false; } }

        public static bool SaveGame(byte[] data, SavedGameSlotParams slotParams, bool useDialogs)
        {
            return false;
        }

        public static bool LoadGame(SavedGameSlotParams slotParams, bool useDialogs)
        {
            return false;
        }

        public static byte[] GetLoadedGame()
        {
            return null;
        }

        public static uint Exists(SavedGameSlotParams slotParams)
        {
            return NotFound;
        }

        public static bool Delete(SavedGameSlotParams slotParams, bool useDialogs)
        {
            return false;
        }

        internal static void Reset()
        {
            OnGameSaved = null;
            OnSaveError = null;
            OnCanceled = null;
            OnGameLoaded = null;
            OnLoadError = null;
            OnLoadNoData = null;
            OnGameDeleted = null;
        }
    }
}
