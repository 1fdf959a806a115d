/*
 * Grants helper flowers in one of two modes. A plain push opens ad mode, where the main button
 * plays a rewarded ad that adds 30 to AddSecretaryProp and counts one of today's uses. SetInfo
 * opens reward mode instead: it stores the amount, a times count and a result callback in static
 * fields that the new instance reads in OnEnable and Start. In reward mode the flowers are granted
 * without an ad, or doubled after an ad when more than one time was offered, and the callback
 * learns whether they were taken. In both modes the stored total rises at once while
 * HelperPanel.Flowers counts up on screen before the panel pops.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AddFlowerPanel : BasePanel
{
  public Text mText;

  public Sprite[] ButtonIcons;

  public Transform Btn;

  public Transform Btn1;

  public Transform Btn2;

  private bool mIsOutReward;

  private static System.Action<bool> mAction;

  private static bool OutReward;

  private static int mNumber;

  private static int mTimes;

  /// <summary>
  /// The statics are set before PushPanel, so they are already in place when the pushed instance
  /// runs OnEnable and Start.
  /// </summary>
  public static void SetInfo(int number, int times, System.Action<bool> callback)
  {
    mNumber = number;
    OutReward = true;
    mTimes = times;
    mAction = callback;
    UIPanelManager.Instance.PushPanel(PanelType.AddFlowerPanel);
  }

  public override void OnEnter()
  {
    base.OnEnter();
    var tran = transform.Find("BG");
    tran.localScale = Vector3.zero;
    DOTween.Sequence().Append(tran.DOScale(ShowScale, EnterTime))
      .Append(tran.DOScale(Vector3.one, EnterResTime)).AppendCallback(() => { SpeedUpView.ShowMessAD(); });
  }

  public override void OnPause()
  {
    base.OnPause();
    SpeedUpView.HideMessAD();
  }

  public override void OnSume()
  {
    base.OnSume();
    var tran = transform.Find("BG");
    tran.localScale = Vector3.zero;
    // Resume uses fixed 0.3 s and 0.1 s durations instead of EnterTime and EnterResTime.
    DOTween.Sequence().Append(tran.DOScale(ShowScale, 0.3f)).Append(tran.DOScale(Vector3.one, 0.1f))
      .AppendCallback(() => { SpeedUpView.ShowMessAD(); });
  }

  public override void OnExit()
  {
    base.OnExit();
    UIPanelManager.Instance.DestroyPanel(PanelType.AddFlowerPanel);
    SpeedUpView.HideMessAD();
  }

  private void Start()
  {
    // OutReward and mTimes are consumed here so a later plain push falls back to the ad mode.
    mIsOutReward = OutReward;
    OutReward = false;
    mTimes = 0;
    if (!mIsOutReward)
    {
      mText.transform.ShowCanvasGroup();
      transform.Find("BG/Button").Find("Image").gameObject.SetActive(true);
    }
    else
    {
      mText.transform.HideCanvasGroup();
      transform.Find("BG/Button").Find("Image").gameObject.SetActive(false);
    }

    var mImage = transform.Find("BG/Button").Find("Image (1)").GetImage();
    // Sprite 1 marks reward mode and sprite 0 marks ad mode; SetNativeSize then resizes the image
    // to fit the chosen sprite.
    mImage.sprite = ButtonIcons[mIsOutReward ? 1 : 0];
    mImage.SetNativeSize();
    transform.Find("BG/Number").GetText().text = "+" + mNumber;
    // Shows how many ad uses have been spent today out of 3; Click raises the count after each
    // rewarded ad.
    mText.text = $"今日可使用{UserBaseInfoControl.Instance.m_UserInfo.TodayAdHelperProp}/3次";
    transform.Find("BG/Button").GetButton().onClick.AddListener(delegate
    {
      if (!mIsOutReward)
        Click();
      else
        Click2();
    });
    transform.Find("BG/Close").GetButton().onClick.AddListener(delegate
    {
      // mAction is set only by SetInfo, so ad mode has no callback to tell, not even an earlier one.
      if (mIsOutReward)
        mAction(false);
      UIPanelManager.Instance.PopPanel();
    });
    // Btn1 grants the amount once without an ad, while Btn2 plays an ad and grants it twice over
    // through Click2(2).
    Btn1.GetButton().onClick.AddListener(delegate { Click2(); });
    Btn2.GetButton().onClick.AddListener(delegate
    {
      Util.Singleton<AdControl>.Instance.ShowRwAd("rw_video", delegate { Click2(2); }, delegate
      {
        PopDialogControl.Instance.popTipsView("广告未展示或跳过");
      });
    });
  }

  private void OnEnable()
  {
    // OnEnable runs before Start, so mTimes reflects a pending SetInfo (0 once consumed); above 1
    // offers the normal and the doubled buttons.
    if (mTimes > 1)
    {
      Btn2.ShowCanvasGroup();
      Btn1.ShowCanvasGroup();
      Btn.HideCanvasGroup();
    }
    else
    {
      Btn.ShowCanvasGroup();
      Btn2.HideCanvasGroup();
      Btn1.HideCanvasGroup();
    }
  }

  private void Click()
  {
    Util.Singleton<AdControl>.Instance.ShowRwAd("flower_video", delegate
    {
      // The stored total is raised before the count-up starts, so the final timer can set the
      // display straight to it.
      UserBaseInfoControl.Instance.m_UserInfo.AddSecretaryProp += 30;
      // Flowers count up one per 10 ms, so 30 flowers take about 0.3 s; the subscriptions die with
      // this panel, so after the last tick the display is set to the stored total.
      for (var i = 0; i < 30; i++)
        Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(delegate
        {
          HelperPanel.Flowers.Value++;
        }).AddTo(this);

      Observable.Timer(TimeSpan.FromSeconds(30 * 0.01)).Subscribe(delegate
      {
        HelperPanel.Flowers.Value = UserBaseInfoControl.Instance.m_UserInfo.AddSecretaryProp;
      });

      UserBaseInfoControl.Instance.m_UserInfo.TodayAdHelperProp++;
      mText.text = $"今日可使用{UserBaseInfoControl.Instance.m_UserInfo.TodayAdHelperProp}/3次";
      UIPanelManager.Instance.PopPanel();
      Coins_Flower.Instance.PlayerFlowerAni(Vector3.zero, 30);
    }, delegate
    {
      PopDialogControl.Instance.popTipsView("广告未展示或跳过");
    });
  }

  private void Click2(int times = 1)
  {
    // mNumber is scaled in place. A call with times 2 after SetInfo(5, 2) adds 10 flowers,
    // schedules ticks over 0.1 s, sets the display at 0.1 s, and leaves mNumber at 10.
    mNumber *= times;
    UserBaseInfoControl.Instance.m_UserInfo.AddSecretaryProp += mNumber;
    // The callback hears true before the animation starts and before the panel pops.
    mAction(true);
    for (var i = 0; i < mNumber; i++)
      Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(delegate { HelperPanel.Flowers.Value++; })
        .AddTo(this);

    Observable.Timer(TimeSpan.FromSeconds(mNumber * 0.01)).Subscribe(delegate
    {
      HelperPanel.Flowers.Value = UserBaseInfoControl.Instance.m_UserInfo.AddSecretaryProp;
    });
    UIPanelManager.Instance.PopPanel();
    Coins_Flower.Instance.PlayerFlowerAni(Vector3.zero, mNumber);
  }
}
