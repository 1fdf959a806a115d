// Stand-in for DOTween (Demigiant, DG.Tweening; not served by NuGet here): the DO... shortcuts on Transform,
// Material and Component that src/ calls, with DOTween's signatures. Each reads its start value when it starts
// playing (the frame after creation, or when its sequence reaches it) and its target is the transform/material.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localScale,
                e => target.localScale = TweenMath.Lerp(start, endValue, e)));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default(Vector3);
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.position,
                e => target.position = TweenMath.Snap(TweenMath.Lerp(start, endValue, e), snapping)));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default(Vector3);
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localPosition,
                e => target.localPosition = TweenMath.Snap(TweenMath.Lerp(start, endValue, e), snapping)));
        }

        /// <summary>Moves localPosition.x only; the other axes keep their current values.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localPosition.x,
                e =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(TweenMath.Snap(TweenMath.Lerp(start, endValue, e), snapping), p.y, p.z);
                }));
        }

        /// <summary>Moves localPosition.y only; the other axes keep their current values.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localPosition.y,
                e =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(p.x, TweenMath.Snap(TweenMath.Lerp(start, endValue, e), snapping), p.z);
                }));
        }

        /// <summary>Adds `byValue` to localPosition over the duration, blending with other moves of the same
        /// transform (each frame adds only the change since the last frame).</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = default(Vector3);
            return TweenManager.Add(new Tweener(target, duration,
                () => applied = new Vector3(0f, 0f, 0f),
                e =>
                {
                    Vector3 now = TweenMath.Snap(TweenMath.Lerp(new Vector3(0f, 0f, 0f), byValue, e), snapping);
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(p.x + now.x - applied.x, p.y + now.y - applied.y, p.z + now.z - applied.z);
                    applied = now;
                }));
        }

        /// <summary>Rotates to the end angles (local, degrees), the shortest way round on each axis.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default(Vector3);
            Vector3 change = default(Vector3);
            return TweenManager.Add(new Tweener(target, duration,
                () =>
                {
                    start = target.localEulerAngles;
                    change = new Vector3(TweenMath.DeltaAngle(start.x, endValue.x), TweenMath.DeltaAngle(start.y, endValue.y),
                        TweenMath.DeltaAngle(start.z, endValue.z));
                },
                e => target.localEulerAngles = new Vector3(start.x + change.x * e, start.y + change.y * e, start.z + change.z * e)));
        }

        /// <summary>Adds `byValue` degrees to the local rotation over the duration (more than 360 turns more than
        /// once), blending with other rotations of the same transform.</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 applied = default(Vector3);
            return TweenManager.Add(new Tweener(target, duration,
                () => applied = new Vector3(0f, 0f, 0f),
                e =>
                {
                    // Here the change since the last frame is added to localEulerAngles axis by
                    // axis. DOTween composes it as a quaternion with localRotation instead, so
                    // when more than one axis turns, the two can end at different orientations.
                    Vector3 now = TweenMath.Lerp(new Vector3(0f, 0f, 0f), byValue, e);
                    Vector3 r = target.localEulerAngles;
                    target.localEulerAngles = new Vector3(r.x + now.x - applied.x, r.y + now.y - applied.y, r.z + now.z - applied.z);
                    applied = now;
                }));
        }

        /// <summary>Shakes localPosition around its start (up to `strength` per axis, `vibrato` moves a
        /// second, fading out if asked) and ends back at the start.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = default(Vector3);
            Vector3[] offsets = null;
            return TweenManager.Add(new Tweener(target, duration,
                () =>
                {
                    start = target.localPosition;
                    int moves = Math.Max(2, (int)(Math.Max(0, vibrato) * duration));
                    offsets = new Vector3[moves + 1];
                    offsets[0] = new Vector3(0f, 0f, 0f);
                    for (int i = 1; i < moves; i++)
                    {
                        float decay = fadeOut ? (moves - i) / (float)moves : 1f;
                        // `randomness` is never read in this stub. Each axis offset is drawn on
                        // its own, anywhere within ±strength times the fade factor. DOTween
                        // instead uses randomness to vary the direction of each shake. For
                        // example, vibrato 10 over 1 s gives 10 moves, and the offset at i = 1 is
                        // scaled by 0.9 when fading out.
                        offsets[i] = new Vector3(TweenMath.RandomSigned() * strength.x * decay,
                            TweenMath.RandomSigned() * strength.y * decay, TweenMath.RandomSigned() * strength.z * decay);
                    }
                    offsets[moves] = new Vector3(0f, 0f, 0f);
                },
                e =>
                {
                    int segments = offsets.Length - 1;
                    float f = e * segments;
                    int i = Math.Min(segments - 1, Math.Max(0, (int)f));
                    Vector3 o = TweenMath.Lerp(offsets[i], offsets[i + 1], f - i);
                    target.localPosition = TweenMath.Snap(new Vector3(start.x + o.x, start.y + o.y, start.z + o.z), snapping);
                }));
        }

        /// <summary>Moves the world position from where it is through the waypoints in straight segments at
        /// constant speed over the duration (PathType.Linear).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.TopDown2D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] points = null;
            double[] lengths = null;
            return TweenManager.Add(new Tweener(target, duration,
                () =>
                {
                    int count = path == null ? 0 : path.Length;
                    points = new Vector3[count + 1];
                    points[0] = target.position;
                    for (int i = 0; i < count; i++)
                    {
                        points[i + 1] = path[i];
                    }
                    lengths = new double[points.Length];
                    for (int i = 1; i < points.Length; i++)
                    {
                        lengths[i] = lengths[i - 1] + TweenMath.Distance(points[i - 1], points[i]);
                    }
                },
                e =>
                {
                    double total = lengths[lengths.Length - 1];
                    if (points.Length == 1 || total <= 0)
                    {
                        target.position = points[e >= 1f ? points.Length - 1 : 0];
                        return;
                    }
                    double d = e * total;
                    int seg = 1;
                    while (seg < lengths.Length - 1 && lengths[seg] < d)
                    {
                        seg++;
                    }
                    double segLength = lengths[seg] - lengths[seg - 1];
                    float f = segLength > 0 ? (float)((d - lengths[seg - 1]) / segLength) : 1f;
                    target.position = TweenMath.Lerp(points[seg - 1], points[seg], Math.Min(1f, Math.Max(0f, f)));
                }));
        }

        /// <summary>
        /// Unlike DOTween, this stub does not first check that the material has the property.
        /// DOTween logs and returns null when the property is missing. Here the tween is made
        /// anyway.
        /// </summary>
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.GetFloat(property),
                e => target.SetFloat(property, TweenMath.Lerp(start, endValue, e))));
        }

        /// <summary>
        /// As with DOFloat, there is no check here that the material has the property. DOTween logs
        /// and returns null in that case, while this stub still creates and plays the tween.
        /// </summary>
        public static Tweener DOVector(this Material target, Vector4 endValue, string property, float duration)
        {
            Vector4 start = default(Vector4);
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.GetVector(property),
                e => target.SetVector(property, new Vector4(TweenMath.Lerp(start.x, endValue.x, e),
                    TweenMath.Lerp(start.y, endValue.y, e), TweenMath.Lerp(start.z, endValue.z, e),
                    TweenMath.Lerp(start.w, endValue.w, e)))));
        }

        /// <summary>DOTween.Play(target): plays the paused tweens whose target is this component; returns how
        /// many. (In the game it starts a DOTweenAnimation set up in the Inspector; only tweens made in code
        /// exist here.)</summary>
        public static int DOPlay(this Component target)
        {
            return TweenManager.Play(target);
        }
    }

    internal static class TweenMath
    {
        private static readonly System.Random s_Random = new System.Random();

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        internal static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }

        internal static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        internal static double Distance(Vector3 a, Vector3 b)
        {
            double x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
            return Math.Sqrt(x * x + y * y + z * z);
        }

        internal static float RandomSigned()
        {
            return (float)(s_Random.NextDouble() * 2.0 - 1.0);
        }
    }
}
