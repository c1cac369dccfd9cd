namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface used by different views during the logo/boot up sequence
    /// </summary>
    public interface IMenuSubWindow
    {
        /// <summary>
        /// Returns a status code each frame, and the caller decides from it whether the sequence
        /// moves on.
        /// </summary>
        void Open();
        void Close();
        int OnUpdate();
    }
}
