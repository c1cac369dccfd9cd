/*
 * For each supported behaviour type, places a from, a to and a target instance, asks the factory
 * for a lerper over the three and checks the target after Lerp at a fraction. A fraction t sets
 * each number to from + (to − from)·t. The depth focus mode keeps the from value at 0.25 and has
 * the to value by 0.5, and a fraction of 2 gives the to value. Mismatched types make the factory
 * throw, and an unsupported type logs a warning and leaves the target enabled.
 */
using System;
using System.Collections.Generic;
using Colorful;
using ScionEngine;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The factory picks the lerper for a behaviour's type, and the lerper sets the target's values at a fraction between two captured states.</summary>
public class CameraEffectLerperTests : TestScene
{
    static T[] Three<T>(Action<T> from, Action<T> to) where T : Behaviour
    {
        return new[] { Place<T>("From", from), Place<T>("To", to), Place<T>("Target") };
    }

    static IBehaviourLerper Lerper<T>(T[] behaviours) where T : Behaviour
    {
        return BehaviourLerperFactory.CreateBehaviourLerper(behaviours[0], behaviours[1], behaviours[2]);
    }

    [Fact]
    public void EachSupportedBehaviourIsSetBetweenItsTwoStates()
    {
        Light[] lights = Three<Light>(l => { l.intensity = 1f; l.color = Color.black; }, l => { l.intensity = 3f; l.color = Color.white; });
        LookupFilter[] filters = Three<LookupFilter>(f => f.Amount = 0f, f => f.Amount = 1f);
        DepthOfField[] dofs = Three<DepthOfField>(
            d => { d.focalLength = 10f; d.focalSize = 0f; d.aperture = 0f; d.maxBlurSize = 2f; },
            d => { d.focalLength = 30f; d.focalSize = 1f; d.aperture = 4f; d.maxBlurSize = 6f; });
        Camera[] cameras = Three<Camera>(c => c.fieldOfView = 40f, c => c.fieldOfView = 80f);
        ScionPostProcess[] scions = Three<ScionPostProcess>(
            s => { s.depthFocusMode = DepthFocusMode.ManualDistance; s.focalDistance = 2f; s.focalRange = 1f; s.pointAveragePosition = Vector2.zero; s.pointAverageRange = 0f; },
            s => { s.depthFocusMode = DepthFocusMode.PointAverage; s.focalDistance = 6f; s.focalRange = 5f; s.pointAveragePosition = new Vector2(1f, 1f); s.pointAverageRange = 0.4f; });
        IBehaviourLerper light = Lerper(lights), filter = Lerper(filters), dof = Lerper(dofs), camera = Lerper(cameras), scion = Lerper(scions);

        foreach (IBehaviourLerper lerper in new[] { light, filter, dof, camera, scion }) lerper.Lerp(0.25f);

        // 1 + (3 − 1) × 0.25 = 1.5 for the intensity, and 0 + (1 − 0) × 0.25 = 0.25 for the red
        // channel.
        Assert.Equal(1.5f, lights[2].intensity, 4);
        Assert.Equal(0.25f, lights[2].color.r, 4);
        Assert.Equal(0.25f, filters[2].Amount, 4);
        // 10 + 20 × 0.25 = 15, 0 + 1 × 0.25 = 0.25, 0 + 4 × 0.25 = 1 and 2 + 4 × 0.25 = 3.
        Assert.Equal(new[] { 15f, 0.25f, 1f, 3f }, new[] { dofs[2].focalLength, dofs[2].focalSize, dofs[2].aperture, dofs[2].maxBlurSize });
        Assert.Equal(50f, cameras[2].fieldOfView, 4);
        // The focus mode is not blended: at 0.25 it still has the from value.
        Assert.Equal(DepthFocusMode.ManualDistance, scions[2].depthFocusMode);
        Assert.Equal(new[] { 3f, 2f, 0.1f }, new[] { scions[2].focalDistance, scions[2].focalRange, scions[2].pointAverageRange });
        Assert.True(scions[2].pointAveragePosition == new Vector2(0.25f, 0.25f));

        scion.Lerp(0.5f);
        Assert.Equal(DepthFocusMode.PointAverage, scions[2].depthFocusMode);
        // Unclamped, a fraction of 2 would give 40 + 40 × 2 = 120; the expected 80 shows the
        // fraction is held at the to value.
        camera.Lerp(2f);
        Assert.Equal(80f, cameras[2].fieldOfView, 4);
    }

    [Fact]
    public void MixedTypesThrowAndAnUnsupportedTypeIsLeftAlone()
    {
        Light light = Place<Light>("Light");
        Camera camera = Place<Camera>("Camera");
        // The factory rejects a to or a target whose type differs from the from behaviour.
        Assert.Throws<ArgumentException>(() => BehaviourLerperFactory.CreateBehaviourLerper(light, camera, light));
        Assert.Throws<ArgumentException>(() => BehaviourLerperFactory.CreateBehaviourLerper(light, light, camera));

        List<string> warnings = new List<string>();
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Warning) warnings.Add(text); };
        AudioListener[] listeners = { Place<AudioListener>("From"), Place<AudioListener>("To"), Place<AudioListener>("Target") };
        listeners[1].enabled = false;
        // AudioListener has no lerper, so the target stays enabled even though the to listener is
        // disabled, and a warning mentioning "not supported" is logged.
        BehaviourLerperFactory.CreateBehaviourLerper(listeners[0], listeners[1], listeners[2]).Lerp(1f);
        Assert.True(listeners[2].enabled);
        Assert.Contains(warnings, w => w.Contains("not supported"));
    }
}
