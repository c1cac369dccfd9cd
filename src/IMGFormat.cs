/// <summary>
/// Names two image formats, Tga and Jpg, as selectable enum values.
/// </summary>
public enum IMGFormat
{
	Tga,
	Jpg
}
