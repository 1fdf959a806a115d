/*
 * Drives a panel of three upgrade rows, one per gain type in the shared gain table, which the
 * player raises up to a cap of level 10 by handing in cars of a required level. RefreshView reads
 * the active theme and the player's level for each row, then scans the gain table for the entry at
 * that level and the entry one level higher. Each click handler repeats that lookup for its row
 * and checks that the player owns enough cars of the required level. It then destroys that many
 * cars along with their road and parking state, shows a reward popup, raises the level, saves and
 * redraws. The novice theme works on GainLv, UnlockCarLv and m_dictCarObj; every other theme uses
 * the Beach counterparts, while the gain table, road cars and park spaces are shared by both.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;

/// <summary>
/// The three public Click methods end by calling RefreshView, so the panel stays in step with any
/// level change they make.
/// </summary>
public class CarGainView : MonoBehaviour
{
    /// <summary>
    /// Level label for each row. Every UI array here is indexed 0 to 2 by row, so each needs at
    /// least three entries or RefreshView throws an IndexOutOfRangeException.
    /// </summary>
    public Text[] GainLv;
    /// <summary>
    /// Current effect of each row, written as the table rate times 100 with a percent sign
    /// appended.
    /// </summary>
    public Text[] NowRate;
    /// <summary>
    /// Effect after the next upgrade; hidden together with the other next-level widgets once the
    /// row reaches level 10.
    /// </summary>
    public Text[] NextRate;
    /// <summary>
    /// Toggled on and off together with NextRate, so it only shows while another level remains.
    /// </summary>
    public Image[] Arrow;
    /// <summary>
    /// Icon of the car level that the next upgrade consumes; dimmed while that car level is not yet
    /// unlocked.
    /// </summary>
    public Image[] Car;
    /// <summary>
    /// Progress text in the form owned/required for the cars the next upgrade consumes.
    /// </summary>
    public Text[] Schedule;
    /// <summary>
    /// Shown or hidden with the next-level widgets; its text is never set in this class.
    /// </summary>
    public Text[] Text;
    /// <summary>
    /// Upgrade button for each row; interactable only while the player owns at least the required
    /// number of cars.
    /// </summary>
    public Button[] LvUpBtn;


    // Use this for initialization
    void Start()
    {
        // Fills the panel once when the component starts. Any later state change must call
        // RefreshView again, as the click handlers do.
        RefreshView();
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Redraws all three rows from the player's saved levels. For row Index it matches table
    /// entries whose type is Index + 1: the entry at the current level gives NowRate, and the entry
    /// at level + 1 gives the next rate, car icon, progress and button state. For example, with
    /// GainLv[1] = 3, row 1 takes the type 2 entry with lv 3 for NowRate and the type 2 entry with
    /// lv 4 for the rest. A row with no matching entry keeps whatever it showed before.
    /// </summary>
    public void RefreshView()
    {
        // The theme decides which level array, unlock level and car collection are read: the
        // novice theme uses the plain fields and every other theme uses the Beach ones.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Rows 0, 1 and 2 map to gain types 1, 2 and 3.
            for (int Index = 0; Index < 3; Index++)
            {
                GainLv[Index].text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[Index].ToString();
                // The whole table is scanned for every row, and both the current-level and
                // next-level entries are picked out in this single pass.
                foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (GainData.Value.type == Index + 1 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[Index])
                    {
                        // A rate of 0.2 shows as "20%".
                        NowRate[Index].text = (GainData.Value.rate * 100d).ToString() + "%";
                    }

                    // At level 10 or above no further upgrade exists, so the next-level widgets
                    // and button are hidden. Because this sits inside the scan, an empty gain
                    // table leaves visibility exactly as it was.
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[Index] >= 10)
                    {
                        NextRate[Index].gameObject.SetActive(false);
                        Arrow[Index].gameObject.SetActive(false);
                        Car[Index].gameObject.SetActive(false);
                        Schedule[Index].gameObject.SetActive(false);
                        Text[Index].gameObject.SetActive(false);
                        LvUpBtn[Index].gameObject.SetActive(false);
                    }
                    else
                    {
                        // Switched back on at every refresh, so nothing stays hidden from an
                        // earlier refresh when the level read now is below 10.
                        NextRate[Index].gameObject.SetActive(true);
                        Arrow[Index].gameObject.SetActive(true);
                        Car[Index].gameObject.SetActive(true);
                        Schedule[Index].gameObject.SetActive(true);
                        Text[Index].gameObject.SetActive(true);
                        LvUpBtn[Index].gameObject.SetActive(true);
                        // Only the entry exactly one level above the current one feeds the
                        // next-level widgets.
                        if (GainData.Value.type == Index + 1 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[Index] + 1)
                        {
                            NextRate[Index].text = (GainData.Value.rate * 100d).ToString() + "%";

                            // Novice theme icons come from ParkSpace.GetParkIcon, keyed by the
                            // required car level.
                            Car[Index].sprite = ParkSpace.GetParkIcon(GainData.Value.carLv);

                            // Dims the icon to half-transparent black while the unlocked car level
                            // is below the required one; an equal or higher unlocked level shows
                            // it in full colour.
                            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCarLv < GainData.Value.carLv)
                            {
                                Car[Index].GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
                            }
                            else
                            {
                                // White is set explicitly because the same Image may have been
                                // dimmed on an earlier refresh.
                                Car[Index].GetComponent<Image>().color = Color.white;
                            }

                            // Counts every car of the required level in the novice collection,
                            // including ones that are currently running.
                            int CarNum = 0;
                            foreach (var CarObj in ControlsBase<CarControl>.Instance.m_dictCarObj)
                            {
                                if (CarObj.Value.m_CarLv == GainData.Value.carLv)
                                {
                                    CarNum += 1;
                                }
                            }

                            // Shows owned over required; for example, 2 cars owned against a
                            // carNum of 3 reads "2/3".
                            Schedule[Index].text = CarNum.ToString() + "/" + GainData.Value.carNum;

                            // The button is disabled while fewer than carNum cars are owned. The
                            // click handlers recheck the count themselves rather than relying on
                            // this state.
                            if (CarNum < GainData.Value.carNum)
                            {
                                LvUpBtn[Index].interactable = false;
                            }
                            else
                            {
                                LvUpBtn[Index].interactable = true;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Non-novice themes use the same layout, driven by BeachGainLv, BeachUnlockCarLv and
            // m_dictBeachCarObj against the same gain table.
            for (int Index = 0; Index < 3; Index++)
            {
                GainLv[Index].text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[Index].ToString();
                foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (GainData.Value.type == Index + 1 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[Index])
                    {
                        NowRate[Index].text = (GainData.Value.rate * 100d).ToString() + "%";
                    }

                    // Same level 10 cap as the novice branch, read from BeachGainLv.
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[Index] >= 10)
                    {
                        NextRate[Index].gameObject.SetActive(false);
                        Arrow[Index].gameObject.SetActive(false);
                        Car[Index].gameObject.SetActive(false);
                        Schedule[Index].gameObject.SetActive(false);
                        Text[Index].gameObject.SetActive(false);
                        LvUpBtn[Index].gameObject.SetActive(false);
                    }
                    else
                    {
                        NextRate[Index].gameObject.SetActive(true);
                        Arrow[Index].gameObject.SetActive(true);
                        Car[Index].gameObject.SetActive(true);
                        Schedule[Index].gameObject.SetActive(true);
                        Text[Index].gameObject.SetActive(true);
                        LvUpBtn[Index].gameObject.SetActive(true);
                        if (GainData.Value.type == Index + 1 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[Index] + 1)
                        {
                            NextRate[Index].text = (GainData.Value.rate * 100d).ToString() + "%";

                            // Beach icons are loaded by resource path, with the required car level
                            // appended as the file suffix.
                            Car[Index].sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + GainData.Value.carLv);

                            // Dimmed the same way as the novice icon, but compared against
                            // BeachUnlockCarLv.
                            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachUnlockCarLv < GainData.Value.carLv)
                            {
                                Car[Index].GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
                            }
                            else
                            {
                                Car[Index].GetComponent<Image>().color = Color.white;
                            }

                            int CarNum = 0;
                            // Counts only cars in the Beach collection, so novice cars never count
                            // toward a beach upgrade.
                            foreach (var CarObj in ControlsBase<CarControl>.Instance.m_dictBeachCarObj)
                            {
                                if (CarObj.Value.m_CarLv == GainData.Value.carLv)
                                {
                                    CarNum += 1;
                                }
                            }

                            Schedule[Index].text = CarNum.ToString() + "/" + GainData.Value.carNum;

                            // Same enable rule as the novice branch.
                            if (CarNum < GainData.Value.carNum)
                            {
                                LvUpBtn[Index].interactable = false;
                            }
                            else
                            {
                                LvUpBtn[Index].interactable = true;
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Upgrades row 0, gain type 1, for the active theme. At level 10 or above it does nothing.
    /// Otherwise it finds the table entry for the next level and collects every owned car of that
    /// entry's carLv. With fewer than carNum cars it shows a tip and returns with nothing changed.
    /// With enough cars it consumes the first carNum of them, plays the level-up feedback, shows
    /// the reward popup, then raises the level by one, saves and redraws.
    /// </summary>
    public void ClickOffline()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Cap check. A row at 10 has no next entry, so the handler leaves without saving or
            // redrawing.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[0] >= 10)
            {
                return;
            }

            foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
            {
                // Matches the type 1 entry one level above the current level; for example, at
                // GainLv[0] = 4 it uses the entry with lv 5.
                if (GainData.Value.type == 1 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[0] + 1)
                {
                    // Ids are gathered first, so the removals below work from a fixed list instead
                    // of editing m_dictCarObj while it is being enumerated.
                    List<int> DeleteCarId = new List<int>();
                    foreach (var CarData in ControlsBase<CarControl>.Instance.m_dictCarObj)
                    {
                        if (CarData.Value.m_CarLv == GainData.Value.carLv)
                        {
                            DeleteCarId.Add(CarData.Value.m_CarId);
                        }
                    }
                    // With too few cars, the tip saying the upgrade condition is not met appears,
                    // and the method returns before any car is removed or the level changes.
                    if (DeleteCarId.Count < GainData.Value.carNum)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("未满足升级条件");
                        return;
                    }

                    // Consumes exactly carNum cars in the order they were collected. With 5
                    // matching cars and a carNum of 3, the first three ids are consumed and two
                    // cars remain.
                    for (int Index = 0; Index < GainData.Value.carNum; Index++)
                    {
                        // A running car also has an object on the road under the same id; that
                        // object is destroyed and its entry removed here as well.
                        if (ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_IsRun)
                        {
                            GameObject.Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[DeleteCarId[Index]].gameObject);
                            ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(DeleteCarId[Index]);

                            // Clears the game view's touch flag and picked car id, so no selection
                            // points at the car being removed.
                            ViewBase<GameView>.Instance.m_IsTouchCar = false;
                            ViewBase<GameView>.Instance.m_PickCarId = 0;

                            // Counts road cars after the removal. If fewer remain than m_StartList
                            // holds, the bonus is switched off and the first brand object is shown
                            // in place of the second.
                            List<RoadCar> AllRoadCarObj = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                            if (AllRoadCarObj.Count < ViewBase<GameView>.Instance.m_StartList.Count)
                            {
                                ViewBase<GameView>.Instance.SetBonusState(false);

                                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);

                                // Squashes m_Brand_1 to 1.25 wide by 0.9 high and back.
                                // Multiplying by Time.timeScale offsets DOTween's default scaled
                                // clock, so each step takes about 0.1 real seconds.
                                Sequence ssequence = DOTween.Sequence();
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale));
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                                // Shows road cars over the m_StartList count; for example, "4/5"
                                // after one of five running cars is removed.
                                ViewBase<GameView>.Instance.m_BrandTxt.text = AllRoadCarObj.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                            }

                            // The start area and the per-second gold rate are refreshed after each
                            // running car is removed, because the road has changed.
                            ViewBase<GameView>.Instance.RefreshStartArea();

                            ViewBase<GameView>.Instance.CalculationSecondGold();
                        }
                            // This runs for every consumed car, running or not: the park space the
                            // car occupied is marked not running and its car id set to 0. It reads
                            // the car's m_ParkSpaceId, so it must come before the car is removed
                            // from m_dictCarObj.
                            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_IsRun = false;
                            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_CarId = 0;

                            // Destroy is called while the entry still exists, and only then is the
                            // id dropped from the collection.
                            GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].gameObject);
                            ControlsBase<CarControl>.Instance.m_dictCarObj.Remove(DeleteCarId[Index]);
                    }

                    // The level-up sound and vibration play once per upgrade, after all the cars
                    // are gone.
                    AudioManager.PlayEffectAudio("lvup", false, false);
                    ViewBase<GameView>.Instance.Vibration();
                    // The reward popup swaps in the offline-earnings icon and resizes it to its
                    // native size. Its text gives the new level's rate as a percentage.
                    GameObject game = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold2");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    game.transform.Find("background").Find("num").GetComponent<Text>().text = "增加离线收益" + GainData.Value.rate * 100d + "%";
                }
            }
            // The level is raised only after the scan. Each entry is compared against GainLv[0] +
            // 1, so raising the level inside the loop would change which later entry matches.
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[0]++;
        }
        else
        {
            // The Beach branch mirrors the novice one, using BeachGainLv[0] and m_dictBeachCarObj.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[0] >= 10)
            {
                return;
            }

            foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
            {
                if (GainData.Value.type == 1 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[0] + 1)
                {
                    List<int> DeleteCarId = new List<int>();
                    // Only cars in the Beach collection are candidates.
                    foreach (var CarData in ControlsBase<CarControl>.Instance.m_dictBeachCarObj)
                    {
                        if (CarData.Value.m_CarLv == GainData.Value.carLv)
                        {
                            DeleteCarId.Add(CarData.Value.m_CarId);
                        }
                    }
                    if (DeleteCarId.Count < GainData.Value.carNum)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("未满足升级条件");
                        return;
                    }

                    for (int Index = 0; Index < GainData.Value.carNum; Index++)
                    {
                        // The road collection is shared with the novice branch and indexed by the
                        // same car id.
                        if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_IsRun)
                        {
                            GameObject.Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[DeleteCarId[Index]].gameObject);
                            ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(DeleteCarId[Index]);

                            ViewBase<GameView>.Instance.m_IsTouchCar = false;
                            ViewBase<GameView>.Instance.m_PickCarId = 0;

                            List<RoadCar> AllRoadCarObj = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                            if (AllRoadCarObj.Count < ViewBase<GameView>.Instance.m_StartList.Count)
                            {
                                ViewBase<GameView>.Instance.SetBonusState(false);

                                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);

                                Sequence ssequence = DOTween.Sequence();
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale));
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                                ViewBase<GameView>.Instance.m_BrandTxt.text = AllRoadCarObj.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                            }

                            ViewBase<GameView>.Instance.RefreshStartArea();

                            ViewBase<GameView>.Instance.CalculationSecondGold();
                        }
                        // Park spaces are shared too. The space comes from the beach car's
                        // m_ParkSpaceId and must be read before the car is removed.
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_IsRun = false;
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_CarId = 0;

                        GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].gameObject);
                        ControlsBase<CarControl>.Instance.m_dictBeachCarObj.Remove(DeleteCarId[Index]);
                    }

                    AudioManager.PlayEffectAudio("lvup", false, false);
                    ViewBase<GameView>.Instance.Vibration();
                    GameObject game = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold2");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    game.transform.Find("background").Find("num").GetComponent<Text>().text = "增加离线收益" + GainData.Value.rate * 100d + "%";
                }
            }
            // Raised after the scan, as in the novice branch.
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[0]++;
        }
        
        // Persists the new level and car set. It is reached only when both the cap check and the
        // car-count check passed.
        Util.Singleton<SaveDataManager>.Instance.SaveDate();

        // The redraw picks up the new level, so the row now shows the following entry, or hides
        // its next-level widgets at 10.
        RefreshView();
    }

    /// <summary>
    /// Same upgrade flow as ClickOffline, for row 1 and gain type 2, with the car-speed icon and
    /// text in the popup. Unlike the other two handlers, it also calls GameView.RefreshView before
    /// saving.
    /// </summary>
    public void ClickSpeed()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Returns at level 10 without saving or redrawing either view.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] >= 10)
            {
                return;
            }

            foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
            {
                // Type 2 entry one level above GainLv[1].
                if (GainData.Value.type == 2 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] + 1)
                {
                    List<int> DeleteCarId = new List<int>();
                    // Candidates come from the novice collection only.
                    foreach (var CarData in ControlsBase<CarControl>.Instance.m_dictCarObj)
                    {
                        if (CarData.Value.m_CarLv == GainData.Value.carLv)
                        {
                            DeleteCarId.Add(CarData.Value.m_CarId);
                        }
                    }
                    // A short count shows the tip and leaves both the cars and the level
                    // untouched.
                    if (DeleteCarId.Count < GainData.Value.carNum)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("未满足升级条件");
                        return;
                    }

                    // The first carNum collected ids are consumed.
                    for (int Index = 0; Index < GainData.Value.carNum; Index++)
                    {
                        // A running car also loses its road object, and the game view's selection,
                        // bonus, brand and gold rate are updated.
                        if (ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_IsRun)
                        {
                            GameObject.Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[DeleteCarId[Index]].gameObject);
                            ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(DeleteCarId[Index]);

                            ViewBase<GameView>.Instance.m_IsTouchCar = false;
                            ViewBase<GameView>.Instance.m_PickCarId = 0;

                            List<RoadCar> AllRoadCarObj = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                            if (AllRoadCarObj.Count < ViewBase<GameView>.Instance.m_StartList.Count)
                            {
                                ViewBase<GameView>.Instance.SetBonusState(false);

                                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);

                                // Same brand pulse as in the offline handler.
                                Sequence ssequence = DOTween.Sequence();
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale));
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                                ViewBase<GameView>.Instance.m_BrandTxt.text = AllRoadCarObj.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                            }

                            ViewBase<GameView>.Instance.RefreshStartArea();

                            ViewBase<GameView>.Instance.CalculationSecondGold();
                        }
                        // The park space is freed through the car's m_ParkSpaceId before the car's
                        // entry is removed.
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_IsRun = false;
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_CarId = 0;

                        GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].gameObject);
                        ControlsBase<CarControl>.Instance.m_dictCarObj.Remove(DeleteCarId[Index]);
                    }

                    AudioManager.PlayEffectAudio("lvup", false, false);
                    ViewBase<GameView>.Instance.Vibration();
                    GameObject game = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    // The popup uses the car icon and the all-cars speed text.
                    game.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_car2");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    game.transform.Find("background").Find("num").GetComponent<Text>().text = "增加所有车速度" + GainData.Value.rate * 100d + "%";
                }
            }
            // Exactly one level is gained per successful click.
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1]++;
        }
        else
        {
            // The Beach branch reads BeachGainLv[1], with the same cap.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] >= 10)
            {
                return;
            }

            foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
            {
                if (GainData.Value.type == 2 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] + 1)
                {
                    List<int> DeleteCarId = new List<int>();
                    // Candidates come from the Beach collection only.
                    foreach (var CarData in ControlsBase<CarControl>.Instance.m_dictBeachCarObj)
                    {
                        if (CarData.Value.m_CarLv == GainData.Value.carLv)
                        {
                            DeleteCarId.Add(CarData.Value.m_CarId);
                        }
                    }
                    // A short count returns before any Beach car is touched.
                    if (DeleteCarId.Count < GainData.Value.carNum)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("未满足升级条件");
                        return;
                    }

                    for (int Index = 0; Index < GainData.Value.carNum; Index++)
                    {
                        // Running beach cars are removed from the shared road collection by id.
                        if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_IsRun)
                        {
                            GameObject.Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[DeleteCarId[Index]].gameObject);
                            ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(DeleteCarId[Index]);

                            ViewBase<GameView>.Instance.m_IsTouchCar = false;
                            ViewBase<GameView>.Instance.m_PickCarId = 0;

                            List<RoadCar> AllRoadCarObj = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                            if (AllRoadCarObj.Count < ViewBase<GameView>.Instance.m_StartList.Count)
                            {
                                ViewBase<GameView>.Instance.SetBonusState(false);

                                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);

                                Sequence ssequence = DOTween.Sequence();
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale));
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                                ViewBase<GameView>.Instance.m_BrandTxt.text = AllRoadCarObj.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                            }

                            ViewBase<GameView>.Instance.RefreshStartArea();

                            ViewBase<GameView>.Instance.CalculationSecondGold();
                        }
                        // Frees the shared park space before the beach car's entry is removed.
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_IsRun = false;
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_CarId = 0;

                        GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].gameObject);
                        ControlsBase<CarControl>.Instance.m_dictBeachCarObj.Remove(DeleteCarId[Index]);
                    }

                    AudioManager.PlayEffectAudio("lvup", false, false);
                    ViewBase<GameView>.Instance.Vibration();
                    GameObject game = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    // Same speed icon and text as the novice branch.
                    game.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_car2");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    game.transform.Find("background").Find("num").GetComponent<Text>().text = "增加所有车速度" + GainData.Value.rate * 100d + "%";
                }
            }
            // Raised after the scan so that only one table entry matches.
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1]++;
        }

        // The main game view is redrawn after the level change and before saving; the other two
        // handlers do not make this call.
        ViewBase<GameView>.Instance.RefreshView();
        // Saves, then redraws this panel.
        Util.Singleton<SaveDataManager>.Instance.SaveDate();

        RefreshView();
    }

    /// <summary>
    /// Same flow for row 2 and gain type 3, with the gold icon and exchange-rate text in the popup.
    /// It saves and redraws this panel but does not call GameView.RefreshView.
    /// </summary>
    public void ClickExchange()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Level 10 or above ends the handler with nothing saved.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[2] >= 10)
            {
                return;
            }

            foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
            {
                // Type 3 entry one level above GainLv[2]; at level 0 this is the entry with lv 1.
                if (GainData.Value.type == 3 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[2] + 1)
                {
                    List<int> DeleteCarId = new List<int>();
                    // Collects ids from the novice collection before anything is removed.
                    foreach (var CarData in ControlsBase<CarControl>.Instance.m_dictCarObj)
                    {
                        if (CarData.Value.m_CarLv == GainData.Value.carLv)
                        {
                            DeleteCarId.Add(CarData.Value.m_CarId);
                        }
                    }
                    // Fewer matching cars than carNum shows the tip and returns.
                    if (DeleteCarId.Count < GainData.Value.carNum)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("未满足升级条件");
                        return;
                    }

                    // Consumes carNum cars; extra matching cars stay in the collection.
                    for (int Index = 0; Index < GainData.Value.carNum; Index++)
                    {
                        // Running cars are also cleared from the road, along with the game view's
                        // selection state.
                        if (ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_IsRun)
                        {
                            GameObject.Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[DeleteCarId[Index]].gameObject);
                            ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(DeleteCarId[Index]);

                            ViewBase<GameView>.Instance.m_IsTouchCar = false;
                            ViewBase<GameView>.Instance.m_PickCarId = 0;

                            List<RoadCar> AllRoadCarObj = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                            if (AllRoadCarObj.Count < ViewBase<GameView>.Instance.m_StartList.Count)
                            {
                                ViewBase<GameView>.Instance.SetBonusState(false);

                                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);

                                Sequence ssequence = DOTween.Sequence();
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale));
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                                ViewBase<GameView>.Instance.m_BrandTxt.text = AllRoadCarObj.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                            }

                            ViewBase<GameView>.Instance.RefreshStartArea();

                            ViewBase<GameView>.Instance.CalculationSecondGold();
                        }
                        // Frees the park space while the car's entry can still supply
                        // m_ParkSpaceId.
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_IsRun = false;
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_CarId = 0;

                        GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictCarObj[DeleteCarId[Index]].gameObject);
                        ControlsBase<CarControl>.Instance.m_dictCarObj.Remove(DeleteCarId[Index]);
                    }

                    AudioManager.PlayEffectAudio("lvup", false, false);
                    ViewBase<GameView>.Instance.Vibration();
                    GameObject game = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    // The popup shows the gold icon and the exchange-rate text with the rate as a
                    // percentage.
                    game.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gold_02");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    game.transform.Find("background").Find("num").GetComponent<Text>().text = "降低汇率" + GainData.Value.rate * 100d + "%";
                }
            }
            // One level gained, applied after the scan.
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[2]++;
        }
        else
        {
            // The Beach branch reads BeachGainLv[2], with the same cap.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[2] >= 10)
            {
                return;
            }

            foreach (var GainData in ControlsBase<CarControl>.Instance.m_dictGainData)
            {
                if (GainData.Value.type == 3 && GainData.Value.lv == ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[2] + 1)
                {
                    List<int> DeleteCarId = new List<int>();
                    // Candidates come from the Beach collection only.
                    foreach (var CarData in ControlsBase<CarControl>.Instance.m_dictBeachCarObj)
                    {
                        if (CarData.Value.m_CarLv == GainData.Value.carLv)
                        {
                            DeleteCarId.Add(CarData.Value.m_CarId);
                        }
                    }
                    if (DeleteCarId.Count < GainData.Value.carNum)
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("未满足升级条件");
                        return;
                    }

                    for (int Index = 0; Index < GainData.Value.carNum; Index++)
                    {
                        // Running beach cars are removed from the shared road collection by id.
                        if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_IsRun)
                        {
                            GameObject.Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[DeleteCarId[Index]].gameObject);
                            ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(DeleteCarId[Index]);

                            ViewBase<GameView>.Instance.m_IsTouchCar = false;
                            ViewBase<GameView>.Instance.m_PickCarId = 0;

                            List<RoadCar> AllRoadCarObj = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                            if (AllRoadCarObj.Count < ViewBase<GameView>.Instance.m_StartList.Count)
                            {
                                ViewBase<GameView>.Instance.SetBonusState(false);

                                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);

                                Sequence ssequence = DOTween.Sequence();
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale));
                                ssequence.Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                                ViewBase<GameView>.Instance.m_BrandTxt.text = AllRoadCarObj.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                            }

                            ViewBase<GameView>.Instance.RefreshStartArea();

                            ViewBase<GameView>.Instance.CalculationSecondGold();
                        }
                        // Frees the shared park space before the beach car's entry is removed.
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_IsRun = false;
                        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].m_ParkSpaceId].m_CarId = 0;

                        GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictBeachCarObj[DeleteCarId[Index]].gameObject);
                        ControlsBase<CarControl>.Instance.m_dictBeachCarObj.Remove(DeleteCarId[Index]);
                    }

                    AudioManager.PlayEffectAudio("lvup", false, false);
                    ViewBase<GameView>.Instance.Vibration();
                    GameObject game = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    // Same gold icon and text as the novice branch.
                    game.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gold_02");
                    game.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    game.transform.Find("background").Find("num").GetComponent<Text>().text = "降低汇率" + GainData.Value.rate * 100d + "%";
                }
            }
            // Raised after the scan, as in the other handlers.
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[2]++;
        }

        // Persists the changes; reached only after a successful upgrade.
        Util.Singleton<SaveDataManager>.Instance.SaveDate();

        // The redraw shows the next level's requirements, or hides them once the row reaches 10.
        RefreshView();
    }
}
