/*
 * Panel for the speed-up boost. A rewarded ad buys 3600 s and 3 diamonds buy 150 s, both through
 * GameView.SpeedUpStart. Update redraws the remaining time and the fill bar every frame from
 * GameView's state. The panel also owns the static MessAdShowing flag behind ShowMessAD and
 * HideMessAD, which LuckyWheelView calls too, so the banner ad is requested once and hidden once
 * whichever panel asks. The lifecycle hooks pair them: the ad is shown after the entry animation
 * and on resume, and hidden on pause and exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加速
/// </summary>
public class SpeedUpView : BasePanel
{

    public Transform Close;
    public Image m_Fill;
    public Text m_Time;

    public Text ShowTimeText;
    /// <summary>
    /// 信息流是否正在显示
    /// </summary>
    public static  bool MessAdShowing { get; private set; } = false;
    public override void OnEnter()
    {
        base.OnEnter();
        var root = this.transform.Find("NewPanel");
        // Starts at zero scale, grows to ShowScale, settles at 1, and only then shows the ad.
        root.localScale = Vector3.zero;
        DOTween.Sequence().Append(root.DOScale(ShowScale, EnterTime)).Append(root.DOScale(Vector3.one, EnterResTime)).AppendCallback(() =>
        {
            ShowMessAD();
        });
    }
    public override void OnPause()
    {
        base.OnPause();
        HideMessAD();
    }
    public override void OnSume()
    {
        base.OnSume();
        ShowMessAD();
    }
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.SpeedUpView);
        HideMessAD();
    }

    void Start()
    {
        Close.GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
    }


   
    private void Update()
    {
        if (m_Time!=null)
        {
            m_Time.text = TimeUtil.GetSecondStrings((long)GameView.Instance.m_SpeedUpTime);

            // The fill is remaining time over 10800 s, so 5400 s left fills half the bar. Unity
            // clamps fillAmount to the range 0 to 1.
            m_Fill.fillAmount = GameView.Instance.m_SpeedUpTime /(3*3600f);

        }

        // The second label shows the time only while the boost is active and is blank otherwise.
        if(GameView.Instance.m_IsSpeedUp)
        {
            ShowTimeText.text = TimeUtil.GetSecondStrings((long)GameView.Instance.m_SpeedUpTime);
        }
        else
        {
            ShowTimeText.text = "";

        }
    }

    /// <summary>
    /// 点击看视频
    /// </summary>
    public void ClickAd()
    {
        AdControl.Instance.ShowRwAd("js_video", () =>
        {

            if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                UserBaseInfoControl.Instance.m_UserInfo.TodayWatchAd++;
                UserBaseInfoControl.Instance.m_UserInfo.CountAds++;
            }
            else
            {
                UserBaseInfoControl.Instance.m_UserInfo.BeachTodayWatchAd++;
            }
            // After a completed ad, the theme's ad counters are updated and then 1·60·60 = 3600 s
            // are granted.
            GameView.Instance.SpeedUpStart(1 * 60 * 60);
        }, () =>
        {
            PopDialogControl.Instance.popTipsView("广告未展示或跳过");
        });
    }
    /// <summary>
    /// 点击钻石
    /// </summary>
    public void ClickDiamond()
    {
        if (UserBaseInfoControl.Instance.addDiamond(-3))
        {
            GameView.Instance.SpeedUpStart( 150);
            AudioManager.PlayEffectAudio("start", false, false);
        }
    }

    /// <summary>
    /// 显示信息流广告
    /// </summary>
    public static void ShowMessAD()
    {
        if (MessAdShowing)
        {
            return;
        }
        Debug.LogWarning("显示信息流:屏幕尺寸:" + Screen.width + ":" + Screen.height);

        // Passes the points (2.0666666, 555) and (2.0444446, 680) and the current height/width
        // ratio to M_Math.GetY. The result, cast to int, becomes the last argument of
        // ShowMessageAd.
        var width0 = 2.0666666f;
        var height0 = 555f;
        var width1 = Screen.height / (float)Screen.width;
        var height1 = M_Math.GetY(width0, height0, 2.0444446f, 680f, width1);
      
        Debug.Log(M_Math.GetY(width0, height0, 2.0444446f, 680f, width0));
        
        AdControl.Instance.ShowMessageAd("msg", -1, (int)height1);
        // The flag is set after the request, so later calls return early until HideMessAD runs.
        MessAdShowing = true;


    }
    public static void HideMessAD()
    {
        if (!MessAdShowing)
        {
            return;
        }
        // Cleared before hiding, so a second call returns without touching the ad.
        MessAdShowing = false;
        Debug.LogWarning("关闭信息流");
        AdControl.Instance.HideMessageAd();
    }


}
