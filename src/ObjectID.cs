using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Runs in edit mode too, so IDs are registered when a scene opens in the editor.
/// </summary>
[ExecuteInEditMode]
public class ObjectID : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Static, so IDs stay unique across all loaded scenes while the domain lives.
    /// </summary>
    private static Dictionary<int, ObjectID> objectIDs = new Dictionary<int, ObjectID>();

    #endregion

    #region Public

    //Used to store a unique number in a MonoBehaviour
    public int id = -1;

    /// <summary>
    /// Method to return the GameObject with a specified ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static ObjectID GetObject(int id)
    {
        ObjectID result = null;
        objectIDs.TryGetValue(id, out result);

        return result;
    }

    #endregion

    #region Protected or Private

    private void Awake()
    {
        // A preset ID already taken throws before registering, so a duplicate object stays out of
        // the lookup.
        if (id >= 0 && objectIDs.ContainsKey(id))
        {
            throw new ArgumentException("This ID is already used by another ObjectID instance", "id");
        }

        if (id < 0)
        {
            id = 0;
            // Assigns the lowest free non-negative ID; IDs freed in OnDestroy are reused.
            while (objectIDs.ContainsKey(id))
            {
                ++id;
            }
        }

        objectIDs.Add(id, this);
    }

    private void OnDestroy()
    {
        // Removes by ID only when this instance is the one registered under that ID.
        ObjectID registered;
        if (objectIDs.TryGetValue(id, out registered) && ReferenceEquals(registered, this))
        {
            objectIDs.Remove(id);
        }
    }

    #endregion
}
