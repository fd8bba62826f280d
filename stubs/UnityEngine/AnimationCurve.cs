// Stand-in for the Unity engine: AnimationCurve and Keyframe, evaluated with Hermite interpolation between keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => _keys.ToArray();
            set
            {
                _keys.Clear();
                if (value != null) _keys.AddRange(value);
                _keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => _keys.Count;
        public Keyframe this[int index] => _keys[index];

        // Keeps the keys sorted by time; a key at a time already taken is refused with -1.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < _keys.Count && _keys[i].time < key.time) i++;
            if (i < _keys.Count && _keys[i].time == key.time) return -1;
            _keys.Insert(i, key);
            return i;
        }

        // Clamped outside the first and last key; an infinite tangent holds the value (a step).
        public float Evaluate(float time)
        {
            // This stub always clamps before the first key and after the last, whereas Unity
            // follows the curve's preWrapMode and postWrapMode, which can also be Loop or
            // PingPong.
            int n = _keys.Count;
            if (n == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            if (time >= _keys[n - 1].time) return _keys[n - 1].value;
            int i = 1;
            while (_keys[i].time < time) i++;
            Keyframe k0 = _keys[i - 1], k1 = _keys[i];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
