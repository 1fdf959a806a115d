/*
 * Shrinks child particle systems on screens narrower than a 750 by 1334 reference. Awake records
 * each system's starting scale, and Start scales them by the aspect ratio.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIParticleScale : MonoBehaviour
{
    private List<ScaleData> scaleDatas;


    void Awake()
    {

        scaleDatas = new List<ScaleData>();
        // Passing true includes inactive children, so systems that are enabled later are scaled
        // too.
        ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var item in particles)
        {
            ScaleData scaledata = new ScaleData();
            scaledata.transform = item.transform;
            scaledata.beginScale = item.transform.localScale;

            scaleDatas.Add(scaledata);
        }
    }

    // Use this for initialization
    void Start()
    {
        //传入适配宽高
        float cwidth = 750;
        float cheight = 1334;
        float screenAspect = cwidth / cheight;
        float localAspect = (float)Screen.width / (float)Screen.height;
        foreach (var item in scaleDatas)
        {
            Transform trans = item.transform;
            // Skips entries whose object was destroyed between Awake and Start.
            if (trans != null)
            {
                //当前屏幕宽高比小于适配宽高比时按比例缩小
                if (localAspect < screenAspect)
                {
                    //相差多少倍
                    float multiple = localAspect / screenAspect;
                    trans.localScale = item.beginScale * multiple;
                }
                else
                {
                    // Screens as wide as the reference or wider keep the recorded scale.
                    trans.localScale = item.beginScale;
                }
            }
        }
    }

    class ScaleData
    {
        public Transform transform;
        public Vector3 beginScale = Vector3.one;
    }
}
