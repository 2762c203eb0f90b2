// Stand-in for the game engine's object model (not the engine): objects, GameObjects, components,
// behaviours and their life-cycle messages, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool _destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        // A destroyed object compares equal to null and tests false, as the engine's objects do.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name in this stub; Unity's ToString appends the type in parentheses, so
        /// text built from it differs.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Clone(original, null, true, position, rotation); }

        /// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the given object is kept in this stub; Unity keeps only root objects and
            // warns, doing nothing, when given a child or a component on one.
            if (go != null) go.transform.root.gameObject._keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;
        internal bool _keep;
        private readonly Transform _transform;

        /// <summary>
        /// A plain field in this stub that takes any string; Unity's tag is a property that throws
        /// when set to a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored in this stub; Unity accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            Engine.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            List<GameObject> before = _transform.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
            _activeSelf = value;
            if (value) Engine.Activate(this);
            else Engine.Deactivate(before);
        }

        public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _transform.SelfAndDescendants()
                .Where(g => g.activeInHierarchy)
                .SelectMany(g => g._components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awake;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool _enableSent;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!_awake || _gameObject == null || !_gameObject.activeInHierarchy) return;
                if (value) Engine.SendEnable(this);
                else Engine.SendDisable(this);
            }
        }

        /// <summary>Called by the stand-in when the behaviour becomes enabled in an active object.</summary>
        internal virtual void EngineEnable() { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal bool _done;
        internal int _resumeFrame;
        internal double _resumeTime;
        internal Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _routine = routine; }

        /// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
        internal void Step()
        {
            bool more;
            try { more = _routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { _done = true; return; }
            object y = _routine.Current;
            _waitFor = null;
            _resumeTime = 0;
            _resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds and Coroutine are told apart; any other yielded value, including
            // an IEnumerator that Unity would run as a nested routine, just waits one frame here.
            if (y is WaitForSeconds w) _resumeTime = Time._time + w._seconds;
            else if (y is Coroutine c) _waitFor = c;
        }

        internal bool Ready()
        {
            if (_waitFor != null) return _waitFor._done;
            if (_resumeTime > 0) return Time._time + 1e-6 >= _resumeTime;
            return Time.frameCount >= _resumeFrame;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            _coroutines.Add(c);
            c.Step();
            if (c._done) _coroutines.Remove(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine._done = true;
            _coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in _coroutines) c._done = true;
            _coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
