/*
 * Level-up popup that shows the player's current level and closes on its button. On enter and on
 * resume, the BG child scales from zero up to the base panel's ShowScale and then settles back to
 * one. On exit, the panel is destroyed through the panel manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpPeopleLvPanel : BasePanel
{
    public Button Btn;
    public Text mLv;

    public override void OnEnter()
    {
        base.OnEnter();
        Transform mtran = transform.Find("BG");
        mtran.localScale = Vector3.zero;
        // The scale restarts from zero each time, so the pop-in plays again on every enter.
        DOTween.Sequence().Append(mtran.DOScale(ShowScale, EnterTime)).Append(mtran.DOScale(Vector3.one, EnterResTime)).AppendCallback(() => { });
    }

    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnSume()
    {
        base.OnSume();
        Transform mtran = transform.Find("BG");
        mtran.localScale = Vector3.zero;
        DOTween.Sequence().Append(mtran.DOScale(ShowScale, EnterTime)).Append(mtran.DOScale(Vector3.one, EnterResTime)).AppendCallback(() => { });
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.UpPeopleLvPanel);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The level text is read once in Start, so it shows the level at the moment the panel
        // opened.
        mLv.text = ControlsBase<UserBaseInfoControl>.Instance.getLv().ToString();
        Btn.onClick.AddListener(() => { UIPanelManager.Instance.PopPanel(); });
    }
}
