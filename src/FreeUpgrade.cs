/*
 * Shows a popup with a vehicle beside its next level. On entering, the background grows from zero
 * to ShowScale, settles at normal size, and only then shows the ad through SpeedUpView. On
 * leaving, the ad is hidden and the panel is destroyed. PlayAnimation must be called with the
 * current level to fill both images, and ClickClose hands closing to UIPanelManager.PopPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class FreeUpgrade : BasePanel
{
	public Image m_Car;
	public Image m_UpgradeCar;
	public Image m_Arrow;

	public	override void OnEnter()
	{
		base.OnEnter();
		Transform bg = transform.Find("background");
		// Starting at zero means both tweens play in full before the ad callback runs.
		bg.localScale = Vector3.zero;		
		DOTween.Sequence()
			.Append(bg.DOScale(ShowScale,EnterTime))
			.Append(bg.DOScale(Vector3.one,EnterResTime)).AppendCallback(() => SpeedUpView.ShowMessAD());
	}

	public	override  void OnExit()
	{
		base.OnExit();
		SpeedUpView.HideMessAD();
		UIPanelManager.Instance.DestroyPanel(PanelType.FreeUpgrade);
	}

	public void PlayAnimation(int lv)
	{
		// Theme 0 takes icons from ParkSpace. Any other theme loads numbered beach sprites, so lv
		// 3 loads the sprites ending in 3 and 4.
		if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)//Bus
		{
			m_Car.sprite = ParkSpace.GetParkIcon(lv);
			m_UpgradeCar.sprite = ParkSpace.GetParkIcon(lv+1);
		}
		else//Beach
		{
			m_Car.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + lv);
			m_UpgradeCar.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + (lv + 1));
		}

		// Each image takes the pixel size of its new sprite.
		m_Car.SetNativeSize();
		m_UpgradeCar.SetNativeSize();
	}
	
	public	void ClickClose()
	{
		UIPanelManager.Instance.PopPanel();
	}
}
