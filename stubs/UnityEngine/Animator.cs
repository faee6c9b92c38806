// Stand-in for Unity's Animator (animation data is missing art). The host may give it clips as
// data: a parameter or state name, a length and events sent with SendMessage as the clip passes
// them. Without clips, setting parameters only records them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Triggers, true bools and Play switch at once to the clip whose name matches and restart it
    /// from zero, where Unity follows the state machine's transitions; the layer argument is
    /// ignored, and clip events are sent with no argument.
    /// </summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    [Serializable]
    public class AnimationClipData
    {
        public string name;
        public float length = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        static readonly List<Animator> animators = new List<Animator>();

        public float speed = 1f;
        public List<AnimationClipData> clips = new List<AnimationClipData>();
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        AnimationClipData current;
        float clipTime;

        public Animator() { animators.Add(this); }

        public void SetTrigger(string name) { Parameters[name] = true; Begin(name); }
        public void ResetTrigger(string name) => Parameters[name] = false;

        public void SetBool(string name, bool value)
        {
            Parameters[name] = value;
            if (value) Begin(name);
        }

        public void Play(string stateName, int layer) => Begin(stateName);

        void Begin(string name)
        {
            var clip = clips.FirstOrDefault(c => c.name == name);
            if (clip == null) return;
            current = clip;
            clipTime = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = current == null ? 0 : clipTime / current.length };

        internal static void AdvanceAll()
        {
            animators.RemoveAll(a => a.destroyed);
            foreach (var a in animators.ToList())
            {
                if (a.current == null || !a.enabled || a.gameObject.isAsset || !a.gameObject.activeInHierarchy) continue;
                float before = a.clipTime;
                a.clipTime += Time.deltaTime * a.speed;
                foreach (var e in a.current.events.Where(e => e.time > before && e.time <= a.clipTime).ToList())
                    a.gameObject.SendMessage(e.functionName);
            }
        }
    }
}
