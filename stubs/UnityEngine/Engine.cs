// Stand-in for the Unity player loop: the live objects, the lifecycle messages found by name, coroutines,
// Destroy at the end of the frame, scene loading from the builders that the host registered, and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static bool BuildingAssets;
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object[]> BundleAssets = new Dictionary<string, Object[]>(StringComparer.OrdinalIgnoreCase);
        internal static readonly List<KeyValuePair<string, Action>> SceneBuilders = new List<KeyValuePair<string, Action>>();
        internal static Scene ActiveScene = new Scene(1, "Untitled");
        internal static readonly Scene DontDestroyScene = new Scene(-1, "DontDestroyOnLoad");
        internal static string ResourcesFolder;
        internal static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
        /// <summary>
        /// Data goes to a fixed folder under the local application data folder in this stub,
        /// whereas Unity's player uses a folder named after the company and product.
        /// </summary>
        internal static string PersistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StandIn");

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int suspended;
        static int nextSceneHandle = 2;
        static Scene? loadingScene;

        class SceneLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        internal static void Reset()
        {
            foreach (GameObject root in Roots()) DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            pendingWake.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneLoads.Clear();
            Assets.Clear();
            BundleAssets.Clear();
            SceneBuilders.Clear();
            ExecutionOrder.Clear();
            suspended = 0;
            loadingScene = null;
            ActiveScene = new Scene(1, "Untitled");
            Time.Reset();
            EventSystems.EventSystem.Reset();
            PlayerPrefs.Forget();
            GUI.Reset();
            Event.Reset();
            Application.Reset();
            Physics.Reset();
            Input.Reset();
            Rewired.ReInput.Reset();
            Cursor.Reset();
            LayerMask.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            RenderSettings.Reset();
            RenderTexture.Reset();
            Gizmos.Reset();
            AudioListener.Reset();
            Sony.SonyPlugins.Reset();
            XboxOne.XboxOnePlugins.Reset();
            com.ootii.Input.ootiiInputStub.Reset();
            Steamworks.SteamAPI.Reset();
        }

        // ---- objects and components ----

        internal static void AddObject(GameObject go)
        {
            objects.Add(go);
            go.ownScene = loadingScene ?? ActiveScene;
        }

        internal static List<GameObject> LiveObjects() { return objects.FindAll(go => !go.destroyed); }

        internal static List<GameObject> Roots() { return objects.FindAll(go => !go.destroyed && go.transform.parent == null); }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static IEnumerable<Transform> Descendants(Transform root, bool includeInactive)
        {
            if (!includeInactive && !root.gameObject.activeInHierarchy) yield break;
            yield return root;
            foreach (Transform child in root.children.ToArray())
                foreach (Transform t in Descendants(child, includeInactive)) yield return t;
        }

        internal static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
        {
            foreach (Transform t in Descendants(go.transform, includeInactive))
                foreach (Component c in t.gameObject.components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (required != null && go.GetComponent(required) == null) AddComponent(go, required);
            if (type.IsSubclassOf(typeof(Transform)) && go.transform.GetType() == typeof(Transform)) return ReplaceTransform(go, type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Wake(mb);
            return c;
        }

        // A RectTransform takes the place of the plain Transform, keeping its values, parent and children.
        static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.gameObject = go;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            Transform parent = old.parent;
            if (parent != null)
            {
                t.SetParent(parent, false);
                parent.children.Remove(t);
                parent.children[parent.children.IndexOf(old)] = t;
            }
            foreach (Transform child in old.children.ToArray()) child.SetParent(t, false);
            go.components[0] = t;
            old.destroyed = true;
            return t;
        }

        static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || go.isAsset) return;
            int index = behaviours.Count;
            while (index > 0 && OrderOf(behaviours[index - 1]) > OrderOf(mb)) index--;
            behaviours.Insert(index, mb);
        }

        // A behaviour's place in the script execution order; the messages go to lower places first.
        static int OrderOf(MonoBehaviour mb)
        {
            int order;
            return ExecutionOrder.TryGetValue(mb.GetType(), out order) ? order : 0;
        }

        // ---- lifecycle ----

        static void Wake(MonoBehaviour mb)
        {
            if (suspended > 0)
            {
                if (!pendingWake.Contains(mb)) pendingWake.Add(mb);
                return;
            }
            if (mb.destroyed || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Objects made inside build get Awake and OnEnable after build has set them all up, as a scene load does.</summary>
        internal static void Build(Action build)
        {
            suspended++;
            try { build(); }
            finally
            {
                if (--suspended == 0)
                {
                    MonoBehaviour[] waking = pendingWake.ToArray();
                    pendingWake.Clear();
                    foreach (MonoBehaviour mb in waking) Wake(mb);
                }
            }
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool nowActive = go.activeInHierarchy;
            if (nowActive == wasActive) return;
            List<MonoBehaviour> affected = new List<MonoBehaviour>();
            CollectActiveSubtree(go.transform, affected);
            foreach (MonoBehaviour mb in affected)
            {
                if (nowActive) Wake(mb);
                else if (mb.awoken && mb.enabled && !mb.destroyed)
                {
                    StopCoroutines(mb, c => true);
                    Call(mb, "OnDisable");
                }
            }
        }

        static void CollectActiveSubtree(Transform t, List<MonoBehaviour> found)
        {
            foreach (Component c in t.gameObject.components.ToArray())
                if (c is MonoBehaviour) found.Add((MonoBehaviour)c);
            foreach (Transform child in t.children.ToArray())
                if (child.gameObject.activeSelf) CollectActiveSubtree(child, found);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { Wake(mb); return; }
            Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunSceneLoads();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Runs(mb) || mb.started) continue;
                mb.started = true;
                object result = Call(mb, "Start");
                if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, "Start");
            }
            // FixedUpdate and the body moves run exactly once per Step with the whole deltaTime,
            // whereas Unity runs FixedUpdate zero or more times a frame on the fixed timestep.
            RunMessage("FixedUpdate");
            Physics.MoveBodies(deltaTime);
            Physics.UpdateTriggers();
            XboxOne.XboxOnePlugins.RunCallbacks();
            RunMessage("Update");
            ResumeCoroutines(Coroutine.Phase.Update);
            NavMeshAgent.MoveAgents();
            MoveAnimators(deltaTime);
            RunMessage("LateUpdate");
            foreach (EventType type in Input.GuiEvents())
            {
                Event.current = new Event { type = type, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
                RunMessage("OnGUI");
            }
            Event.current = null;
            ResumeCoroutines(Coroutine.Phase.EndOfFrame);
            // Queued objects are destroyed here, after OnGUI and the end-of-frame coroutines,
            // whereas Unity destroys them after the update loop and before rendering.
            Object[] destroying = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in destroying) DestroyNow(obj);
            Input.EndFrame();
            Rewired.ReInput.EndFrame();
        }

        // The animators' root motion: each animator with a controller moves its root by its base layer state's clip,
        // and the behaviours on its object that take OnAnimatorMove get it, as Unity calls them after Update.
        static void MoveAnimators(float deltaTime)
        {
            HashSet<Animator> moved = new HashSet<Animator>();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || !Runs(mb) || FindMethod(mb.GetType(), "OnAnimatorMove") == null) continue;
                Animator animator = mb.GetComponent<Animator>();
                if (animator == null || !animator.isInitialized) continue;
                if (moved.Add(animator)) animator.MoveRoot(deltaTime);
                Call(mb, "OnAnimatorMove");
            }
        }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Call(mb, message);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[key] = found;
            return found;
        }

        static object Call(Component target, string message)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            return method == null ? null : Invoke(target, method);
        }

        static object Invoke(Component target, MethodInfo method)
        {
            try { return method.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void SendMessage(GameObject target, string methodName)
        {
            bool received = false;
            if (target.activeInHierarchy)
                foreach (Component c in target.components.ToArray())
                {
                    MethodInfo method = c is MonoBehaviour ? FindMethod(c.GetType(), methodName) : null;
                    if (method == null) continue;
                    received = true;
                    Invoke(c, method);
                }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more)
            {
                co.finished = true;
                coroutines.Remove(co);
                return;
            }
            object current = co.routine.Current;
            if (current is IEnumerator)
            {
                Coroutine child = new Coroutine(co.owner, (IEnumerator)current, null);
                coroutines.Add(child);
                Advance(child);
                current = child;
            }
            co.WaitFor(current);
        }

        static void ResumeCoroutines(Coroutine.Phase phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (coroutines.Contains(co) && co.Ready(phase)) Advance(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && match(co)) coroutines.Remove(co);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<MonoBehaviour> all = new List<MonoBehaviour>();
                List<GameObject> tree = new List<GameObject>();
                foreach (Transform t in Descendants(go.transform, true))
                {
                    tree.Add(t.gameObject);
                    foreach (Component c in t.gameObject.components)
                        if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
                }
                foreach (MonoBehaviour mb in all)
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                foreach (MonoBehaviour mb in all)
                    if (mb.awoken) Call(mb, "OnDestroy");
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                foreach (GameObject member in tree)
                {
                    foreach (Component c in member.components) Forget(c);
                    member.destroyed = true;
                    objects.Remove(member);
                }
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (component != null)
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (mb != null && mb.awoken) Call(mb, "OnDestroy");
                component.gameObject.components.Remove(component);
                Forget(component);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Remove(mb);
            StopCoroutines(mb, co => true);
        }

        // ---- scenes ----

        internal static int SceneIndex(string name) { return SceneBuilders.FindIndex(s => s.Key == name); }

        internal static AsyncOperation LoadScene(string name, LoadSceneMode mode)
        {
            SceneLoad load = new SceneLoad { name = name, mode = mode, operation = new AsyncOperation() };
            sceneLoads.Add(load);
            return load.operation;
        }

        static void RunSceneLoads()
        {
            foreach (SceneLoad load in sceneLoads.ToArray())
            {
                sceneLoads.Remove(load);
                LoadSceneNow(load.name, load.mode);
                load.operation.Complete();
            }
        }

        static void LoadSceneNow(string name, LoadSceneMode mode)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (GameObject root in Roots())
                    if (root.ownScene != DontDestroyScene) DestroyNow(root);
            Scene scene = new Scene(nextSceneHandle++, name);
            if (mode == LoadSceneMode.Single)
            {
                ActiveScene = scene;
                Time.LevelLoaded();
            }
            loadingScene = scene;
            try { Build(SceneBuilders[index].Value); }
            finally { loadingScene = null; }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceObject = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (sourceObject == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = null;
            bool building = BuildingAssets;
            BuildingAssets = false;
            try
            {
                Build(() =>
                {
                    clone = CloneTree(sourceObject, map);
                    clone.name = sourceObject.name + "(Clone)";
                    foreach (KeyValuePair<Object, Object> pair in map)
                        if (pair.Key is Component && pair.Key.GetType() != typeof(Transform)) CopyFields(pair.Key, pair.Value, map);
                    if (position != null)
                    {
                        clone.transform.position = position.Value;
                        clone.transform.rotation = rotation.Value;
                    }
                });
            }
            finally { BuildingAssets = building; }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            if (source.transform.GetType() != typeof(Transform)) ReplaceTransform(copy, source.transform.GetType());
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, cc);
                map[c] = cc;
                if (cc is Behaviour) ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
                if (cc is MonoBehaviour) Wake((MonoBehaviour)cc);
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            if (!source.activeSelf) copy.SetActive(false);
            return copy;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields; an engine component keeps all its state.</summary>
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Transform) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) || (t.Assembly == typeof(Engine).Assembly && !f.IsInitOnly))
                        f.SetValue(target, CloneValue(f.GetValue(source), map, 0));
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null reference to a [Serializable] class stays null in the clone in this stub,
            // whereas Unity's serializer gives such a field a new instance.
            if (value == null || value is string || value.GetType().IsValueType) return value;
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (depth > 10) return null;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            // A serialized field whose class is not [Serializable], or is a delegate, shares the
            // source's reference in this stub, whereas Unity does not serialize it, so its clone
            // keeps its own initial value.
            if (!type.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type)) return value;
            object clone = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(clone, CloneValue(f.GetValue(value), map, depth + 1));
            return clone;
        }
    }
}
