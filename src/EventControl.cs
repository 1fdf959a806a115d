/*
 * Plays UI click sounds in response to shared game events. Init attaches six handlers to
 * EventsMgr, keyed by event-name strings built from PUBLIC_EVENT_TYPE. Only the button-click and
 * close-button-click handlers do any work, each playing a short effect clip. RemoveEventListener
 * detaches the same six handlers but leaves m_isInit true, so a later Init will not attach them
 * again; only a direct InitEventListener call will.
 */
using UnityEngine;
using Engine;
using Engine.Utils;

public class EventControl : ControlsBase<EventControl>
{
    public bool m_isInit = false;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // This guard makes repeated Init calls attach the handlers only once.
        if (m_isInit == false)
        {
            m_isInit = true;
            InitEventListener();
        }
    }

    /// <summary>
    /// 初始化事件侦听
    /// </summary>
    public void InitEventListener()
    {
        // 平台事件
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_BUTTON_CLICK.ToString(), onButtonClick);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_CLOSEBUTTON_CLICK.ToString(), onCloseButtonClick);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_LIST_MOVE.ToString(), onListMove);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_MENU_CHANGE.ToString(), onMenuChange);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_OPEN.ToString(), onDialogOpen);
        EventsMgr.Instance.AttachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_CLOSE.ToString(), onDialogClose);

    }

    /// <summary>
    /// 移除事件侦听
    /// </summary>
    public void RemoveEventListener()
    {
        // The keys and method groups must match those in InitEventListener exactly, or the detach
        // will not find the attached handler.
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_BUTTON_CLICK.ToString(), onButtonClick);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_CLOSEBUTTON_CLICK.ToString(), onCloseButtonClick);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_LIST_MOVE.ToString(), onListMove);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_MENU_CHANGE.ToString(), onMenuChange);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_OPEN.ToString(), onDialogOpen);
        EventsMgr.Instance.DetachEvent(PUBLIC_EVENT_TYPE.COMMON_DIALOG_CLOSE.ToString(), onDialogClose);
    }

    private void onButtonClick(object data)
    {
        float volume = 0.6f;
        // The handler ignores data, so every common button click plays the same clip at volume
        // 0.6.
        AudioManager.PlayEffectAudio("B02", false, volume, false);
    }

    private void onCloseButtonClick(object data)
    {
        float volume = 0.6f;
        // Close buttons use a different clip at the same volume.
        AudioManager.PlayEffectAudio("B01", false, volume, false);
      
    }

    private void onListMove(object data)
    {
    }

    // 菜单变更
    private void onMenuChange(object data)
    {
        
    }

    //! 打开窗口
    private void onDialogOpen(object data)
    {
       
    }
   
    //! 关闭窗口
    private void onDialogClose(object data)
    {
      
    }


}
