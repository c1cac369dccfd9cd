using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A place in a level that raises OnCheckpointReached when the player gets there, writes its
    /// own state into the checkpoint data and reads it back when that checkpoint is loaded.
    /// </summary>
    public interface ICheckpoint<T>
    {
        event EventHandler<CheckpointEventArgs> OnCheckpointReached;

        /// <summary>
        /// Saved with the data, so the checkpoint that wrote it can be found again after a reload.
        /// </summary>
        string UniqueCheckpointName { get; }

        void Save(T saveGameData);

        void Load(T saveGameData);
    }
}
