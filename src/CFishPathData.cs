/*
 * Data for one fish path: its ID, total length and point count, a list of raw points, and a list
 * of path points each holding direction in radians and degrees, length, total length and position
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishPathPoint
{
    public float m_radianDir;
    public float m_angleDir;
    public float m_length;
    public float m_totalLength;
    public float m_posX;
    public float m_posY;
}
public class CFishPathData
{
    public int m_pathId;
    public float m_totalLength = 0;
    public int m_pointCount;
    public List<Vector2> m_pathPointList = new List<Vector2>();
    public List<FishPathPoint> m_pathList = new List<FishPathPoint>();
}
