// Stand-in for the Unity engine: Animator, AnimatorStateInfo and the legacy Animation, with clips whose events a prefab gives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int hash;
        public int nameHash => hash;
        public float normalizedTime => 1f;
    }

    // No clip asset exists here: a prefab description gives the events of the clips an Animator or Animation plays
    // (see Resources.cs). "name" is the clip's state (Animator) or animation (Animation) name.
    [Serializable]
    public sealed class ClipEvents
    {
        public string name;
        public ClipEvent[] events;
    }

    // "function" is called on the object's components as SendMessage calls it (private ones included), with
    // "parameter" if one is given, "time" seconds into the clip, or at the clip's end when no time is given.
    [Serializable]
    public sealed class ClipEvent
    {
        public string function;
        public float time = -1f;
        public string parameter;
    }

    // A playing clip: it lasts until its last timed event (a frame when it has none) in engine time; its events
    // reach the object from the next frame on, in time order, those without a time at its end, and
    // OnAnimationFinished where the clip gives no end event. Another play of the same component replaces it; an
    // object inactive when an event is due drops the rest of the clip.
    sealed class ClipPlay
    {
        static readonly List<ClipPlay> playing = new List<ClipPlay>();
        static readonly ClipEvent finished = new ClipEvent { function = "OnAnimationFinished" };
        Behaviour owner;
        List<ClipEvent> events;
        float start, length;
        int frame;

        internal static void Start(Behaviour owner, ClipEvents clip)
        {
            playing.RemoveAll(p => p.owner == owner);
            var events = (clip?.events ?? new ClipEvent[0]).OrderBy(e => e.time < 0f ? float.MaxValue : e.time).ToList();
            if (!events.Exists(e => e.time < 0f)) events.Add(finished);
            playing.Add(new ClipPlay { owner = owner, events = events, start = Time.time, length = events.Max(e => e.time), frame = Time.frameCount });
        }

        internal static void SendEvents()
        {
            foreach (var p in playing.ToArray())
                while (playing.Contains(p))
                {
                    var e = p.events[0];
                    if (p.frame >= Time.frameCount || Time.time - p.start < (e.time < 0f ? p.length : e.time)) break;
                    p.events.RemoveAt(0);
                    bool active = p.owner && p.owner.gameObject.activeInHierarchy;
                    if (!active || p.events.Count == 0) playing.Remove(p);
                    if (active) p.owner.gameObject.SendMessage(e.function, e.parameter, SendMessageOptions.DontRequireReceiver);
                }
        }
    }

    // No controller asset exists here. A trigger or Play names the state it leads to ("Base Layer.<name>");
    // a trigger takes one frame of transition, the state's clip plays (its events as `clips` gives them, see
    // ClipPlay), and the animator then goes back through a transition to its rest state "Base Layer.Ready" (the
    // state the game's characters rest in). `defaultClip`, when set, plays whenever the animator becomes enabled
    // on an active object, as a controller's default state does.
    public sealed class Animator : Behaviour
    {
        static readonly int rest = StringToHash("Base Layer.Ready");
        public ClipEvents[] clips;
        public string defaultClip;

        void PlayClip(int hash) { ClipPlay.Start(this, clips?.FirstOrDefault(c => StringToHash(FullPath(c.name)) == hash)); }
        internal override void Enabled() { if (!string.IsNullOrEmpty(defaultClip)) Play(defaultClip); }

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

        public void SetTrigger(string name) { parameters[name] = true; BeginTransition(StringToHash(FullPath(name))); PlayClip(StringToHash(FullPath(name))); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Sync();
            _current = stateNameHash; _next = 0; _age = 0;
            PlayClip(stateNameHash);
        }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(FullPath(stateName)), layer, normalizedTime);
        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Sync(); return new AnimatorStateInfo { hash = _current }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { Sync(); return new AnimatorStateInfo { hash = _next }; }
        public bool IsInTransition(int layerIndex) { Sync(); return _next != 0; }
    }

    // The legacy Animation plays its clips as the Animator does (see ClipPlay); Play() and enabling play `defaultClip`.
    public sealed class Animation : Behaviour
    {
        public ClipEvents[] clips;
        public string defaultClip;

        internal override void Enabled() { if (!string.IsNullOrEmpty(defaultClip)) Play(); }
        public bool Play() => Play(defaultClip);
        public bool Play(string animation) { ClipPlay.Start(this, clips?.FirstOrDefault(c => c.name == animation)); return true; }
    }
}
