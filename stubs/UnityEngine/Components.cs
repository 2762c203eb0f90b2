// Stand-in for the engine's animation, audio and asset types: plain holders with names, and an
// Animator that stores parameters and plays clips of timed events that the host gives it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class Shader : Object { public Shader(string name) { this.name = name; } }
    public class Material : Object { public Material(string name) { this.name = name; } }
    public class Mesh : Object { public Mesh(string name) { this.name = name; } }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh;
        public Material[] sharedMaterials = new Material[0];
        public Transform[] bones = new Transform[0];
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool _playing;

        public bool isPlaying { get { return _playing && enabled; } }
        public void Play() { _playing = clip != null; }
        public void Stop() { _playing = false; }
    }

    /// <summary>One timed event of a clip: a message sent to the Animator's object, with an optional int.</summary>
    public struct AnimationEvent
    {
        public float time;
        public string functionName;
        public int? intParameter;

        public AnimationEvent(float time, string functionName, int? intParameter = null)
        {
            this.time = time;
            this.functionName = functionName;
            this.intParameter = intParameter;
        }
    }

    /// <summary>A clip that plays when the trigger or bool of its name is set; the clip named "" plays from the start whenever the Animator comes alive or is rebound.</summary>
    public sealed class AnimationClip
    {
        public readonly string name;
        public readonly AnimationEvent[] events;

        public AnimationClip(string name, params AnimationEvent[] events)
        {
            this.name = name;
            this.events = events.OrderBy(e => e.time).ToArray();
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly List<AnimationClip> _clips = new List<AnimationClip>();
        private AnimationClip _playing;
        private float _clipTime;

        public void AddClip(AnimationClip clip) { _clips.Add(clip); }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
            if (value) Play(name);
        }

        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { return _parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            Play(name);
        }

        /// <summary>Back to the default state: parameters cleared, the default clip from its start.</summary>
        public void Rebind()
        {
            _parameters.Clear();
            Play("");
        }

        internal override void EngineEnable() { Play(""); }

        private void Play(string name)
        {
            AnimationClip clip = _clips.FirstOrDefault(c => c.name == name);
            if (clip == null) return;
            _playing = clip;
            _clipTime = 0;
        }

        /// <summary>Runs the playing clip at the Animator's speed and sends the events it passes.</summary>
        internal void Advance(float deltaTime)
        {
            AnimationClip clip = _playing;
            if (clip == null) return;
            float from = _clipTime;
            _clipTime += deltaTime * speed;
            foreach (AnimationEvent e in clip.events.Where(e => e.time >= from && e.time < _clipTime))
            {
                if (_playing != clip || !Engine.Runs(this)) return;
                if (e.intParameter.HasValue) Engine.SendToObject(gameObject, e.functionName, e.intParameter.Value);
                else Engine.SendToObject(gameObject, e.functionName);
            }
            if (_playing == clip && (clip.events.Length == 0 || _clipTime > clip.events.Last().time)) _playing = null;
        }
    }
}
