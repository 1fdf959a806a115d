/*
 * Settings panel whose only behaviour of its own is destroying itself when it exits the UI stack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingPanel:BasePanel
{

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.SettingPanel);
    }
    // Use this for initialization
    void Start()
    {
    }
}
