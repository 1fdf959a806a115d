// Stand-in for DOTween (Demigiant, DG.Tweening; not served by NuGet here): the DOTween entry class and the
// settings/control extension methods (TweenSettingsExtensions, TweenExtensions) that src/ calls.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>A new empty sequence; it plays from the next frame on.</summary>
        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        /// <summary>Tweens a float reached through a getter and a setter (no target).</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(null, duration,
                () => start = getter(),
                e => setter(TweenMath.Lerp(start, endValue, e))));
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Adds the tween at the end of the sequence; from now on the sequence drives it.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.CanAdd(t))
            {
                s.AddAppend(t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.m_Active && !s.m_StartupDone)
            {
                s.AddInterval(interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.m_Active && !s.m_StartupDone && callback != null)
            {
                s.AddCallback(callback);
            }
            return s;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.m_Active)
            {
                t.m_Ease = ease;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.m_Active)
            {
                t.m_OnComplete = action;
            }
            return t;
        }

        /// <summary>Number of loops; -1 = forever. Each loop restarts from the start values.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.m_Active && !t.m_CreationLocked)
            {
                t.m_Loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.m_Active && !t.m_CreationLocked)
            {
                t.m_Delay = System.Math.Max(0f, delay);
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.m_Active && t.m_Parent == null)
            {
                t.m_IsPlaying = false;
            }
            return t;
        }

        /// <summary>Back to the start values and plays again (with its delay unless includeDelay is false;
        /// changeDelayTo >= 0 sets a new delay). A killed tween can't restart.</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.m_Active || t.m_Parent != null)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                t.m_Delay = changeDelayTo;
            }
            t.Rewind();
            t.m_Elapsed = includeDelay ? 0.0 : t.m_Delay;
            t.m_IsPlaying = true;
        }
    }
}
