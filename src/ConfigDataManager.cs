/*
 * Maps table keys to JSON file names and reads a JSON array from a TextAsset under FileData into a
 * typed list using LitJson. Init must run before getJsonFile, which returns null for any key it
 * does not hold.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Util;

public class ConfigDataManager : Singleton<ConfigDataManager> {


    Dictionary<string, string> JsonFileName;

    public void Init()
    {
        // Each call makes a fresh map, so calling Init again does not throw on the duplicate keys.
        JsonFileName = new Dictionary<string, string>();
        JsonFileName.Add("Craft", "Craft");
        JsonFileName.Add("Materials", "Materials");
        JsonFileName.Add("AdventurersTalks", "AdventurersTalks");
        JsonFileName.Add("QuestArea","QuestArea");
    }

    public string getJsonFile(string key)
    {
        try
        {
            return JsonFileName[key];
        }
        catch (Exception)
        {
            return null;
        }
    }

    public void LoadData()
    {

    }

    public List<T> LoadJson<T>(string fileName)
    {
        // The path is relative to the Resources-style root, so "Craft" reads FileData/Craft.
        object tmp = ResourcesLoad.Load("FileData/" + fileName, typeof(TextAsset)) as TextAsset;

        string dataAsJson = (tmp as TextAsset).text;
        // Empty text gives null rather than an empty list. The text must be a JSON array whose
        // objects use T's public field names, for example [{"ID":1}].
        if (dataAsJson.Length > 0)
        {
            List<T> ItemData = JsonMapper.ToObject<List<T>>(dataAsJson);
            return ItemData;
        }
        return null;
    }

}
