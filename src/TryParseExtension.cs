/// <summary>
/// Parses strings into int, bool or double and gives 0 or false on failure or null.
/// TryParseIntToBool is true for any nonzero integer, so "2" is true and "true" is false.
/// </summary>
public static class TryParseExtension
{
    /// <summary>
    /// 将String转Int 失败为0
    /// </summary>
    public static int TryParseInt(this string str)
    {
        int value = 0;
        int.TryParse(str, out value);
        return value;
    }

    public static bool TryParseBool(this string str)
    {
        bool value = false;
        bool.TryParse(str, out value);
        return value;
    }
    
    public static bool TryParseIntToBool(this string str)
    {
        if (TryParseInt(str)!=0)
        {
            return true;
        }

        return false;
    }
    
    public static double TryParseDouble(this string str)
    {
        double value = 0;
        double.TryParse(str, out value);
        return value;
    }
}
