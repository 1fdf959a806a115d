/*
 * Shows the car being dragged as an icon that follows the pointer. Every frame it reads the picked
 * car's level from the table for the current theme, loads the matching sprite, makes it opaque and
 * moves it to the pointer. When no car is held, it hides the icon by setting its alpha to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveWithMouse : MonoBehaviour,ICanvasRaycastFilter
{
    RectTransform rect;
    private Image icon = null;
    void Awake()
    {
        rect = GetComponent<RectTransform>();
        icon = GetComponent<Image>();
    }

    void Update()
    {

        if (GameView.Instance.m_IsTouchCar && GameView.Instance.m_PickCarId != 0)
        {
            if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                int iLv = CarControl.Instance.m_dictCarObj[GameView.Instance.m_PickCarId].m_CarLv;
                // Levels 55 and up use the "plane_" sprite set, so level 60 loads
                // "Texture/UI/Car_Parking/plane_60" and level 12 loads "Car_Parking_12".
                string str = iLv >= 55 ? "plane_" : "Car_Parking_";
                str += iLv;
                this.icon.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking/" + str);
                this.icon.SetNativeSize();

            }
            else
            {
                int iLv = CarControl.Instance.m_dictBeachCarObj[GameView.Instance.m_PickCarId].m_CarLv;
                this.icon.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + iLv);
                this.icon.SetNativeSize();
            }
            this.icon.color = new Color(1, 1, 1, 1);

            rect.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else
        {
            this.icon.color = new Color(1, 1, 1, 0);
        }      
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Returning false makes the icon ignore raycasts, so pointer events pass through to
        // whatever lies beneath it.
        return false;
    }

}
