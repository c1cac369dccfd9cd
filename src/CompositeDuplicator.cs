using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Duplicator that uses one or more sub duplicators in order to duplicate a set of features to a GameObject.
/// </summary>
public class CompositeDuplicator : DuplicatorBehaviour {
    public List<DuplicatorBehaviour> duplicators;
    public Transform fillFromBaseObject;    
    
    /// <summary>
    /// Collects the duplicators under each child of the base object, each child's own included.
    /// They are added to the Inspector list, so the list must not be null.
    /// </summary>
    void Awake() {
        if (fillFromBaseObject != null) {
            for (var i = 0; i < fillFromBaseObject.childCount; i++) {
                var childTransform = fillFromBaseObject.GetChild(i);
                var childDuplicators = childTransform.GetComponentsInChildren<DuplicatorBehaviour>();
                foreach (var childDuplicator in childDuplicators) {
                    duplicators.Add(childDuplicator);
                }
            }
        }
    }

    /// <summary>
    /// Duplicate this duplicator and its descendants to another GameObject.
    /// </summary>
    /// <param name="target">GameObject to duplicate to.</param>
    public override void DuplicateTo(GameObject target) {
        foreach (var duplicator in duplicators) {
            // Skips itself to avoid recursing forever, and skips duplicators that are inactive at
            // call time.
            if (duplicator != this && duplicator.gameObject.activeInHierarchy) {
                duplicator.DuplicateTo(target);
            }
        }
    }
}
