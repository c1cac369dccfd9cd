/// <summary>
/// Settable IDynamicFloat that returns whatever value was last assigned.
/// </summary>
public class DynamicFloat : IDynamicFloat {
    public float Value { get; set; }
}
