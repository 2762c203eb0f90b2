using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T s_instance;
        public static T s_Instance
        {
            get { return s_instance; }
            protected set { s_instance = value; }
        }

        // A way to know if the singleton has been set yet.
        public static bool s_InstanceExists
        {
            get { return s_instance != null; }
        }

        // A way for other classes to know when the singleton has been set.
        public static event Action InstanceSet;

        protected virtual void Awake()
        {
            // The first instance to wake wins; any later duplicate destroys its whole GameObject.
            if (s_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            s_instance = (T)this;
            // Listeners are told each time an instance is registered.
            if (InstanceSet != null)
            {
                InstanceSet();
            }
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the static, so a destroyed duplicate leaves it
            // in place.
            if (s_instance == (T)this)
            {
                s_instance = null;
            }
        }
    }
}
