// Stand-in for the Unity engine, not Unity's code: the Animator, whose states and event messages the scene
// gives in place of the controller asset.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public AnimatorUpdateMode updateMode;
        public string currentState { get; private set; } = "idle";
        readonly List<(string name, (float time, string message)[] events)> states = new List<(string, (float, string)[])>();
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        float time;
        int sent;

        // Un état tient tant que son paramètre (bool ou trigger du même nom) est levé; ses messages partent une fois, à leur temps.
        public void AddState(string name, params (float time, string message)[] events) => states.Add((name, events));

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = 1;
        public void SetLayerWeight(int layerIndex, float weight) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = currentState };

        internal override Object Clone()
        {
            var copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, float>(parameters);
            return copy;
        }

        internal void Step()
        {
            if (!enabled) return;
            var state = states.FirstOrDefault(s => parameters.TryGetValue(s.name, out float on) && on != 0);
            string now = state.name ?? "idle";
            if (now != currentState)
            {
                currentState = now;
                time = 0;
                sent = 0;
            }
            else time += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            for (; state.events != null && sent < state.events.Length && state.events[sent].time <= time; sent++)
                gameObject.SendMessage(state.events[sent].message);
        }
    }
}
