/*
 * Turns a slider value from 0 to 1 into an offset based on the RectTransform's width.
 */
using UnityEngine;

public class SliderExtension
{
    //根据滑动条的值，更新滑动条上的图片
    public static float UpdateSlider(float sliderValue,Transform trans)
    {
        RectTransform rt = trans.GetComponent<RectTransform>();
        float width = rt.sizeDelta.x;
        float height = rt.sizeDelta.y;
        Vector2 pos = rt.anchoredPosition;
        // Width 200 and value 0.25 give -150; a value of 1 gives 0, and a value of 0 gives -width.
        return -width + width * sliderValue;
    }
}
