// The stand-in engine's host side: what the Unity player does around the game's code. It registers the scenes
// (builders run on load) and prefabs, sets the folders, and steps frames with a fixed time step. Used by start/ and tests/.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace StandIn
{
    public static class Host
    {
        public static float FrameTime = 1f / 30f;

        public static string ResourcesFolder
        {
            get { return Engine.ResourcesFolder; }
            set { Engine.ResourcesFolder = value; }
        }

        public static string PersistentDataPath
        {
            get { return Engine.PersistentDataPath; }
            set
            {
                Engine.PersistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        /// <summary>Destroys every object, as the player does when it quits, then forgets the scenes, prefabs, log handlers and the time.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Application.ClearLogHandlers();
        }

        /// <summary>Registers a scene; the build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.SceneBuilders.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Registers a prefab for Resources.Load; the objects that build makes are assets, outside every scene.</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            bool outer = Engine.BuildingAssets;
            Engine.BuildingAssets = true;
            try
            {
                GameObject prefab = build();
                Engine.Assets[path] = prefab;
                return prefab;
            }
            finally { Engine.BuildingAssets = outer; }
        }

        /// <summary>Registers what the asset bundle built under this file name holds, as the editor builds it: a download of the file gives these assets.</summary>
        public static void RegisterAssetBundle(string fileName, params UnityEngine.Object[] assets) { Engine.BundleAssets[fileName] = assets; }

        /// <summary>The manifest asset of a build's asset bundles: each bundle's dependencies, and the bundles that are variants (name.variant).</summary>
        public static AssetBundleManifest AssetBundleManifest(Dictionary<string, string[]> dependencies, params string[] bundlesWithVariant)
        {
            AssetBundleManifest manifest = new AssetBundleManifest { name = "AssetBundleManifest" };
            foreach (KeyValuePair<string, string[]> bundle in dependencies) manifest.dependencies[bundle.Key] = bundle.Value;
            manifest.bundlesWithVariant = bundlesWithVariant;
            return manifest;
        }

        /// <summary>The project's script execution order: the messages reach behaviours of a lower order first, and those of equal order as they were made.</summary>
        public static void ExecutionOrder(Type script, int order) { Engine.ExecutionOrder[script] = order; }

        /// <summary>Makes objects as a scene holds them: Awake and OnEnable run once build has set every field.</summary>
        public static void Build(Action build) { Engine.Build(build); }

        /// <summary>An animator controller asset with the given layers, the first the base layer.</summary>
        public static RuntimeAnimatorController AnimatorController(string name, params string[] layers)
        {
            return new RuntimeAnimatorController(name, layers);
        }

        /// <summary>The root motion of a state's clip in an animator controller asset: the velocity at which it moves the root, in the animator's space.</summary>
        public static void RootMotion(RuntimeAnimatorController controller, string statePath, Vector3 velocity)
        {
            controller.SetRootVelocity(statePath, velocity);
        }

        /// <summary>A state machine behaviour that an animator controller asset holds on its states.</summary>
        public static T AnimatorBehaviour<T>(RuntimeAnimatorController controller) where T : StateMachineBehaviour, new()
        {
            T behaviour = new T();
            controller.AddBehaviour(behaviour);
            return behaviour;
        }

        /// <summary>Blank art: a sprite of a blank texture of one pixel.</summary>
        public static Sprite BlankSprite(string name)
        {
            return new Sprite { name = name, texture = new Texture2D(1, 1, TextureFormat.ARGB32, false) };
        }

        /// <summary>Starts the game as the player does: loads the first registered scene, on the next frame.</summary>
        public static void Launch()
        {
            Engine.LoadScene(Engine.SceneBuilders[0].Key, UnityEngine.SceneManagement.LoadSceneMode.Single);
        }

        /// <summary>Whether the game has called Application.Quit.</summary>
        public static bool QuitRequested { get { return Application.QuitRequested; } }

        /// <summary>Presses an input action for one frame: the Rewired players' button of that name, which the legacy Input also sees as a key press.</summary>
        public static void Press(string action)
        {
            Rewired.ReInput.PressButton(action);
            Input.PressButton(action);
        }

        /// <summary>Sets the screen: its current mode and the modes the monitor offers.</summary>
        public static void SetScreen(int width, int height, bool fullscreen, params Resolution[] modes)
        {
            Screen.SetScreen(width, height, fullscreen, modes);
        }

        /// <summary>Defines an axis of the legacy Input Manager, as the project settings do: a negative and a positive button (or action).</summary>
        public static void DefineAxis(string axis, string negativeButton, string positiveButton)
        {
            Input.DefineAxis(axis, negativeButton, positiveButton);
        }

        /// <summary>Holds an input axis at a value until it is set again: the Rewired players' axis of that name and the legacy Input's.</summary>
        public static void SetAxis(string action, float value)
        {
            Rewired.ReInput.SetAxis(action, value);
            Input.SetAxis(action, value);
        }

        /// <summary>Clicks the left mouse button at a screen position (origin at the bottom left): down on the next frame, up on the one after.</summary>
        public static void Click(Vector2 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.PressMouseButton(0);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Step(FrameTime);
        }
    }
}
