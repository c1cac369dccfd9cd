/// <summary>
/// Sets a behaviour's values between two captured states; 0 gives the first, 1 the second.
/// </summary>
public interface IBehaviourLerper {
    void Lerp(float fraction);
}
