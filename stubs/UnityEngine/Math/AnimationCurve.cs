// Stand-in for Unity's UnityEngine.AnimationCurve (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Keys are kept sorted by time; between two keys the value follows a cubic Hermite spline
    // built from the out-tangent of the first key and the in-tangent of the second.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys;
        [SerializeField] WrapMode m_PreWrapMode = WrapMode.ClampForever;
        [SerializeField] WrapMode m_PostWrapMode = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])Keys.Clone(); }
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return Keys.Length; } }

        public Keyframe this[int index] { get { return Keys[index]; } }

        public WrapMode preWrapMode { get { return m_PreWrapMode; } set { m_PreWrapMode = value; } }
        public WrapMode postWrapMode { get { return m_PostWrapMode; } set { m_PostWrapMode = value; } }

        // The key array as filled by a loader may be null or unsorted.
        Keyframe[] Keys
        {
            get
            {
                if (m_Keys == null)
                    m_Keys = new Keyframe[0];
                for (int i = 1; i < m_Keys.Length; i++)
                {
                    if (m_Keys[i].time < m_Keys[i - 1].time)
                    {
                        Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
                        break;
                    }
                }
                return m_Keys;
            }
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = Keys;
            if (k.Length == 0)
                return 0f;
            if (k.Length == 1)
                return k[0].value;
            float start = k[0].time, end = k[k.Length - 1].time;
            if (time < start)
                time = Wrap(time, start, end, m_PreWrapMode);
            else if (time > end)
                time = Wrap(time, start, end, m_PostWrapMode);
            if (time <= start)
                return k[0].value;
            if (time >= end)
                return k[k.Length - 1].value;
            int i = 1;
            while (i < k.Length - 1 && k[i].time < time)
                i++;
            return Hermite(k[i - 1], k[i], time);
        }

        static float Wrap(float time, float start, float end, WrapMode mode)
        {
            float span = end - start;
            if (span <= 0f)
                return start;
            switch (mode)
            {
                case WrapMode.Loop:
                    return start + Mathf.Repeat(time - start, span);
                case WrapMode.PingPong:
                    return start + Mathf.PingPong(time - start, span);
                default:
                    return Mathf.Clamp(time, start, end);
            }
        }

        /// <summary>
        /// A segment here is shaped only by the key times, values and the two tangents. Unity also
        /// applies each key's weighted-tangent settings.
        /// </summary>
        static float Hermite(Keyframe a, Keyframe b, float time)
        {
            float dt = b.time - a.time;
            if (dt <= 0f)
                return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
                return a.value;
            float t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
        }

        // A key added by time and value gets a smooth tangent from its neighbours.
        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index < 0)
                return index;
            Keyframe[] k = m_Keys;
            float slope = 0f;
            if (index > 0 && index < k.Length - 1)
                slope = (k[index + 1].value - k[index - 1].value) / (k[index + 1].time - k[index - 1].time);
            else if (index > 0)
                slope = (k[index].value - k[index - 1].value) / (k[index].time - k[index - 1].time);
            else if (index < k.Length - 1)
                slope = (k[index + 1].value - k[index].value) / (k[index + 1].time - k[index].time);
            k[index].inTangent = slope;
            k[index].outTangent = slope;
            return index;
        }

        public int AddKey(Keyframe key)
        {
            var list = new List<Keyframe>(Keys);
            foreach (Keyframe existing in list)
                if (existing.time == key.time)
                    return -1;
            int index = 0;
            while (index < list.Count && list[index].time < key.time)
                index++;
            list.Insert(index, key);
            m_Keys = list.ToArray();
            return index;
        }

        /// <summary>
        /// If another key already sits at key.time, this stub drops the key at index and returns
        /// -1. Unity's MoveKey keeps the old key time in that case.
        /// </summary>
        public int MoveKey(int index, Keyframe key)
        {
            RemoveKey(index);
            return AddKey(key);
        }

        public void RemoveKey(int index)
        {
            var list = new List<Keyframe>(Keys);
            list.RemoveAt(index);
            m_Keys = list.ToArray();
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }
    }
}
