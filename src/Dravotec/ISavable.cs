using System;

namespace Dravotec {
    /// <summary>
    /// A part of the game that keeps its state in the savegame of type T. It asks for a save through
    /// RequestSaving; the SavegameManager fills and reads the savegame through the other members.
    /// </summary>
    public interface ISavable<T> {
        event EventHandler RequestSaving;

        void OnSaveData(T data);
        void OnLoadData(T data);
        void OnClearData();
    }
}
