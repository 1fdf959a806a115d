/*
 * Extension methods for Dictionary that read a value or fall back to the default, insert or
 * overwrite a value, and remove a key with no error when it is missing.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{
    /// <summary>
    /// 尝试获取value,找不到返回默认值
    /// </summary>
    /// <typeparam name="Tkey"></typeparam>
    /// <typeparam name="Tvalue"></typeparam>
    /// <param name="dict"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        // A missing key returns default(Tvalue), such as 0, false or null, so a stored default
        // cannot be told apart from an absent key; a null key throws ArgumentNullException.
        Tvalue value = default(Tvalue);
        dict.TryGetValue(key, out value);
        return value;
    }
    /// <summary>
    /// 添加数据 如果存在 修改key对应得value先完改  如果不存在 直接添加
    /// </summary>
    /// <typeparam name="Tkey"></typeparam>
    /// <typeparam name="Tvalue"></typeparam>
    /// <param name="dict"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static void AddData<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key, Tvalue value)
    {
        // Overwrites an existing key without the duplicate-key exception that Add alone would
        // throw; the result is the same as setting dict[key] directly.
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key, value);
        }
    }

    /// <summary>
    /// 移除数据 如果key存在 直接移除
    /// </summary>
    /// <typeparam name="Tkey"></typeparam>
    /// <typeparam name="Tvalue"></typeparam>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    public static void RemoveKey<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dic, Tkey key)
    {
        // Only a key that exists is removed; any other key leaves the dictionary unchanged.
        if (dic.ContainsKey(key))
        {
            dic.Remove(key);
        }
    }
}
