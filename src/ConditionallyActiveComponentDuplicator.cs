/*
 * Copies the configured Behaviour onto the target, then adds a
 * ConditionallyActiveComponentBehaviour there that controls the copy, not the source, and appends
 * each configured condition to its list in order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Duplicator that turns conditional MonoBehaviours on.
/// </summary>
public class ConditionallyActiveComponentDuplicator : DuplicatorBehaviour {
    public Behaviour component;
    public List<Condition> conditions;

    public override void DuplicateTo(GameObject target) {
        var copiedComponent = component.CopyComponent(target);

		var conditionallyActiveComponentBehaviour = target.AddComponent<ConditionallyActiveComponentBehaviour>();
		conditionallyActiveComponentBehaviour.component = copiedComponent;
		conditions.ForEach(condition => conditionallyActiveComponentBehaviour.conditions.Add(condition));
    }
}
