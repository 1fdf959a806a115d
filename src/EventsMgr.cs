/*
 * Event hub by name: AttachEvent adds a handler to an event name, DetachEvent removes that same
 * handler, TriggerEvent calls every handler of the name, in attach order, with the given data.
 * Names are the ToString() of PUBLIC_EVENT_TYPE (platform events) and GAME_EVENT_TYPE (game
 * events).
 */
using System.Collections.Generic;

namespace Engine
{
    /// <summary>
    /// 事件回调
    /// </summary>
    public delegate void EventCallback(object data);

    /// <summary>
    /// 平台事件
    /// </summary>
    public enum PUBLIC_EVENT_TYPE
    {
        COMMON_BUTTON_CLICK,
        COMMON_CLOSEBUTTON_CLICK,
        COMMON_LIST_MOVE,
        COMMON_MENU_CHANGE,
        COMMON_DIALOG_OPEN,
        COMMON_DIALOG_CLOSE,
    }

    public class EventsMgr : Util.Singleton<EventsMgr>
    {
        private Dictionary<string, EventCallback> m_dicEvents;

        protected override void Init()
        {
            m_dicEvents = new Dictionary<string, EventCallback>();
        }

        /// <summary>
        /// 注册事件; a handler already attached to the name is not added twice.
        /// </summary>
        public void AttachEvent(string eventName, EventCallback callback)
        {
            if (eventName == null || callback == null)
            {
                return;
            }
            EventCallback handlers;
            if (m_dicEvents.TryGetValue(eventName, out handlers))
            {
                foreach (System.Delegate item in handlers.GetInvocationList())
                {
                    if (item.Equals(callback))
                    {
                        return;
                    }
                }
                m_dicEvents[eventName] = handlers + callback;
            }
            else
            {
                m_dicEvents[eventName] = callback;
            }
        }

        /// <summary>
        /// 移除事件
        /// </summary>
        public void DetachEvent(string eventName, EventCallback callback)
        {
            if (eventName == null || callback == null)
            {
                return;
            }
            EventCallback handlers;
            if (m_dicEvents.TryGetValue(eventName, out handlers))
            {
                handlers -= callback;
                if (handlers == null)
                {
                    m_dicEvents.Remove(eventName);
                }
                else
                {
                    m_dicEvents[eventName] = handlers;
                }
            }
        }

        /// <summary>
        /// 触发事件; the handlers attached when it starts are called, even if one of them detaches.
        /// </summary>
        public void TriggerEvent(string eventName, object data)
        {
            if (eventName == null)
            {
                return;
            }
            EventCallback handlers;
            if (m_dicEvents.TryGetValue(eventName, out handlers) && handlers != null)
            {
                handlers(data);
            }
        }
    }
}

/// <summary>
/// 游戏事件
/// </summary>
public enum GAME_EVENT_TYPE
{
    GAME_LOGIN,
}
