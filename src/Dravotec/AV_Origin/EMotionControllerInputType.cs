namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Default input modes supported by the <see cref="MotionController" />.
    /// </summary>
    public enum EMotionControllerInputType
    {
        /// <summary>
        /// Order sets the underlying values; add new modes at the end.
        /// </summary>
        PlayerInput,
        SimulateInput,
        NavMeshAgentInput,
        NoInput
    }
}
