using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public static class MonoBehaviourExtensions
{
    #region Types

    /// <summary>
    /// Records where a field's value came from: fieldObject is the instance that owns the field.
    /// </summary>
    public struct UnitySerializedField
    {
        public FieldInfo field;
        public object fieldObject;
        public object currentValue;

        public UnitySerializedField(FieldInfo field, object fieldObject, object currentValue)
        {
            this.field = field;
            this.fieldObject = fieldObject;
            this.currentValue = currentValue;
        }
    }

    #endregion

    #region Public

    /// <summary>
    /// Method to determine the "top" parent of a GameObject
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static GameObject FindRootGameObject(this GameObject value)
    {
        Transform current = value.transform;

        while (current.parent != null)
        {
            current = current.parent;
        }

        return current.gameObject;
    }

    /// <summary>
    /// Method returning whether or not this GameObject is the "top" parent,
    /// which is its own root GameObject.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsRootGameObject(this GameObject value)
    {
        GameObject root = value.FindRootGameObject();

        return root == value;
    }

    /// <summary>
    /// Method to loop through all GameObjects in the scene and return a list of
    /// those that are the "top" parents.
    /// <para>A GameObject is a "top" parent if FindRootGameObject == itself </para>
    /// </summary>
    /// <returns></returns>
    public static List<GameObject> FindAllRootGameObjects()
    {
        List<GameObject> rootGameObjects = new List<GameObject>();

        object[] gameObjects = Object.FindObjectsOfType(typeof(GameObject));

        foreach (GameObject gameObject in gameObjects as GameObject[])
        {
            GameObject root = gameObject.FindRootGameObject();

            if (!rootGameObjects.Contains(root))
            {
                rootGameObjects.Add(root);
            }
        }

        return rootGameObjects;
    }

    /// <summary>
    /// Copies the component to the target GameObject
    /// </summary>
    /// <param name="destination">GameObject to copy the behaviour to</param>
    /// <returns>Behaviour that has been added to the GameObject</returns>
    public static Behaviour CopyTo(this Behaviour component, GameObject destination)
    {
        System.Type type = component.GetType();

        // Adding the component first means Awake on the new component runs before any field is
        // copied onto it.
        Behaviour result = destination.AddComponent(type) as Behaviour;

        // FlattenHierarchy applies only to static members; private fields declared in base classes
        // are collected separately from each base type.
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        FieldInfo[] fields = GetFieldsInHierarchy(type, flags);

        foreach (FieldInfo field in fields)
        {
            object[] customAtrributes = field.GetCustomAttributes(true);

            // Only copy the fields if they are marked as public or have the SerializeField attribute
            if (!field.IsPublic && (customAtrributes == null || System.Array.FindAll<object>(customAtrributes, (a) => { return a is SerializeField; }).Length == 0))
            {
                continue;
            }

            object value = field.GetValue(component);
            // Reference-type values are assigned, so both components share the same referenced
            // objects.
            field.SetValue(result, value);
        }

        result.enabled = component.enabled;

        return result;
    }

    /// <summary>
    /// Retrieves all UnitySerializedField instances that can be found in this object that have a UnitySerialized attribute
    /// and are of a certain type, like UnityEngine.Vector3
    /// </summary>
    /// <param name="component">The object to find the fields in</param>
    /// <param name="type">The field type to look for</param>
    /// <param name="recursive">Whether or not the method should be followed up with this method recursively for all found objects that
    /// have a UnitySerialized attribute</param>
    /// <returns>A list of UnitySerializedField objects that were found in the object</returns>
    public static List<UnitySerializedField> GetUnitySerializedFieldsOfType(this object component, System.Type type, bool recursive = true)
    {
        // Keep track of discovered components to avoid infinite loops
        return GetUnitySerializedFieldsOfType(component, type, recursive, new List<object>());
    }

    private static List<UnitySerializedField> GetUnitySerializedFieldsOfType(object component, System.Type type, bool recursive, List<object> discoveredObjects)
    {
        List<UnitySerializedField> result = new List<UnitySerializedField>();

        if (component == null)
        {
            return result;
        }

        // Iterate through all public fields in the object
        FieldInfo[] infos = component.GetType().GetFields();
        foreach (FieldInfo field in infos)
        {
            object fieldObject = field.GetValue(component);

            // Only reference-type field values are tracked; value types are always visited.
            if (!field.FieldType.IsValueType)
            {
                if (discoveredObjects.Contains(fieldObject))
                {
                    continue;
                }
                else
                {
                    discoveredObjects.Add(fieldObject);
                }
            }

            object[] customAtrributes = field.GetCustomAttributes(true);

            // Only copy the fields if they are members are marked as public or serializable
            if (field.MemberType == MemberTypes.Field)
            {
                if (!field.IsPublic && (customAtrributes == null || System.Array.FindAll<object>(customAtrributes, (a) => { return a is SerializeField; }).Length == 0))
                {
                    continue;
                }

                if (field.FieldType == type)
                {
                    result.Add(new UnitySerializedField(field, component, fieldObject));
                }

                // If this is a recursive search also search in members who have children
                if (recursive && !field.FieldType.IsPrimitive && !field.FieldType.IsEnum)
                {
                    // The recursive call always passes recursive=true, regardless of the value
                    // passed to this call.
                    result.AddRange(GetUnitySerializedFieldsOfType(fieldObject, type, true, discoveredObjects));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Copies all behaviours except those in the exception list to a target GameObject
    /// </summary>
    /// <param name="destination">GameObject to copy the behaviours to</param>
    /// <param name="copiedBehaviours">A reference to a List of Behaviours that have been copied to the destination</param>
    /// <param name="exceptions">List of behaviour types that should not be copied</param>
    /// <returns></returns>
    public static void CopyAllBehavioursTo(this GameObject gameObject, GameObject destination, ref List<Behaviour> copiedBehaviours, List<System.Type> exceptions = null)
    {
        // GetComponents<Behaviour> skips Transform, Renderers and other non-Behaviour components,
        // so those are never copied.
        Behaviour[] behaviours = gameObject.GetComponents<Behaviour>();

        foreach (Behaviour component in behaviours)
        {
            if (exceptions != null && exceptions.Contains(component.GetType()))
            {
                continue;
            }

            Behaviour result = component.CopyTo(destination);

            // The list is passed by ref but never replaced; a null list just means results are not
            // collected.
            if (copiedBehaviours != null)
            {
                copiedBehaviours.Add(result);
            }
        }
    }

    /// <summary>
    /// Clones a monobehaviour wich all the data from one gameobjcet to another.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="component"></param>
    /// <param name="destination"></param>
    /// <returns></returns>
    public static T CopyComponent<T>(this T component, GameObject destination) where T : Behaviour
    {
        System.Type type = component.GetType();

        Behaviour clonedBehaviour = destination.AddComponent(type) as Behaviour;

        // GetFields() with no flags returns only public instance and static fields, unlike CopyTo,
        // which also copies SerializeField private fields.
        FieldInfo[] fields = type.GetFields();

        foreach (FieldInfo field in fields)
        {
            if (field.IsLiteral)
            {
                continue;
            }

            field.SetValue(clonedBehaviour, field.GetValue(component));
        }

        clonedBehaviour.enabled = component.enabled;

        return clonedBehaviour as T;
    }

    /// <summary>
    /// Method to add a new gameObject as a child to an existing gameObject
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject AddChild(this GameObject parent, string name)
    {
        return parent.transform.AddChild(name);
    }

    /// <summary>
    /// Method to add a new gameObject as a child to an existing gameObject
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject AddChild(this Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        Transform childTransform = child.transform;
        // Assigning parent keeps world position; the local values are reset afterwards so the
        // child sits at the parent's origin.
        childTransform.parent = parent;
        childTransform.localPosition = Vector3.zero;
        childTransform.localRotation = Quaternion.identity;

        return child;
    }

    #endregion

    private static FieldInfo[] GetFieldsInHierarchy(System.Type type, BindingFlags flags)
    {
        List<FieldInfo> result = new List<FieldInfo>(type.GetFields(flags));

        for (System.Type baseType = type.BaseType; baseType != null && baseType != typeof(Behaviour); baseType = baseType.BaseType)
        {
            foreach (FieldInfo field in baseType.GetFields(flags | BindingFlags.DeclaredOnly))
            {
                if (field.IsPrivate)
                {
                    result.Add(field);
                }
            }
        }

        return result.ToArray();
    }
}
