/*
 * Adds a ConditionalFOVChangeBehaviour to the target and hands it this condition, the
 * field-of-view value and the target's own Camera. A target without a Camera throws before
 * anything is added.
 */
using System;
using UnityEngine;

public class ConditionalFoVChangeDuplicator : DuplicatorBehaviour {
    public float targetFoV;
    public Condition condition;

    public override void DuplicateTo(GameObject target) {
		if(target.GetComponent<Camera>() == null) {		
			throw new InvalidOperationException("[ConditionalFoVChangeDuplicator] Target does not have a camera");
		}

        var positionBehaviour = target.AddComponent<ConditionalFOVChangeBehaviour>();

        positionBehaviour.condition = condition;
        positionBehaviour.targetFoV = targetFoV;
        positionBehaviour.targetCamera = target.GetComponent<Camera>();
    }
}
