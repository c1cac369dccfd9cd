/*
 * Storage operations take a data name and report their outcome through a callback delegate rather
 * than a return value, while IsProcessing and IsReady expose the strategy's state.
 */
namespace Dravotec
{
    public delegate void DataStorageSaveResult(bool success);

    /// <summary>
    /// Success and hasData are separate flags, so a call can succeed and still find no data.
    /// </summary>
    public delegate void DataStorageLoadResult(bool success, bool hasData);

    public delegate void DataStorageHasDataResult(bool success, bool hasData);

    public delegate void DataStorageDeleteResult(bool success);

    /// <summary>
    /// Interface for strategies that store IStorableData to different kinds of storages
    /// </summary>
    public interface IDataStorageStrategy
    {
        void Save(string dataName, string title, IStorableData data, DataStorageSaveResult resultCallback);
        /// <summary>
        /// The load callback carries only flags, so loaded content reaches the caller through the
        /// IStorableData passed in.
        /// </summary>
        void Load(string dataName, IStorableData data, DataStorageLoadResult resultCallback);
        void HasData(string dataName, DataStorageHasDataResult resultCallback);
        void Delete(string dataName, DataStorageDeleteResult resultCallback);

        bool IsProcessing { get; }
        bool IsReady { get; }
    }
}
