// Stand-in for the engine's player loop (not the engine): the host registers a builder for each
// scene name, loads a scene and runs frames. Each frame: Start, fixed steps (FixedUpdate, physics),
// Update, invokes, coroutines, animators, LateUpdate, then the destroys and scene load of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public float repeat;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<PendingInvoke> _invokes = new List<PendingInvoke>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool _building;
        private static double _fixedTime;
        internal static AsyncOperation _pendingLoad;

        /// <summary>Game time of one frame; the stand-in never reads the wall clock.</summary>
        public static float frameTime = 0.02f;

        /// <summary>Set by Application.Quit: the host stops running frames.</summary>
        public static bool quitRequested;

        public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

        /// <summary>The objects of the loaded scenes, kept ones included, in the order they were made.</summary>
        public static IEnumerable<GameObject> objects { get { return _objects.ToList(); } }

        /// <summary>Loads a scene at once, outside the frame loop, as the engine loads the first scene.</summary>
        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            DoPendingLoad();
        }

        /// <summary>Keeps an object out of every scene: a prefab or an asset that scripts load or copy.</summary>
        public static GameObject Asset(GameObject go)
        {
            foreach (GameObject g in go.transform.SelfAndDescendants().ToList())
            {
                g._asset = true;
                _objects.Remove(g);
            }
            return go;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time._time += frameTime;
            Time.deltaTime = frameTime;

            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (!b._started && Runs(b))
                {
                    b._started = true;
                    Send(b, "Start");
                }
            }

            _fixedTime += frameTime;
            while (_fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Live<Rigidbody>().Where(r => r.gameObject.activeInHierarchy), LiveColliders());
            }
            Time.deltaTime = frameTime;

            CallAll("Update");
            RunInvokes();
            RunCoroutines();
            foreach (Animator a in Live<Animator>().Where(Runs)) a.Advance(Time.deltaTime);
            CallAll("LateUpdate");

            DoDestroys();
            if (_pendingLoad != null && _pendingLoad.allowSceneActivation) DoPendingLoad();
            Input.ClearAxes();
        }

        /// <summary>Destroys every object, kept ones included, and clears the player loop's state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in _objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            _objects.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _pendingLoad = null;
            _scenes.Clear();
            quitRequested = false;
            SceneManager._activeScene = new Scene("");
            Resources._assets.Clear();
            Input.ClearAxes();
        }

        #region Objects and life cycle
        internal static void Register(GameObject go) { _objects.Add(go); }

        internal static bool Runs(Behaviour b) { return b._enableSent && !b._destroyed && b.gameObject.activeInHierarchy; }

        private static IEnumerable<T> Live<T>() where T : Component
        {
            return _objects.ToList().SelectMany(g => g._components.OfType<T>().ToList());
        }

        internal static IEnumerable<Collider> LiveColliders() { return Live<Collider>().Where(Runs); }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b._started && Runs(b)) Send(b, message);
        }

        internal static bool InScene(GameObject go) { return !go._asset && !_building; }

        internal static void ComponentAdded(Component c)
        {
            if (InScene(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>Awake, then OnEnable if the component is enabled, for a component of an active object.</summary>
        private static void Wake(Component c)
        {
            if (c._destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c._awake)
            {
                c._awake = true;
                if (c is MonoBehaviour) Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b._enableSent && c.gameObject.activeInHierarchy) SendEnable(b);
        }

        internal static void SendEnable(Behaviour b)
        {
            b._enableSent = true;
            b.EngineEnable();
            if (b is MonoBehaviour) Send(b, "OnEnable");
        }

        internal static void SendDisable(Behaviour b)
        {
            if (!b._enableSent) return;
            b._enableSent = false;
            if (b is MonoBehaviour) Send(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (!InScene(go)) return;
            foreach (GameObject g in go.transform.SelfAndDescendants().ToList())
                foreach (Component c in g._components.ToList()) Wake(c);
        }

        internal static void Deactivate(List<GameObject> wereActive)
        {
            foreach (GameObject g in wereActive)
            {
                if (g.activeInHierarchy) continue;
                foreach (Component c in g._components.ToList())
                {
                    if (c is MonoBehaviour m) m.StopAllCoroutines();
                    if (c is Behaviour b) SendDisable(b);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj._destroyed && !_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        private static void DoDestroys()
        {
            while (_destroyQueue.Count > 0)
            {
                Object o = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) DestroyNow(c);
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go._destroyed) return;
            foreach (GameObject g in go.transform.SelfAndDescendants().ToList())
            {
                foreach (Component c in g._components.ToList()) DestroyNow(c);
                g._destroyed = true;
                _objects.Remove(g);
            }
            go.transform.SetParent(null, false);
        }

        private static void DestroyNow(Component c)
        {
            if (c._destroyed) return;
            if (c is MonoBehaviour m) m.StopAllCoroutines();
            if (c is Behaviour b) SendDisable(b);
            if (c is MonoBehaviour && c._awake) Send(c, "OnDestroy");
            _invokes.RemoveAll(i => i.owner == (object)c);
            c._destroyed = true;
            if (!(c is Transform)) c.gameObject._components.Remove(c);
        }
        #endregion

        #region Scenes
        private static void DoPendingLoad()
        {
            AsyncOperation op = _pendingLoad;
            _pendingLoad = null;
            if (!_scenes.TryGetValue(op._sceneName, out Action build))
            {
                Debug.Log("Scene '" + op._sceneName + "' couldn't be loaded: no builder is registered for it");
                return;
            }
            foreach (GameObject g in _objects.Where(g => g.transform.parent == null && !g._keep).ToList()) DestroyNow(g);
            SceneManager._activeScene = new Scene(op._sceneName);

            int first = _objects.Count;
            _building = true;
            try { build(); }
            finally { _building = false; }
            foreach (GameObject g in _objects.Skip(first).ToList())
                foreach (Component c in g._components.ToList()) Wake(c);
            DoDestroys();
        }
        #endregion

        #region Messages, invokes and coroutines
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            _methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message by name if the script has it; an exception is logged, as the engine does.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Sends a message to every script on the object, as animation events and triggers are.</summary>
        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (MonoBehaviour b in go._components.OfType<MonoBehaviour>().ToList())
                if (!b._destroyed) Send(b, name, args);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time._time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke i in _invokes.ToList())
            {
                if (!_invokes.Contains(i) || Time._time + 1e-6 < i.time) continue;
                if (i.repeat > 0) i.time += i.repeat;
                else _invokes.Remove(i);
                if (!i.owner._destroyed) Send(i.owner, i.method);
            }
        }

        private static void RunCoroutines()
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                foreach (Coroutine c in b._coroutines.ToList())
                {
                    if (c._done || !b._coroutines.Contains(c) || !c.Ready()) continue;
                    c.Step();
                    if (c._done) b._coroutines.Remove(c);
                }
            }
        }
        #endregion

        #region Instantiate
        private static readonly HashSet<Type> EngineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour)
        };

        /// <summary>Copies an object with its children, components and field values; references inside the copy point at the copy.</summary>
        internal static T Clone<T>(T original, Transform parent, bool atPosition, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, map);

            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);

            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else if (atPosition)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Activate(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            // Every copied object, children included, gets "(Clone)" added to its name in this
            // stub, unlike Unity's Instantiate, which adds it to the root copy only.
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy._activeSelf = source._activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                CopyObjects(source.transform.GetChild(i).gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                // Every instance field is copied here, private and non-serialized ones included,
                // unlike Unity's Instantiate, which copies only serialized fields, so in Unity
                // such fields start at their defaults in the copy.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a)
            {
                Array c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
                return c;
            }
            return value;
        }
        #endregion
    }

    public static class Time
    {
        internal static double _time;
        public static float time { get { return (float)_time; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Always 0.02 and read-only in this stub, unlike Unity, where fixedDeltaTime defaults to
        /// 0.02 but scripts can set it; with the default frameTime of 0.02 this gives one fixed
        /// step per frame.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag for the host to stop running frames in this stub, unlike Unity, which
        /// closes the running player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        /// <summary>The host sets an axis (such as "Mouse X") for the next frame.</summary>
        public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }

        /// <summary>
        /// An axis the host has not set this frame reads 0 in this stub, unlike Unity, which throws
        /// an ArgumentException for an axis that is not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return _axes.TryGetValue(axisName, out float v) ? v : 0f; }

        internal static void ClearAxes() { _axes.Clear(); }
    }
}
