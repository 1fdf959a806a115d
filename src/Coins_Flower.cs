/*
 * Plays reward fly-in effects from three pools of ten UI objects each: coins, converted coins and
 * flowers. Init must run first, because it loads the prefabs, builds a parent object under
 * UIPanelCavas and finds the coin target by hierarchy path; every Play method uses those. Each
 * effect pops items in 0.1 s apart at random offsets within 50 units of a start point, waits,
 * tweens them to a target and hides them. Because the pools are shared, an effect started before
 * the previous one finishes reuses and repositions the same objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class Coins_Flower
{
	#region 单例

	private static Coins_Flower mInstance;
	public static Coins_Flower Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new Coins_Flower();
			}
			return mInstance;
		}
	}

	#endregion

	private GameObject CoinsPre;
	private GameObject FlowerPre;
	private GameObject ConvertCoinPre;

	private GameObject Parent;

	private Transform CoinsTargetPoint;

	List<GameObject> CoinsList;
	List<GameObject> ConverList;
	List<GameObject> FlowerList;
	public void Init()
	{
		CoinsPre = Resources.Load<GameObject>("Prefab/Coin");
		FlowerPre = Resources.Load<GameObject>("Prefab/Flower");
		ConvertCoinPre = Resources.Load<GameObject>("Prefab/ConverCoin");

		Parent = new GameObject("Coin_FlowerAni");
		Parent.AddComponent<RectTransform>();
		Parent.transform.SetParent(GameObject.Find("UIPanelCavas").transform);
		Parent.transform.localPosition = Vector3.zero;
		Parent.transform.localScale = Vector3.one;

		CoinsTargetPoint = GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Mid/totalGold/gold");

		CoinsList = new List<GameObject>(10);
		for (int i = 0; i < 10; i++)
		{
			GameObject item = GameObject.Instantiate<GameObject>(CoinsPre, Parent.transform, false);
			CoinsList.Add(item);
			item.transform.HideCanvasGroup();
		}

		ConverList = new List<GameObject>(10);
		for (int i = 0; i < 10; i++)
		{
			GameObject item = GameObject.Instantiate<GameObject>(ConvertCoinPre, Parent.transform, false);
			ConverList.Add(item);
			item.transform.HideCanvasGroup();
		}

		FlowerList = new List<GameObject>(10);
		for (int i = 0; i < 10; i++)
		{
			GameObject item = GameObject.Instantiate<GameObject>(FlowerPre, Parent.transform, false);
			FlowerList.Add(item);
			item.transform.HideCanvasGroup();
		}
	}

	public void PlayerCoinsAni(Action<bool> callback = null)
	{
		Vector3 starPoint = Vector3.zero;
		// Moving the parent to last sibling draws the coins above the other UI under the same
		// canvas.
		Parent.transform.SetAsLastSibling();

		for (int i = 0; i < CoinsList.Count; i++)
		{
			var item = CoinsList[i];
			// Item i appears at i*0.1 s and flies 1.5 s later; with ten coins at timeScale 1, the
			// last appears at 0.9 s and arrives near 2.9 s.
			Observable.Timer(TimeSpan.FromSeconds(i * 0.1f * Time.timeScale)).Subscribe(_ =>
			{
				item.transform.localScale = Vector3.zero;
				item.ShowCanvasGroup();
				item.transform.DOScale(Vector3.one, 0.5f * Time.timeScale);
				item.transform.localPosition = starPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
				Observable.Timer(TimeSpan.FromSeconds(1.5f * Time.timeScale)).Subscribe(_1 =>
				{
					item.transform.DOMove(CoinsTargetPoint.position, 0.5f * Time.timeScale).OnComplete(delegate
				   {
					   item.HideCanvasGroup();
				   });
				});
			});
		}

		// The caller's next step runs when the last coin starts flying, as the exchange coins' tally does.
		if (callback != null)
			Observable.Timer(TimeSpan.FromSeconds(CoinsList.Count * 0.1f * Time.timeScale + 1.5f * Time.timeScale))
				.Subscribe(_ => callback(true));
	}

	public void PlayConvertCoinAni()
	{
		// Converted coins fly to the top progress bar icon, and the displayed converted-coin total
		// then counts up.
		PlayerCoinsAni(ConverList, GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Top/progress/Image (1)").transform.position);
	}
	private void PlayerCoinsAni(List<GameObject> mList, Vector3 targetPos)
	{
		Vector3 starPoint = Vector3.zero;
		Parent.transform.SetAsLastSibling();
		for (int i = 0; i < mList.Count; i++)
		{
			var item = mList[i];
			Observable.Timer(TimeSpan.FromSeconds(i * 0.1f * Time.timeScale)).Subscribe(_ =>
			{
				item.transform.localScale = Vector3.zero;
				item.ShowCanvasGroup();
				item.transform.DOScale(Vector3.one, 0.5f * Time.timeScale);
				item.transform.localPosition = starPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
				Observable.Timer(TimeSpan.FromSeconds(1.5f * Time.timeScale)).Subscribe(_1 =>
				{
					item.transform.DOMove(targetPos, 0.5f * Time.timeScale).OnComplete(delegate
				   {
					   item.HideCanvasGroup();
				   });
				});
			});
		}

		// Fires 0.1 s after the last item begins flying: 10*0.1+1.5 = 2.5 s at timeScale 1, while
		// the last launch is at 2.4 s.
		Observable.Timer(TimeSpan.FromSeconds(mList.Count *0.1f* Time.timeScale+1.5f* Time.timeScale))
			.Subscribe(_ =>
		{
			PlayCoinTextAni();
		});
	}
	private void PlayCoinTextAni()
	{
		double targetNumber = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.ConverCoin;
		// Drops the displayed value 50 below the stored total, then fifty ticks 0.01 s apart add 1
		// each. A total of 1200 shows 1150 and climbs back to 1200 in about half a second. These
		// delays are not scaled by timeScale.
		Sender.ConverCoin.Value = targetNumber - 50;

		for (int i = 0; i < 50; i++)
		{
			Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(_ =>
			{
				Sender.ConverCoin.Value += 1;
			});
		}
	}


	public void PlayerFlowerAni(Vector3 startPoint, int number)
	{
		Parent.transform.SetAsLastSibling();
		// Requests for more flowers than the pool holds are capped, so asking for 15 plays 10.
		number = number > FlowerList.Count ? FlowerList.Count : number;

		Transform mParent;
		var HelperPanelTransform = GameObject.Find("UIPanelCavas").transform.Find("HelperPanel(Clone)");
		// Flowers head to the helper panel icon while that panel is shown, otherwise to the Helper
		// object under Anchor_Bottom; either lookup may return null.
		if (HelperPanelTransform != null && HelperPanelTransform.IsShowCanvasGroup())
		{
			mParent = HelperPanelTransform.Find("BG/ShowProp/Icon");
		}
		else
		{
			mParent = GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Bottom/Helper");
		}
		if (mParent == null) 
		{
			Debug.LogError("kong");
			return;
		}
		for (int i = 0; i < number; i++)
		{
			var item = FlowerList[i];
			Observable.Timer(TimeSpan.FromSeconds(i * 0.1f * Time.timeScale))
				.Subscribe(_ =>
				{
					item.transform.localScale = Vector3.zero;
					item.ShowCanvasGroup();
					item.transform.DOScale(Vector3.one, 0.5f * Time.timeScale);
					item.transform.localPosition = startPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
					// The flight delay grows with the count, so all flowers are out before any
					// moves. With 5 flowers each waits 1.0 s, so flower 0 flies at 1.0 s and
					// flower 4 at 1.4 s.
					Observable.Timer(TimeSpan.FromSeconds((0.5f + number * 0.1f) * Time.timeScale))
					.Subscribe(_1 =>
					{
						item.transform.DOMove(mParent.position, 0.5f * Time.timeScale).OnComplete(delegate
						{
							item.HideCanvasGroup();
						});
					});
				});
		}
	}
}
