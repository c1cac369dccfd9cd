/// <summary>
/// Gives the blended value at a progress value.
/// </summary>
public interface IGenericBlender<T>
{
	T BlendValue(float progress);
}
