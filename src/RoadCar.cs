/*
 * The copy of a parked car that drives the road (Prefab/RoadCar/RoadCar_<lv>, made by
 * Car.WayCreatCar and GameView.InitGame). It goes round a closed path of local points under
 * CarRoad; one lap takes 10 / Speed seconds of game time (Speed from the CarLvAttribute
 * row of its level, 1 if missing), so a speed-up (Time.timeScale) makes laps faster. Each lap
 * pays GameView.CarGoal(m_CarLv). Its children "trail" and "trailSpeedUp" are switched by
 * GameView during a speed-up; a car that starts during one starts with the speed-up trail.
 */
using UnityEngine;

public class RoadCar : MonoBehaviour
{
    /// <summary>
    /// 车的Id
    /// </summary>
    public int m_CarId;

    /// <summary>
    /// 车的等级
    /// </summary>
    public int m_CarLv;

    /// <summary>
    /// 停车坐位id
    /// </summary>
    public int m_ParkSpaceId;

    /// <summary>
    /// The track, in CarRoad's local space; the lap ends back at the first point (the goal side).
    /// </summary>
    private static readonly Vector3[] Track = new Vector3[]
    {
        new Vector3(-270, -200),
        new Vector3(270, -200),
        new Vector3(270, 200),
        new Vector3(-270, 200),
    };

    [System.NonSerialized]
    public int m_Laps;

    /// <summary>
    /// Part of the current lap done, 0..1.
    /// </summary>
    private float m_Progress;

    private int m_SpeedLv = -1;
    private double m_Speed = 1;

    private void Start()
    {
        GameView gameView = ViewBase<GameView>.Instance;
        if (gameView != null && gameView.m_IsSpeedUp)
        {
            SetTrail(true);
        }
    }

    private void Update()
    {
        float lapTime = GetLapTime();
        m_Progress += Time.deltaTime / lapTime;
        while (m_Progress >= 1f)
        {
            m_Progress -= 1f;
            Goal();
        }
        transform.localPosition = PointOnPath(Track, m_Progress);
    }

    /// <summary>
    /// 一圈: pays the lap through GameView.
    /// </summary>
    private void Goal()
    {
        m_Laps++;
        Debug.Log("RoadCar " + m_CarId + " (lv " + m_CarLv + ") lap " + m_Laps);
        GameView gameView = ViewBase<GameView>.Instance;
        if (gameView != null)
        {
            gameView.CarGoal(m_CarLv);
        }
    }

    private float GetLapTime()
    {
        // The level can change while driving (Car.WayCarStatue), so the row is looked up again
        // when it does.
        if (m_SpeedLv != m_CarLv)
        {
            m_SpeedLv = m_CarLv;
            m_Speed = 1;
            try
            {
                m_Speed = CarPrice.Instacen.GetCarInfo(m_CarLv).Speed;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("RoadCar: no CarLvAttribute speed for lv " + m_CarLv + ": " + e.Message);
            }
            if (m_Speed <= 0)
            {
                m_Speed = 1;
            }
        }
        // One lap takes 10 seconds at Speed 1 and timeScale 1.
        return Mathf.Max(0.1f, (float)(10f / m_Speed));
    }

    private static Vector3 PointOnPath(Vector3[] path, float t)
    {
        int count = path.Length;
        float total = 0f;
        for (int i = 0; i < count; i++)
        {
            total += Vector3.Distance(path[i], path[(i + 1) % count]);
        }
        if (total <= 0f)
        {
            return path[0];
        }
        float along = t * total;
        for (int i = 0; i < count; i++)
        {
            Vector3 from = path[i];
            Vector3 to = path[(i + 1) % count];
            float length = Vector3.Distance(from, to);
            if (along <= length && length > 0f)
            {
                return Vector3.Lerp(from, to, along / length);
            }
            along -= length;
        }
        return path[0];
    }

    private void SetTrail(bool speedUp)
    {
        Transform trail = transform.Find("trail");
        Transform trailSpeedUp = transform.Find("trailSpeedUp");
        if (trail != null)
        {
            trail.gameObject.SetActive(!speedUp);
        }
        if (trailSpeedUp != null)
        {
            trailSpeedUp.gameObject.SetActive(speedUp);
        }
    }
}
