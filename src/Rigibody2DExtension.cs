/*
 * Assigns preset constraint masks to a Rigidbody2D. Every method replaces the whole constraints
 * value instead of adding to it, so calling one clears any lock set by another. With the flags
 * FreezePositionX=1, FreezePositionY=2 and FreezeRotation=4, the masks that are built with the ~
 * operator freeze every axis except the one named.
 */
using UnityEngine;

public static class Rigibody2DExtension
{
    #region X轴上的相关操作

    /// <summary>
    /// 刚体锁定X轴位置
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_X(this Rigidbody2D rigidbody)
    {
        //锁定Y轴，解除X轴锁定 1110
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionX;
    }

    /// <summary>
    /// 刚体锁定X轴的移动和旋转
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void ConstraintsX(this Rigidbody2D rigidbody)
    {
        // Only X movement is frozen here; Y movement and rotation stay free.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX;
    }

    #endregion

    #region Y轴上的相关操作
    /// <summary>
    /// 刚体锁定Y轴位置
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_Y(this Rigidbody2D rigidbody)
    {   
        //锁定X轴，解除y轴锁定 1101
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionY;
    }
    /// <summary>
    /// 刚体锁定Y轴的移动和旋转
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void ConstraintsY(this Rigidbody2D rigidbody)
    {
        // Only Y movement is frozen; X movement and rotation stay free.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionY;
    }
    #endregion

    /// <summary>
    /// 锁定XY轴的位置
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_XY(this Rigidbody2D rigidbody)
    {
        // Both position axes are frozen, and rotation stays free.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
    }

    /// <summary>
    /// 锁定旋转
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_Rotation(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
    
    /// <summary>
    /// 刚体移动锁定
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_All(this Rigidbody2D rigidbody)
    {
        // All three flags are set, so the body can neither move nor rotate from physics.
        rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    /// <summary>
    /// 取消所有刚体限制
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_NoAll(this Rigidbody2D rigidbody)
    {
        // This removes every lock, including any rotation freeze.
        rigidbody.constraints = RigidbodyConstraints2D.None;
    }
}
