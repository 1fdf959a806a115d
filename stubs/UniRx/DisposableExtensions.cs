// Stand-in for UniRx (neuecc/UniRx, namespace UniRx; not served by NuGet here): DisposableExtensions.AddTo(Component),
// which disposes the subscription when that component's GameObject is destroyed (UniRx's ObservableDestroyTrigger).
// Here the tie is checked on every PlayerLoop.AfterUpdate (before timers fire) and before every ReactiveProperty
// notification: a destroyed GameObject (== null) disposes what was added to it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            AddToLinks.Add(gameObjectComponent.gameObject, disposable);
            return disposable;
        }
    }

    internal static class AddToLinks
    {
        private struct Link
        {
            public GameObject Owner;
            public IDisposable Disposable;
        }

        private static readonly List<Link> s_Links = new List<Link>();

        internal static void Add(GameObject owner, IDisposable disposable)
        {
            s_Links.Add(new Link { Owner = owner, Disposable = disposable });
        }

        /// <summary>Disposes what belongs to destroyed objects and forgets finished subscriptions.</summary>
        internal static void Sweep()
        {
            List<IDisposable> toDispose = null;
            for (int i = s_Links.Count - 1; i >= 0; i--)
            {
                Link link = s_Links[i];
                ITrackedDisposable tracked = link.Disposable as ITrackedDisposable;
                if (tracked != null && tracked.IsDisposed)
                {
                    s_Links.RemoveAt(i);
                }
                else if (link.Owner == null)
                {
                    s_Links.RemoveAt(i);
                    if (toDispose == null)
                    {
                        toDispose = new List<IDisposable>();
                    }
                    toDispose.Add(link.Disposable);
                }
            }
            if (toDispose != null)
            {
                foreach (IDisposable disposable in toDispose)
                {
                    disposable.Dispose();
                }
            }
        }
    }
}
