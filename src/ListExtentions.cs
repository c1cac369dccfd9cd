using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Extension class for the generic list class
/// </summary>
public static class ListExtentions
{
    /// <summary>
    /// An unsafe extension function that checks if a lists has an element that matches a predicate.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="match"></param>
    /// <returns></returns>
    public static bool ExistsUnsafe<T>(this List<T> list, Predicate<T> match)
    {
        // Indexes the list directly rather than using an enumerator, so changing the list from
        // inside match is not detected.
        for (int i = 0; i < list.Count; ++i)
        {
            if (match(list[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An unsafe extension function that checks if a lists has an element that matches a predicate and returns it.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="match"></param>
    /// <returns></returns>
    public static T FindUnsafe<T>(this List<T> list, Predicate<T> match) where T : class
    {
        // Returns the first match or null; the class constraint is what allows null as the
        // no-match result.
        for (int i = 0; i < list.Count; ++i)
        {
            if(match(list[i]))
            {
                return list[i];
            }
        }

        return null;
    }

    /// <summary>
    /// An unsafe extension function that checks if a lists has an elements that matches a predicate, collects them and returns them.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="match"></param>
    /// <returns></returns>
    public static List<T> FindAllUnsafe<T>(this List<T> list, Predicate<T> match)
    {
        // Always returns a new list, which is empty when nothing matches.
        List<T> result = new List<T>();
        for (int i = 0; i < list.Count; ++i)
        {
            if (match(list[i]))
            {
                result.Add(list[i]);
            }
        }

        return result;
    }
}
