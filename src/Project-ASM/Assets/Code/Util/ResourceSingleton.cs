/*
 * Lazily provides one shared T for each closed generic type. It is built from the Resources prefab
 * of the same name through ResourceScriptManager, renamed to the type name and kept across scene
 * loads. Outside play mode the prefab asset itself is used rather than a copy. Once an instance is
 * destroyed, Instance returns null from then on.
 */
using UnityEngine;

public class ResourceSingleton<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
{
    private static bool isApplicationIsQuitting = false;
    private static T _instance;
    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            if (isApplicationIsQuitting) {
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = ResourceScriptManager.GetInstance<T>(Application.isPlaying);
                    _instance.gameObject.name = typeof(T).ToString();
                    DontDestroyOnLoad(_instance.gameObject);
                }

                return _instance;
            }
        }
    }

    protected virtual void OnDestroy()
    {
        isApplicationIsQuitting = true;
        _instance = null;
    }
}
