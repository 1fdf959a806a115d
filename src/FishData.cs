/*
 * Data shapes for movement along paths. FishPathData is a path as a list of node points.
 * ArrayPathData places a group of objects on a path, with flips, offsets and up to three
 * rotations. CMD_Fish_Data is one spawn record, which may carry its group's ArrayPathData.
 */
using UnityEngine;
using System.Collections.Generic;
public class FishPathData
{
    public int m_pathIndex;
    public int m_nodeCount;
    public float m_pathLenght;
    public int m_bForanePath;
    public int m_bFixedPath;
    /// <summary>
    /// Created with the object, so a new path never has a null node list.
    /// </summary>
    public List<Vector3> m_nodeData = new List<Vector3> ();
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public string m_lastAmendTime = string.Empty;

    /// <summary>
    /// Starts at -1 rather than zero.
    /// </summary>
    public float m_showActPert = -1;
}

public class ArrayPathData
{
    public int m_pathIndex;
    public float m_startPercentage;
    public float m_endPercentage;
    public int m_startTime;//开始出现时间
    public int m_durationTime;
    public int m_fishIndex;
    public int m_fishCount;
    public float m_fishSpeed;
    public int m_lifeTimeEx;//生命周期
    public float m_lifeTimePert;//生命百分比
    public bool m_bFlipX;
    public bool m_bFlipY;
    public bool m_bFlipZ;
    public float m_flipX;
    public float m_flipY;
    public float m_flipZ;
    public float m_offsetX;
    public float m_offsetY;
    public float m_offsetZ;
    public int m_rotateIndex;
    public int m_rotateAngle;
    public int m_rotateIndex2;
    public int m_rotateAngle2;
    public int m_rotateIndex3;
    public int m_rotateAngle3;
    /// <summary>
    /// Defaults to 1, so an object with no scale set keeps its size.
    /// </summary>
    public float m_fishScale = 1.0f;
    /// <summary>
    /// The three rotation points start empty, and their planes start at 1.
    /// </summary>
    public string m_rotatePoint = string.Empty;
    public int m_rotatePlane = 1;
    public string m_rotatePoint2 = string.Empty;
    public int m_rotatePlane2 = 1;
    public string m_rotatePoint3 = string.Empty;
    public int m_rotatePlane3 = 1;
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public string m_fishDir = string.Empty;

    /// <summary>
    /// Defaults to 1 rather than zero.
    /// </summary>
    public int m_handleOrder = 1;
}

public class CMD_Fish_Data
{
    public int dwFishID;            //鱼的标识
    public short cbKind;			//鱼的类型
    public short cbPathIndex;       //路径索引
    public short wMultiple;         //倍数
    public float fSpeed;            //鱼速度
    public int dwTime;				//时间变化
    public byte cbMask;				//属性字段
    public int sOffsetX;          //鱼阵偏移量X
    public int sOffsetY;          //鱼阵偏移量Y
    public int nDeflectedPointIndex; //鱼的拐点点号
    public float fDeflectedAngle;         //鱼的拐点角度
    public float fScale;                 //0.5~1.5
    public byte cbArrayIndex;           //的记录是头鱼或者其它号
    public byte cbArrayPathIndex;   //第一条路
    public int nGroupID;            //确定是哪种路径
    /// <summary>
    /// Has no default, so it is null unless the record is given group settings.
    /// </summary>
    public ArrayPathData arrayPathData;
    public byte cbReverse; //翻转
}
