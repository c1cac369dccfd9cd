/*
 * Builds a composite duplicator whose child objects each hold one kind of duplicator, fills it
 * from its own transform and copies it onto a plain camera. A lever's Y rotation above 45 degrees
 * is the shared condition. It drives both the field-of-view change and whether the copied depth of
 * field is enabled, and turning the lever both ways shows the copies keep following it after
 * duplication. A second test checks that the field-of-view duplicator rejects a target that has no
 * Camera.
 */
using System;
using System.Collections.Generic;
using Colorful;
using StandIn;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>A composite duplicator copies the camera features under its base object (components, a conditional FoV, a conditionally active component) onto another camera.</summary>
public class CameraDuplicatorTests : TestScene
{
    [Fact]
    public void CompositeCopiesEachActiveFeatureOntoTheTargetCamera()
    {
        Transform lever = null;
        CompositeDuplicator features = null;
        Camera target = null;
        Host.Build(() =>
        {
            lever = new GameObject("Lever").transform;
            ObjectRotationConditionBehaviour leverTurned = Place<ObjectRotationConditionBehaviour>("LeverTurned", c =>
            {
                c.axis = ObjectRotationCondition.EAxis.Y;
                c.comparison = ObjectRotationCondition.EComparison.Greater;
                c.angle = 45f;
                c.rotatedObject = lever;
            });
            // The list starts empty, and fillFromBaseObject points at the composite's own
            // transform, so the child duplicators added below are the ones it copies.
            features = Place<CompositeDuplicator>("CameraFeatures", d => { d.duplicators = new List<DuplicatorBehaviour>(); d.fillFromBaseObject = d.transform; });

            GameObject grading = new GameObject("Grading");
            grading.transform.parent = features.transform;
            LookupFilter filter = grading.AddComponent<LookupFilter>();
            filter.Amount = 0.7f;
            grading.AddComponent<ComponentDuplicator>().components = new List<Behaviour> { filter };

            GameObject zoom = new GameObject("Zoom");
            zoom.transform.parent = features.transform;
            ConditionalFoVChangeDuplicator zoomDuplicator = zoom.AddComponent<ConditionalFoVChangeDuplicator>();
            zoomDuplicator.condition = leverTurned;
            zoomDuplicator.targetFoV = 30f;

            GameObject focus = new GameObject("Focus");
            focus.transform.parent = features.transform;
            DepthOfField dof = focus.AddComponent<DepthOfField>();
            dof.focalLength = 12f;
            ConditionallyActiveComponentDuplicator focusDuplicator = focus.AddComponent<ConditionallyActiveComponentDuplicator>();
            focusDuplicator.component = dof;
            focusDuplicator.conditions = new List<Condition> { leverTurned };

            GameObject unused = new GameObject("Unused");
            unused.transform.parent = features.transform;
            // This child is deactivated, so its Light must not reach the target camera.
            unused.AddComponent<ComponentDuplicator>().components = new List<Behaviour> { unused.AddComponent<Light>() };
            unused.SetActive(false);

            target = Place<Camera>("GameplayCamera", c => c.fieldOfView = 60f);
        });
        Host.Step();

        features.DuplicateTo(target.gameObject);
        Host.Step(2);

        Assert.Equal(0.7f, target.GetComponent<LookupFilter>().Amount);
        Assert.Null(target.GetComponent<Light>());
        DepthOfField copiedDof = target.GetComponent<DepthOfField>();
        Assert.Equal(12f, copiedDof.focalLength);
        // The copied depth of field starts disabled because the lever is at 0 degrees, which is
        // not above 45.
        Assert.False(copiedDof.enabled);
        Assert.Equal(60f, target.fieldOfView);

        // 90 degrees about Y is above 45, so the condition holds: the field of view switches to 30
        // and the copied depth of field turns on.
        lever.rotation = Quaternion.Euler(0f, 90f, 0f);
        Host.Step();
        Assert.Equal(30f, target.fieldOfView);
        Assert.True(copiedDof.enabled);

        lever.rotation = Quaternion.identity;
        Host.Step();
        Assert.Equal(60f, target.fieldOfView);
        Assert.False(copiedDof.enabled);
        Assert.Empty(errors);
    }

    [Fact]
    public void FoVDuplicatorRefusesATargetWithoutACamera()
    {
        ConditionalFoVChangeDuplicator zoom = Place<ConditionalFoVChangeDuplicator>("Zoom", d => d.targetFoV = 30f);
        GameObject target = new GameObject("NoCamera");

        Assert.Throws<InvalidOperationException>(() => zoom.DuplicateTo(target));
        // The failed call must leave no half-built field-of-view behaviour on the target.
        Assert.Null(target.GetComponent<ConditionalFOVChangeBehaviour>());
    }
}
