/*
 * Offers a rewarded video ad that pays BuyCar.BuyCarGolds gold, and keeps a daily flag in the user
 * info for whether this offer panel appears. When TodayAdCoinsIsShowPanel is false, OnEnter skips
 * the popup and starts the ad at once. Otherwise it scales BG in and then shows the SpeedUpView
 * message ad, which OnPause hides and OnSume brings back. A toggle image under BG/IsShowPanenBtn
 * mirrors the inverse of the flag, and OnExit writes the flag back from that image. The static
 * Click does the ad and reward work and reports the outcome to an optional callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddCoinsAdPanel : BasePanel
{
  public Button Btn1;

  public Button CloseBt;

  public override void OnEnter()
  {
    if (UserBaseInfoControl.Instance.m_UserInfo.TodayAdCoinsIsShowPanel)
    {
      base.OnEnter();
      foreach (var particle in transform.GetComponentsInChildren<ParticleSystem>())
        particle.Play();

      var tran = transform.Find("BG");
      // BG starts at zero scale, grows to ShowScale over EnterTime, then settles to 1 over
      // EnterResTime; only after that is the message ad shown.
      tran.localScale = Vector3.zero;
      DOTween.Sequence().Append(tran.DOScale(ShowScale, EnterTime))
        .Append(tran.DOScale(Vector3.one, EnterResTime)).AppendCallback(() => { SpeedUpView.ShowMessAD(); });
    }
    else
    {
      // With the panel opted out, the ad plays at once and the unshown panel pops whether or not
      // the ad finished, so a skipped ad leaves nothing on the stack.
      Click(delegate(bool callback)
      {
        UIPanelManager.Instance.PopPanel();
      });
    }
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
    DOTween.Sequence().Append(tran.DOScale(ShowScale, EnterTime))
      .Append(tran.DOScale(Vector3.one, EnterResTime)).AppendCallback(() => { SpeedUpView.ShowMessAD(); });
  }

  public override void OnExit()
  {
    base.OnExit();
    var mChageImage = transform.Find("BG/IsShowPanenBtn/Image");
    // The image is active exactly when the flag is false, so inverting its state stores the same
    // choice the toggle made.
    UserBaseInfoControl.Instance.m_UserInfo.TodayAdCoinsIsShowPanel =
      !mChageImage.gameObject.activeSelf;
    UIPanelManager.Instance.DestroyPanel(PanelType.AddCoinsAdPanel);
    SpeedUpView.HideMessAD();
  }

  private void Start()
  {
    Debug.Log(Btn1);
    // Like the auto-play path, this pops the panel whether or not the ad finished.
    Btn1.onClick.AddListener(delegate
    {
      Click(delegate(bool callback)
      {
        UIPanelManager.Instance.PopPanel();
      });
    });
    CloseBt.onClick.AddListener(delegate { UIPanelManager.Instance.PopPanel(); });
    TodayIsShowPanel();
  }

  private void TodayIsShowPanel()
  {
    var mChageImage = transform.Find("BG/IsShowPanenBtn/Image");
    mChageImage.gameObject.SetActive(!UserBaseInfoControl.Instance.m_UserInfo.TodayAdCoinsIsShowPanel);
    transform.Find("BG/IsShowPanenBtn").GetButton().onClick.AddListener(delegate
    {
      // Each press flips the flag and then sets the image from it, so an active image always means
      // the flag is false.
      UserBaseInfoControl.Instance.m_UserInfo.TodayAdCoinsIsShowPanel =
        !UserBaseInfoControl.Instance.m_UserInfo.TodayAdCoinsIsShowPanel;
      mChageImage.gameObject.SetActive(!UserBaseInfoControl.Instance.m_UserInfo.TodayAdCoinsIsShowPanel);
    });
  }

  public static void Click(System.Action<bool> callback = null)
  {
    Util.Singleton<AdControl>.Instance.ShowRwAd("goal_video", delegate
    {
      Debug.Log("增加金币翻倍");
      UserBaseInfoControl.Instance.m_UserInfo.TodayWatchAd++;
      UserBaseInfoControl.Instance.m_UserInfo.CountAds++;
      UserBaseInfoControl.Instance.addGold(BuyCar.BuyCarGolds);
      Coins_Flower.Instance.PlayerCoinsAni(null);
      GameView.Instance.RefreshView();
      Debug.Log("视频奖励金币");
      // The callback gets true only after the counters, gold, coin animation and view refresh have
      // all run; a failed or skipped ad passes false.
      if (callback != null)
        callback(true);
    }, delegate
    {
      PopDialogControl.Instance.popTipsView("广告未展示或跳过");
      if (callback != null)
        callback(false);
    });
  }
}
