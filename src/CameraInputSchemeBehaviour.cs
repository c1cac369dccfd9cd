using Dravotec.AV_Origin;

/// <summary>
/// The input scheme of a gaze: targets are picked by a ray along the main camera's view.
/// </summary>
public class CameraInputSchemeBehaviour : InputSchemeBehaviour
{
	private readonly ICollisionTargetSelectStrategy collisionTargetSelector = new CameraCollisionTargetSelectStrategy();

	public override ICollisionTargetSelectStrategy CollisionTargetSelector
	{
		get { return collisionTargetSelector; }
	}
}
