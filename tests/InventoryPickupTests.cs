/*
 * Places an idol with a pickup interactable and an inventory condition in the level, starts a new
 * game and walks the pickup by hand. It plays the mount and pickup animator states itself and
 * sends the clip's Pickup event. It then saves a checkpoint, relaunches with a freshly built idol,
 * continues from the title and checks that the idol is still counted and hidden.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hero picks up an item at the pickup animation's event, the inventory counts it, a condition on it passes, and a checkpoint keeps it picked up.</summary>
public class InventoryPickupTests : HeroTest
{
    /// <summary>
    /// These fields are set inside the build callback, so each AddIdol call points them at that
    /// launch's new objects.
    /// </summary>
    GameObject idol;
    HasInventoryItemConditionBehaviour hasIdol;

    /// <summary>The idol on a pedestal before the spawn point, its pickup interactable and a condition on the idol, as a level holds them.</summary>
    void AddIdol()
    {
        AddToLevel(() =>
        {
            idol = new GameObject("Idol");
            idol.transform.position = new Vector3(0f, 1f, 1.5f);
            PickupableInventoryItemBehaviour item = idol.AddComponent<PickupableInventoryItemBehaviour>();
            Serialized(item, "_uniqueIdentifier", "LEVEL_01_IDOL");
            // The inventory name IDOL is what the count and the condition check. The unique
            // identifier is a separate key for this pickup.
            Serialized(item, "_inventoryItemName", "IDOL");
            GameObject spot = new GameObject("IdolSpot");
            spot.transform.position = new Vector3(0f, 0f, 0.5f);
            InteractableInventoryItemPickupBehaviour pickup = new GameObject("IdolPickup").AddComponent<InteractableInventoryItemPickupBehaviour>();
            Serialized(pickup, "_interactableTransform", idol.transform);
            Serialized(pickup, "_interactionCharacterTransform", spot.transform);
            Serialized(pickup, "_conditions", new List<Condition>());
            Serialized(pickup, "_commands", new List<CommandBehaviour>());
            // The Mid pickup type matches the PickupMid state that the test plays after the mount.
            Serialized(pickup, "_pickupAnimation", InteractablePickupBehaviour.EPickupAnimationType.Mid);
            Serialized(pickup, "_pickupableInventoryItem", item);
            hasIdol = new GameObject("HasIdol").AddComponent<HasInventoryItemConditionBehaviour>();
            Serialized(hasIdol, "_itemID", "IDOL");
        });
    }

    [Fact]
    public void APickedUpItemIsCountedPassesItsConditionAndIsKeptByTheCheckpoint()
    {
        AddIdol();
        GameState game = StartNewGame();
        Host.Step(30);
        Assert.False(hasIdol.Passes);

        Host.Press("Interact");
        Host.Step();
        // The press only sets the start-mount parameter. The test then plays the controller's
        // states itself with Animate.
        Assert.True(Hero.GetComponent<Animator>().GetBool(MotionSystemConfig.PARAM_START_MOUNT_TO_POINT));
        Animate("Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        Assert.True(game.MainCharacterMotionSystem.MountMotionState.IsActive);
        Animate("Base Layer.Interactions.PickupMid");
        // By the pickup state the hero has been moved to the spot's position, (0, 0, 0.5).
        Assert.Equal(new Vector3(0f, 0f, 0.5f), Hero.transform.position);
        Assert.Equal(0, game.Inventory.ItemCount("IDOL"));
        // The count stays at zero until the Pickup animation event is sent here by hand.
        Hero.SendMessage("Pickup");
        Host.Step();
        Assert.Equal(1, game.Inventory.ItemCount("IDOL"));
        Assert.True(hasIdol.Passes);
        Assert.False(idol.activeSelf);

        // The checkpoint sits at the pickup spot; the 30 steps give it time to save before the
        // relaunch.
        Host.Build(() => Start.GameScenes.Checkpoint("CHECKPOINT_IDOL", new Vector3(0f, 0f, 0.5f), new Vector3(0f, 0f, 0.5f)));
        Host.Step(30);
        Relaunch();
        // The idol is added again after Relaunch, so the new launch has its own idol and
        // condition, and the fields point at them.
        AddIdol();
        RunToTitle();
        // Submitting on the title continues from the saved checkpoint.
        Submit();
        RunUntil(() => Game.GameState.IsLoaded);
        Host.Step(5);
        Assert.Equal(1, Game.GameState.Inventory.ItemCount("IDOL"));
        Assert.False(idol.activeSelf);
        Assert.Empty(UnexpectedErrors());
    }
}
