/*
 * Makes a UI marker follow a target: with no target it stays hidden at alpha 0, and with a target
 * it is shown and moved to the target's position every frame. A new target takes effect one second
 * after it is set.
 */
using System;
using UniRx;
using UnityEngine;
using static UnityEngine.UI.CanvasScaler;

public class GuideFollwo : MonoBehaviour
{
    Transform mTarget;
    // The target last asked for; a timer stores its own target only if it is still this one.
    Transform mRequestedTarget;
    public Transform Target
    {
        get { return mTarget; }
        set
        {
            // Null clears the target at once; a non-null target is stored by a one-second UniRx
            // timer, so the marker keeps its old state during that second.
            mRequestedTarget = value;
            if (value == null)
            {
                mTarget = null;
            }
            else
            {
                Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
                {
                    if (mRequestedTarget == value)
                    {
                        mTarget = value;
                    }
                });
            }
        }
    }

    CanvasGroup mCG;

    void Start()
    {
        mCG = this.GetComponent<CanvasGroup>();
        // Starts hidden so nothing shows before a target arrives; Update needs this CanvasGroup on
        // the same object.
        mCG.alpha = 0f;
    }

    void Update()
    {
        if (Target == null)
        {
            if (mCG.alpha > 0)
            {
                mCG.alpha = 0f;
            }
        }
        else
        {
            if (mCG.alpha < 1)
            {
                mCG.alpha = 1;
            }
            // Copies the world position every frame, so the marker tracks a moving target.
            transform.position = Target.position;
        }
    }
}
