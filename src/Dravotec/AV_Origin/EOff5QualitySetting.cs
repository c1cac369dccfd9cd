namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Enum representing different options for a quality setting
    /// </summary>
    public enum EOff5QualitySetting
    {
        /// <summary>
        /// Off is 0; this scale has one more level than EOff4QualitySetting.
        /// </summary>
        Off,
        Very_Low,
        Low,
        Medium,
        High,
        Very_High
    }
}
