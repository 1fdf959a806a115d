/*
 * Behaviour of one money truck on the road. Start marks the truck as running in CoinCar and gives
 * it an 11 to 17 s life. It also shows a cloud effect, turns on the body effect for the current
 * theme, and shows a guide hand after 5 s if the truck has not been clicked. A click plays a
 * sound, moves the coin burst effect to the truck and asks CoinCar.GetReward for the reward.
 * OnDestroy reports the truck as stopped, which starts CoinCar's next four-minute timer.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UniRx;
using UnityEngine.UI;


public class PigBonus : MonoBehaviour
{
    /// <summary>
    /// Neither of these two fields is read.
    /// </summary>
    private int m_ClickCount = 5;
    private float m_DeltaTime;

    //生存时间
    private float m_AliveTime;

    bool isClicked = false;

    private GameObject mGuide;

    private void Start()
    {
        // Reports true before anything else, and OnDestroy reports false. This pair is what
        // CoinCar's timers check.
        CoinCar.Instance.CoinCarIsRun(true);
        CheckIsShowGuide();
        // The truck leaves the road when its alive time is over, and the next one may come.
        m_AliveTime = UnityEngine.Random.Range(11f, 17f);
        Destroy(gameObject, m_AliveTime);
        GameObject Effect = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/Bonus_Cloud_Effect_01"));
        Effect.transform.SetParent(transform.parent, false);
        Effect.transform.localPosition = transform.localPosition;
        DOTween.Sequence().AppendInterval(2 * Time.timeScale).AppendCallback(() => { Destroy(Effect); });
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            transform.Find("Bonus_Body_Effect_01").gameObject.SetActive(true);
            transform.Find("Beach_Bonus_Body_Effect").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Bonus_Body_Effect_01").gameObject.SetActive(false);
            transform.Find("Beach_Bonus_Body_Effect").gameObject.SetActive(true);
        }
    }

    public void ClickBonus()
    {
        AudioManager.PlayEffectAudio("bonus", false, false);
        GameObject effect = null;
        // Takes the Coin_bomb object from EffectManager and moves it to the truck. It is destroyed
        // after 2 scaled seconds if it still exists, since a destroyed Unity object compares equal
        // to null.
        effect = EffectManager.Instance.Coin_bomb;

        effect.transform.SetParent(transform.parent, false);
        effect.transform.localPosition = transform.localPosition;
        DOTween.Sequence().AppendInterval(2 * Time.timeScale).AppendCallback(() =>
        {
            if (effect != null)
            {
                Destroy(effect);
            }
        });
        Override_ClickBouns();
    }

    public void Override_ClickBouns()
    {
        Debug.Log("点击运钞车");
        // Setting isClicked stops the pending guide from appearing. A hand already shown is
        // removed.
        isClicked = true;
        if (mGuide != null)
        {
            Destroy(mGuide);
        }
        // Only a successful special reward destroys the truck at once. The plain gold path leaves
        // it on the road until its life ends.
        CoinCar.Instance.GetReward(callback =>
        {
            if (callback)
            {
                Destroy(gameObject);
                Debug.Log("销毁运钞车");
            }
        }, coinClick =>
        {
            if (coinClick)
            {
                GameObject effect = EffectManager.Instance.Coin_bomb;
                // The effect is put under the truck, so it goes away with the truck if the truck
                // is destroyed before the 1 s delay.
                effect.transform.SetParent(transform);
                effect.transform.position = transform.position;
                GameObject gold =
                    GameObject.Instantiate(
                        ResourcesLoad.Load<GameObject>("Prefab/Goal/AddGold"));
                gold.transform.SetParent(transform);
                gold.transform.position = transform.position;
                gold.transform.localScale = Vector3.one;
                // The gold label is placed on the truck and then moved to the truck's parent, so
                // it outlives the truck. It shows GetCashTruckCountCoins formatted by
                // GoldConversion.
                gold.transform.SetParent(transform.parent);
                gold.transform.Find("num").GetText().text = ViewBase<GameView>.Instance.GoldConversion(LvInfo.Instance.GetCashTruckCountCoins());
                gold.AddComponent<CanvasGroup>();
                // Alpha drops to 0 at once, fades to 1 over 0.3 s, back to 0 over 0.3 s, and the
                // label is destroyed at 1 s.
                gold.GetComponent<CanvasGroup>().DOFade(0, 0);
                gold.GetComponent<CanvasGroup>().DOFade(1, 0.3f).OnComplete(() =>
                {
                    gold.GetComponent<CanvasGroup>().DOFade(0, 0.3f);
                });
                Destroy(gold, 1.0f);
                Destroy(effect, 1f);
            }
        });
    }


    private void OnDestroy()
    {
        CoinCar.Instance.CoinCarIsRun(false);
    }
    
    void CheckIsShowGuide()
    {
        // After 5 s, if the truck is unclicked and has no hand yet, a "Hander" prefab is made next
        // to it and told to follow it. AddTo(this) cancels the timer if the truck is destroyed
        // first.
        Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            if (!isClicked && mGuide == null)
            {
                mGuide = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Public/Hander"),
                    transform.parent, false);
                mGuide.GetComponent<GuideFollwo>().Target = transform;
            }
        }).AddTo(this);
    }
}
