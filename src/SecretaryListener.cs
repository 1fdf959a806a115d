/*
 * Components that react to shared static reactive values held in Sender. SecretaryListener runs
 * its action list whenever mSecretaryValue emits, but only if IsSecrary is true at that moment.
 * Sender holds the values that the other listeners read and subscribe to.
 */
using OfflineGame;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SecretaryListener : MonoBehaviour
{

    public object mDataObject;

    System.Action mAction;
    public bool IsSecrary;

    void Start()
    {
        Secretary();
        MapListener();
    }

    /// <summary>
    /// Actions are combined into one delegate; pass isClean to replace the list instead of adding
    /// to it.
    /// </summary>
    public void SettingAction(System.Action action,bool isClean = false)
    {
        if (isClean)
        {
            mAction = null;
        }
        mAction += action;
    }

    void Secretary()
    {
        // ReactiveProperty replays its current value on subscribe, so mAction can fire immediately
        // in Start. The subscription ends when this object is destroyed.
        Sender.mSecretaryValue
            .Where(_ => IsSecrary)
            .Subscribe(value =>
            {
                if (mAction != null)
                {
                    mAction();
                }
            }).AddTo(this);

    }

    void MapListener()
    {
        Sender.IsUpdateScense.Subscribe(a =>
        {
            int mapId = MapContral.Intance.UsingMapID;
            int lv = MapContral.Intance.HourseLv;

        }).AddTo(this);
    }
}

/// <summary>
/// Static reactive values shared across the game. PlayerLv starts with the level read from
/// UserBaseInfoControl when Sender's static fields are initialized.
/// </summary>
public class Sender
{

    public static ReactiveProperty<int> mSecretaryValue = new ReactiveProperty<int>();
    public static ReactiveProperty<int> PlayerLv = new ReactiveProperty<int>(ControlsBase<UserBaseInfoControl>.Instance.getLv());

    public static ReactiveProperty<bool> IsUpdateScense = new ReactiveProperty<bool>();
    

    


    public static ReactiveProperty<double> ConverCoin = new ReactiveProperty<double>();
    public static ReactiveProperty<double> Gold = new ReactiveProperty<double>();

    public static ReactiveProperty<int> UnlockCarLv = new ReactiveProperty<int>();
    public static ReactiveProperty<bool> UnlockCarLvGetReward = new ReactiveProperty<bool>();
}
