/*
 * Runs a balloon that slides across the screen and, once tapped after the guide, grants one of
 * three random rewards and then hides for two minutes. Every timer is bound to this object with
 * AddTo, so they stop when it is destroyed. mIsShow is the shared flag that pauses the slide loop
 * while hidden, and CheckShowTip reveals the hand hint five seconds after each showing if the
 * balloon is still visible.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Balloon : MonoBehaviour
{
	public Transform mHander;
	float mMoveTime = 10;

	bool mIsShow=true;

	private void Start()
	{
		AutoMove();
		transform.GetButton().onClick.AddListener(() => 
		{
			Debug.Log(GuidePanel.Instance?.GetGuideIndex);
			if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex<=7)
			{
				ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
				return;
			}
			Click();
		});
		CheckShowTip();
	}
	private void CheckShowTip()
	{
		mHander.GetComponent<CanvasGroup>().alpha = 0;
		Observable.Timer(TimeSpan.FromSeconds(5))
			.Subscribe(_ =>
			{
				if (transform.IsShowCanvasGroup())
				{
					mHander.GetComponent<CanvasGroup>().alpha = 1;
				}
			}).AddTo(this);
	}

	private void AutoMove()
	{
		// The Interval period equals the tween length, so each slide ends as the next reset
		// starts; the first slide waits a full ten seconds.
		Observable.Interval(TimeSpan.FromSeconds(mMoveTime))
			.Where(_ => mIsShow)
			.Subscribe(_ =>
		{
			PosReset();
			transform.DOLocalMoveX(-600, mMoveTime).SetEase(Ease.Linear);
		}).AddTo(this);
	}
	Vector3 DefaultPos = new Vector3(600, 0, 0);
	private void PosReset()
	{
		transform.localPosition = DefaultPos;
	}
	private void Click()
	{
		// Range(0, 100) yields 0–99: 71–99 gives 200 coins, 61–70 gives 25, and 0–60 opens the
		// surprise box.
		var value = UnityEngine.Random.Range(0, 100);

		Debug.Log("气球点击value:" + value);

		if (value >70)
		{
			Debug.LogError("奖励两百钱币");
			ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.HotBallon, PanelType.WealPanel,
				new ConverCoin.ConverCoinInfo()
				{
					Describe = "气球奖励",
					Data = DateTime.Now.ToString(),
					number = 200,
				}, (callback) =>
				{
					// Here the daily count rises only when UpdateCoins reports true, unlike the
					// 25-coin branch, which counts at once.
					if (callback)
					{
						ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom += 1;
					}
				}, true);
		}
		else if (value>60)
		{
			ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom += 1;

			ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.HotBallon, PanelType.WealPanel,
				new ConverCoin.ConverCoinInfo()
				{
					Describe = "气球奖励",
					Data = DateTime.Now.ToString(),
					number = 25,
				}, (callback) =>
				{
					
				}, true);
		}
		else
		{
			SurpriseBox.SetInfo(4, 2, (times) =>
			{
				ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom += 1;

				// Two gives Reward_4_Car(8); any other value gives Reward_4_Car(4) and an
				// interstitial ad.
				if (times == 2)
				{
					GiftContral.Instance.Reward_4_Car(8);
				}
				else
				{
					GiftContral.Instance.Reward_4_Car(4);
					Util.Singleton<AdControl>.Instance.ShowIntAd("rqq");
				}
			});
		}

		mHander.GetComponent<CanvasGroup>().alpha = 0;
		mIsShow = false;
		transform.HideCanvasGroup();
		//重新开始时间
		Observable.Timer(TimeSpan.FromMinutes(2))
			.Subscribe(_ =>
			{
				mIsShow = true;
				transform.ShowCanvasGroup();
				CheckShowTip();
			}).AddTo(this);
	}
}
