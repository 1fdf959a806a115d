/*
 * Gives buttons press feedback. Pointer down shrinks the transform to 0.92 and keeps the sign of
 * each axis, so mirrored buttons stay mirrored, then raises a shared click event. Pointer up
 * restores a magnitude of 1 with the same signs. A GameObject named "close" raises the
 * close-button click event instead of the common one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Engine;

public class OnButtonPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    private bool isDown;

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


        //x轴、y轴同时为正时，缩小
        if (transform.localScale.x >= 0 && transform.localScale.y >= 0)
        {
            // Scale is set outright, not multiplied, so any earlier magnitude is replaced by 0.92.
            // For example, (-1.5, 2, 1) falls through to the last branch and becomes (-0.92, 0.92,
            // 0.92).
            transform.localScale = new Vector3(0.92f, 0.92f, 0.92f);
        }
        //x轴、y轴同时为负时，缩小
        else if (transform.localScale.x <= 0 && transform.localScale.y <= 0)
        {
            transform.localScale = new Vector3(-0.92f, -0.92f, 0.92f);
        }
        //x轴为正时，y轴为负时，缩小
        else if (transform.localScale.x >= 0 && transform.localScale.y <= 0)
        {
            transform.localScale = new Vector3(0.92f, -0.92f, 0.92f);
        }
        //x轴为负时，y轴为正时，缩小
        else if (transform.localScale.x <= 0 && transform.localScale.y >= 0)
        {
            transform.localScale = new Vector3(-0.92f, 0.92f, 0.92f);
        }

        

        // The check matches the exact GameObject name, and the clicked GameObject is passed as the
        // event argument so listeners know which button fired.
        if (transform.name != "close")
        {
            EventsMgr.Instance.TriggerEvent(PUBLIC_EVENT_TYPE.COMMON_BUTTON_CLICK.ToString(), this.gameObject);

        }
        else
        {
            EventsMgr.Instance.TriggerEvent(PUBLIC_EVENT_TYPE.COMMON_CLOSEBUTTON_CLICK.ToString(), this.gameObject);

        }
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;

        //x轴、y轴同时为正时，放大
        if (transform.localScale.x >= 0 && transform.localScale.y >= 0)
        {
            // On release the magnitude goes back to exactly 1, whatever it was before the press,
            // keeping the signs the press left.
            transform.localScale = new Vector3(1, 1, 1);

        }
        //x轴、y轴同时为负时，放大
        else if (transform.localScale.x <= 0 && transform.localScale.y <= 0)
        {
            transform.localScale = new Vector3(-1, -1, 1);
        }
        //x轴为正时，y轴为负时，放大
        else if (transform.localScale.x >= 0 && transform.localScale.y <= 0)
        {
            transform.localScale = new Vector3(1, -1, 1);
        }
        //x轴为负时，y轴为正时，放大
        else if (transform.localScale.x <= 0 && transform.localScale.y >= 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
    }

}
