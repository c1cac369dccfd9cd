/*
 * Passes each listed Behaviour to CopyComponent with the target, then gives the returned copy the
 * source's enabled state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComponentDuplicator : DuplicatorBehaviour {
    public List<Behaviour> components;

    public override void DuplicateTo(GameObject target) {
        foreach (var component in components) {
            var copiedComponent = component.CopyComponent(target);
            copiedComponent.enabled = component.enabled;
        }
    }
}
