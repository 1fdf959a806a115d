/*
 * Adds a listener for one pointer or UI event to a GameObject. An EventTrigger component is added
 * if the object has none. Each call appends a new entry, so calling twice with the same event
 * makes both listeners run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// EventTrigger扩展类
/// </summary>
public static  class EventTriggerExtension
{
    /// <summary>
    /// 扩展UI物体EventTrigger
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="eventID"></param>
    /// <param name="action"></param>
    public static void AddTriggersListener(this GameObject obj, EventTriggerType eventID, UnityEngine.Events.UnityAction<BaseEventData> action)
    {
        //添加事件触发组件
        EventTrigger trigger = obj.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = obj.AddComponent<EventTrigger>();
        }

        // The list is replaced only when it is empty, so existing entries are always kept.
        if (trigger.triggers.Count == 0)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }

        // The action is wrapped in a new delegate, so the same method can be added to more than
        // one entry.
        UnityEngine.Events.UnityAction<BaseEventData> callBack = new UnityEngine.Events.UnityAction<BaseEventData>(action);

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventID;
        entry.callback.AddListener(callBack);
        trigger.triggers.Add(entry);
    }
}
