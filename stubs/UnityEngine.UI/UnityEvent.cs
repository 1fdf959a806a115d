// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>; no engine here).
// A UnityEvent holds serialized persistent calls (what Unity's Inspector wires: target object, method name,
// optional fixed argument; a view file fills them) and runtime listeners added in code. Invoke runs the
// persistent calls, then the runtime listeners. The persistent calls are serialized, so Instantiate copies
// them and points their targets at the copy; runtime listeners are not copied, as in Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>One Inspector-wired call: a method of m_Target found by name (public or not) at invoke time.</summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private Object m_Target;
        [SerializeField] private string m_MethodName = "";
        [SerializeField] private bool m_HasArgument;
        [SerializeField] private string m_Argument = "";

        public PersistentCall() { }

        internal PersistentCall(Object target, string methodName, string argument)
        {
            m_Target = target;
            m_MethodName = methodName;
            m_HasArgument = argument != null;
            m_Argument = argument ?? "";
        }

        /// <summary>The method called with the fixed argument, with none, or with the event's own argument.</summary>
        internal MethodInfo Find(Type eventArg)
        {
            for (Type t = m_Target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != m_MethodName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (m_HasArgument ? ps.Length == 1 : ps.Length == 0) return m;
                    if (!m_HasArgument && eventArg != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(eventArg)) return m;
                }
            }
            throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
        }

        internal void Invoke(Type eventArg, object arg)
        {
            if (m_Target == null) return; // destroyed target: Unity skips the call
            MethodInfo m = Find(eventArg);
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { m_HasArgument ? Convert(m_Argument, ps[0].ParameterType) : arg };
            try
            {
                m.Invoke(m_Target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Listeners;

        /// <summary>Stand-in-only, used by the view loader: wires a call as the Inspector would.</summary>
        internal void AddPersistentCall(PersistentCall call, Type eventArg)
        {
            call.Find(eventArg); // a missing method is a view-file error, reported at load
            m_PersistentCalls.Add(call);
        }

        protected void AddDelegate(Delegate d)
        {
            (m_Listeners ?? (m_Listeners = new List<Delegate>())).Add(d);
        }

        /// <summary>Removes the listeners added in code; the persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners = null;
        }

        /// <summary>Runs the persistent calls and returns a snapshot of the runtime listeners to run next.</summary>
        protected List<Delegate> InvokePersistent(Type eventArg, object arg)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(eventArg, arg);
            return m_Listeners == null ? new List<Delegate>() : new List<Delegate>(m_Listeners);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }

        public void Invoke()
        {
            foreach (Delegate d in InvokePersistent(null, null)) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in InvokePersistent(typeof(T0), arg0)) ((UnityAction<T0>)d)(arg0);
        }
    }
}
