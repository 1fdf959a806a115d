/*
 * Drop target: OnDrop logs the drop, returns at once when GameView has no picked car (m_PickCarId
 * 0), and otherwise fetches every road car from RoadControl.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartArea : MonoBehaviour, IDropHandler
{
    Canvas canvas;

    void Start()
    {
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
    }

    void Update()
    {

    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("StartArea:OnDrop");
        if (ViewBase<GameView>.Instance.m_PickCarId == 0)
            return;
        List<RoadCar> roadCarList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
    }
}
