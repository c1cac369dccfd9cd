using UnityEngine;

public abstract class CommandTargeted : CommandBehaviour
{
    // Public Members

    public GameObject Target;

	// Unity Engine Callbacks
    #region Unity Engine Callback

	protected override void Start()
	{
		// If no target is supplied, default to the object this component is attached to
		if (Target == null)
			Target = gameObject;

		// The target is resolved before base.Start so a command executing at start already has it.
		base.Start();
	}

    #endregion

}
