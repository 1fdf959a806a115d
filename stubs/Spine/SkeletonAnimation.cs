// Stand-in for Spine-Unity's SkeletonAnimation (Esoteric Software spine-unity, namespace Spine.Unity; not served by
// NuGet here): a component holding its Skeleton (runtime-only, made new with each component and copy, as
// spine-unity builds it on Awake). No skeleton data, animation or drawing.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized]
        public Skeleton skeleton = new Skeleton();
    }
}
