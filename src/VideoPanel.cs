/*
 * Panel with one text and one button; the button runs whatever callback was last passed to
 * SettingAction, and RefreshPanel sets the text.
 */
using System;
using UnityEngine.UI;

public class VideoPanel : BasePanel
{
    //文本
    private Text mText;
    //广告回调
    private Action mAction;

    void Start()
    {
        mText = transform.Find("Text").GetText();
        transform.Find("Button").GetButton().onClick.AddListener(() =>
        {
            if (mAction != null) mAction();
        });
    }

    //设置回调
    public void SettingAction(Action action,bool isClean = false)
    {
        if (isClean) mAction = null;
        mAction = action;
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    public void RefreshPanel(string value)
    {
        // mText is only looked up in Start, so this relies on Start having run first.
        mText.text = value;
    }
}
