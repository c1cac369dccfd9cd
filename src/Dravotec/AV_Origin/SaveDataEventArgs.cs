using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Carries the save data that listeners write their state into or read it back from.
    /// </summary>
    public class SaveDataEventArgs<T> : EventArgs
    {
        public T SaveData { get; private set; }

        public SaveDataEventArgs(T saveData)
        {
            SaveData = saveData;
        }
    }
}
