/// <summary>
/// Something that runs until it is stopped.
/// </summary>
public interface IStoppable {
}
