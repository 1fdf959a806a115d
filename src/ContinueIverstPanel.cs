/*
 * Asks the player to watch a rewarded ad before continuing, and reports the answer to whoever
 * opened the panel. OpenContinueInverst stores the caller's callback in a static field and pushes
 * the panel. Close reports false, and Btn reports true after a completed ad; each then pops the
 * panel.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ContinueIverstPanel : BasePanel
{
  private static Action<bool> mCallback;
  public Transform Btn;
  public Transform Close;

  public override void OnEnter()
  {
    base.OnEnter();
    var tran = transform.Find("BG");
    tran.localScale = Vector3.zero;
    DOTween.Sequence().Append(tran.DOScale(ShowScale, 0.3f))
      .Append(tran.DOScale(Vector3.one, 0.1f)).AppendCallback(() => { SpeedUpView.ShowMessAD(); });
  }

  public override void OnExit()
  {
    base.OnExit();
    UIPanelManager.Instance.DestroyPanel(PanelType.ContinueInverstPanel);
    SpeedUpView.HideMessAD();
  }

  public static void OpenContinueInverst(Action<bool> callback)
  {
    mCallback = callback;
    UIPanelManager.Instance.PushPanel(PanelType.ContinueInverstPanel);
  }

  private void Start()
  {
    Close.GetButton().onClick.AddListener(delegate
    {
      mCallback(false);
      ClosePanel();
    });
    Btn.GetButton().onClick.AddListener(delegate
    {
      // A failed or skipped ad only shows a tip: the callback is not called and the panel stays
      // open.
      Util.Singleton<AdControl>.Instance.ShowRwAd("tz_video", delegate
      {
        mCallback(true);
        ClosePanel();
      }, delegate { PopDialogControl.Instance.popTipsView("广告未加载或跳过"); });
    });
  }

  private void ClosePanel()
  {
    UIPanelManager.Instance.PopPanel();
  }
}
