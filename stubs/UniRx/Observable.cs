// Stand-in for UniRx (neuecc/UniRx, namespace UniRx; not served by NuGet here): Observable.Timer, Observable.Interval
// and Where. Timers run on the main-thread scheduler's scaled time as in UniRx: each subscription counts
// Time.deltaTime on UnityEngine.PlayerLoop.AfterUpdate, starting with the frame after it was made.
// Timer fires once (0) and completes; Interval fires 0, 1, 2, ... at most once a frame, counting again from 0
// after each tick, as UniRx's periodic main-thread action does. An exception thrown by a subscriber is logged
// and ends that timer (UniRx's micro-coroutine dies the same way).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new TimerObservable(dueTime.TotalSeconds, false);
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return new TimerObservable(period.TotalSeconds, true);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new WhereObservable<T>(source, predicate);
        }
    }

    internal sealed class TimerObservable : IObservable<long>
    {
        private readonly double m_Seconds;
        private readonly bool m_Periodic;

        internal TimerObservable(double seconds, bool periodic)
        {
            m_Seconds = Math.Max(0.0, seconds);
            m_Periodic = periodic;
        }

        public IDisposable Subscribe(IObserver<long> observer)
        {
            return MainThreadTimers.Start(m_Seconds, m_Periodic, observer);
        }
    }

    internal sealed class WhereObservable<T> : IObservable<T>
    {
        private readonly IObservable<T> m_Source;
        private readonly Func<T, bool> m_Predicate;

        internal WhereObservable(IObservable<T> source, Func<T, bool> predicate)
        {
            m_Source = source;
            m_Predicate = predicate;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return m_Source.Subscribe(new WhereObserver(this, observer));
        }

        private sealed class WhereObserver : IObserver<T>
        {
            private readonly WhereObservable<T> m_Parent;
            private readonly IObserver<T> m_Observer;

            internal WhereObserver(WhereObservable<T> parent, IObserver<T> observer)
            {
                m_Parent = parent;
                m_Observer = observer;
            }

            public void OnNext(T value)
            {
                if (m_Parent.m_Predicate(value))
                {
                    m_Observer.OnNext(value);
                }
            }

            public void OnError(Exception error)
            {
                m_Observer.OnError(error);
            }

            public void OnCompleted()
            {
                m_Observer.OnCompleted();
            }
        }
    }

    /// <summary>A subscription that knows whether it was disposed (lets AddTo forget finished ones).</summary>
    internal interface ITrackedDisposable : IDisposable
    {
        bool IsDisposed { get; }
    }

    /// <summary>UniRx's MainThreadScheduler here: timers ticked on PlayerLoop.AfterUpdate.</summary>
    internal static class MainThreadTimers
    {
        internal const double Epsilon = 1e-5;

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal sealed class Entry : ITrackedDisposable
        {
            internal double Seconds;
            internal bool Periodic;
            internal double Elapsed;
            internal long Count;
            internal int StartFrame;            // Time.frameCount when subscribed; counts from the next frame
            internal IObserver<long> Observer;

            public bool IsDisposed { get; private set; }

            public void Dispose()
            {
                IsDisposed = true;
                Observer = null;
            }
        }

        static MainThreadTimers()
        {
            UnityEngine.PlayerLoop.AfterUpdate += Update;
        }

        internal static IDisposable Start(double seconds, bool periodic, IObserver<long> observer)
        {
            Entry entry = new Entry { Seconds = seconds, Periodic = periodic, Observer = observer,
                StartFrame = UnityEngine.Time.frameCount };
            s_Entries.Add(entry);
            return entry;
        }

        private static void Update()
        {
            AddToLinks.Sweep();
            double deltaTime = UnityEngine.Time.deltaTime;
            int frame = UnityEngine.Time.frameCount;
            int count = s_Entries.Count;
            for (int i = 0; i < count; i++)
            {
                Entry entry = s_Entries[i];
                if (entry.IsDisposed || entry.StartFrame >= frame)
                {
                    continue;
                }
                entry.Elapsed += deltaTime;
                if (entry.Elapsed < entry.Seconds - Epsilon)
                {
                    continue;
                }
                IObserver<long> observer = entry.Observer;
                try
                {
                    if (entry.Periodic)
                    {
                        entry.Elapsed = 0.0;
                        observer.OnNext(entry.Count++);
                    }
                    else
                    {
                        entry.Dispose();
                        observer.OnNext(0L);
                        observer.OnCompleted();
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.ToString());
                    entry.Dispose();
                }
            }
            s_Entries.RemoveAll(e => e.IsDisposed);
        }
    }
}
