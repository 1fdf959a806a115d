// Stand-in for UniRx (neuecc/UniRx, namespace UniRx; not served by NuGet here): ObservableExtensions.Subscribe with
// an onNext action. As in UniRx, an OnError that reaches it is thrown; OnCompleted does nothing.
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> m_OnNext;
            private bool m_Stopped;

            internal ActionObserver(Action<T> onNext)
            {
                m_OnNext = onNext;
            }

            public void OnNext(T value)
            {
                if (!m_Stopped)
                {
                    m_OnNext(value);
                }
            }

            public void OnError(Exception error)
            {
                m_Stopped = true;
                throw error;
            }

            public void OnCompleted()
            {
                m_Stopped = true;
            }
        }
    }
}
