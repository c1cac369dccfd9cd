/// <summary>
/// Something that can be paused and go on again.
/// </summary>
public interface IPausable {
}
