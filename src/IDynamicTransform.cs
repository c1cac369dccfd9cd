/// <summary>
/// A transform that may change between reads.
/// </summary>
public interface IDynamicTransform {
}
