// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe (Unity engine curve types): Hermite curve evaluation, only the members the game calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keyframes here carry no tangent weights, so Evaluate always treats a segment as an
    /// unweighted cubic Hermite. Unity's keys can also hold weighted tangents, which this stub
    /// cannot represent.
    /// </summary>
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    // serialized like Unity's: a view's unset curve field is an empty curve (Evaluate gives 0), not null
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public void RemoveKey(int index)
        {
            if (index < 0 || index >= m_Keys.Length) throw new ArgumentException("Index out of bounds.", "index");
            Keyframe[] keys = new Keyframe[m_Keys.Length - 1];
            Array.Copy(m_Keys, 0, keys, 0, index);
            Array.Copy(m_Keys, index + 1, keys, index, keys.Length - index);
            m_Keys = keys;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time, length = end - start;
            if (time < start) time = Wrap(preWrapMode, time, start, length);
            else if (time > end) time = Wrap(postWrapMode, time, start, length);
            if (time <= start) return m_Keys[0].value;
            if (time >= end) return m_Keys[n - 1].value;

            int i = 0;
            while (m_Keys[i + 1].time < time) i++;
            Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            // A key with an infinite tangent makes the segment a step, as in Unity.
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0
                 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
        }

        // Maps a time outside [start, start + length] back into the curve; Once/Clamp/ClampForever/Default clamp.
        private static float Wrap(WrapMode mode, float time, float start, float length)
        {
            if (length <= 0f) return start;
            if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, length);
            if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, length);
            return time;
        }
    }
}
