/// <summary>
/// Returns whichever of two numeric strings has the larger or smaller int value. Text that does not
/// parse counts as 0, and ties return s2.
/// </summary>
public static class MathfExtension
{
    public static string Max(this string s1,string s2)
    {
        if (s1.TryParseInt() > s2.TryParseInt())
        {
            return s1;
        }
        else
        {
            return s2;
        }
    }
    
    public static string Min(this string s1,string s2)
    {
        if (s1.TryParseInt() < s2.TryParseInt())
        {
            return s1;
        }
        else
        {
            return s2;
        }
    }
}
