/*
 * A ButtonControl singleton whose lifecycle hooks and Init are empty; bindSound only writes the
 * given object's name to the log.
 */
using UnityEngine;
using DG.Tweening;
using Util;
using UnityEngine.UI;
using Engine.Utils;
using GameLogic;


public class ButtonControl : ControlsBase<ButtonControl>
{
    void Start()
    {
    }

    void Update()
    {
    }



    public void Init()
    {
        

    }

    public void bindSound(GameObject btn)
    {
        Debug.Log(btn.name);
    }


}
