/*
 * Lists vehicles for levels 1 to 90 and lets the player buy them. On the first OnEnter, the first
 * row under the scroll content is used as a template and cloned into 90 rows, each stored in
 * mDic_car by level; every later OnEnter redraws the same rows. A row is unlocked when its level
 * is at most getUnlockCarLv, and it is priced with CarPrice and paid for in gold. The one
 * exception is the row whose level equals getUnlockCarLv, which is bought by watching a rewarded
 * ad. After drawing, the view scrolls to the first locked row and makes each button's layout group
 * lay out again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CarShopPanel : BasePanel
{
  public Sprite[] Sprite_Btns;

  public Sprite[] Sprite_Rewards;

  public Sprite[] Icons;

  public Sprite[] Sprite_BtnStatue;

  public Sprite[] Sprite_Btn_video;

  private bool AutoCheckBuy;

  private List<Transform> mCarList;

  private int VideoCar;

  /// <summary>
  /// Stays null until the first PanelSetting; Skip returns early while it is null.
  /// </summary>
  private Dictionary<int, ItemInfo> mDic_car;

  private void mStart()
  {
    PanelSetting();
    var mClose = transform.Find("BG/Close");
    // mStart runs on every OnEnter, so old listeners are removed first, leaving one PopPanel per
    // click.
    mClose.GetButton().onClick.RemoveAllListeners();
    mClose.GetButton().onClick.AddListener(delegate { UIPanelManager.Instance.PopPanel(); });
  }

  public override void OnEnter()
  {
    base.OnEnter();
    mStart();
    Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(delegate { Skip(); });
    var tBg = transform.Find("BG");
    tBg.localScale = Vector3.zero;
    DOTween.Sequence().Append(tBg.DOScale(ShowScale, EnterTime))
      .Append(tBg.DOScale(Vector3.one, EnterResTime)).AppendCallback(delegate
        { SpeedUpView.HideMessAD(); });
  }

  public override void OnExit()
  {
    base.OnExit();
  }

  private void Skip()
  {
    if (mDic_car == null)
      return;
    Transform mTran = null;
    foreach (var item in mDic_car)
      if (!item.Value.isUnlock)
      {
        mTran = item.Value.mTrans;
        break;
      }

    if (mTran != null)
    {
      // For a locked row at anchored y -1200, the content moves to y 700, which leaves that row
      // 500 units below the content's anchor point.
      var scrollMove = -mTran.GetComponent<RectTransform>().anchoredPosition.y - 500f;
      mTran.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, scrollMove);
    }
  }

  private void PanelSetting()
  {
    var mContent = transform.Find("BG/Scroll View/Viewport/Content");
    if (mDic_car == null)
    {
      mDic_car = new Dictionary<int, ItemInfo>();
      mCarList = new List<Transform>(90);
      var mItem = mContent.GetChild(0);
      for (var i = 0; i < 90; i++)
      {
        // Row 0 reuses the template itself and the rest are copies under the same content, so the
        // list holds 90 rows for levels 1 to 90.
        var carTran = i == 0 ? mItem : UnityEngine.Object.Instantiate(mItem, mContent, false);
        var carLv = i + 1;
        mCarList.Add(carTran);
        var info = new ItemInfo
        {
          mTrans = carTran,
          mLv = carLv
        };
        mDic_car.Add(carLv, info);
        CarItem(info);
      }
    }
    else
    {
      foreach (var item in mDic_car) CarItem(item.Value);
    }

    Observable.Timer(TimeSpan.FromSeconds(0.15f)).Subscribe(delegate
    {
      for (var i = 0; i < mContent.childCount; i++)
      {
        // Turning the group off and on again makes it lay out the button's children anew after
        // their texts and sprites changed.
        var mLayoutGroup = mContent.GetChild(i).Find("Button").GetComponent<HorizontalLayoutGroup>();
        mLayoutGroup.enabled = false;
        mLayoutGroup.enabled = true;
      }
    });
  }

  private void CarItem(ItemInfo info)
  {
    var mTran = info.mTrans;
    var carLv = info.mLv;
    mTran.Find("Lv").GetChiText().text = carLv.ToString();
    // Both bars start empty so that locked rows show no stats; the unlocked branch below fills
    // them.
    mTran.Find("Info/Speed/slider/value").GetImage().fillAmount = 0;
    mTran.Find("Info/Get/slider/value").GetImage().fillAmount = 0;
    var isUnlock = IsUnlockCar(carLv);
    info.isUnlock = isUnlock;
    // Level 54 loads Car_Parking_54 into the car icon and level 55 loads plane_55 into the plane
    // icon; locked rows show the _m variant instead.
    var carFile = carLv > 54 ? "plane_" + carLv : "Car_Parking_" + carLv;
    mTran.Find("PlaneIcon_m").HideCanvasGroup();
    mTran.Find("carIcon_m").HideCanvasGroup();
    if (carLv >= 55)
    {
      mTran.Find("PlaneIcon").ShowCanvasGroup();
      mTran.Find("carIcon").HideCanvasGroup();
      mTran.Find("PlaneIcon").GetImage().sprite = Resources.Load<Sprite>("Texture/UI/Car_Parking/" + carFile);
      if (!isUnlock)
      {
        mTran.Find("PlaneIcon_m").ShowCanvasGroup();
        mTran.Find("PlaneIcon").HideCanvasGroup();
      }
    }
    else
    {
      mTran.Find("carIcon").GetImage().sprite = Resources.Load<Sprite>("Texture/UI/Car_Parking/" + carFile);
      mTran.Find("PlaneIcon").HideCanvasGroup();
      mTran.Find("carIcon").ShowCanvasGroup();
      if (!isUnlock)
      {
        mTran.Find("carIcon").HideCanvasGroup();
        mTran.Find("carIcon_m").ShowCanvasGroup();
      }
    }


    var btn = mTran.Find("Button");
    var carPrice = CarPrice.Instacen.GetCarPrice(carLv);

    if (isUnlock)
    {
      btn.Find("Text").GetText().text = GameView.Instance.GoldConversion(carPrice);
      btn.Find("Text").gameObject.SetActive(true);
      btn.Find("video").gameObject.SetActive(false);
      btn.Find("Image").gameObject.SetActive(true);
      btn.GetImage().sprite = Sprite_Btns[0];
      // Speed fills at level/70 and earnings at level/90: level 35 gives 0.5 and about 0.39, and
      // from level 70 on the speed bar is full.
      mTran.Find("Info/Speed/slider/value").GetImage().fillAmount = carLv / 70.0f;
      mTran.Find("Info/Get/slider/value").GetImage().fillAmount = carLv / 90.0f;
      btn.GetButton().enabled = true;
    }
    else
    {
      btn.Find("Text").gameObject.SetActive(false);
      btn.Find("Image").gameObject.SetActive(false);
      btn.Find("video").gameObject.SetActive(true);
      btn.Find("video").GetImage().sprite = Sprite_Btn_video[1];
      btn.GetImage().sprite = Sprite_Btns[1];
    }

    var isVideo = IsGetCarByVideo(carLv);
    // This is true only for the row whose level equals getUnlockCarLv, which is also unlocked, so
    // its gold-price look gets replaced by the video button.
    if (isVideo)
    {
      VideoButtonSetting(btn);
      VideoCar = carLv;
    }
    else
    {
      // Locked rows are disabled here, because the locked branch above leaves Button.enabled
      // untouched.
      btn.GetButton().enabled = isUnlock;
      btn.Find("Image").GetImage().sprite = Sprite_BtnStatue[0];
      btn.Find("Image").GetImage().SetNativeSize();
    }

    // CarItem runs again on every OnEnter, so the row's previous listener is removed before the
    // new one is added.
    btn.GetButton().onClick.RemoveAllListeners();
    btn.GetButton().onClick.AddListener(delegate
    {
      if (isVideo)
        Util.Singleton<AdControl>.Instance.ShowRwAd("shop_video", delegate
        {
          Debug.Log("广告购买汽车");
          UserBaseInfoControl.Instance.m_UserInfo.TodayWatchAd++;
          UserBaseInfoControl.Instance.m_UserInfo.CountAds++;
          GameView.Instance.BuyCar2(carLv, true);
          UserBaseInfoControl.Instance.m_UserInfo.TodayShopBuyCar++;
        }, delegate { PopDialogControl.Instance.popTipsView("广告未展示或跳过"); });
      else if (UserBaseInfoControl.Instance.getGold() >= CarPrice.Instacen.GetCarPrice(carLv))
      {
        UserBaseInfoControl.Instance.m_UserInfo.TodayShopBuyCar++;

        GameView.Instance.BuyCar2(carLv);
        btn.Find("Text").GetText().text =
          GameView.Instance.GoldConversion(CarPrice.Instacen.GetCarPrice(carLv));
      }
      else
      {
        PopDialogControl.Instance.popTipsView("当前金币不足");
      }
    });
  }

  private void CheckVideoCar(Transform mtran, int carLv)
  {
  }

  private bool IsGetCarByVideo(int carlv)
  {
    return carlv == UserBaseInfoControl.Instance.getUnlockCarLv();
  }

  private void VideoButtonSetting(Transform mbt)
  {
    mbt.Find("Text").gameObject.SetActive(false);
    mbt.Find("video").gameObject.SetActive(true);
    mbt.Find("Image").GetImage().sprite = Sprite_BtnStatue[2];
    mbt.Find("Image").GetImage().SetNativeSize();
    mbt.Find("video").GetImage().sprite = Sprite_Btn_video[0];
    mbt.Find("video").GetImage().SetNativeSize();
    mbt.Find("Image").gameObject.SetActive(true);
  }

  private bool IsUnlockCar(int carlv)
  {
    return carlv <= UserBaseInfoControl.Instance.getUnlockCarLv();
  }

  private class ItemInfo
  {
    public Transform mTrans;
    public int mLv;

    public bool isUnlock;
  }
}
