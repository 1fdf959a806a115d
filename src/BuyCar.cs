/*
 * Drives a quick-buy button that offers the highest car level the player can afford among up to
 * five levels below the highest unlocked one. Two seconds after start it seeds Sender.Gold from
 * the stored gold and re-evaluates on every gold change. A click passes the chosen level to
 * GameView.BuyCar2 unless the guide is at steps 3–7.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using UniRx;

public class BuyCar : MonoBehaviour
{
	Button mBtn;
	Image mCarIcon;
	Text mGoldText;

	int mBuyCarLv = 1;

	int BuyCarLv
	{
		get
		{
			return mBuyCarLv;
		}
		set 
		{
			mBuyCarLv = value; 
			// LastBuyCarLv starts at 0, so the first assignment always loads the icon, while
			// repeats skip the Resources load. Levels 55 and up use plane_ sprites.
			if (mBuyCarLv == LastBuyCarLv)
			{
				return;
			}
			LastBuyCarLv = mBuyCarLv;
			string IconName = mBuyCarLv >= 55 ? "plane_" + mBuyCarLv : "Car_Parking_" + mBuyCarLv;
			mCarIcon.sprite = Resources.Load<Sprite>("Texture/UI/Car_Parking/" + IconName);
			mCarIcon.SetNativeSize();
			CarLvText.text = mBuyCarLv.ToString();
		}
	}

	//判断上一次的数量 跟这一次是否一致
	int LastBuyCarLv;

	public static double BuyCarGolds
	{
		get;
		private set;
	}
	public Text CarLvText;

	private void Start()
	{
		mCarIcon = transform.Find("carIcon").GetImage();
		mGoldText = transform.Find("num").GetText();
		mBtn = GetComponent<Button>();
		mBtn.onClick.RemoveAllListeners();

		Observable.Timer(TimeSpan.FromSeconds(2))
			.Subscribe(_ => 
			{
				RefreshView(ControlsBase<UserBaseInfoControl>.Instance.getGold());
				Sender.Gold.Value = ControlsBase<UserBaseInfoControl>.Instance.getGold();
				Sender.Gold.Subscribe(value => 
				{
					RefreshView(value);
				}).AddTo(this);
			}).AddTo(this);
		mBtn.onClick.AddListener(() =>
		{
			if (GuidePanel.Instance!=null&& GuidePanel.Instance.GetGuideIndex>=3&&GuidePanel.Instance.GetGuideIndex<=7)
			{
				ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
				return;
			}
			ViewBase<GameView>.Instance.BuyCar2(BuyCarLv, false);
			if (GuidePanel.Instance!=null)
			{
				GuidePanel.Instance.ClickGuide(0f);
			}
		});
	}
	bool mIsShowAdIcon;
	private void RefreshView(double golds)
	{
		int highestUnlockCarLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
		// Example: unlocked level 8 checks levels 7 down to 3; unlocked level 1 clamps both ends
		// to 1 and checks only level 1.
		int mMax = highestUnlockCarLv - 1;
		int mMin = highestUnlockCarLv - 5;
		mMax = mMax <= 0 ? 1 : mMax;
		mMin = mMin <= 0 ? 1 : mMin;

		mIsShowAdIcon = true;
		double TheCarPrice = 0;
		for (int i = mMax; i >= mMin; i--)
		{
			TheCarPrice = CarPrice.Instacen.GetCarPrice(i);

			BuyCarGolds = TheCarPrice;
			if (golds >= TheCarPrice)
			{
				BuyCarLv = i;
				mIsShowAdIcon = false;
				break;
			}
		}
		mGoldText.text = ViewBase<GameView>.Instance.GoldConversion(TheCarPrice);
		// If nothing is affordable, BuyCarLv keeps its old value, the price shown is the lowest
		// checked level's, and the button is hidden.
		if (mIsShowAdIcon)
		{
			transform.HideCanvasGroup();
		}
		else
		{
			transform.ShowCanvasGroup();
		}
	}
}
