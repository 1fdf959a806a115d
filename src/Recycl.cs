/*
 * Acts as the drop target where a dragged car is sold. It hides every park-space tip and the
 * recycle spot and clears the drag flag. It then refuses the drop if no car is held or the car is
 * at the unlock level. Otherwise it frees the car's park space, pays part of its price in gold and
 * destroys the car. It removes the car from the theme's dictionary, clears the pick and refreshes
 * the view. Last, it shows a sale effect for one second and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Util;
public class Recycl : MonoBehaviour,IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        
        foreach (var item in CarParkControl.Instance.m_dictParkSpaceObj)
        {
            item.Value.transform.Find("tips").gameObject.SetActive(false);
        }
        GameView.Instance.HideRecycle();
        GameView.Instance.m_IsDrag = false;

        // An m_PickCarId of 0 means no car is held; the UI hiding above still runs, so a drop
        // without a car leaves nothing visible.
        if (GameView.Instance.m_PickCarId == 0)
        {
            return;
        }
        // Cars at or above the unlock level are refused with a tip, so the highest car cannot be
        // sold.
        if((UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题 ? CarControl.Instance.m_dictCarObj : CarControl.Instance.m_dictBeachCarObj)[GameView.Instance.m_PickCarId].m_CarLv>= UserBaseInfoControl.Instance.getUnlockCarLv())
        {
            PopDialogControl.Instance.popTipsView("不能回收最高等级");
            return;
        }
        GameView.Instance.m_IsChange = false;
        // 回收播放的声音
        AudioManager.PlayEffectAudio("lvup", false);
        // 回收震动
        GameView.Instance.Vibration();
        // Theme 0 frees the park space and destroys the car through m_dictCarObj; any other theme
        // uses m_dictBeachCarObj for those steps.
        if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            CarParkControl.Instance.m_dictParkSpaceObj[CarControl.Instance.m_dictCarObj[GameView.Instance.m_PickCarId].m_ParkSpaceId].m_CarId = 0;
            
            int carLv = CarControl.Instance.m_dictCarObj[GameView.Instance.m_PickCarId].m_CarLv;
            double carPrice = CarPrice.Instacen.GetCarPrice(carLv);

            // A sale pays one hundredth of the price: a car priced 5000 adds 50 gold.
            UserBaseInfoControl.Instance.addGold(carPrice / 100);
           
            Destroy(CarControl.Instance.m_dictCarObj[GameView.Instance.m_PickCarId].gameObject);
            CarControl.Instance.m_dictCarObj.Remove(GameView.Instance.m_PickCarId);
            GameView.Instance.m_IsTouchCar = false;
        }
        else
        {
            CarParkControl.Instance.m_dictParkSpaceObj[CarControl.Instance.m_dictBeachCarObj[GameView.Instance.m_PickCarId].m_ParkSpaceId].m_CarId = 0;

            int carLv = CarControl.Instance.m_dictBeachCarObj[GameView.Instance.m_PickCarId].m_CarLv;
            double carPrice = CarPrice.Instacen.GetCarPrice(carLv);

            UserBaseInfoControl.Instance.addGold(carPrice / 100);

            Destroy(CarControl.Instance.m_dictBeachCarObj[GameView.Instance.m_PickCarId].gameObject);
            CarControl.Instance.m_dictBeachCarObj.Remove(GameView.Instance.m_PickCarId);
        }
        
        GameView.Instance.m_PickCarId = 0;
        GameView.Instance.RefreshView();
        GameObject effect = null;
        if(UserBaseInfoControl.Instance.getThemeId()==(int)ThemeObject.新手主题)
        {
             effect = Instantiate<GameObject>(ResourcesLoad.Load<GameObject>("Prefab/Effect/Sale_Car_Effect_01"));
        }
        else
        {
             effect = Instantiate<GameObject>(ResourcesLoad.Load<GameObject>("Prefab/Effect/Beach_Effect/Beach_Sale_Car_Effect"));

        }
        effect.transform.SetParent(transform, false);
        Sequence sequence = DOTween.Sequence();
        // The effect is removed after an interval of 1 multiplied by Time.timeScale.
        sequence.AppendInterval(1*Time.timeScale);
        sequence.AppendCallback(() =>
        {
            Destroy(effect);
        });

        // 保存数据
        Singleton<SaveDataManager>.Instance.SaveDate();
       
    }
}
