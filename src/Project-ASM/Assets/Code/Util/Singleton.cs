/*
 * Lazily creates one shared T for each closed generic type by adding it to a new GameObject that
 * is named after the type and kept across scene loads; the lock keeps creation to one object per
 * type. After OnDestroy sets the quitting flag, Instance returns null even though _instance is
 * left set.
 */
using UnityEngine;

namespace MiroRix.Utils {
    public class Singleton<T> : BaseMonoBehaviour where T : BaseMonoBehaviour {
        private static bool isApplicationIsQuitting = false;
        private static T _instance;
        private static object _lock = new object();

        public static T Instance {
            get {
                if (isApplicationIsQuitting) {
                    return null;
                }

                lock (_lock) {
                    if (_instance == null) {
                        GameObject obj = new GameObject();
                        _instance = obj.AddComponent<T> ();
                        obj.name = typeof(T).ToString();
                        DontDestroyOnLoad(obj);
                    }
                    return _instance;
                }
            }
        }

        public void OnDestroy()
        {
            isApplicationIsQuitting = true;
        }
    }
}
