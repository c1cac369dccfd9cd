/*
 * Builds a hero skeleton (Hips with a Chest child) carrying an Explorer skinned mesh. It also
 * builds an outfit whose Skeleton root holds its own Hips and Chest and a Desert mesh skinned to
 * them. Once the game starts, Desert's root bone and bone array must point at the hero's bones of
 * the same names, and Desert must hang under the hero. Only the old body stays active until the
 * clothes command swaps the two.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A change of clothes binds the replacement meshes to the hero's own bones by name and swaps the outfits when its command runs.</summary>
public class OutfitChangeTests : GameStart
{
    static Transform Bone(string name, Transform parent)
    {
        Transform bone = new GameObject(name).transform;
        // With worldPositionStays false, each bone sits at its parent's origin.
        bone.SetParent(parent, false);
        return bone;
    }

    [Fact]
    public void TheReplacementOutfitIsBoundToTheHerosBonesAndShownByTheCommand()
    {
        GameObject oldBody = null, newBody = null;
        ChangeClothesCommandBehaviour change = null;
        AddToLevel(() =>
        {
            GameObject hero = Hero;
            Transform hips = Bone("Hips", hero.transform);
            Bone("Chest", hips);
            oldBody = Bone("Explorer", hero.transform).gameObject;
            oldBody.AddComponent<SkinnedMeshRenderer>();

            GameObject outfit = new GameObject("Outfit_Desert");
            Transform skeleton = Bone("Skeleton", outfit.transform);
            Transform outfitHips = Bone("Hips", skeleton);
            Transform outfitChest = Bone("Chest", outfitHips);
            newBody = Bone("Desert", outfit.transform).gameObject;
            SkinnedMeshRenderer skin = newBody.AddComponent<SkinnedMeshRenderer>();
            skin.rootBone = outfitHips;
            skin.bones = new[] { outfitHips, outfitChest };

            ChangeClothesBehaviour clothes = outfit.AddComponent<ChangeClothesBehaviour>();
            Serialized(clothes, "_targetRoot", hero);
            Serialized(clothes, "_replacementRoot", outfit);
            Serialized(clothes, "_targetObjectNames", new[] { "Explorer" });
            Serialized(clothes, "_replacementObjectNames", new[] { "Desert" });
            Serialized(clothes, "_replacementBonesRootNames", new[] { "Skeleton" });
            Serialized(clothes, "_excludedObjectNames", new List<string>());
            change = new GameObject("ChangeClothes").AddComponent<ChangeClothesCommandBehaviour>();
            Serialized(change, "_changeClothesBehaviour", clothes);
        });
        StartNewGame();
        Host.Step(10);

        SkinnedMeshRenderer bound = newBody.GetComponent<SkinnedMeshRenderer>();
        Transform heroHips = Hero.transform.Find("Hips");
        Assert.Same(heroHips, bound.rootBone);
        // The bone order is asserted, so the rebound array must keep Hips before Chest.
        Assert.Equal(new[] { heroHips, heroHips.Find("Chest") }, bound.bones);
        // The parent's parent is the hero, so Desert has moved under a child of the hero instead
        // of staying under the outfit.
        Assert.Same(Hero.transform, newBody.transform.parent.parent);
        Assert.True(oldBody.activeSelf);
        Assert.False(newBody.activeSelf);

        change.Execute();
        Host.Step();
        Assert.False(oldBody.activeSelf);
        Assert.True(newBody.activeSelf);
        Assert.Empty(UnexpectedErrors());
    }
}
