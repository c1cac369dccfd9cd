namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Enum representing options for a low/high quality setting
    /// </summary>
    public enum ELowHighQualitySetting
    {
        /// <summary>
        /// Low must stay first so it keeps the value 0.
        /// </summary>
        Low,
        High
    }
}
