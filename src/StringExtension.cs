/*
 * string.IsNullOrEmpty in extension form, so it can be called on a null string: str.IsNullOrEmpty().
 */
public static class StringExtension
{
    public static bool IsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }
}
