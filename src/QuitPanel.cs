/*
 * Exit confirmation panel. Entering shows an interstitial ad under the "exit_game" placement. Yes
 * quits the application, and No or Close pop the panel off the UI stack.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using OfflineGame;

public class QuitPanel:BasePanel
{
    public Transform Yes;
    public Transform No;
    public Transform Close;
    public override void OnEnter()
    {
        base.OnEnter();
        Util.Singleton<AdControl>.Instance.ShowIntAd("exit_game");
    }


    public override void OnExit()
    {
        base.OnExit();
        // The panel is destroyed when it exits rather than kept for reuse.
        UIPanelManager.Instance.DestroyPanel(PanelType.QuitPanel);
    }
    private void Start()
    {
        Yes.GetButton().onClick.AddListener(() =>
        {
            Application.Quit();
        });
        No.GetButton().onClick.AddListener(()=>
        {
            UIPanelManager.Instance.PopPanel();
        });
        Close.GetButton().onClick.AddListener(() =>
        {
            
            UIPanelManager.Instance.PopPanel();

        });
    }
}
