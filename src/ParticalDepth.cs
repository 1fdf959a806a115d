/*
 * Every frame it walks all descendants. For each one holding a ParticleSystem or
 * SkeletonAnimation, it adjusts the sorting order of every Renderer below it relative to order.
 */
using UnityEngine;
using Spine.Unity;

public class ParticalDepth : MonoBehaviour
{
    public int order = 0;

    void OnEnable()
    {

    }

    void Update()
    {
        Transform[] childrens = GetComponentsInChildren<Transform>();
        foreach (Transform item in childrens)
        {
            if (item.GetComponent<ParticleSystem>() != null || item.GetComponent<SkeletonAnimation>() != null)
            {
                Renderer[] renderers = item.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renderers)
                {
                    // With a non-negative order, a renderer below it gets order added: order 10
                    // lifts sortingOrder 3 to 13 and leaves 12 alone. A negative order overwrites
                    // every sortingOrder.
                    if (order >= 0)
                    {
                        if (render.sortingOrder < order)
                        {
                            render.sortingOrder += order;

                        }
                    }
                    else
                    {
                        render.sortingOrder = order;
                    }
                }
            }

        }

    }
}
