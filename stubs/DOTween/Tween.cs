// Stand-in for DOTween (Demigiant, DG.Tweening; not served by NuGet here): Tween, Tweener and Sequence.
// A tween moves its value over the player loop's scaled time: every active tween is ticked on
// UnityEngine.PlayerLoop.AfterUpdate by Time.deltaTime, starting on the frame after it was created (autoplay).
// Delay, loops (-1 = forever; each loop restarts from the start values), ease, OnComplete, autokill on
// completion, and DOTween's safe mode (a tween whose target UnityEngine.Object was destroyed is killed; an
// exception thrown by a tween or a callback is logged and the loop goes on) work as in DOTween.
// A tween appended into a Sequence is driven by that sequence only.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Time comparisons allow this much float error, so that e.g. ten frames of 0.02 s reach 0.2 s.
        internal const double Epsilon = 1e-5;

        internal object m_Target;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal Ease m_Ease;
        internal TweenCallback m_OnComplete;
        internal bool m_IsPlaying = true;
        internal bool m_Active = true;          // false once killed
        internal bool m_Complete;
        internal bool m_StartupDone;
        internal bool m_CreationLocked;         // set once started or nested: loops/delay no longer change
        internal Sequence m_Parent;             // the sequence that drives this tween, if nested
        internal double m_Elapsed;              // top-level tweens: time played, delay included
        internal int m_CreatedFrame;            // Time.frameCount when made; it plays from the next frame
        private int m_CompletedLoops;

        internal Tween(Ease ease)
        {
            m_Ease = ease;
        }

        /// <summary>Length of one loop, in seconds.</summary>
        internal abstract float Duration { get; }

        /// <summary>Reads the start values (first time the tween plays).</summary>
        internal abstract void Startup();

        /// <summary>Sets the tweened value at a position (0..Duration) of the current loop.</summary>
        internal abstract void ApplyAt(float position);

        /// <summary>Goes back to the start values (loop restart, Restart, a sequence's loop restart).</summary>
        internal abstract void ApplyRewind();

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object unityObject = m_Target as UnityEngine.Object;
                return !ReferenceEquals(unityObject, null) && unityObject == null;
            }
        }

        /// <summary>Length inside a sequence: nested tweens can't loop forever (DOTween plays them once).</summary>
        internal double NestedFullDuration
        {
            get { return (double)Duration * (m_Loops < 0 ? 1 : Math.Max(1, m_Loops)); }
        }

        internal float Evaluate(float normalized)
        {
            return Easing.Evaluate(m_Ease, normalized);
        }

        /// <summary>
        /// Moves the tween to `elapsed` seconds after its start (delay included), finishing and restarting
        /// loops on the way, and completes it at the end.
        /// </summary>
        internal void GotoElapsed(double elapsed)
        {
            double t = elapsed - m_Delay;
            if (t < -Epsilon || !m_Active)
            {
                return;
            }
            if (!m_StartupDone)
            {
                m_StartupDone = true;
                m_CreationLocked = true;
                Startup();
            }
            float duration = Duration;
            int loops = m_Loops;
            if (m_Parent != null && loops < 0)
            {
                loops = 1;
            }
            bool complete;
            int loopIndex;
            float position;
            if (duration <= 0f)
            {
                complete = loops >= 0;
                loopIndex = 0;
                position = 0f;
            }
            else
            {
                double full = loops < 0 ? double.PositiveInfinity : (double)duration * loops;
                if (t >= full - Epsilon)
                {
                    complete = true;
                    loopIndex = loops - 1;
                    position = duration;
                }
                else
                {
                    complete = false;
                    loopIndex = (int)Math.Floor((t + Epsilon) / duration);
                    position = (float)Math.Max(0.0, t - (double)loopIndex * duration);
                }
            }
            if (loopIndex - m_CompletedLoops > 1000)
            {
                // A huge frame over a very short looping tween: skip the loops in between.
                m_CompletedLoops = loopIndex - 1;
            }
            while (m_CompletedLoops < loopIndex)
            {
                ApplyAt(duration);
                if (!m_Active)
                {
                    return;
                }
                ApplyRewind();
                m_CompletedLoops++;
            }
            ApplyAt(position);
            if (complete && !m_Complete && m_Active)
            {
                m_Complete = true;
                if (m_Parent == null)
                {
                    m_IsPlaying = false;
                }
                TweenManager.InvokeCallback(m_OnComplete);
                if (m_Parent == null)
                {
                    Kill();
                }
            }
        }

        /// <summary>Back to the start: values rewound (if it ever played), loops and completion reset.</summary>
        internal void Rewind()
        {
            if (m_StartupDone)
            {
                ApplyRewind();
            }
            m_Complete = false;
            m_CompletedLoops = 0;
        }

        internal void Kill()
        {
            m_Active = false;
            m_IsPlaying = false;
        }

        /// <summary>One frame of a top-level tween.</summary>
        internal void Tick(double deltaTime)
        {
            if (!m_Active || !m_IsPlaying || m_Parent != null)
            {
                return;
            }
            if (TargetDestroyed)
            {
                Kill();
                return;
            }
            m_Elapsed += deltaTime;
            GotoElapsed(m_Elapsed);
        }
    }

    /// <summary>A tween of one value: a getter read at startup and a setter written every frame.</summary>
    public class Tweener : Tween
    {
        private readonly float m_Duration;
        private readonly Action m_Startup;
        private readonly Action<float> m_Apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
            : base(Ease.OutQuad)
        {
            m_Target = target;
            m_Duration = Math.Max(0f, duration);
            m_Startup = startup;
            m_Apply = apply;
        }

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal override void Startup()
        {
            if (m_Startup != null)
            {
                m_Startup();
            }
        }

        internal override void ApplyAt(float position)
        {
            float normalized = m_Duration > 0f ? Math.Min(1f, position / m_Duration) : 1f;
            m_Apply(Evaluate(normalized));
        }

        internal override void ApplyRewind()
        {
            m_Apply(0f);
        }
    }

    /// <summary>A timeline of tweens, intervals and callbacks (Linear ease by default, as DOTween).</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public double Time;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private double m_Duration;

        internal Sequence()
            : base(Ease.Linear)
        {
        }

        internal override float Duration
        {
            get { return (float)m_Duration; }
        }

        internal bool CanAdd(Tween tween)
        {
            return m_Active && !m_StartupDone && tween != null && tween != this && tween.m_Active
                && tween.m_Parent == null && !tween.m_StartupDone;
        }

        internal void Insert(double time, Tween tween)
        {
            tween.m_Parent = this;
            tween.m_CreationLocked = true;
            // DOTween folds a nested tween's delay into its place in the timeline.
            double at = time + tween.m_Delay;
            tween.m_Delay = 0f;
            m_Items.Add(new Item { Time = at, Tween = tween });
            m_Duration = Math.Max(m_Duration, at + tween.NestedFullDuration);
        }

        internal void AddAppend(Tween tween)
        {
            Insert(m_Duration, tween);
        }

        internal void AddInterval(float interval)
        {
            m_Duration += Math.Max(0f, interval);
        }

        internal void AddCallback(TweenCallback callback)
        {
            m_Items.Add(new Item { Time = m_Duration, Callback = callback });
        }

        internal override void Startup()
        {
        }

        internal override void ApplyAt(float position)
        {
            double pos = position;
            if (m_Ease != Ease.Linear && m_Duration > 0)
            {
                pos = Evaluate((float)(position / m_Duration)) * m_Duration;
            }
            for (int i = 0; i < m_Items.Count && m_Active; i++)
            {
                Item item = m_Items[i];
                if (pos < item.Time - Epsilon)
                {
                    continue;
                }
                if (item.Callback != null)
                {
                    if (!item.Fired)
                    {
                        item.Fired = true;
                        TweenManager.InvokeCallback(item.Callback);
                    }
                    continue;
                }
                Tween child = item.Tween;
                if (child == null || !child.m_Active || child.m_Complete)
                {
                    continue;
                }
                if (child.TargetDestroyed)
                {
                    // DOTween's safe mode drops the failed nested tween and goes on with the rest.
                    child.Kill();
                    continue;
                }
                double local = Math.Min(Math.Max(0.0, pos - item.Time), child.NestedFullDuration);
                try
                {
                    child.GotoElapsed(local);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.ToString());
                    child.Kill();
                }
            }
        }

        internal override void ApplyRewind()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Item item = m_Items[i];
                item.Fired = false;
                if (item.Tween != null && item.Tween.m_Active)
                {
                    item.Tween.Rewind();
                }
            }
        }
    }

    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1.0));
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1.0 - (t - 1.0) * (t - 1.0));
                default: // OutQuad
                    return -t * (t - 2f);
            }
        }
    }

    /// <summary>Keeps the top-level tweens and ticks them on PlayerLoop.AfterUpdate.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            UnityEngine.PlayerLoop.AfterUpdate += Update;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tween.m_CreatedFrame = UnityEngine.Time.frameCount;
            s_Tweens.Add(tween);
            return tween;
        }

        private static void Update()
        {
            double deltaTime = UnityEngine.Time.deltaTime;
            int frame = UnityEngine.Time.frameCount;
            int count = s_Tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween tween = s_Tweens[i];
                if (tween.m_CreatedFrame >= frame)
                {
                    continue;   // made this frame: starts playing on the next one
                }
                try
                {
                    tween.Tick(deltaTime);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.ToString());
                    tween.Kill();
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Active || t.m_Parent != null);
        }

        /// <summary>Plays every paused top-level tween with this target (DOTween.Play(target)).</summary>
        internal static int Play(object target)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (tween.m_Active && tween.m_Parent == null && !tween.m_IsPlaying && !tween.m_Complete
                    && Equals(tween.m_Target, target))
                {
                    tween.m_IsPlaying = true;
                    count++;
                }
            }
            return count;
        }

        internal static void InvokeCallback(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // DOTween's safe mode: the error is reported and the tweens go on.
                UnityEngine.Debug.LogError(e.ToString());
            }
        }
    }
}
