/*
 * Stress test that asks LoadManager for two copies of the coin_102 prefab every frame; each loaded
 * copy is parented beside this object at unit scale and at a random point in a 1280 × 720 area.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Diagnostics;
using System;

public class testdd : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    void AddCoin(UnityEngine.Object obj, object data)
    {
        var block = Instantiate(obj) as GameObject;
        // Integer Random.Range excludes its upper bound, so x falls in -640..639 and y in
        // -360..359 around the parent's origin.
        var x = UnityEngine.Random.Range(0, 1280) - 640;
        var y = UnityEngine.Random.Range(0, 720) - 360;
        block.transform.parent = transform.parent;
        block.transform.localScale = new Vector3(1, 1, 1);
        block.transform.localPosition = new Vector3(x, y, 0);
    }
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < 2; i++)
        {
            LoadManager.LoadPrefab(LoadManager.PATH_PREFAB_POOL + "coin_102", AddCoin);
        }
    }
}
