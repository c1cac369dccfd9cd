/*
 * Builds a gaze scene by hand: a main-tagged camera, a reticle facing it, a button 4 m ahead with
 * a box collider, and an event system running the VR input module. Then it checks hovering, a
 * click only on release, the HUD's click sound, and that looking away stops any further click.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The gaze module points at what the main camera looks at and submits "Interact" to it on release; the reticle sits where the gaze hits.</summary>
public class GazeInputTests : GameStart
{
    [Fact]
    public void GazeSubmitsInteractToTheButtonUnderTheReticle()
    {
        Camera camera = null;
        Button button = null;
        Reticle reticle = null;
        VRInputModule module = null;
        int clicks = 0;
        AudioClip click = new AudioClip("Click", 0.2f);
        Host.Build(() =>
        {
            Place<InputCacher>("InputCacher");
            camera = Place<Camera>("Camera", c => c.gameObject.tag = "MainCamera");
            CameraBehaviour cameraBehaviour = camera.gameObject.AddComponent<CameraBehaviour>();
            reticle = Place<Reticle>("Reticle", r => r.CameraFacing = cameraBehaviour);
            button = Place<Button>("DoorButton", b => { b.transform.position = new Vector3(0f, 0f, 4f); b.gameObject.AddComponent<BoxCollider>(); });
            GameObject eventSystem = new GameObject("VREventSystem");
            eventSystem.AddComponent<EventSystem>();
            module = eventSystem.AddComponent<VRInputModule>();
            // ~0 sets every bit, so the module's raycast can hit colliders on any layer.
            module.collisionLayerMask = ~0;
            module.inputSchemeBehaviour = eventSystem.AddComponent<CameraInputSchemeBehaviour>();
        });
        InputCacher.AddInputProvider(new RewiredInputProvider("DefaultPlayer"));
        button.onClick.AddListener(() => clicks++);
        // The button press clip is static, so the finally block clears it again and it does not
        // carry over into other tests.
        HUDAudioPlayer.ButtonPressClip = click;
        try
        {
            Host.Step(2);
            Assert.True(module.IsPointerOverGameObject(0));
            // The button stands at z 4 with Unity's default unit-sized box collider, so the gaze
            // ray meets its front face at z 3.5, where the reticle is placed.
            Assert.Equal(3.5f, reticle.transform.position.z, 3);

            Rewired.ReInput.SetButton("Interact", true);
            Host.Step(3);
            // Holding Interact down gives no click yet; the click comes with the release below.
            Assert.Equal(0, clicks);
            Rewired.ReInput.SetButton("Interact", false);
            Host.Step(3);
            Assert.Equal(1, clicks);
            Assert.Contains(AudioSourcePool.Instance.GetComponents<AudioSource>(), s => s.clip == click && s.isPlaying);

            // A 90° turn about y points the gaze along +x, clear of the button, so a full press
            // there must leave the count at one.
            camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Host.Step(2);
            Assert.False(module.IsPointerOverGameObject(0));
            Rewired.ReInput.PressButton("Interact");
            Host.Step(3);
            Assert.Equal(1, clicks);
            Assert.Empty(errors);
        }
        finally
        {
            HUDAudioPlayer.ButtonPressClip = null;
        }
    }
}
