/*
 * Sets up a level with a stone tile under the left foot and a grass tile under the right foot,
 * each tagged with its surface name, and registers a footstep clip per surface and a dust prefab
 * for stone only. The footstep controller finds the feet by name and raycasts against all layers.
 * An audio view plays the clips on one source per foot, and a particle view spawns the dust. The
 * test sends both foot-down messages and checks the sources, the single dust puff and its
 * position.
 */
using System;
using System.Linq;
using System.Reflection;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hero's foot-down animation events play the clip and the dust of the tagged surface under that foot.</summary>
public class FootstepTests : GameStart
{
    [Fact]
    public void FootDownPlaysTheClipAndDustOfTheSurfaceUnderThatFoot()
    {
        // The clip lengths differ so that, after 15 frames, the short stone clip is expected to
        // have ended while the long grass clip still plays.
        AudioClip stoneStep = new AudioClip("StoneStep", 0.25f), grassStep = new AudioClip("GrassStep", 1.5f);
        AudioSource left = null, right = null;
        AddToLevel(() =>
        {
            GameObject hero = Hero;
            GameObject dust = Host.RegisterPrefab("StoneDust", () => new GameObject("StoneDust").AddComponent<ParticleSystem>().gameObject);
            // Grass gets a null dust prefab, so a right footstep should spawn no particles.
            Serialized(GameObject.Find("Gameplay").GetComponent<GameplayBehaviour>().footstepSurfaceSettings, "_footstepsPerSurface", Surfaces(
                ("Stone", stoneStep, dust.GetComponent<ParticleSystem>()), ("Grass", grassStep, null)));
            // The tiles are 0.4 wide and centred at x = ±0.2, so stone covers x -0.4 to 0 and
            // grass covers 0 to 0.4. Each foot sits over the middle of one tile.
            Tile("Stone", -0.2f);
            Tile("Grass", 0.2f);
            Foot("Foot_L", hero, -0.2f);
            Foot("Foot_R", hero, 0.2f);
            AnimEventFootstepController steps = hero.AddComponent<AnimEventFootstepController>();
            Serialized(steps, "_childFinder", hero.GetComponent<ChildObjectFinderBehaviour>());
            Serialized(steps, "_leftFootName", "Foot_L");
            Serialized(steps, "_rightFootName", "Foot_R");
            // ~0 sets every layer bit, so the raycast can hit the untagged layers of the tiles.
            Serialized(steps, "_collisionMask", (LayerMask)~0);
            left = hero.AddComponent<AudioSource>();
            right = hero.AddComponent<AudioSource>();
            FootstepAudioView sounds = hero.AddComponent<FootstepAudioView>();
            Serialized(sounds, "_footstepController", steps);
            Serialized(sounds, "_leftFootAudioSource", left);
            Serialized(sounds, "_rightFootAudioSource", right);
            Serialized(hero.AddComponent<FootstepParticleView>(), "_footstepController", steps);
        });
        StartNewGame();
        Host.Step(60);

        Hero.SendMessage("OnLeftFootDown");
        Hero.SendMessage("OnRightFootDown");
        Assert.True(left.isPlaying);
        Assert.True(right.isPlaying);
        // Single fails unless exactly one particle system is playing, which checks that grass
        // spawned no dust.
        ParticleSystem puff = UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Single(p => p.isPlaying);
        Assert.Equal("StoneDust(Clone)", puff.name);
        // The puff appears at the left foot's x = -0.2. Its y is 0.05, the top of the 0.1-high box
        // centred at y 0, which is also the feet's height.
        Assert.Equal(-0.2f, puff.transform.position.x, 2);
        Assert.Equal(0.05f, puff.transform.position.y, 2);
        Host.Step(15);
        Assert.False(left.isPlaying);
        Assert.True(right.isPlaying);
        Assert.Empty(UnexpectedErrors());
    }

    /// <summary>The surface settings' inspector list: a surface name, its footstep clips and its dust prefab.</summary>
    static Array Surfaces(params (string surface, AudioClip clip, ParticleSystem dust)[] surfaces)
    {
        // The entry type is a nested private type, so the array is created with that element type
        // through reflection for it to fit the serialized field.
        Type type = typeof(FootstepSurfaceSettings).GetNestedType("FootstepSettingsPerSurface", BindingFlags.NonPublic);
        Array list = Array.CreateInstance(type, surfaces.Length);
        for (int i = 0; i < surfaces.Length; i++)
        {
            object entry = Activator.CreateInstance(type);
            Serialized(entry, "surfaceName", surfaces[i].surface);
            Serialized(entry, "footstepSounds", new[] { surfaces[i].clip });
            Serialized(entry, "particlePrefab", surfaces[i].dust);
            list.SetValue(entry, i);
        }
        return list;
    }

    static void Tile(string surface, float x)
    {
        // The tile's tag is the surface name that the settings list uses to pick the clip and
        // dust.
        GameObject tile = new GameObject(surface + "Tile") { tag = surface };
        tile.transform.position = new Vector3(x, 0f, 0f);
        tile.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.4f);
    }

    static void Foot(string name, GameObject hero, float x)
    {
        GameObject foot = new GameObject(name);
        foot.transform.SetParent(hero.transform, false);
        foot.transform.localPosition = new Vector3(x, 0.05f, 0f);
    }
}
