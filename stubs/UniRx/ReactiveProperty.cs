// Stand-in for UniRx (neuecc/UniRx, namespace UniRx; not served by NuGet here): ReactiveProperty<T>. Subscribing
// hands the current value at once; setting Value notifies the subscribers only when it differs from the old
// value (EqualityComparer<T>.Default), synchronously, as UniRx does.
using System;
using System.Collections.Generic;

namespace UniRx
{
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        [UnityEngine.SerializeField]
        private T value;

        [NonSerialized]
        private List<IObserver<T>> m_Observers = new List<IObserver<T>>();

        public ReactiveProperty()
            : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                // The new value is stored before AddToLinks.Sweep runs and before any subscriber
                // is told of it; UniRx's setter makes no such sweep.
                AddToLinks.Sweep();
                if (m_Observers == null)
                {
                    return;
                }
                foreach (IObserver<T> observer in m_Observers.ToArray())
                {
                    observer.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (m_Observers == null)
            {
                m_Observers = new List<IObserver<T>>();
            }
            observer.OnNext(value);
            m_Observers.Add(observer);
            return new Subscription(this, observer);
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }

        private sealed class Subscription : ITrackedDisposable
        {
            private ReactiveProperty<T> m_Parent;
            private IObserver<T> m_Observer;

            internal Subscription(ReactiveProperty<T> parent, IObserver<T> observer)
            {
                m_Parent = parent;
                m_Observer = observer;
            }

            public bool IsDisposed
            {
                get { return m_Parent == null; }
            }

            public void Dispose()
            {
                if (m_Parent != null)
                {
                    m_Parent.m_Observers.Remove(m_Observer);
                    m_Parent = null;
                    m_Observer = null;
                }
            }
        }
    }
}
