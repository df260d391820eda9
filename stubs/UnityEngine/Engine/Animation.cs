// Stand-in for Unity's Animator and AnimationCurve (Unity engine): the animator keeps its speed and state, curves evaluate linearly.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;

        /// <summary>The state the last Play named.</summary>
        internal string m_StateName;

        public void Play(string stateName)
        {
            m_StateName = stateName;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Keys in time order; Evaluate interpolates linearly between them and holds the end values outside.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float span = b.time - a.time;
                    return span > 0f ? a.value + (b.value - a.value) * (time - a.time) / span : b.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
