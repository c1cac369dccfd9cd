/*
 * Builds a throne room of two pillars and checks that its key is set only once both cages are
 * down. Each pillar has a light cage that blends from a raised point to a lowered one, a patch of
 * oil, and a lever whose pull runs a command that lowers that pillar's cage. ThroneRoom fills the
 * shared pillars and cages arrays that the tests read afterwards, so it must run before any
 * assertion on them. PullLever uses whichever lever the hero stands beside, so the tests move the
 * hero before the second pull.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Each pillar's lever lowers its light cage, which lights the pillar's oil; once every pillar burns under its lowered cage, also one whose oil burned before, the throne room's commands run.</summary>
public class ThroneRoomOilTests : HeroTest
{
    /// <summary>
    /// Indexed by pillar: 0 at the origin and 1 twenty units along x.
    /// </summary>
    readonly ThroneRoomOilIgnitePillarBehaviour[] pillars = new ThroneRoomOilIgnitePillarBehaviour[2];
    readonly Transform[] cages = new Transform[2];

    [Fact]
    public void LoweringEveryCageLightsTheThroneRoom()
    {
        // Neither oil starts lit here, so the first pillar must not burn before its lever is
        // pulled.
        GameState game = ThroneRoom(false);
        Host.Step(30);
        Assert.False(pillars[0].IsIgnited);

        PullLever();
        Host.Step(100);
        Assert.True(pillars[0].IsDown);
        Assert.True(pillars[0].IsIgnited);
        // The cage rests at the first pillar's lowered point, the origin plus (1, 1, 3).
        Assert.Equal(new Vector3(1f, 1f, 3f), cages[0].position);
        // Only one cage is down, so the room's key stays unset.
        Assert.False(game.TriggerSystem.IsKeySet("THRONE_ROOM_LIT"));

        // Both levers share one offset from their pillar, so moving 20 units along x puts the hero
        // at the second lever.
        Hero.transform.position = new Vector3(20f, 0f, 0f);
        Host.Step(30);
        PullLever();
        Assert.True(pillars[1].IsIgnited);
        Assert.True(game.TriggerSystem.IsKeySet("THRONE_ROOM_LIT"));
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void LoweringTheLastCageOverOilThatAlreadyBurnsLightsTheThroneRoom()
    {
        // The second oil burns from the start, yet lowering its cage last must still complete the
        // room.
        GameState game = ThroneRoom(true);
        Host.Step(30);
        PullLever();
        Host.Step(100);
        Assert.False(game.TriggerSystem.IsKeySet("THRONE_ROOM_LIT"));

        Hero.transform.position = new Vector3(20f, 0f, 0f);
        Host.Step(30);
        PullLever();
        Assert.True(game.TriggerSystem.IsKeySet("THRONE_ROOM_LIT"));
    }

    /// <summary>Two pillars, each with its cage, oil and lever, the second's oil burning from the start if asked; the room's commands wait for the first cage to be down.</summary>
    GameState ThroneRoom(bool secondOilLit)
    {
        AddToLevel(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                // Every position below is an offset from this pillar origin, 20 units apart per
                // pillar.
                Vector3 at = new Vector3(20f * i, 0f, 0f);
                cages[i] = new GameObject("LightCage" + i).transform;
                Transform up = new GameObject("CageUp").transform, down = new GameObject("CageDown").transform;
                up.position = at + new Vector3(1f, 4f, 3f);
                down.position = at + new Vector3(1f, 1f, 3f);
                TransformBlender blender = cages[i].gameObject.AddComponent<TransformBlender>();
                Serialized(blender, "_startTransform", up);
                Serialized(blender, "_endTransform", down);
                // Only the second oil can start lit, and only when the test asks for it.
                bool lit = secondOilLit && i == 1;
                IgnitableBehaviour oil = Place<IgnitableBehaviour>("Oil" + i, o =>
                {
                    Serialized(o, "_ignitedCommands", new List<CommandBehaviour>());
                    Serialized(o, "_startIgnited", lit);
                });
                Animator leverModel = new GameObject("LeverModel").AddComponent<Animator>();
                pillars[i] = Place<ThroneRoomOilIgnitePillarBehaviour>("Pillar" + i, p =>
                {
                    Serialized(p, "_lightCageTransformBlender", blender);
                    Serialized(p, "_ignitable", oil);
                    Serialized(p, "_leverAnimator", leverModel);
                });
                // The lambda below captures this local, not the loop variable i, which is shared
                // across iterations.
                ThroneRoomOilIgnitePillarBehaviour pillar = pillars[i];
                SetLightCageDownCommandBehaviour lower = Place<SetLightCageDownCommandBehaviour>("LowerCage" + i, c =>
                {
                    Serialized(c, "_pillar", pillar);
                    Serialized(c, "_setDown", true);
                });
                Lever("Lever" + i, at, lower);
            }
            SetBoolTriggerCommandBehaviour roomLit = Place<SetBoolTriggerCommandBehaviour>("RoomLit", c => Serialized(c, "_triggerKey", "THRONE_ROOM_LIT"));
            Place<ThroneRoomOilIgniteBehaviour>("ThroneRoomOil", t =>
            {
                Serialized(t, "_pillars", pillars);
                // The extra condition checks only the first pillar's cage.
                Serialized(t, "_condtions", new Condition[] { Place<IsLightCageDownCondition>("FirstCageDown", c => Serialized(c, "_oilPillar", pillars[0])) });
                Serialized(t, "_completedCommands", new CommandBehaviour[] { roomLit });
            });
        });
        return StartNewGame();
    }

    /// <summary>A lever the hero mounts and pulls, whose pull runs the command.</summary>
    static void Lever(string name, Vector3 at, CommandBehaviour pulled)
    {
        GameObject lever = new GameObject(name);
        // For the first pillar the lever stands at (1, 1, 1) and the hero's mount spot at (0.5, 0,
        // 0.5).
        lever.transform.position = at + new Vector3(1f, 1f, 1f);
        GameObject spot = new GameObject(name + "Spot");
        spot.transform.position = at + new Vector3(0.5f, 0f, 0.5f);
        Mount(lever, spot, InteractableAnimationTriggerBehaviour.MountAnimationType.Lever, new List<CommandBehaviour>(), pulled);
    }

    static void PullLever()
    {
        // Interact mounts the lever; the animations then run in order through the mount, the pull
        // and the return to idle.
        Host.Press("Interact");
        Host.Step();
        Animate("Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        Animate("Base Layer.PullLever.PullLever", 0.5f);
        Animate("Base Layer.BasedSM.Idle");
    }
}
