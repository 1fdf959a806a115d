/*
 * Thin typed wrapper over Unity PlayerPrefs. Each getter returns the caller's default when the key
 * is absent, and each setter writes straight through. Booleans have no native PlayerPrefs type, so
 * they are stored as integers 1 or 0.
 */
using UnityEngine;
using Util;

public class LocalDataManager : Singleton<LocalDataManager>
{
    protected void Init()
    {}

    public string getStringValue( string key, string defaultVal )
    {
        return PlayerPrefs.GetString(key, defaultVal);
    }

    public void setStringValue( string key, string val )
    {
        PlayerPrefs.SetString(key, val);
    }

    public int getIntValue( string key, int defaultVal )
    {
        return PlayerPrefs.GetInt(key, defaultVal);
    }

    public void setIntValue( string key, int val )
    {
        PlayerPrefs.SetInt(key, val);
    }

    public float getFloatValue( string key, float defaultVal )
    {
        return PlayerPrefs.GetFloat(key, defaultVal);
    }

    public void setFloatgValue( string key, float val )
    {
        PlayerPrefs.SetFloat(key, val);
    }

    /// <summary>
    /// The default is turned into 1 or 0 and passed to PlayerPrefs as its fallback. Only a stored
    /// value of exactly 1 reads as true, so a stored 2 reads as false.
    /// </summary>
    public bool getBoolValue( string key, bool defaultVal )
    {
        int v = 0;
        if (defaultVal)
        {
            v = 1;
        }

        v = PlayerPrefs.GetInt(key, v);
        if (v == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void setBoolValue( string key, bool val )
    {
        int v = 0;
        if (val)
        {
            v = 1;
        }

        PlayerPrefs.SetInt(key, v);
    }
}
