/*
 * Builds a torch light under the hero's torch, a torch light behaviour that finds it by name and a
 * brazier to interact with. It then checks the torch's state and the light frame by frame.
 * Interact starts the ignite, but the torch only counts as ignited once the ignite animation
 * reaches its 0.6 mark. The light follows the torch's state with a fade, lighting up and later
 * going out.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>At a fire source the hero equips the torch and lights it at the ignite animation, its light fades in and flickers; a trigger puts it out and the light fades out.</summary>
public class TorchTests : HeroTest
{
    [Fact]
    public void TheTorchLightsFromAFireSourceAndATriggerPutsItOut()
    {
        Light light = null;
        AddToLevel(() =>
        {
            GameObject hero = Hero;
            GameObject flame = new GameObject("TorchLight");
            // The light object is named TorchLight, the name given to _objectName, and sits under
            // TorchRoot/Torch.
            flame.transform.SetParent(hero.transform.Find("TorchRoot/Torch"), false);
            light = flame.AddComponent<Light>();
            flame.AddComponent<FlickeringLights>();
            TorchLightBehaviour torchLight = hero.AddComponent<TorchLightBehaviour>();
            Serialized(torchLight, "_childObjectFinder", hero.GetComponent<ChildObjectFinderBehaviour>());
            Serialized(torchLight, "_objectName", "TorchLight");

            GameObject fire = new GameObject("Brazier");
            fire.transform.position = new Vector3(0f, 1f, 1.5f);
            InteractableIgniteTorchBehavior ignite = fire.AddComponent<InteractableIgniteTorchBehavior>();
            Serialized(ignite, "_interactableTransform", fire.transform);
            Serialized(ignite, "_interactionCharacterPosition", hero.transform);
            Serialized(ignite, "_conditions", new List<Condition>());
        });
        GameState game = StartNewGame();
        Host.Step(30);
        ITorch torch = game.MainCharacterTorch;
        Assert.False(light.enabled);

        Host.Press("Interact");
        Host.Step(5);
        // Five frames after interact, the torch is not yet ignited, because lighting waits for the
        // animation.
        Assert.False(torch.IsIgnited);
        Animate("Torch.Torch_Ignite", 0.6f, 1);
        Assert.True(torch.IsEquipped);
        Assert.True(torch.IsIgnited);
        Host.Step(30);
        Assert.True(light.enabled);
        // The intensity range leaves room for the flicker moving it around.
        Assert.InRange(light.intensity, 0.7f, 1f);

        // A trigger placed on the hero's own position, carrying the disable behaviour, puts the
        // torch out.
        Host.Build(() => Start.GameScenes.HeroTrigger("Waterfall", Hero.transform.position).AddComponent<DisableTorchTriggerBehaviour>());
        Host.Step(5);
        Assert.False(torch.IsIgnited);
        Host.Step(30);
        // The light is only checked off 30 frames after the torch goes out, leaving time for its
        // fade.
        Assert.False(light.enabled);
        Assert.Empty(UnexpectedErrors());
    }
}
