namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Enum representing different options for a quality setting
    /// </summary>
    public enum EOff4QualitySetting
    {
        /// <summary>
        /// Off is 0, so the quality levels start at 1.
        /// </summary>
        Off,
        Low,
        Medium,
        High,
        Very_High
    }
}
