/*
 * PlayerPrefs by key: strings and ints, read with Unity's defaults ("" and 0) or with a default
 * the caller gives, returned as is (not written) when the key is missing; DelateKey removes a key.
 */
using UnityEngine;

public static class PlayerPrefsExtension
{
    public static string GetPlayerPrefsString(string key)
    {
        return GetPlayerPrefsString(key, "");
    }

    /// <summary>
    /// The stored string, or defaultValue (which may be null) when the key is missing.
    /// </summary>
    public static string GetPlayerPrefsString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetPlayerPrefsString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static int GetPlayerPrefsInt(string key)
    {
        return GetPlayerPrefsInt(key, 0);
    }

    /// <summary>
    /// The stored int, or defaultValue when the key is missing.
    /// </summary>
    public static int GetPlayerPrefsInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetPlayerPrefsInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// 删除键
    /// </summary>
    public static void DelateKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
}
