using JsonFx.Json;
using UnityEngine;

/*
 * Simple class to holder the loading logic of json. 
 * 
 * NOTE: The accepted format of the Json file, and how fields 
 * are matched with T is completely depended on JsonReader's Deserialize.
 */
public static class JSonLoader
{
    /// <summary>
    /// Loads and deserializes a Json file
    /// </summary>
    /// <typeparam name="T">The type to deserialize into</typeparam>
    /// <param name="jsonFile">The file defining the json structure. NOTE: Must be a .txt which is loaded as TextAsset</param>
    /// <returns></returns>
    public static T LoadFile<T>(TextAsset jsonFile)
    {
        // Any read or parse failure, including a null file, is logged and gives default(T), so
        // callers must handle null for reference types.
        try
        {
            var reader = new JsonReader(jsonFile.text);
            var settings = reader.Deserialize<T>();
            return settings;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("[JSonLoader] Error deserializing file: " + (jsonFile != null ? jsonFile.name : "null") + " (" + e + ")");
        }

        return default(T);
    }
}
