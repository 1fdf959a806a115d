/*
 * Timed mini-game where red packets spawn from a point that swings sideways, fall down the panel,
 * and count when pressed. Setinfo stores the result callback and pushes the panel. Start then runs
 * three UniRx streams tied to this object: a countdown label updated each second, a spawner and a
 * one-shot end timer. When the timer fires it stops spawning, pops the panel and passes the
 * collected count to the callback.
 */
using DG.Tweening;
using OfflineGame;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class RedpackRain : BasePanel
{
    /// <summary>
    /// Total length in seconds. Truncated to int, it is also the starting value of the countdown
    /// label.
    /// </summary>
    public float RedpackRainTime = 5;

    public Transform RedpackPoint;
    public Text CollectText;
    public Text CountTime;

    int mCollectNumber;

    public Transform mRedpackPrefab;

    Color mColor = new Color(0, 0, 0);

    /// <summary>
    /// Set at the end of the round; it stops both spawning and the swing loop.
    /// </summary>
    bool mIsStop;

    static Action<int> mCallback;
    public static void Setinfo(Action<int > callback)
    {

        mCallback = callback;
        UIPanelManager.Instance.PushPanel(PanelType.RedpackRain);

    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    void Start()
    {
        UpdateText();

        // The shown countdown starts at RedpackRainTime and reaches zero as the panel closes.
        int mTime = (int)RedpackRainTime;
        Observable
            .Interval(TimeSpan.FromSeconds(1))
            .Subscribe(_ =>
            {
                mTime--;
                // Clamped so the label never shows a negative count.
                if (mTime < 0)
                {
                    mTime = 0;
                }

                CountTime.text = $"倒计时{mTime}秒";

            })
            .AddTo(this);

        Observable
            .Timer(TimeSpan.FromSeconds(RedpackRainTime))
            .Subscribe(_ =>
            {
                mIsStop = true;
                UIPanelManager.Instance.PopPanel();
                mCallback(mCollectNumber);
            })
            .AddTo(this);

        // With the default 5 seconds, spawns come every 0.7 s, giving about 7 packets before the
        // end timer fires.
        Observable
            .Interval(TimeSpan.FromSeconds(0.7f))
            .Subscribe(_ =>
            {
                if (mIsStop)
                {
                    return;
                }
                CreatRedpack();
            })
            .AddTo(this);

        RedpackPointMove();

    }


    /// <summary>
    /// 增加红包的收集数量，并且Ui显示
    /// </summary>
    void AddCollect()
    {
        mCollectNumber++;
        UpdateText();
    }
    /// <summary>
    /// 更新数量
    /// </summary>
    void UpdateText()
    {
        CollectText.text = "当前收集了<color=orange>"+mCollectNumber + "</color>个红包";
    }

    //让红包游动起来
    void RedpackPointMove()
    {
        // Unity's overloaded equality reports a destroyed component as null, which ends the
        // recursive tween chain once the panel is gone.
        if (this == null)
        {
            return;
        }
        if (mIsStop)
        {
            return;
        }
        // One full swing goes to -250 and then to 250, one second each way. The final OnComplete
        // restarts the loop.
        RedpackPoint.DOLocalMoveX(-250, 1).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            RedpackPoint.DOLocalMoveX(250, 1).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                RedpackPointMove();
            });
        });
    }

    //创建红包
    void CreatRedpack()
    {
        Transform red = Instantiate(mRedpackPrefab, RedpackPoint, false);
        red.transform.localPosition = Vector3.zero;
        // Reparenting keeps the world position but detaches the packet from the swinging point, so
        // it falls straight down instead of following the swing.
        red.SetParent(transform);
        red.DOLocalMoveY(-1000, 4).SetEase(Ease.InOutSine);
        // A press counts one packet and destroys it, so each packet can be counted only once.
        red.gameObject.AddTriggersListener(UnityEngine.EventSystems.EventTriggerType.PointerDown, (_) =>
        {
            AddCollect();
            Destroy(red.gameObject);

        });
    }


    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.RedpackRain);
    }

}
