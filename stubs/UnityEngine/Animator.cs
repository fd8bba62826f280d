// Stand-in for the Unity engine: Animator, AnimatorStateInfo and the legacy Animation, with clips that end at once.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int hash;
        public int nameHash => hash;
        public float normalizedTime => 1f;
    }

    // No controller asset exists here. A trigger or Play names the state it leads to ("Base Layer.<name>");
    // a trigger takes one frame of transition, the state's clip ends at once, and the animator then goes
    // back through a transition to its rest state "Base Layer.Ready" (the state the game's characters rest in).
    // The clip's end-frame animation event reaches the object the next frame as the message OnAnimationFinished.
    public sealed class Animator : Behaviour
    {
        static readonly int rest = StringToHash("Base Layer.Ready");
        static readonly List<Animator> ending = new List<Animator>();
        int _endFrame;

        void Ending() { if (!ending.Contains(this)) ending.Add(this); _endFrame = Time.frameCount; }

        internal static void SendEndEvents()
        {
            foreach (var a in ending.ToArray())
                if (!a || a._endFrame < Time.frameCount)
                {
                    ending.Remove(a);
                    if (a && a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnAnimationFinished", SendMessageOptions.DontRequireReceiver);
                }
        }

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        int _current = rest, _next, _age, _frame;
        bool _synced;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            return (int)~crc;
        }

        internal static string FullPath(string name) => name.Contains('.') ? name : "Base Layer." + name;

        void Sync()
        {
            int f = Time.frameCount;
            if (!_synced || f < _frame) { _synced = true; _frame = f; }
            else if (f - _frame > 8) _frame = f - 8;
            while (_frame < f)
            {
                _frame++;
                _age++;
                if (_next != 0) { if (_age >= 2) { _current = _next; _next = 0; _age = 0; } }
                else if (_current != rest) { _next = rest; _age = 0; }
            }
        }

        void BeginTransition(int hash) { Sync(); _next = hash; _age = 0; }

        public void SetTrigger(string name) { parameters[name] = true; BeginTransition(StringToHash(FullPath(name))); Ending(); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Sync();
            _current = stateNameHash; _next = 0; _age = 0;
            Ending();
        }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(FullPath(stateName)), layer, normalizedTime);
        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Sync(); return new AnimatorStateInfo { hash = _current }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { Sync(); return new AnimatorStateInfo { hash = _next }; }
        public bool IsInTransition(int layerIndex) { Sync(); return _next != 0; }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play() => true;
        public bool Play(string animation) => true;
    }
}
