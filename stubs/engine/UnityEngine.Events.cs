// Stand-in for Unity's events (UnityEngine.Events). Listeners that the scene wires (what the
// editor stores with a scene) are kept apart from the ones added at run time: they run first and
// survive RemoveAllListeners. A listener that throws is logged and the others still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal static void call(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        /// <summary>A listener wired in the scene, as the editor would store it.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void RemoveAllListeners() => runtime.Clear();

        public void Invoke()
        {
            foreach (var a in persistent.ToArray()) call(() => a());
            foreach (var a in runtime.ToArray()) call(() => a());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> runtime = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveAllListeners() => runtime.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var a in runtime.ToArray()) call(() => a(arg0));
        }
    }
}
