/*
 * Solves the straight line through two points for a missing Y or X coordinate.
 */
using UnityEngine;

public static class M_Math
{
    /// <summary>
    /// 获取Y值  更具A、B两点的坐标 通过X坐标 获取Y坐标
    /// </summary>
    public static float GetY(float x1, float y1, float x2, float y2, float x3)
    {
        // Equal x1 and x2 divide by zero; for example (0,0) and (2,4) give k=2, b=0, so GetY at
        // x3=3 returns 6.
        float k = (y1 - y2) / (x1 - x2);
        float b = y1 - k * x1;
        return k * x3 + b;
    }
    /// <summary>
    /// 获取X值
    /// </summary>
    public static float GetX(float x1, float y1, float x2, float y2, float y3)
    {
        float k = (y1 - y2) / (x1 - x2);
        float b = y1 - k * x1;
        return (y3 - b) / k;
    }
}
