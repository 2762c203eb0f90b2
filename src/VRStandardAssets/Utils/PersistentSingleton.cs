using UnityEngine;

namespace VRStandardAssets.Utils
{
    // This class can be used to make singletons that will persist through scene changes.
    public class PersistentSingleton<T> : Singleton<T> where T : Singleton<T>
    {
        protected override void Awake()
        {
            // After the base check, DontDestroyOnLoad keeps the object through scene loads,
            // including Single-mode LoadScene.
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
