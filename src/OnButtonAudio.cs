/*
 * Plays the "button" sound effect on each pointer press and tracks whether the pointer is still
 * held. Once a press lasts past the delay, Update logs once and clears the held flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnButtonAudio : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    private bool isDown;

    /// <summary>
    /// Seconds a press must last before it counts as held.
    /// </summary>
    private float delay = 0.2f;

    private float lastIsDownTime;

    void Update()
    {
        if (isDown&& Time.time - lastIsDownTime > delay)
        {
            Debug.Log("长按");
            lastIsDownTime = Time.time;
            isDown = false;

        }
   

    }



    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        lastIsDownTime = Time.time;

        AudioManager.PlayEffectAudio("button");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
    }

}
