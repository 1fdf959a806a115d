/*
 * Runs one parking slot of a merge game: each ParkSpace holds at most one car id and reacts to
 * touch and drop events on it. OnTouchDown picks up the slot's car by recording it in GameView's
 * shared m_IsTouchCar and m_PickCarId and highlighting other slots whose car has the same level.
 * OnTouchUp and OnDrop then finish that pick: recall a running car, put the car back, move it to
 * an empty slot, merge two equal levels, or swap two cars. Every step picks m_dictCarObj when the
 * theme is ThemeObject.新手主题 and m_dictBeachCarObj otherwise. A timer polled every 0.5 s keeps the
 * level label and m_CarId in line with whichever car object is actually parented under the slot.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Util;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

/// <summary>
/// Implements IDropHandler, so Unity's EventSystem calls OnDrop when a drag ends over this object;
/// OnTouchDown and OnTouchUp are public and are not called from this class.
/// </summary>
public class ParkSpace : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// Key of this slot in CarParkControl.m_dictParkSpaceObj; cars store the same value in their
    /// m_ParkSpaceId, and OnTouchDown compares it to skip this slot when highlighting.
    /// </summary>
    public int m_ParkSpaceId;

    /// <summary>
    /// Id of the car parked here, with 0 meaning empty; every nonzero value is used as a key into
    /// the car dictionary of the current theme, so it must be present there or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public int m_CarId = 0;

    /// <summary>
    /// When true, OnTouchUp treats the car as out on the road and recalls it, clearing the flag;
    /// nothing in this class sets it to true.
    /// </summary>
    public bool m_IsRun = false;

    /// <summary>
    /// Label taken from the child named "Text"; it shows the parked car's level or stays empty.
    /// </summary>
    private Text CarLvShow;

    /// <summary>
    /// Most recent result of looking up the car child, refreshed on every poll in AutoCheckCarlv.
    /// </summary>
    private Transform mCar;

    /// <summary>
    /// Order matters here: CarLvShow must be assigned before AutoCheckCarlv starts, because the
    /// poll writes to it.
    /// </summary>
    private void Start()
    {
        CarLvShow = transform.Find("Text").GetText();
        CarLvShow.text = "";

        // Endless pulse of the "tips" child between scales 0.7 and 0.8, one second each way, so
        // one cycle takes 2 s; the touch handlers only toggle its visibility while this tween
        // keeps running.
        DOTween.Sequence().Append(transform.Find("tips").DOScale(new Vector3(0.7f, 0.7f), 1f)).Append(transform.Find("tips").DOScale(new Vector3(0.8f, 0.8f), 1f)).SetLoops(-1);

        AutoCheckCarlv();
    }

    public void OnTouchDown()
    {
        Debug.Log(transform + ":OnTouchDown");

        // Only one car can be picked at a time; the flag stays set until OnTouchUp recalls the car
        // or OnDrop runs.
        if (ViewBase<GameView>.Instance.m_IsTouchCar)
        {
            return;
        }

        // Touching an empty slot does nothing, so the pick state stays unchanged.
        if (m_CarId != 0)
        {
            // Records the pick in GameView, which OnDrop on the target slot reads through
            // m_PickCarId.
            ViewBase<GameView>.Instance.m_IsTouchCar = true;

            ViewBase<GameView>.Instance.m_PickCarId = m_CarId;

            // The car's image is made fully transparent here; OnTouchUp and OnDrop set the alpha
            // back to 1 in every branch that places the car again.
            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
            else
            {
                // A zero-duration DOFade applies alpha 0 at once, matching the direct colour
                // assignment in the other theme.
                ControlsBase<CarControl>.Instance.m_dictBeachCarObj[m_CarId].GetComponent<Image>().DOFade(0f, 0f);
            }

            // Lights the "tips" of every other occupied slot whose car has the picked car's level,
            // marking the possible merge targets; for example, picking a level 3 car highlights
            // all other slots holding level 3.
            foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
            {
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    // The check on m_ParkSpaceId keeps the picked car's own slot from being
                    // highlighted as a target.
                    if (item.Value.m_CarId != 0
                        && item.Value.m_ParkSpaceId != this.m_ParkSpaceId
                        && ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv == ControlsBase<CarControl>.Instance.m_dictCarObj[item.Value.m_CarId].m_CarLv)
                    {
                        item.Value.transform.Find("tips").gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (item.Value.m_CarId != 0
                        && item.Value.m_ParkSpaceId != this.m_ParkSpaceId
                        && ControlsBase<CarControl>.Instance.m_dictBeachCarObj[m_CarId].m_CarLv == ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Value.m_CarId].m_CarLv)
                    {
                        item.Value.transform.Find("tips").gameObject.SetActive(true);
                    }
                }

            }

            //显示出售区
            ViewBase<GameView>.Instance.ShowRecycle();

        }
    }

    /// <summary>
    /// Ends a touch without a drop: hides every highlight and the recycle area first, then acts
    /// only when this slot holds a car and GameView does not report a drag.
    /// </summary>
    public void OnTouchUp()
    {
        Debug.Log(transform + ":OnTouchUp");
        // Highlights are cleared on all slots, not just this one, because OnTouchDown may have lit
        // any of them.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            item.Value.transform.Find("tips").gameObject.SetActive(false);
        }
        ViewBase<GameView>.Instance.HideRecycle();

        // When m_IsDrag is set, the drag is left for OnDrop to finish, so nothing here changes the
        // car or saves.
        if (this.m_CarId != 0 && !ViewBase<GameView>.Instance.m_IsDrag)
        {
            // Recall branch: a temporary car image flies from the road car's position back to its
            // slot while the road car is removed at once.
            if (this.m_IsRun)
            {
                this.m_IsRun = false;

                Debug.Log("回收");

                // itemCar is a throw-away image used only for the flight and destroyed after 0.35
                // s.
                GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    itemCar.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv);
                }
                else
                {
                    itemCar.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv);
                }

                itemCar.GetComponent<Image>().SetNativeSize();
                // Parenting with worldPositionStays false and then copying localPosition places
                // the image exactly on the road car inside the road car's parent.
                itemCar.transform.SetParent(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[this.m_CarId].transform.parent, false);
                itemCar.transform.localPosition = ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[this.m_CarId].transform.localPosition;
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    // Reparenting with worldPositionStays true keeps that world position while
                    // switching into the parking area's space, so the local move below starts on
                    // the road and ends at the slot; the slot is found from the car's
                    // m_ParkSpaceId.
                    itemCar.transform.SetParent(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_ParkSpaceId].transform.parent.transform, true);
                    itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
                    // The target is the slot position plus (0, 20), the same offset parked cars
                    // use inside a slot. Durations are multiplied by Time.timeScale; with
                    // DOTween's default scaled-time updates, at timeScale 2 the tween lasts 0.6
                    // scaled seconds, which pass in 0.3 s on screen.
                    itemCar.transform.DOLocalMove(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_ParkSpaceId].transform.transform.localPosition + new Vector3(0, 20), 0.3f * Time.timeScale);
                }
                else
                {
                    itemCar.transform.SetParent(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_ParkSpaceId].transform.parent.transform, true);
                    itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
                    itemCar.transform.DOLocalMove(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_ParkSpaceId].transform.transform.localPosition + new Vector3(0, 20), 0.3f * Time.timeScale);
                }

                // When the flight ends, the parked car is marked not running and made opaque
                // again, so it shows where the image landed.
                DOTween.Sequence()
               .AppendInterval(0.3f * Time.timeScale)
               .AppendCallback(() =>
               {
                   if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                   {
                       ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_IsRun = false;
                       ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].GetComponent<Image>().color = new Color(1, 1, 1, 1);
                   }
                   else
                   {
                       ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_IsRun = false;
                       ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].GetComponent<Image>().color = new Color(1, 1, 1, 1);
                   }
               });

                // Destroying the image at 0.35 s, just after the 0.3 s callback, keeps the parked
                // car visible before the image disappears.
                DOTween.Sequence()
                    .AppendInterval(0.35f * Time.timeScale)
                    .AppendCallback(() =>
                    {
                        Destroy(itemCar);
                    });

                // The road car is destroyed and removed from m_dictRoadCarObj right away, before
                // the animation ends, so the count read below already excludes it.
                Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[this.m_CarId].gameObject);
                ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(this.m_CarId);

                // The pick is cleared directly in this branch; the other branch does the same.
                ViewBase<GameView>.Instance.m_IsTouchCar = false;
                ViewBase<GameView>.Instance.m_PickCarId = 0;

                List<RoadCar> LRoadCar = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                // With fewer road cars than m_StartList entries, the first brand object is shown
                // with a squash bounce and the text reads count/total, for example "3/5" when 3
                // cars remain out of 5 starts.
                if (LRoadCar.Count < ViewBase<GameView>.Instance.m_StartList.Count)
                {
                    ViewBase<GameView>.Instance.SetBonusState(false);

                    ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                    ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);

                    // Squash to 1.25 by 0.9, then back to Vector3.one, each taking 0.1 s times
                    // Time.timeScale.
                    DOTween.Sequence().Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale)).Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                    ViewBase<GameView>.Instance.m_BrandTxt.text = LRoadCar.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                }

                // The start area and the gold per second are recomputed because one road car has
                // just been removed.
                ViewBase<GameView>.Instance.RefreshStartArea();

                ViewBase<GameView>.Instance.CalculationSecondGold();
            }
            else
            {
                // Plain tap on a parked car: clear the pick, make the car opaque again and snap it
                // back to the slot offset (0, 20).
                ViewBase<GameView>.Instance.m_IsChange = true;

                ViewBase<GameView>.Instance.m_IsTouchCar = false;

                ViewBase<GameView>.Instance.m_PickCarId = 0;

                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].GetComponent<Image>().color = Color.white;
                    ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].transform.localPosition = new Vector3(0, 20);
                }
                else
                {
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].GetComponent<Image>().DOFade(1f, 0f);
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].transform.localPosition = new Vector3(0, 20);
                }
            }

            // Saves after either branch, but only when the slot held a car and no drag was active.
            Singleton<SaveDataManager>.Instance.SaveDate();
        }
    }

    /// <summary>
    /// Finishes a drag on this slot. Highlights, the recycle area and the touch and drag flags are
    /// reset first, so the UI is cleared even on the early returns. The outcome is a move to an
    /// empty slot, a merge of equal levels, or a swap.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            item.Value.transform.Find("tips").gameObject.SetActive(false);
        }
        ViewBase<GameView>.Instance.HideRecycle();

        ViewBase<GameView>.Instance.m_IsTouchCar = false;
        ViewBase<GameView>.Instance.m_IsDrag = false;

        // No picked car means the drag did not start from a parked car, so there is nothing to
        // place.
        if (ViewBase<GameView>.Instance.m_PickCarId == 0)
        {
            return;
        }

        // When GiftContral reports an object on this slot, the drop stops here.
        if (GiftContral.Instance.CheckParkIsHaveObject(this.transform))
        {
            return;
        }

        // Move branch: this slot is empty, so the picked car is simply reparented here.
        if (this.m_CarId == 0)
        {
            Debug.Log(transform + "换位");

            ViewBase<GameView>.Instance.m_IsChange = true;

            int oldParkSpaceId = 0;
            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                // Reparenting with worldPositionStays true followed by setting localPosition to
                // (0, 20) puts the car at the standard offset inside this slot.
                ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.SetParent(this.transform, true);
                ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.localPosition = new Vector3(0, 20);

                UIExtension.GetImage(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform).DOFade(1f, 0f);
                // The old slot id must be read before the next line overwrites the car's
                // m_ParkSpaceId, since it is needed to empty that slot.
                oldParkSpaceId = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;
                ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId = this.m_ParkSpaceId;
            }
            else
            {
                ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.SetParent(this.transform, true);
                ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.localPosition = new Vector3(0, 20);

                UIExtension.GetImage(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform).DOFade(1f, 0f);
                oldParkSpaceId = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;
                ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId = this.m_ParkSpaceId;
            }



            // Both slot records are updated so exactly one slot points to the car: this one takes
            // the id and the old one drops to 0.
            this.m_CarId = ViewBase<GameView>.Instance.m_PickCarId;

            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[oldParkSpaceId].m_CarId = 0;

            ViewBase<GameView>.Instance.m_PickCarId = 0;

            ViewBase<GameView>.Instance.m_IsTouchCar = false;
        }
        else
        {
            // Dropping a car on the slot that already holds it makes no change apart from
            // m_IsChange.
            if (this.m_CarId == ViewBase<GameView>.Instance.m_PickCarId)
            {
                ViewBase<GameView>.Instance.m_IsChange = true;

                return;
            }

            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                // Equal levels merge: the picked car is destroyed and this slot's car gains one
                // level.
                if (ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv == ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv)
                {
                    Debug.Log("两者相同，合并");
                    // A car already at UserBaseInfoControl.GetMaxGrade cannot merge, so a tip is
                    // shown and both cars stay where they are.
                    if (ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv == UserBaseInfoControl.GetMaxGrade)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("已达到最高级");

                        ViewBase<GameView>.Instance.m_IsChange = true;
                        return;
                    }

                    // m_IsChange is set false on merge and swap and true on the other outcomes;
                    // GameView reads it elsewhere.
                    ViewBase<GameView>.Instance.m_IsChange = false;

                    ViewBase<GameView>.Instance.Vibration();

                    AudioManager.PlayEffectAudio("merger", false, false);
                    ViewBase<GameView>.Instance.CarMerger();

                    // The picked car's slot id is saved before the car is destroyed and removed,
                    // so that slot can still be emptied.
                    int npcParkSpaceId = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;

                    Destroy(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].gameObject);

                    ControlsBase<CarControl>.Instance.m_dictCarObj.Remove(ViewBase<GameView>.Instance.m_PickCarId);

                    ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[npcParkSpaceId].m_CarId = 0;

                    // The surviving car is set to half alpha while two temporary copies play the
                    // merge; it returns to full white in the delayed callback.
                    ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);

                    // Two identical images of the current level, both at the slot offset, are the
                    // parts that appear to bump together.
                    GameObject itemCar1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    itemCar1.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv);
                    itemCar1.GetComponent<Image>().SetNativeSize();
                    itemCar1.transform.SetParent(this.transform, false);
                    itemCar1.transform.localPosition = new Vector3(0, 20);
                    itemCar1.transform.localScale = new Vector3(0.35f, 0.35f);

                    GameObject itemCar2 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    itemCar2.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv);
                    itemCar2.GetComponent<Image>().SetNativeSize();
                    itemCar2.transform.SetParent(this.transform, false);
                    itemCar2.transform.localPosition = new Vector3(0, 20);
                    itemCar2.transform.localScale = new Vector3(0.35f, 0.35f);

                    // mTime 0.7 shortens every phase in this theme: apart 0.14 s, shake 0.28 s and
                    // back 0.07 s, 0.49 s in all before Time.timeScale.
                    float mTime = 0.7f;

                    // The images move 100 units apart, shake with amplitude 10, then move 100
                    // units back; DOBlendableLocalMoveBy is relative, so each ends where it
                    // started.
                    DOTween.Sequence()
                        .AppendCallback(() =>
                        {
                            itemCar1.transform.DOBlendableLocalMoveBy(new Vector3(-100, 0), 0.2f * Time.timeScale * mTime);
                            itemCar2.transform.DOBlendableLocalMoveBy(new Vector3(100, 0), 0.2f * Time.timeScale * mTime);
                        })
                        .AppendInterval(0.2f * Time.timeScale * mTime)
                        .AppendCallback(() =>
                        {
                            itemCar1.transform.DOShakePosition(0.4f * Time.timeScale * mTime, new Vector3(10, 10, 0));
                            itemCar2.transform.DOShakePosition(0.4f * Time.timeScale * mTime, new Vector3(10, 10, 0));
                        })
                        .AppendInterval(0.4f * Time.timeScale * mTime)
                        .AppendCallback(() =>
                        {
                            itemCar1.transform.DOBlendableLocalMoveBy(new Vector3(100, 0), 0.1f * Time.timeScale * mTime);
                            itemCar2.transform.DOBlendableLocalMoveBy(new Vector3(-100, 0), 0.1f * Time.timeScale * mTime);
                        });

                    // The level rises at once, before any animation, and GetCarCount is indexed by
                    // the new level minus 1; merging two level 4 cars gives level 5 and increments
                    // GetCarCount[4]. addExp also receives this new level right after the merge
                    // sequence is built.
                    ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv += 1;
                    UserBaseInfoControl.Instance.m_UserInfo.GetCarCount[ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv - 1]++;

                    // The callback fires after 0.7 × 0.7 = 0.49 s times Time.timeScale, matching
                    // the end of the bump sequence; the two scale tweens appended after it pulse
                    // the car to 0.45 and back to 0.35.
                    DOTween.Sequence()
                        .AppendInterval(0.7f * Time.timeScale * mTime)
                        .AppendCallback(() =>
                        {
                            #region 开启下一个引导
                            // GuidePanel.Instance may be null when no guide is open, so the guide
                            // is advanced only when it exists.
                            if (GuidePanel.Instance != null)
                            {
                                var currentIndex = GuidePanel.Instance.GetGuideIndex;
                                GuidePanel.Instance.ClickGuide(0f);
                            }
                            #endregion

                            // The temporary images are removed before InitCar runs on the car that
                            // now carries the raised level.
                            Destroy(itemCar1);
                            Destroy(itemCar2);
                            ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].InitCar();

                            int mCarLv = ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv;

                            AchieveTask.Instance.MergeCar(mCarLv);

                            // Only a level above the unlocked level counts as a new unlock; with
                            // an unlocked level of 7, reaching 8 runs this block and reaching 6
                            // does not.
                            if (ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv > ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv())
                            {

                                AudioManager.PlayEffectAudio("lvup", false, false);
                                // The unlock level is raised before MergeNewCar_After and
                                // RefreshView, so both see the new value.
                                ControlsBase<UserBaseInfoControl>.Instance.setUnlockCarLv(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv);
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayUnlockNewCar++;

                                ControlsBase<UserBaseInfoControl>.Instance.AddUnlockCarExp();

                                int lv = ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv;

                                // MergeNewCar_After grants the unlock reward at most once per
                                // level.
                                MergeNewCar_After(lv);

                                ViewBase<GameView>.Instance.RefreshView();
                            }

                            ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].GetComponent<Image>().color = Color.white;
                            // The merge effect is placed in the slot, the car's parent, and
                            // destroyed after 1 s times Time.timeScale.
                            GameObject effect = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_hecheng"));
                            effect.transform.SetParent(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].transform.parent, false);
                            DOTween.Sequence()
                            .AppendInterval(1f * Time.timeScale)
                            .AppendCallback(() =>
                            {
                                Destroy(effect);
                            });

                            // ResetPick clears the pick and saves only after the level, counters
                            // and unlock data have all changed.
                            ResetPick();

                            // The world position is read now because the effect is destroyed after
                            // about 1 s, while the trail below starts from this point after 0.5 s.
                            var pos = effect.transform.position;

                            // After 0.5 s, a trail effect starts at the merge point and moves over
                            // 1 s to the progress image in the top bar; it is destroyed after 1.2
                            // s.
                            Observable
                            .Timer(TimeSpan.FromSeconds(0.5f))
                            .Subscribe(_ =>
                            {
                                GameObject jingyaneffect = Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_JinYanTuoWei"));

                                // Depends on an object named "Canvas" holding the path
                                // GameView/UI/Anchor_Top/progress/Image.
                                var TargetObj = GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Top/progress/Image");
                                
                                jingyaneffect.transform.position = pos;
                                jingyaneffect.transform.SetParent(this.transform);
                                jingyaneffect.transform.DOMove(TargetObj.position, 1);
                                // AddTo(this) ties the destroy timer's subscription to this slot's
                                // lifetime.
                                Observable
                                .Timer(TimeSpan.FromSeconds(1.2f))
                                .Subscribe(_1 =>
                                {
                                    Destroy(jingyaneffect);
                                }).AddTo(this);
                            });

                        })
                        .Append(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].transform.DOScale(new Vector3(0.45f, 0.45f), 0.15f * Time.timeScale * mTime))
                        .Append(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale * mTime));

                    //发送伙伴经验
                    ControlsBase<UserBaseInfoControl>.Instance.addExp(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);
                }
                else
                {
                    // Swap branch: the picked car moves into this slot and this slot's car moves
                    // to the picked car's old slot, with one temporary image flying each way.
                    Debug.Log("位置交换");

                    ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].GetComponent<Image>().DOFade(1f, 0f);

                    ViewBase<GameView>.Instance.m_IsChange = false;

                    // The first image is placed in the picked car's current parent, its old slot,
                    // before the car is reparented below, so the flight starts from the old slot.
                    GameObject itemCar1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));

                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        itemCar1.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv);
                    }
                    else
                    {
                        itemCar1.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv);
                    }

                    itemCar1.GetComponent<Image>().SetNativeSize();
                    itemCar1.transform.SetParent(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.parent, false);
                    itemCar1.transform.localPosition = new Vector3(0, 20);
                    itemCar1.transform.localScale = new Vector3(0.35f, 0.35f);

                    // The real car jumps to this slot at once; the image only animates the trip.
                    ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.SetParent(this.transform, true);
                    ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.localPosition = new Vector3(0, 20);

                    // The car is held in a local because the callbacks run later, after
                    // m_PickCarId may have been reset.
                    Car car1 = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId];

                    // The callback runs when the sequence first updates: the real car drops to
                    // half alpha, and the image pulses to 0.65 and back while sliding into this
                    // slot over 0.2 s. The car returns to full alpha at the end, and the image is
                    // destroyed 0.1 s after that.
                    DOTween.Sequence().AppendCallback(() =>
                    {
                        car1.GetComponent<Image>().DOFade(0.5f, 0f);

                        DOTween.Sequence()
                        .Append(itemCar1.transform.DOScale(new Vector3(0.65f, 0.65f), 0.1f * Time.timeScale))
                        .Append(itemCar1.transform.DOScale(new Vector3(0.35f, 0.35f), 0.1f * Time.timeScale));

                        // Reparenting with worldPositionStays true keeps the image at the old slot
                        // visually, so DOLocalMove to (0, 20) slides it across into this slot.
                        itemCar1.transform.SetParent(this.transform, true);

                        itemCar1.transform.DOLocalMove(new Vector3(0, 20), 0.2f * Time.timeScale);

                        DOTween.Sequence().AppendInterval(0.2f * Time.timeScale).AppendCallback(() =>
                        {
                            car1.GetComponent<Image>().DOFade(1f, 0f);

                            DOTween.Sequence().AppendInterval(0.1f * Time.timeScale).AppendCallback(() =>
                            {
                                Destroy(itemCar1);
                            });
                        });

                    });

                    // Both values are read before the two following lines overwrite them: the
                    // picked car's old slot id and this slot's previous car id.
                    int pickParkSpaceId = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;
                    int oCarId = this.m_CarId;
                    ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId = this.m_ParkSpaceId;
                    this.m_CarId = ViewBase<GameView>.Instance.m_PickCarId;

                    // The displaced car takes the picked car's old slot. For example, car 12 in
                    // slot 3 dropped on slot 7 holding car 9 leaves slot 7 with car 12 and slot 3
                    // with car 9, and each car's m_ParkSpaceId is set to match.
                    ControlsBase<CarControl>.Instance.m_dictCarObj[oCarId].transform.SetParent(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[pickParkSpaceId].transform, true);
                    ControlsBase<CarControl>.Instance.m_dictCarObj[oCarId].transform.localPosition = new Vector3(0, 20);
                    ControlsBase<CarControl>.Instance.m_dictCarObj[oCarId].m_ParkSpaceId = pickParkSpaceId;
                    ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[pickParkSpaceId].m_CarId = oCarId;


                    // The second image starts in this slot and flies to the displaced car's new
                    // parent, mirroring the first image.
                    GameObject itemCar2 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));

                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        itemCar2.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[oCarId].m_CarLv);
                    }
                    else
                    {
                        itemCar2.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + ControlsBase<CarControl>.Instance.m_dictCarObj[oCarId].m_CarLv);
                    }

                    itemCar2.GetComponent<Image>().SetNativeSize();
                    itemCar2.transform.SetParent(this.transform, false);
                    itemCar2.transform.localPosition = new Vector3(0, 20);
                    itemCar2.transform.localScale = new Vector3(0.35f, 0.35f);

                    Car car2 = ControlsBase<CarControl>.Instance.m_dictCarObj[oCarId];
                    DOTween.Sequence().AppendCallback(() =>
                    {
                        car2.GetComponent<Image>().DOFade(0.5f, 0f);

                        DOTween.Sequence()
                        .Append(itemCar2.transform.DOScale(new Vector3(0.65f, 0.65f), 0.1f * Time.timeScale))
                        .Append(itemCar2.transform.DOScale(new Vector3(0.35f, 0.35f), 0.1f * Time.timeScale));

                        // car2 has already been reparented to the old slot, so its parent is the
                        // flight target.
                        itemCar2.transform.SetParent(car2.transform.parent, true);

                        itemCar2.transform.DOLocalMove(new Vector3(0, 20), 0.2f * Time.timeScale);

                        DOTween.Sequence().AppendInterval(0.2f * Time.timeScale).AppendCallback(() =>
                        {
                            car2.GetComponent<Image>().DOFade(1f, 0f);

                            // ResetPick runs here, 0.2 s into the second flight, so the pick is
                            // cleared and saved only after the swap's data has changed.
                            ResetPick();

                            DOTween.Sequence().AppendInterval(0.1f * Time.timeScale).AppendCallback(() =>
                            {
                                Destroy(itemCar2);
                            });
                        });
                    });

                }
            }
            else
            {
                // Other themes use the same merge and swap steps on m_dictBeachCarObj and
                // BeachGetCarCount. The merge timings have no mTime factor, so the phases run 0.2,
                // 0.4 and 0.1 s and the callback comes at 0.7 s. The guide step, achievement call
                // and experience trail are left out.
                if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv == ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv)
                {
                    // The same maximum-level stop as the other theme: tip, m_IsChange true, no
                    // merge.
                    if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv == UserBaseInfoControl.GetMaxGrade)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("已达到最高级");

                        ViewBase<GameView>.Instance.m_IsChange = true;
                        return;
                    }

                    ViewBase<GameView>.Instance.m_IsChange = false;

                    ViewBase<GameView>.Instance.Vibration();

                    AudioManager.PlayEffectAudio("merger", false, false);
                    ViewBase<GameView>.Instance.CarMerger();

                    // The picked car's slot id is saved before the car is destroyed and removed
                    // from m_dictBeachCarObj.
                    int npcParkSpaceId = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;

                    Destroy(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].gameObject);

                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj.Remove(ViewBase<GameView>.Instance.m_PickCarId);

                    ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[npcParkSpaceId].m_CarId = 0;

                    // A zero-duration fade sets half alpha at once, like the colour assignment in
                    // the other theme.
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[m_CarId].GetComponent<Image>().DOFade(0.5f, 0f);

                    GameObject itemCar1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        itemCar1.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv);
                    }
                    else
                    {
                        itemCar1.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv);
                    }

                    itemCar1.GetComponent<Image>().SetNativeSize();
                    itemCar1.transform.SetParent(this.transform, false);
                    itemCar1.transform.localPosition = new Vector3(0, 20);
                    itemCar1.transform.localScale = new Vector3(0.35f, 0.35f);

                    GameObject itemCar2 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        itemCar2.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[this.m_CarId].m_CarLv);
                    }
                    else
                    {
                        itemCar2.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv);
                    }
                    itemCar2.GetComponent<Image>().SetNativeSize();
                    itemCar2.transform.SetParent(this.transform, false);
                    itemCar2.transform.localPosition = new Vector3(0, 20);
                    itemCar2.transform.localScale = new Vector3(0.35f, 0.35f);

                    DOTween.Sequence()
                        .AppendCallback(() =>
                        {
                            itemCar1.transform.DOBlendableLocalMoveBy(new Vector3(-100, 0), 0.2f * Time.timeScale);
                            itemCar2.transform.DOBlendableLocalMoveBy(new Vector3(100, 0), 0.2f * Time.timeScale);
                        })
                        .AppendInterval(0.2f * Time.timeScale)
                        .AppendCallback(() =>
                        {
                            itemCar1.transform.DOShakePosition(0.4f * Time.timeScale, new Vector3(10, 10, 0));
                            itemCar2.transform.DOShakePosition(0.4f * Time.timeScale, new Vector3(10, 10, 0));
                        })
                        .AppendInterval(0.4f * Time.timeScale)
                        .AppendCallback(() =>
                        {
                            itemCar1.transform.DOBlendableLocalMoveBy(new Vector3(100, 0), 0.1f * Time.timeScale);
                            itemCar2.transform.DOBlendableLocalMoveBy(new Vector3(-100, 0), 0.1f * Time.timeScale);
                        });

                    // The level rises at once, and BeachGetCarCount is indexed by the new level
                    // minus 1.
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv += 1;
                    UserBaseInfoControl.Instance.m_UserInfo.BeachGetCarCount[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv - 1]++;
                    // The callback at 0.7 s times Time.timeScale lines up with the end of the 0.2
                    // + 0.4 + 0.1 s bump sequence.
                    DOTween.Sequence()
                        .AppendInterval(0.7f * Time.timeScale)
                        .AppendCallback(() =>
                        {
                            Destroy(itemCar1);
                            Destroy(itemCar2);
                            ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].InitCar();

                            // The unlock check compares against the beach unlock level, which is
                            // kept apart from the other theme's getUnlockCarLv.
                            if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv > ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv())
                            {
                                AudioManager.PlayEffectAudio("lvup", false, false);


                                ControlsBase<UserBaseInfoControl>.Instance.setBeachUnlockCarLv(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv);
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayUnlockNewCar++;

                                ControlsBase<UserBaseInfoControl>.Instance.AddUnlockCarExp();

                                int lv = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].m_CarLv;

                                MergeNewCar_After(lv);

                                ViewBase<GameView>.Instance.RefreshView();
                            }

                            ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].GetComponent<Image>().DOFade(1f, 0f);
                            GameObject effect = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_hecheng"));
                            effect.transform.SetParent(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].transform.parent, false);
                            DOTween.Sequence()
                            .AppendInterval(1f * Time.timeScale)
                            .AppendCallback(() =>
                            {
                                Destroy(effect);
                            });

                            // Pick state is cleared and saved after the level and unlock updates,
                            // as in the other theme.
                            ResetPick();
                        })
                        .Append(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].transform.DOScale(new Vector3(0.45f, 0.45f), 0.15f * Time.timeScale))
                        .Append(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[this.m_CarId].transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));

                    //发送伙伴经验
                    ControlsBase<UserBaseInfoControl>.Instance.addExp(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[m_CarId].m_CarLv);
                }
                else
                {
                    // Beach swap: the same data exchange and two-image animation as the swap
                    // above.
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].GetComponent<Image>().DOFade(1f, 0f);

                    ViewBase<GameView>.Instance.m_IsChange = false;

                    GameObject itemCar1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        itemCar1.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv);
                    }
                    else
                    {
                        itemCar1.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv);
                    }

                    itemCar1.GetComponent<Image>().SetNativeSize();
                    itemCar1.transform.SetParent(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.parent, false);
                    itemCar1.transform.localPosition = new Vector3(0, 20);
                    itemCar1.transform.localScale = new Vector3(0.35f, 0.35f);

                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.SetParent(this.transform, true);
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.localPosition = new Vector3(0, 20);

                    Car car1 = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId];

                    DOTween.Sequence().AppendCallback(() =>
                    {
                        car1.GetComponent<Image>().DOFade(0.5f, 0f);

                        DOTween.Sequence()
                        .Append(itemCar1.transform.DOScale(new Vector3(0.65f, 0.65f), 0.1f * Time.timeScale))
                        .Append(itemCar1.transform.DOScale(new Vector3(0.35f, 0.35f), 0.1f * Time.timeScale));

                        itemCar1.transform.SetParent(this.transform, true);

                        itemCar1.transform.DOLocalMove(new Vector3(0, 20), 0.2f * Time.timeScale);

                        DOTween.Sequence().AppendInterval(0.2f * Time.timeScale).AppendCallback(() =>
                        {
                            car1.GetComponent<Image>().DOFade(1f, 0f);

                            DOTween.Sequence().AppendInterval(0.1f * Time.timeScale).AppendCallback(() =>
                            {
                                Destroy(itemCar1);
                            });
                        });

                    });

                    // The old slot id and the displaced car id are again read before being
                    // overwritten on the next two lines.
                    int pickParkSpaceId = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;
                    int oCarId = this.m_CarId;
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId = this.m_ParkSpaceId;
                    this.m_CarId = ViewBase<GameView>.Instance.m_PickCarId;

                    // The displaced car is reparented into the picked car's old slot and both
                    // records are updated to match.
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[oCarId].transform.SetParent(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[pickParkSpaceId].transform, true);
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[oCarId].transform.localPosition = new Vector3(0, 20);
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[oCarId].m_ParkSpaceId = pickParkSpaceId;
                    ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[pickParkSpaceId].m_CarId = oCarId;


                    GameObject itemCar2 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        itemCar2.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[oCarId].m_CarLv);
                    }
                    else
                    {
                        itemCar2.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + ControlsBase<CarControl>.Instance.m_dictBeachCarObj[oCarId].m_CarLv);
                    }
                    itemCar2.GetComponent<Image>().SetNativeSize();
                    itemCar2.transform.SetParent(this.transform, false);
                    itemCar2.transform.localPosition = new Vector3(0, 20);
                    itemCar2.transform.localScale = new Vector3(0.35f, 0.35f);

                    Car car2 = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[oCarId];
                    DOTween.Sequence().AppendCallback(() =>
                    {
                        car2.GetComponent<Image>().DOFade(0.5f, 0f);

                        DOTween.Sequence()
                        .Append(itemCar2.transform.DOScale(new Vector3(0.65f, 0.65f), 0.1f * Time.timeScale))
                        .Append(itemCar2.transform.DOScale(new Vector3(0.35f, 0.35f), 0.1f * Time.timeScale));

                        itemCar2.transform.SetParent(car2.transform.parent, true);

                        itemCar2.transform.DOLocalMove(new Vector3(0, 20), 0.2f * Time.timeScale);

                        DOTween.Sequence().AppendInterval(0.2f * Time.timeScale).AppendCallback(() =>
                        {
                            car2.GetComponent<Image>().DOFade(1f, 0f);

                            // As in the other swap, the pick is cleared and saved when the second
                            // flight ends.
                            ResetPick();

                            DOTween.Sequence().AppendInterval(0.1f * Time.timeScale).AppendCallback(() =>
                            {
                                Destroy(itemCar2);
                            });
                        });
                    });

                }
            }
        }
    }

    /// <summary>
    /// Clears the pick and saves; the merge and swap animations call it from their final callbacks.
    /// </summary>
    private void ResetPick()
    {
        ViewBase<GameView>.Instance.m_PickCarId = 0;
        Singleton<SaveDataManager>.Instance.SaveDate();
    }

    /// <summary>
    /// Grants a one-time reward for first reaching a level, tracked through a player-prefs flag per
    /// level, for example key GAME_MERGE_8 for level 8.
    /// </summary>
    private void MergeNewCar_After(int lv)
    {
        var key = "GAME_MERGE_" + lv;

        if (PlayerPrefsExtension.GetPlayerPrefsInt(key, 0) == 0)
        {
            // The flag is written before the reward is requested, so a later merge to the same
            // level finds 1 and skips the grant.
            PlayerPrefsExtension.SetPlayerPrefsInt(key, 1);
            // The amount comes from CarPrice's UnlockReward for this level and is passed, with the
            // current time as a string, to ConverCoin.UpdateCoins; the result callback is empty.
            var num = CarPrice.Instacen.GetCarInfo(lv).UnlockReward;
            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.UnlockLv, PanelType.None, new ConverCoin.ConverCoinInfo
            {
                Describe = "合成奖励",
                Data = DateTime.Now.ToString(),
                number = num
            }, (res) =>
            {

            }, true
            );
        }
    }

    /// <summary>
    /// Polls every 0.5 s for the direct child named "Car(Clone)": when found, its level is shown;
    /// when missing, the label is cleared and m_CarId is reset to 0, so an empty slot always reads
    /// as free. AddTo(this) ends the polling when this slot is destroyed.
    /// </summary>
    private void AutoCheckCarlv()
    {
        Observable
        .Interval(TimeSpan.FromSeconds(0.5f))
        .Subscribe(_ =>
        {
            // transform.Find with a plain name searches only direct children, so only a car
            // parented straight under the slot counts.
            mCar = transform.Find("Car(Clone)");

            if (mCar != null)
            {
                CarLvShow.text = mCar.GetComponent<Car>().m_CarLv.ToString();
            }
            else
            {
                CarLvShow.text = "";
                m_CarId = 0;
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Builds the parking sprite path from a level: levels 55 and up use the "plane_" prefix and
    /// lower ones "Car_Parking_". Level 12 gives Texture/UI/Car_Parking/Car_Parking_12, and level
    /// 55 gives Texture/UI/Car_Parking/plane_55.
    /// </summary>
    public static Sprite GetParkIcon(int lv)
    {
        string iconId = lv >= 55 ? "plane_" : "Car_Parking_";
        iconId += lv;
        return ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking/" + iconId);
    }
}
