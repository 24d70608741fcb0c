// Stand-in for the Unity engine, not Unity: UnityEvents, with the listeners added from code or by
// the scene's wiring.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>The listeners of an event, called in the order they were added.</summary>
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        private readonly List<TAction> calls = new List<TAction>();

        public void AddListener(TAction call) => this.calls.Add(call);
        public void RemoveListener(TAction call) => this.calls.Remove(call);
        public void RemoveAllListeners() => this.calls.Clear();
        protected TAction[] Calls => this.calls.ToArray();
    }

    /// <summary>An event with no argument.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => Array.ForEach(this.Calls, call => call());
    }

    /// <summary>An event with one argument.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => Array.ForEach(this.Calls, call => call(arg0));
    }
}
