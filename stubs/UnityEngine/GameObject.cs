// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components and the finders, as Unity runs them.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal Scene ownScene;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.BuildingAssets;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!isAsset) Engine.AddObject(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// This stub accepts any string as a tag, but Unity throws when the tag set is not defined
        /// in its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// This stub keeps any int, but Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public Scene scene { get { return transform.root.gameObject.ownScene; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            Engine.ActivityChanged(this, wasActive);
        }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (Component c in Engine.InChildren(this, typeof(T), includeInactive)) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (Component c in Engine.InChildren(this, typeof(T), includeInactive)) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName); }

        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.Roots())
            {
                if (!go.activeInHierarchy || go.name != path[0]) continue;
                Transform found = go.transform;
                for (int i = 1; i < path.Length && found != null; i++) found = found.Find(path[i]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            if (path.Length == 1)
                foreach (GameObject go in Engine.LiveObjects())
                    if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
