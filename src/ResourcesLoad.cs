/*
 * Wraps Resources.Load in three overloads that catch any exception and return null instead. A
 * single null check then covers both a missing asset and a failed load.
 */
using UnityEngine;

public class ResourcesLoad
{
    public static T Load<T>(string path) where T : Object
    {
        // default(T) is null here because T is constrained to Object.
        T obj = default(T);
        try
        {
            obj = Resources.Load<T>(path);
        }
        catch (System.Exception)
        {
        }
        return obj;
    }

    public static UnityEngine.Object Load(string path)
    {
        UnityEngine.Object obj = null;
        try
        {
            obj = Resources.Load(path);
        }
        catch (System.Exception)
        {
        }
        return obj;
    }

    public static Object Load(string path, System.Type systemTypeInstance)
    {

        UnityEngine.Object obj = null;
        try
        {
            obj = Resources.Load(path, systemTypeInstance);
        }
        catch (System.Exception)
        {
        }
        return obj;
    }
}
