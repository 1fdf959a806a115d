/*
 * Lets the player trade gold for car gold. The price of one unit depends on the active theme and
 * the player's gain level. Start fixes that price once by applying the matching type-3 gain
 * discount, picks the theme's gold icon and fills the three labels. The Add, Sub, Min and Max
 * handlers only change the amount m_CarGold and redraw the amount and total-cost labels.
 * ClickExchange charges amount times price through addGold and, if that succeeds, credits the
 * theme's car-gold balance and shows a reward popup. The handlers rely on the price Start
 * computed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyExchangeView : ViewBase<CurrencyExchangeView>
{
    public Text Rate;
    public Text CarGold;
    public Text Gold;
    /// <summary>
    /// Units of car gold to buy. Sub and Min keep it at 1 or more. ClickMax divides gold by price
    /// without rounding, so the amount can become fractional.
    /// </summary>
    double m_CarGold = 1;
    /// <summary>
    /// Gold cost of one unit. It starts at 10000 and Start lowers it for each gain entry that
    /// matches.
    /// </summary>
    double m_CarGoldRate = 10000;//转方块的时候倍数
    public Image goldImg_1, goldImg_2;
    private void Start()
    {
        if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // A gain level of 0 skips the discount, so the price stays 10000.
            if (UserBaseInfoControl.Instance.m_UserInfo.GainLv[2] > 0)
            {
                foreach (var item in CarControl.Instance.m_dictGainData)
                {
                    // Each type-3 entry whose level equals GainLv[2] takes its rate off the
                    // current price, so a rate of 0.2 turns 10000 into 8000. If several entries
                    // match, the cuts compound on the already reduced price.
                    if (item.Value.type == 3 && item.Value.lv == UserBaseInfoControl.Instance.m_UserInfo.GainLv[2])
                    {
                        //原始兑换金额 - 原始兑换金额*比例
                        m_CarGoldRate -= m_CarGoldRate * item.Value.rate;
                    }
                }
            }

            goldImg_1.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_gold_1");
            goldImg_2.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_gold_1");
        }
        else
        {

            // Other themes read BeachGainLv against the same gain table and use the beach gold
            // icon.
            if (UserBaseInfoControl.Instance.m_UserInfo.BeachGainLv[2] > 0)
            {
                foreach (var item in CarControl.Instance.m_dictGainData)
                {
                    if (item.Value.type == 3 && item.Value.lv == UserBaseInfoControl.Instance.m_UserInfo.BeachGainLv[2])
                    {
                        //原始兑换金额 - 原始兑换金额*比例
                        m_CarGoldRate -= m_CarGoldRate * item.Value.rate;
                    }
                }
            }

            goldImg_1.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            goldImg_2.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
        }

        // GoldConversion formats the unit price for display.
        Rate.text = "(" + GameView.Instance.GoldConversion(m_CarGoldRate);
        CarGold.text = m_CarGold.ToString();
        // The total cost shown is amount times unit price, which is 10000 for one unit with no
        // discount.
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }

    void Update()
    {

    }
    /// <summary>
    /// 点击购磚
    /// </summary>
    public void ClickExchange()
    {
        // The cost is passed to addGold as a negative value. Car gold is credited only when the
        // call returns true, so a refused charge leaves every balance and label as it was.
        if (UserBaseInfoControl.Instance.addGold(m_CarGold * -m_CarGoldRate))
        {
            if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                UserBaseInfoControl.Instance.m_UserInfo.CarGold += m_CarGold;
            }
            else
            {
                UserBaseInfoControl.Instance.m_UserInfo.BeachCarGold += m_CarGold;
            }
            GameObject go = PopDialogControl.Instance.popSecPageDialog("Prefab/New/ShowReward");
            go.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gold_02");
            go.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
            go.transform.Find("background").Find("num").GetComponent<Text>().text = GameView.Instance.GoldConversion(m_CarGold);
            // Redraws the main game view so the new balances show after the popup opens.
            GameView.Instance.RefreshView();

            AudioManager.PlayEffectAudio("lvup", false, false);
            GameView.Instance.Vibration();
        }
    }
    /// <summary>
    /// 最多一键购磚
    /// </summary>
    public void ClickMax()
    {
        if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Buys as many units as the theme's balance covers: 25000 gold at a price of 10000
            // gives 2.5. If less than one unit is affordable, the current amount is kept.
            if (UserBaseInfoControl.Instance.getGold() / m_CarGoldRate >= 1)
            {
                m_CarGold = UserBaseInfoControl.Instance.getGold() / m_CarGoldRate;
            }
        }
        else
        {
            if (UserBaseInfoControl.Instance.getBeachGold() / m_CarGoldRate >= 1)
            {
                m_CarGold = UserBaseInfoControl.Instance.getBeachGold() / m_CarGoldRate;
            }
        }
        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }
    /// <summary>
    /// 转1个
    /// </summary>
    public void ClickMin()
    {
        m_CarGold = 1;
        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }
    /// <summary>
    /// 增加
    /// </summary>
    public void ClickAdd()
    {
        if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Refuses the step when the next total would be more than the theme's current balance,
            // so Add never pushes the cost past what can be paid right now.
            if (UserBaseInfoControl.Instance.getGold() < (m_CarGold + 1) * m_CarGoldRate)
                return;
        }
        else
        {
            if (UserBaseInfoControl.Instance.getBeachGold() < (m_CarGold + 1) * m_CarGoldRate)
                return;
        }

        m_CarGold++;
        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }
    /// <summary>
    /// 减少
    /// </summary>
    public void ClickSub()
    {
        // Decrements and then clamps at 1, so 1.5 becomes 0.5 and then 1.
        m_CarGold--;
        if (m_CarGold < 1)
        {
            m_CarGold = 1;
        }

        CarGold.text = GameView.Instance.GoldConversion(m_CarGold);
        Gold.text = GameView.Instance.GoldConversion(m_CarGold * m_CarGoldRate);
    }
}
