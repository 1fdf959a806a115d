/*
 * Red packet panel opened through SetInfo, which stores the open action and then pushes the panel.
 * The banner ad follows visibility: shown on enter and resume, hidden on pause and exit.
 */
using DG.Tweening;
using OfflineGame;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RedPackPanel : BasePanel
{
    /// <summary>
    /// Reset to false on every enter. If it is set while the panel is covered, resuming closes the
    /// panel instead.
    /// </summary>
    public static bool IsAutoDestroy;
    static Action mAction;

    public Button OpenBtn;
    public Button CloseBtn;


    public override void OnEnter()
    {
        base.OnEnter();
        IsAutoDestroy = false;
        SpeedUpView.ShowMessAD();
    }


    public override void OnSume()
    {
        if (IsAutoDestroy)
        {
            UIPanelManager.Instance.PopPanel();
            return;
        }
        base.OnSume();
        SpeedUpView.ShowMessAD();
    }

    public override void OnPause()
    {
        base.OnPause();
        SpeedUpView.HideMessAD();
    }
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.RedPackPanel);
        SpeedUpView.HideMessAD();
    }

    public static void SetInfo(Action action)
    {
        mAction =action;
        UIPanelManager.Instance.PushPanel(PanelType.RedPackPanel);
    }

    private void Start()
    {
        OpenBtn.onClick.AddListener(() => 
        {
            // Open runs the stored action but does not close the panel itself.
            if (mAction != null)
            {
                mAction();
            }
        
        });
        CloseBtn.onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });

        

    }



}
