/*
 * Builds the shop panel with two tabs: a car tab with one buy row per unlocked car level, and an
 * equipment tab with ten track rows and ten discount-card rows. Each list, price and currency
 * label depends on whether the theme id is ThemeObject.新手主题, which picks the plain or the
 * Beach-prefixed user fields. Both tabs first destroy the old rows under m_Layout and then
 * instantiate new ones. m_ShopItem keeps the car rows so RefreshView(int) can rewrite one row's
 * price by index, and m_Tag records the active tab. Car purchases go to GameView.BuyCar; equipment
 * levels are paid from car gold in ClickLvUp, which then rebuilds the equipment list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopView : ViewBase<ShopView>
{
    /// <summary>
    /// Parent of every row instance; the clear loops keep only objects named "Content", and
    /// GetComponentsInChildren also returns the layout's own RectTransform, so that object survives
    /// only under that name.
    /// </summary>
    public VerticalLayoutGroup m_Layout;
    /// <summary>
    /// Currency label: gold from getGold/getBeachGold on the car tab, and CarGold/BeachCarGold on
    /// the equipment tab.
    /// </summary>
    public Text m_Gold;
    public Image m_GoldImg;
    /// <summary>
    /// Tab buttons; ClickTab swaps their sprites and shows the "car" or "equip" child of the
    /// selected one.
    /// </summary>
    public Button m_CarBtn;
    public Button m_EquipBtn;
    /// <summary>
    /// Car rows in level order, rebuilt by CarView and indexed by RefreshView(int) with a 0-based
    /// level.
    /// </summary>
    List<GameObject> m_ShopItem = new List<GameObject>();
    /// <summary>
    /// Active tab, 0 for cars and anything else for equipment; it starts at 0 to match the CarView
    /// call in Start.
    /// </summary>
    int m_Tag = 0;

    void Start()
    {
        // Counts shop openings on GameView, wrapping at three: successive opens leave it at 1, 2,
        // then 0 again.
        ViewBase<GameView>.Instance.m_OpenShopCount++;
        if (ViewBase<GameView>.Instance.m_OpenShopCount >= 3)
        {
            ViewBase<GameView>.Instance.m_OpenShopCount = 0;
        }
        // The shop always opens on the car tab.
        CarView();
    }
    public void CarView()
    {
        // Runs before the clear, so the label shows the theme's gold only while m_Tag is 0.
        RefreshView();
        // Destroy is deferred to the end of the frame, but the array was taken before any new row
        // is added, so new rows are never destroyed here.
        foreach (RectTransform i in m_Layout.GetComponentsInChildren<RectTransform>())
        {
            if (i.name != "Content")
                Destroy(i.gameObject);
        }
        m_ShopItem.Clear();
        // Number of rows comes from the theme's unlocked car level; with 0 no rows are built.
        int unlockLv = ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题 ? ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() : ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv();
        // One row per level, so m_ShopItem[lv - 1] is the row of level lv.
        for (int i = 0; i < unlockLv; i++)
        {
            // Each lambda below needs its own copy of the index, since a for-loop variable is
            // shared by all iterations and would read unlockLv in every handler.
            int ind = i;
            // The row prefab's children "car", "num", "buy", "free" and "discount" are found by
            // name, so renaming them in the prefab breaks these lookups.
            GameObject go1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Shop/car_item"));
            go1.transform.SetParent(m_Layout.transform, false);
            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                go1.transform.Find("car").GetComponent<Image>().sprite = ParkSpace.GetParkIcon(ind + 1);
            else
                go1.transform.Find("car").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + (ind + 1));
            // BuyCar's rule: the levels from unlock level minus 3 up cost lv diamonds, the others gold.
            if (ind + 2 >= unlockLv - 2)
                go1.transform.Find("num").GetComponent<Text>().text = (ind + 1).ToString();
            else
                go1.transform.Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(CarPrice.Instacen.GetCarPrice(ind + 1));
            // All three handlers receive the 0-based index and add 1 themselves before calling
            // BuyCar.
            go1.transform.Find("buy").GetComponent<Button>().onClick.AddListener(() => ClickBuyCar(ind));
            go1.transform.Find("free").GetComponent<Button>().onClick.AddListener(() => ClickFreeCar(ind));
            go1.transform.Find("discount").GetComponent<Button>().onClick.AddListener(() => ClickDiscountCar(ind));
            m_ShopItem.Add(go1);
        }
    }
    /// <summary>
    /// Lists ten track levels (equipment keys 1 to 10) and ten discount-card levels (keys 11 to
    /// 20). Owned levels hide both buttons, the next level shows its price, gets a ClickLvUp
    /// listener and is moved to the top, and higher levels keep the prefab's buttons with no
    /// listener. Because the discount row is moved to the top after the track row, it ends up above
    /// it: with TrackLv 3 and DiscountLv 0, the discount Lv.1 row sits first and the track Lv.4 row
    /// second.
    /// </summary>
    public void EquipView()
    {
        // This tab is priced in car gold, so the icon and label switch from the gold shown on the
        // car tab.
        m_GoldImg.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gold_01");
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
            m_Gold.text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CarGold);
        else
            m_Gold.text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachCarGold);

        foreach (RectTransform i in m_Layout.GetComponentsInChildren<RectTransform>())
        {
            if (i.name != "Content")
                Destroy(i.gameObject);
        }
        // Both branches read the same equipment data; only the owned levels come from different
        // user fields.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            for (int i = 0; i < 10; i++)
            {
                int ind = i;
                //赛道
                GameObject go1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Shop/equip_item"));
                go1.transform.SetParent(m_Layout.transform, false);            
                // Row labels are 1-based levels, matching the level fields compared below.
                go1.transform.Find("name").GetComponent<Text>().text = "赛道(Lv." + (ind + 1) + ")";
                // The "D2" format zero-pads the icon number, so ind 0 gives icon_track_01 and ind
                // 9 gives icon_track_10.
                go1.transform.Find("equip").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_track_" + (ind + 1).ToString("D2"));
                go1.transform.Find("content").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1].content;
                // Levels up to the owned one count as bought; with TrackLv 3, rows Lv.1 to Lv.3
                // lose both buttons.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv >= ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").gameObject.SetActive(false);
                }
                else if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv + 1 == ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1].goldNum);
                    // The listener passes the entry's ID, and ClickLvUp uses it as the dictionary
                    // key and as the track/discount switch.
                    go1.transform.Find("buy").GetComponent<Button>().onClick.AddListener(() => ClickLvUp(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1].ID));
                    // Moves the buyable row to the top of the vertical layout.
                    go1.transform.SetAsFirstSibling();
                }
            }
            for (int i = 0; i < 10; i++)
            {
                int ind = i;
                //打折卡
                GameObject go1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Shop/equip_item"));
                go1.transform.SetParent(m_Layout.transform, false);            
                go1.transform.Find("name").GetComponent<Text>().text = "打折卡(Lv." + (ind + 1) + ")";
                go1.transform.Find("equip").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_card_" + (ind + 1).ToString("D2"));
                // Discount-card entries sit ten keys after the track entries, so Lv.1 reads key
                // 11.
                go1.transform.Find("content").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1 + 10].content;
                // Same ownership rule as the track rows, measured against DiscountLv.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DiscountLv >= ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").gameObject.SetActive(false);
                }
                else if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DiscountLv + 1 == ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1 + 10].goldNum);
                    go1.transform.Find("buy").GetComponent<Button>().onClick.AddListener(() => ClickLvUp(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1 + 10].ID));
                    go1.transform.SetAsFirstSibling();
                }
            }
        }
        else
        {
            // Same rows for any other theme, compared against BeachTrackLv and BeachDiscountLv.
            for (int i = 0; i < 10; i++)
            {
                int ind = i;
                //赛道
                GameObject go1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Shop/equip_item"));
                go1.transform.SetParent(m_Layout.transform, false);
                go1.transform.Find("name").GetComponent<Text>().text = "赛道(Lv." + (ind + 1) + ")";
                go1.transform.Find("equip").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_track_" + (ind + 1).ToString("D2"));
                go1.transform.Find("content").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1].content;
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv >= ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").gameObject.SetActive(false);
                }
                else if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv + 1 == ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1].goldNum);
                    go1.transform.Find("buy").GetComponent<Button>().onClick.AddListener(() => ClickLvUp(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1].ID));
                    go1.transform.SetAsFirstSibling();
                }
            }
            for (int i = 0; i < 10; i++)
            {
                int ind = i;
                //打折卡
                GameObject go1 = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Shop/equip_item"));
                go1.transform.SetParent(m_Layout.transform, false);
                go1.transform.Find("name").GetComponent<Text>().text = "打折卡(Lv." + (ind + 1) + ")";
                go1.transform.Find("equip").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_card_" + (ind + 1).ToString("D2"));
                go1.transform.Find("content").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1 + 10].content;
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDiscountLv >= ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").gameObject.SetActive(false);
                }
                else if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDiscountLv + 1 == ind + 1)
                {
                    go1.transform.Find("disBtn").gameObject.SetActive(false);
                    go1.transform.Find("buy").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1 + 10].goldNum);
                    go1.transform.Find("buy").GetComponent<Button>().onClick.AddListener(() => ClickLvUp(ControlsBase<EquipControl>.Instance.m_dictEquipData[ind + 1 + 10].ID));
                    go1.transform.SetAsFirstSibling();
                }
            }
        }
    }
    /// <summary>
    /// Updates the gold label only while it is assigned and the car tab is active, so it cannot
    /// overwrite the car-gold text on the equipment tab.
    /// </summary>
    public void RefreshView()
    {
        if (m_Gold != null && m_Tag == 0)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                m_Gold.text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.getGold());
            else
                m_Gold.text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.getBeachGold());
        }
    }
    /// <summary>
    /// Rewrites the price label of the car row at 0-based index item. It acts only when that
    /// level's buy count for the theme is exactly 1: it takes CarControl.m_SecondPrice[item],
    /// reduces it by each type 2 equipment entry whose lv equals the theme's discount level, and
    /// writes the converted price, unless the row is one that shows its level number. m_ShopItem
    /// must hold a row for item, so CarView has to have built at least item + 1 rows.
    /// </summary>
    public void RefreshView(int item)
    {
        int[] buyCount = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
            buyCount = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();
        else
            buyCount = ControlsBase<UserBaseInfoControl>.Instance.getBeachBuyCarCount();
        // A count of 0, or above 1, leaves the label as CarView or an earlier call set it.
        if (buyCount[item] != 0)
        {
            if (buyCount[item] == 1)
            {
                double price = ControlsBase<CarControl>.Instance.m_SecondPrice[item];
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    foreach (KeyValuePair<int, EquipDefine> k in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                    {
                        // Type 2 marks discount-card entries; only the one matching the owned
                        // level applies.
                        if (k.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DiscountLv == k.Value.lv)
                        {
                            // The effect is a fraction of the price: 1000 with effect 0.2 becomes
                            // 1000 - 200 = 800.
                            price -= price * k.Value.effect;
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<int, EquipDefine> k in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                    {
                        if (k.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDiscountLv == k.Value.lv)
                        {
                            price -= price * k.Value.effect;
                        }
                    }
                }

                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    // Same threshold as CarView: rows from unlock level minus 4 (0-based) keep
                    // showing their level number.
                    if (item + 2 >= ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 2)
                    {
                        m_ShopItem[item].transform.Find("num").GetComponent<Text>().text = (item + 1).ToString();
                    }
                    else
                    {
                        m_ShopItem[item].transform.Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(price);
                    }
                }
                else
                {
                    if (item + 2 >= ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() - 2)
                    {
                        m_ShopItem[item].transform.Find("num").GetComponent<Text>().text = (item + 1).ToString();
                    }
                    else
                    {
                        m_ShopItem[item].transform.Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(price);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Selecting the tab that is already active does nothing, so the list is not rebuilt.
    /// </summary>
    public void ClickTab(int tag)
    {
        if (m_Tag != tag)
        {
            m_Tag = tag;
            // Tab 0 restores the car tab's highlight and rebuilds the car rows; any other tag
            // shows equipment.
            if(m_Tag == 0)
            {
                m_CarBtn.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/button_mall_tab");
                m_CarBtn.transform.Find("car").gameObject.SetActive(true);
                m_EquipBtn.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/button_mall_tab_2");
                m_EquipBtn.transform.Find("equip").gameObject.SetActive(false);
                CarView();
            }
            else
            {
                m_CarBtn.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/button_mall_tab_1");
                m_EquipBtn.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/button_mall_tab");
                m_CarBtn.transform.Find("car").gameObject.SetActive(false);
                m_EquipBtn.transform.Find("equip").gameObject.SetActive(true);
                EquipView();
            }
        }
     
    }
    /// <summary>
    /// Buys the equipment entry whose key is ind, paid with the theme's car gold. On success it
    /// subtracts goldNum, sets the track level (keys up to 10) or discount level to the entry's lv,
    /// and opens the ShowReward dialog with that entry's icon and content. It then refreshes
    /// GameView and rebuilds the equipment list so the next level becomes buyable.
    /// </summary>
    void ClickLvUp(int ind)//等级提升
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Equal gold is enough: 500 car gold buys an entry whose goldNum is 500, leaving 0.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CarGold >= ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].goldNum)
            {
                AudioManager.PlayEffectAudio("lvup", false, false);
                ViewBase<GameView>.Instance.Vibration();
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CarGold -= ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].goldNum;
                // Keys 1 to 10 are track levels and higher keys are discount cards, matching the
                // layout built by EquipView.
                if (ind <= 10)
                {
                    // The level is set to the entry's lv rather than incremented.
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv;
                    // The reward dialog's "background" child must contain "reward" and "num"
                    // children.
                    GameObject go = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    go.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_track_" + (ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv).ToString("D2"));
                    go.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    go.transform.Find("background").Find("num").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].content;
                }
                else
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DiscountLv = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv;
                    GameObject go = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    go.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_card_" + (ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv).ToString("D2"));
                    go.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    go.transform.Find("background").Find("num").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].content;

                }
            }
            else
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("车币不足,请前往兑换");
                // Returning here skips the refresh and rebuild below, so nothing changes on
                // failure.
                return;
            }
        }
        else
        {
            // Same purchase for any other theme, paid from BeachCarGold and stored in the
            // Beach-prefixed levels.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachCarGold >= ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].goldNum)
            {
                AudioManager.PlayEffectAudio("lvup", false, false);
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachCarGold -= ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].goldNum;
                if (ind <= 10)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv;
                    GameObject go = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    go.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_track_" + (ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv).ToString("D2"));
                    go.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    go.transform.Find("background").Find("num").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].content;
                }
                else
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDiscountLv = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv;
                    GameObject go = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                    go.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_card_" + (ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].lv).ToString("D2"));
                    go.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                    go.transform.Find("background").Find("num").GetComponent<Text>().text = ControlsBase<EquipControl>.Instance.m_dictEquipData[ind].content;

                }
            }
            else
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("车币不足, 请前往兑换");
                return;
            }
        }


        // Runs only after a successful purchase, so other views and this list show the new gold
        // and level.
        ViewBase<GameView>.Instance.RefreshView();
        EquipView();
    }
    /// <summary>
    /// Converts the 0-based row index to a level for BuyCar; both flags stay false for a normal
    /// purchase.
    /// </summary>
    void ClickBuyCar(int id)
    {
        ViewBase<GameView>.Instance.BuyCar(id + 1, false, false);
    }
    /// <summary>
    /// Shows the "shop_video" rewarded ad; on the success callback it counts the view for the
    /// current theme and calls BuyCar with the second flag set, and on the failure callback it
    /// shows a tip without buying. Under ThemeObject.新手主题 a view raises both TodayWatchAd and
    /// CountAds; under any other theme only BeachTodayWatchAd rises.
    /// </summary>
    void ClickFreeCar(int id)
    {
        AdControl.Instance.ShowRwAd("shop_video",
delegate
{
    if (
    ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
{
    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
}
else
    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
    // Runs only after the ad-watch counters above, with the level converted to 1-based.
    ViewBase<GameView>.Instance.BuyCar(id + 1, true, false);
},
            delegate
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
            }, null);
    }
    /// <summary>
    /// Same ad flow as ClickFreeCar, but the purchase passes the third BuyCar flag instead of the
    /// second.
    /// </summary>
    void ClickDiscountCar(int id)
    {
        AdControl.Instance.ShowRwAd("shop_video",
     delegate
     {
         if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
         {
             ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
             ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
         }
         else
             ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
         ViewBase<GameView>.Instance.BuyCar(id + 1, false, true);
     },
            delegate
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
            }, null);
    }
}
