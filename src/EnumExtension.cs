/*
 * Returns how many names an enum type declares, counting aliases separately.
 */
using System;

/// <summary>
/// 获取枚举长度
/// </summary>
public static class EnumExtension
{
    public static int GetEnumLength(Type e)
    {
        return Enum.GetNames(e).Length;
    }
}
