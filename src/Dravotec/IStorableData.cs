namespace Dravotec
{
    /// <summary>
    /// Interface for anything that can be saved/loaded/stored using a IDataStorageStrategy
    /// </summary>
    public interface IStorableData
    {
        /// <summary>
        /// Gets if the data has data of any kind saved to it or not
        /// </summary>
        bool HasData { get; }

        /// <summary>
        /// These flags are set by the storage strategy while an operation on this data is running.
        /// </summary>
        bool IsLoading { get; set; }
        bool IsSaving { get; set; }

        /// <summary>
        /// Data is exchanged either as a string or as raw bytes, so implementations should support
        /// both pairs.
        /// </summary>
        string GetStringData();

        byte[] GetBytes();

        void SetStringData(string data);

        void SetBytes(byte[] bytes);
    }
}
