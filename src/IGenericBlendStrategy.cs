/// <summary>
/// A blend between two stored values.
/// </summary>
public interface IGenericBlendStrategy<T>
{
	T FromValue { get; set; }
	
	T ToValue { get; set; }
}
