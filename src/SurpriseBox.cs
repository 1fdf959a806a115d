/*
 * Reward box panel opened by SetInfo, which stores the box count, a times value and a callback,
 * then pushes the panel. Entering or resuming pops the BG node in from zero scale, and the banner
 * ad appears when that animation ends. The callback receives 2 when the rewarded ad succeeds and 1
 * for every other choice. The panel closes after each choice.
 */
using DG.Tweening;
using OfflineGame;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SurpriseBox : BasePanel
{
    public static bool IsAutoDestroy;
    static Action<int> mAction;
    public Text Boxs;
    public Button GetBtn;
    public Button CloseBtn;
    public Transform Btn1;
    public Transform Btn2;
    public Transform Btn3;
    /// <summary>
    /// Static, so Start reads the values from the most recent SetInfo call.
    /// </summary>
    static int mBoxNumber;
    static int mTimes;

    public override void OnEnter()
    {
        base.OnEnter();
        IsAutoDestroy = false;
        Transform bg = transform.Find("BG");
        bg.localScale = Vector3.zero;
        // BG scales up to ShowScale and then settles to one. The ad is shown only after both
        // steps.
        DOTween.Sequence()
            .Append(bg.DOScale(ShowScale, EnterTime))
            .Append(bg.DOScale(Vector3.one, EnterResTime))
            .AppendCallback(()=>
            {
                SpeedUpView.ShowMessAD();

            });
    }

    public override void OnSume()
    {
        // Set while the panel was covered by another one, so it closes instead of replaying the
        // entrance.
        if (IsAutoDestroy)
        {
            Close();
            return;
        }
        base.OnSume();
        Transform bg = transform.Find("BG");
        bg.localScale = Vector3.zero;
        DOTween.Sequence()
            .Append(bg.DOScale(ShowScale, EnterTime))
            .Append(bg.DOScale(Vector3.one, EnterResTime))
            .AppendCallback(() =>
            {
                SpeedUpView.ShowMessAD();
            });
    }

    public override void OnPause()
    {
        base.OnPause();
        SpeedUpView.HideMessAD();
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.SurpriseBox);
        SpeedUpView.HideMessAD();
    }

    public static void SetInfo(int number,int times, Action<int> action)
    {
        mBoxNumber = number;
        mTimes = times;
        mAction = action;
        UIPanelManager.Instance.PushPanel(PanelType.SurpriseBox);
    }

    void Start()
    {
        Boxs.text = "x " + mBoxNumber.ToString();
        GetBtn.onClick.AddListener(() => {
            mAction(1);
            Close();
        });
        CloseBtn.onClick.AddListener(() => {
            if (mAction != null)
            {
                mAction(1);
            }
            Close();
        });

        // Example: times 2 shows Btn2 and Btn3 and hides Btn1. Times 1 or less shows only Btn1.
        if (mTimes > 1)
        {
            Btn1.HideCanvasGroup();
            Btn2.ShowCanvasGroup();
            Btn3.ShowCanvasGroup();
        }
        else
        {
            Btn1.ShowCanvasGroup();
            Btn2.HideCanvasGroup();
            Btn3.HideCanvasGroup();
        }

        Btn2.GetButton().onClick.AddListener(()=>
        {
            // Success of the "sj_video" ad gives 2. The second callback gives 1, so the player
            // still gets the normal reward.
            Util.Singleton<AdControl>.Instance.ShowRwAd("sj_video",() => {

                mAction(2);
                Close();
            },() => {
                mAction(1);
                Close();
            });
        });
        Btn3.GetButton().onClick.AddListener(() => {
            mAction(1);
            Close();
        });




        }

    void Close()
    {
        UIPanelManager.Instance.PopPanel();
    }

}
