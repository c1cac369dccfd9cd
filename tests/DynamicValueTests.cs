/*
 * Chains dynamic float behaviours, each reading the one before it. In one chain, a distance
 * fraction from a box is inverted and sets an audio source's volume. In the other, a wheel's Z
 * angle as a fraction of a full turn sets a second volume. Each test moves the source object and
 * steps once before reading the volume.
 */
using Dravotec.Common.Volumes;
using Dravotec.Skyworld;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The dynamic values graph: the hero's distance fraction from a waterfall's box, inverted, drives the waterfall's audio volume; a wheel's turn drives a volume all the way round.</summary>
public class DynamicValueTests : TestScene
{
    [Fact]
    public void DistanceFractionFromABoxDrivesAnAudioVolume()
    {
        GameObject hero = null;
        AudioSource roar = null;
        Host.Build(() =>
        {
            hero = new GameObject("Hero");
            AABBVolume waterfall = Place<AABBVolume>("Waterfall", v => v.size = new Vector3(4f, 10f, 4f));
            roar = waterfall.gameObject.AddComponent<AudioSource>();
            TransformReferenceBehaviour listener = Place<TransformReferenceBehaviour>("Listener", t => t.reference = hero.transform);
            AABBDistanceFractDynamicFloatBehaviour distance = Place<AABBDistanceFractDynamicFloatBehaviour>("Distance", d =>
            {
                d.volume = waterfall;
                d.target = listener;
                d.maxDistance = 10f;
            });
            InverseFractDynamicFloatBehaviour nearness = Place<InverseFractDynamicFloatBehaviour>("Nearness", n => n.fractToInverse = distance);
            Place<DynamicAudioVolumeBehaviour>("RoarVolume", a => { a.audioSource = roar; a.volumeValue = nearness; });
        });

        // At x 1 the hero is inside the 4-wide box, so the inverted fraction gives full volume.
        hero.transform.position = new Vector3(1f, 0f, 0f);
        Host.Step();
        Assert.Equal(1f, roar.volume);

        // Five units out from the face of a 4-wide box centred on the origin, the chain is
        // asserted to give 0.75. At z 30, well beyond maxDistance, the volume bottoms out at 0.
        hero.transform.position = new Vector3(7f, 0f, 0f);
        Host.Step();
        Assert.Equal(0.75f, roar.volume, 4);

        hero.transform.position = new Vector3(0f, 0f, 30f);
        Host.Step();
        Assert.Equal(0f, roar.volume);
        Assert.Empty(errors);
    }

    [Fact]
    public void WheelTurnDrivesAVolumeAllTheWayRound()
    {
        GameObject wheel = null;
        AudioSource creak = null;
        Host.Build(() =>
        {
            wheel = new GameObject("Wheel");
            creak = wheel.AddComponent<AudioSource>();
            TransformReferenceBehaviour wheelTransform = Place<TransformReferenceBehaviour>("WheelTransform", t => t.reference = wheel.transform);
            AngleFractionDynamicFloatBehaviour turn = Place<AngleFractionDynamicFloatBehaviour>("Turn", a =>
            {
                a.angleTransform = wheelTransform;
                a.axis = AngleFractionDynamicFloatBehaviour.EAxis.Z;
            });
            Place<DynamicAudioVolumeBehaviour>("CreakVolume", a => { a.audioSource = creak; a.volumeValue = turn; });
        });

        // A 90° turn about Z is a quarter turn and gives 0.25. A 270° turn gives 0.75, so the
        // fraction keeps rising over the whole turn and does not fold back after 180°.
        wheel.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        Host.Step();
        Assert.Equal(0.25f, creak.volume, 3);

        wheel.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
        Host.Step();
        Assert.Equal(0.75f, creak.volume, 3);
        Assert.Empty(errors);
    }
}
