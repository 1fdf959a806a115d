/*
 * Sells instant gold for diamonds in three time-skip offers of 4, 24 and 48 hours, each worth
 * GameView's m_SecGold rate times the seconds in that period. Start fills the price labels and
 * sets the gold icons by theme. Each click handler charges diamonds, adds the gold only if that
 * charge succeeds, shows a reward popup, and refreshes GameView.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimePropView : ViewBase<TimePropView>
{
    public Image[] GoldImg;
    /// <summary>
    /// Start indexes 0, 1 and 2, so this needs at least three entries, for the 4-hour, 24-hour and
    /// 48-hour offers in that order.
    /// </summary>
    public Text[] Gold;
    void Start()
    {
        // Each amount is the per-second rate times the period in seconds: a rate of 10 gives 10 *
        // 4 * 60 * 60 = 144000. The labels use the rate at Start time, while the click handlers
        // recompute it when clicked.
        this.Gold[0].text = ViewBase<GameView>.Instance.GoldConversion(ViewBase<GameView>.Instance.m_SecGold * 4 * 60 * 60);
        this.Gold[1].text = ViewBase<GameView>.Instance.GoldConversion(ViewBase<GameView>.Instance.m_SecGold * 24 * 60 * 60);
        this.Gold[2].text = ViewBase<GameView>.Instance.GoldConversion(ViewBase<GameView>.Instance.m_SecGold * 48 * 60 * 60);
        // Every gold icon gets the same sprite, chosen by whether the theme id equals
        // ThemeObject.新手主题.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            for(int i = 0; i < GoldImg.Length; i++)
            {
                GoldImg[i].sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_gold_1");
            }
        }
        else
        {
            for (int i = 0; i < GoldImg.Length; i++)
            {
                GoldImg[i].sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            }
        }
    }

    void Update()
    {
       
    }

    public void ClickFourHour()
    {
        // addDiamond's boolean result gates the whole reward: when it returns false, no gold,
        // popup, sound or vibration follows.
        if (ControlsBase<UserBaseInfoControl>.Instance.addDiamond(-5))
        {
            // Gold is added before RefreshView, so the refreshed GameView shows the new total.
            ControlsBase<UserBaseInfoControl>.Instance.addGold(ViewBase<GameView>.Instance.m_SecGold * 4 * 60 * 60);
            // The popup must contain the child paths background/reward and background/num, which
            // are looked up by name below.
            GameObject obj = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
            obj.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
            obj.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
            obj.transform.Find("background").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ViewBase<GameView>.Instance.m_SecGold * 4 * 60 * 60);
            ViewBase<GameView>.Instance.RefreshView();
            AudioManager.PlayEffectAudio("lvup", false, false);
            ViewBase<GameView>.Instance.Vibration();
        }
    }
    /// <summary>
    /// Same flow as ClickFourHour, costing 25 diamonds for 24 hours of gold.
    /// </summary>
    public void ClickOneDay()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.addDiamond(-25))
        {
            ControlsBase<UserBaseInfoControl>.Instance.addGold(ViewBase<GameView>.Instance.m_SecGold * 24 * 60 * 60);
            GameObject obj = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
            obj.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
            obj.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
            obj.transform.Find("background").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ViewBase<GameView>.Instance.m_SecGold * 24 * 60 * 60);
            ViewBase<GameView>.Instance.RefreshView();
            AudioManager.PlayEffectAudio("lvup", false, false);
            ViewBase<GameView>.Instance.Vibration();
        }
    }
    /// <summary>
    /// Same flow as ClickFourHour, costing 40 diamonds for 48 hours of gold.
    /// </summary>
    public void ClickTwoDay()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.addDiamond(-40))
        {
            ControlsBase<UserBaseInfoControl>.Instance.addGold(ViewBase<GameView>.Instance.m_SecGold * 48 * 60 * 60);
            GameObject obj = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
            obj.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
            obj.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
            obj.transform.Find("background").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ViewBase<GameView>.Instance.m_SecGold * 48 * 60 * 60);
            ViewBase<GameView>.Instance.RefreshView();
            AudioManager.PlayEffectAudio("lvup", false, false);
            ViewBase<GameView>.Instance.Vibration();
        }
    }
}
