/*
 * Destroys the whole GameObject behind a Transform, either at once or after a delay.
 */
using DG.Tweening;
using UnityEngine;

public static class TransfromExtension
{
    //销毁物体
    public static void DestroyTrans(this Transform mtrans)
    {
        UnityEngine.Object.Destroy(mtrans.gameObject);
    }

    /// <summary>
    /// 销毁物体
    /// </summary>
    /// <param name="mtrans"></param>
    /// <param name="time"></param>
    public static void DestroyTrans(this Transform mtrans, float time)
    {
        // Time is a delay in seconds, and nothing is destroyed before it passes.
        UnityEngine.Object.Destroy(mtrans.gameObject, time);
    }
}
