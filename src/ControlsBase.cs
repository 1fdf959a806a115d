/*
 * Generic lazy singleton base: each derived control gets one shared instance, built with new T()
 * on the first read of Instance, and Depose drops it so the next read builds a fresh, empty one.
 */
using System;
using UnityEngine;

/// <summary>
/// 数据控制层的基类。
/// </summary>
public class ControlsBase<T> where T : new()
{
    /// <summary>
    /// 控制层单例。
    /// </summary>
    protected static T _instance = default(T);

    /// <summary>
    /// 同步锁。
    /// </summary>
    static UnityEngine.Object _objLock = new UnityEngine.Object();

    /// <summary>
    /// 构造
    /// </summary>
    protected ControlsBase()
    { }


    /// <summary>
    /// 释放单例内存
    /// </summary>
    public static void Depose()
    {
        ControlsBase<T>._instance = default(T);
    }

    /// <summary>
    ///  获取控制层实例。
    /// </summary>
    public static T Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test keeps two threads that both passed the outer test from building two
            // instances.
            if (ControlsBase<T>._instance == null)
            {
                lock (_objLock)
                {
                    if (ControlsBase<T>._instance == null)
                        ControlsBase<T>._instance = new T();
                }
            }
            return ControlsBase<T>._instance;
        }
    }

}
