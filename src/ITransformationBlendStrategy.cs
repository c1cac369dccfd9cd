/// <summary>
/// Blends between two poses, position and rotation, stored as values.
/// </summary>
public interface ITransformationBlendStrategy : IPositionBlendStrategy, IRotationBlendStrategy, ITransformationBlender
{
}
