namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Enum representing different options for a quality setting
    /// </summary>
    public enum E5QualitySetting
    {
        /// <summary>
        /// Order matters because values run from lowest to highest quality.
        /// </summary>
        Very_Low,
        Low,
        Medium,
        High,
        Very_High
    }
}
