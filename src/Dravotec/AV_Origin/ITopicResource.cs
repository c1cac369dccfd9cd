namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represenation of a topic resource.
    /// </summary>
    public interface ITopicResource
    {
        /// <summary>
        /// Gets a boolean indicating wheather this <see cref="Dravotec.AV_Origin.ITopicResource"/> is loading.
        /// </summary>
        bool IsLoading { get; }

        /// <summary>
        /// Gets a boolean indicating whether this <see cref="Dravotec.AV_Origin.ITopicResource"/> is loaded.
        /// </summary>
        bool IsLoaded { get; }

        /// <summary>
        /// Load plus all dependencies.
        /// </summary>
        void Load();

        /// <summary>
        /// Unload plus all dependencies.
        /// </summary>
        void Unload();

        /// <summary>
        /// Stop loading plus all dependencies.
        /// </summary>
        void StopLoading();
    }
}
