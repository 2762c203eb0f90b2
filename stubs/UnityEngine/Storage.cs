// Stand-in for the engine's PlayerPrefs and Resources: saved int and string values kept in a
// file, and assets that the host registers under a path.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store = new Store();
        private static string _path;

        /// <summary>The file the values are kept in (a setting of the host); null keeps them in memory only.</summary>
        public static string path
        {
            get { return _path; }
            set
            {
                _path = value;
                _store = value != null && File.Exists(value)
                    ? JsonSerializer.Deserialize<Store>(File.ReadAllText(value)) : new Store();
            }
        }

        public static bool HasKey(string key) { return _store.ints.ContainsKey(key) || _store.strings.ContainsKey(key); }
        public static int GetInt(string key) { return _store.ints.TryGetValue(key, out int v) ? v : 0; }
        public static string GetString(string key) { return _store.strings.TryGetValue(key, out string v) ? v : ""; }

        public static void SetInt(string key, int value)
        {
            _store.strings.Remove(key);
            _store.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            _store.ints.Remove(key);
            _store.strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            _store = new Store();
            Save();
        }

        private static void Save()
        {
            if (_path != null) File.WriteAllText(_path, JsonSerializer.Serialize(_store));
        }

        /// <summary>Every key with its value, for the host to show.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All()
        {
            foreach (KeyValuePair<string, int> p in _store.ints) yield return new KeyValuePair<string, object>(p.Key, p.Value);
            foreach (KeyValuePair<string, string> p in _store.strings) yield return new KeyValuePair<string, object>(p.Key, p.Value);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>The host registers an asset under the path that scripts load it by.</summary>
        public static void Register(string path, Object asset) { _assets[path] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            return _assets.TryGetValue(path, out Object a) ? a as T : null;
        }

        public static void UnloadUnusedAssets() { }
    }
}
