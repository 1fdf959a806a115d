/*
 * Shows one parked car in a slot and keeps a moving copy of it on the road. InitCar picks the
 * car's sprite from its level and the current theme. Dragging the car flags GameView. When a drag
 * ends, the car may fly a small icon back into its slot. On Start, and after a random delay while
 * the game is still loading, WayCreatCar builds the road car, registers it with RoadControl under
 * m_CarId, updates the road counter and bonus state, and saves. Changing m_CarLv re-skins that
 * road car. Destroying the car removes the road car too.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using System;
using Util;

public class Car : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 车的Id
    /// </summary>
    public int m_CarId;

    /// <summary>
    /// 停车坐位id
    /// </summary>
    public int m_ParkSpaceId;

    public double m_CarPrice;


    /// <summary>
    /// Setting the same level returns at once. A new level calls WayCarStatue, which does nothing
    /// until WayCreatCar has stored a road car. For example, going from 3 to 4 re-skins the road
    /// car 0.7 s later.
    /// </summary>
    public int m_CarLv
    {
        get { return mCarLv; }
        set
        {
            if (mCarLv == value) return;
            mCarLv = value;
            WayCarStatue();
        }
    }

    /// <summary>
    /// A fresh car counts as level 1. Because of the equality check, setting it to 1 does not
    /// trigger WayCarStatue.
    /// </summary>
    private int mCarLv = 1;


    /// <summary>
    /// OnEndDrag reads this flag: while it is true, ending a drag creates no return icon.
    /// </summary>
    private bool mIsRun = false;

    public bool m_IsRun
    {
        get { return mIsRun; }
        set { mIsRun = value; }
    }

    public Image m_Car;

    public Tweener m_Tweener;


    //是否加载完毕
    public static bool IsLoaded = false;

    /// <summary>
    /// Always true, so Start always sends a car onto the road.
    /// </summary>
    private bool mIsAutoCreat = true;

    /// <summary>
    /// The road car instance this car owns. It is set only at the end of WayCreatCar and destroyed
    /// in OnDestroy.
    /// </summary>
    GameObject WayCar;

    void Start()
    {
        if (mIsAutoCreat)
        {
            if (IsLoaded)
            {
                WayCreatCar();
            }
            else
            {
                // The random 0 to 3 s delay spreads out road cars created during loading.
                // AddTo(this) cancels the timer if the car is destroyed first.
                Observable.Timer(TimeSpan.FromSeconds(UnityEngine.Random.Range(0f, 3f))).Subscribe(_ =>
                {
                    WayCreatCar();
                }).AddTo(this);
            }
        }
    }

    public void InitCar()
    {
        // In the 新手主题 theme, levels 55 and up use the "plane_" sprite, so level 55 gives
        // "plane_55" and level 12 gives "Car_Parking_12". Other themes always load the beach
        // sprite for the level.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            string cName = m_CarLv >= 55 ? "plane_" : "Car_Parking_";
            cName += m_CarLv;
            Sprite sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking/" + cName);
            m_Car.sprite = sprite;
            m_Car.SetNativeSize();
        }
        else
        {
            m_Car.sprite =
                ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + m_CarLv);
            m_Car.SetNativeSize();
        }
    }

    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Moves the parent slot to the end of its sibling list, so it draws above the other slots
        // while dragged.
        transform.parent.transform.SetAsLastSibling();
        ViewBase<GameView>.Instance.m_IsDrag = true;
    }

    /// <summary>
    /// 拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        ViewBase<GameView>.Instance.m_IsChange = true;
    }

    /// <summary>
    /// 结束拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // Hides the "tips" child of every slot in CarParkControl.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            item.Value.transform.Find("tips").gameObject.SetActive(false);
        }

        ViewBase<GameView>.Instance.HideRecycle();
        ViewBase<GameView>.Instance.m_PickCarId = 0;
        ViewBase<GameView>.Instance.m_IsDrag = false;
        ViewBase<GameView>.Instance.m_IsTouchCar = false;
        // The icon is made only when the car is not running and GameView's m_IsChange is true. The
        // flag is then set back to true, so it reads true after every drag end until other code
        // changes it.
        if (!m_IsRun && ViewBase<GameView>.Instance.m_IsChange)
        {
            CreatCarIcon();
        }

        ViewBase<GameView>.Instance.m_IsChange = true;
    }

    /// <summary>
    /// 创建车的图标
    /// </summary>
    private void CreatCarIcon()
    {
        // Reads the level from CarControl's dictionary for the current theme using m_CarId. If
        // that key is missing, the Dictionary indexer throws KeyNotFoundException.
        GameObject itemCar =
            GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            itemCar.GetComponent<Image>().sprite =
                ParkSpace.GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);
        }
        else
        {
            itemCar.GetComponent<Image>().sprite =
                ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" +
                                           ControlsBase<CarControl>.Instance.m_dictBeachCarObj[m_CarId].m_CarLv);
        }

        itemCar.GetComponent<Image>().SetNativeSize();
        // The icon is first put under GameView without keeping world position, so the pointer
        // converted into GameView's local space places it under the cursor. It is then moved to
        // the slot with worldPositionStays true, which keeps it where it is on screen.
        itemCar.transform.SetParent(ViewBase<GameView>.Instance.transform, false);
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            ViewBase<GameView>.Instance.transform as RectTransform,
            Input.mousePosition, Camera.main,
            out pos);
        itemCar.transform.localPosition = pos;
        itemCar.transform.SetParent(transform.parent, true);
        itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
        // All durations here are multiplied by Time.timeScale. The icon slides to (0, 20) in the
        // slot's local space.
        itemCar.transform.DOLocalMove(new Vector3(0, 20), 0.3f * Time.timeScale);
        DOTween.Sequence().AppendInterval(0.3f * Time.timeScale).AppendCallback(() =>
        {
            // At 0.3 s the car's own Image is set back to opaque white, as the icon arrives. The
            // icon itself is destroyed at 0.35 s.
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
        });
        DOTween.Sequence().AppendInterval(0.35f * Time.timeScale).AppendCallback(() => { Destroy(itemCar); });
    }

    /// <summary>
    /// 跑车
    /// </summary>
    public void WayCreatCar()
    {
        // The level is read once, so the prefab and RoadCar.m_CarLv match even if m_CarLv changes
        // later.
        int lv = m_CarLv;
        GameObject go = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/RoadCar/RoadCar_" + lv));
        // With no road the instance made above is destroyed again and WayCar stays null.
        if (ViewBase<GameView>.Instance.m_CarRoad == null)
        {
            Destroy(go);
            return;
        }

        go.transform.SetParent(ViewBase<GameView>.Instance.m_CarRoad.transform, false);
        // The road car starts at (-350, 100) in the road's local space. The start effect is placed
        // at the same spot and destroyed after 2 scaled seconds.
        go.transform.localPosition = new Vector3(-350, 100);
        go.transform.localScale = Vector3.one;
        go.GetComponent<RoadCar>().m_CarLv = lv;
        go.GetComponent<RoadCar>().m_CarId = m_CarId;
        go.GetComponent<RoadCar>().m_ParkSpaceId = m_ParkSpaceId;
        GameObject Effect = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/Car_Startrun_Effect_01"));
        Effect.transform.SetParent(ViewBase<GameView>.Instance.m_CarRoad.transform, false);
        Effect.transform.localPosition = go.transform.localPosition;
        DOTween.Sequence().AppendInterval(2 * Time.timeScale).AppendCallback(() => { Destroy(Effect); });
        Debug.Log("WayCreatCar1");
        DOTween.Sequence().AppendCallback(() => { go.transform.DOPlay(); });

        // The count below adds one for the car being sent out. With 4 cars listed and 5 entries in
        // m_StartList, 4 + 1 >= 5 switches to m_Brand_2 and turns the bonus on. With 3 cars
        // listed, the text reads "4/5".
        List<RoadCar> roadCarList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
        // Only the first road car for an id is registered. A second road car with the same id
        // leaves the earlier entry in place.
        if (!ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.ContainsKey(m_CarId))
        {
            ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Add(m_CarId, go.GetComponent<RoadCar>());
        }

        Debug.Log("WayCreatCar2");
        if (roadCarList.Count + 1 >= ViewBase<GameView>.Instance.m_StartList.Count)
        {
            ViewBase<GameView>.Instance.m_Brand_1.SetActive(false);
            ViewBase<GameView>.Instance.m_Brand_2.SetActive(true);

            // The brand pulses: it scales to (0.9, 1.3), then back to one, 0.1 each.
            DOTween.Sequence()
                .Append(ViewBase<GameView>.Instance.m_Brand_2.transform.DOScale(new Vector3(0.9f, 1.3f), 0.1f * Time.timeScale))
                .Append(ViewBase<GameView>.Instance.m_Brand_2.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
            ViewBase<GameView>.Instance.SetBonusState(true);
        }
        else
        {
            ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
            ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);
            DOTween.Sequence()
                .Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(0.9f, 1.3f), 0.1f * Time.timeScale))
                .Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
            ViewBase<GameView>.Instance.m_BrandTxt.text =
                (roadCarList.Count + 1) + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
            ViewBase<GameView>.Instance.SetBonusState(false);
        }


        ViewBase<GameView>.Instance.RefreshStartArea();
        ViewBase<GameView>.Instance.CalculationSecondGold();
        Singleton<SaveDataManager>.Instance.SaveDate();
        // WayCar is set last, so WayCarStatue ignores level changes that happen before the road
        // car exists.
        WayCar = go;
    }

    /// <summary>
    /// Runs 0.7 s after a level change. The road car gets "C-plane_" plus the level, sized 130x130,
    /// from level 55 up, and "Car_Running_" plus the level below that. The counter uses the list
    /// count without adding one, since this car's road car is already placed.
    /// </summary>
    public void WayCarStatue()
    {
        if (WayCar == null)
        {
            return;
        }

        DOTween.Sequence().AppendInterval(0.7f * Time.timeScale).AppendCallback(() =>
        {
            // A car removed within the delay has taken its road car with it.
            if (WayCar == null)
            {
                return;
            }

            var cName = (m_CarLv >= 55 ? "C-plane_" : "Car_Running_") + m_CarLv;
            var sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Running/" + cName);
            WayCar.GetComponent<Image>().sprite = sprite;
            WayCar.GetComponent<Image>().SetNativeSize();
            if (m_CarLv >= 55)
            {
                WayCar.GetComponent<RectTransform>().sizeDelta = new Vector2(130, 130);
            }
            WayCar.GetComponent<RoadCar>().m_CarLv = m_CarLv;
            // Hands the updated RoadCar to RoadControl under the same m_CarId.
            ControlsBase<RoadControl>.Instance.UpdateRoadCar(m_CarId, WayCar.GetComponent<RoadCar>());
            List<RoadCar> roadCarList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
            if (roadCarList.Count >= ViewBase<GameView>.Instance.m_StartList.Count)
            {
                ViewBase<GameView>.Instance.m_Brand_1.SetActive(false);
                ViewBase<GameView>.Instance.m_Brand_2.SetActive(true);

                DOTween.Sequence()
                    .Append(ViewBase<GameView>.Instance.m_Brand_2.transform
                        .DOScale(new Vector3(0.9f, 1.3f), 0.1f * Time.timeScale))
                    .Append(ViewBase<GameView>.Instance.m_Brand_2.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                ViewBase<GameView>.Instance.SetBonusState(true);
            }
            else
            {
                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);
                DOTween.Sequence()
                    .Append(ViewBase<GameView>.Instance.m_Brand_1.transform
                        .DOScale(new Vector3(0.9f, 1.3f), 0.1f * Time.timeScale))
                    .Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                ViewBase<GameView>.Instance.m_BrandTxt.text = roadCarList.Count + "/" +
                                                              ViewBase<GameView>.Instance.m_StartList.Count;
                ViewBase<GameView>.Instance.SetBonusState(false);
            }

            ViewBase<GameView>.Instance.RefreshStartArea();
            ViewBase<GameView>.Instance.CalculationSecondGold();
            Singleton<SaveDataManager>.Instance.SaveDate();
        });
    }

    /// <summary>
    /// Removes the road car along with the parked car. Dictionary.Remove on an absent id does
    /// nothing.
    /// </summary>
    private void OnDestroy()
    {
        GameObject.Destroy(WayCar);
        ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(m_CarId);
    }
}
