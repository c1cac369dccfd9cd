/// <summary>
/// A float that may change between reads.
/// </summary>
public interface IDynamicFloat {
    float Value { get; }
}
