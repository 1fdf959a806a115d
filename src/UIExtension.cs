/*
 * Shortcuts for the UI pieces of an object: its Button, Image and Text, and showing or hiding it
 * through its CanvasGroup (alpha, clicks and raycasts together) without deactivating it, so its
 * scripts keep running while it is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIExtension
{
    public static Button GetButton(this Transform mtrans)
    {
        return mtrans.GetComponent<Button>();
    }

    public static Button GetButton(this GameObject mobj)
    {
        return mobj.GetComponent<Button>();
    }

    public static Image GetImage(this Transform mtrans)
    {
        return mtrans.GetComponent<Image>();
    }

    public static Text GetText(this Transform mtrans)
    {
        return mtrans.GetComponent<Text>();
    }

    /// <summary>
    /// 获取自身或子物体上的Text (a label whose Text sits on a child, e.g. "Lv/Text").
    /// </summary>
    public static Text GetChiText(this Transform mtrans)
    {
        return mtrans.GetComponentInChildren<Text>();
    }

    /// <summary>
    /// 显示: alpha 1, interactable, blocks raycasts. An object without a CanvasGroup gets one.
    /// </summary>
    public static void ShowCanvasGroup(this Transform mtrans)
    {
        SetCanvasGroup(mtrans.gameObject, true);
    }

    public static void ShowCanvasGroup(this GameObject mobj)
    {
        SetCanvasGroup(mobj, true);
    }

    /// <summary>
    /// 隐藏: alpha 0, not interactable, lets raycasts through. The object stays active.
    /// </summary>
    public static void HideCanvasGroup(this Transform mtrans)
    {
        SetCanvasGroup(mtrans.gameObject, false);
    }

    public static void HideCanvasGroup(this GameObject mobj)
    {
        SetCanvasGroup(mobj, false);
    }

    /// <summary>
    /// 是否显示: the object's own CanvasGroup has alpha above 0. Parents are not looked at; an
    /// object without a CanvasGroup is not hidden by one, so it counts as shown.
    /// </summary>
    public static bool IsShowCanvasGroup(this Transform mtrans)
    {
        CanvasGroup group = mtrans.GetComponent<CanvasGroup>();
        if (group == null)
        {
            return true;
        }
        return group.alpha > 0f;
    }

    /// <summary>
    /// 置于最上层: last among its siblings, so it is drawn over them.
    /// </summary>
    public static void SettingLast(this Transform mtrans)
    {
        mtrans.SetAsLastSibling();
    }

    /// <summary>
    /// 刷新水平布局: toggles the HorizontalLayoutGroup off and on so it lays out its children
    /// again after their sizes changed.
    /// </summary>
    public static void Refresh_HorizontalLayoutGroup(this Transform mtrans)
    {
        HorizontalLayoutGroup layout = mtrans.GetComponent<HorizontalLayoutGroup>();
        if (layout == null)
        {
            return;
        }
        layout.enabled = false;
        layout.enabled = true;
    }

    private static void SetCanvasGroup(GameObject mobj, bool isShow)
    {
        CanvasGroup group = mobj.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = mobj.AddComponent<CanvasGroup>();
        }
        group.alpha = isShow ? 1f : 0f;
        group.interactable = isShow;
        group.blocksRaycasts = isShow;
    }
}
