namespace Dravotec
{
    // Interface for anything that supports different versions and needs to know what the version is
    public interface IVersionable
    {
        /// <summary>
        /// Version number of the data, used to decide whether conversion is needed.
        /// </summary>
        int Version { get; set; }
    }
}
