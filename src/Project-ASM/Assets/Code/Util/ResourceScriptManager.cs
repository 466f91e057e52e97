/*
 * Loads the Resources prefab named after type T and returns its T component. That component is on
 * a freshly instantiated copy, or, when createInstance is false, on the loaded prefab asset
 * itself. The one-argument overload always instantiates.
 */
using UnityEngine;

public class ResourceScriptManager {
    public static T GetInstance<T> () where T : BaseMonoBehaviour {
        return GetInstance<T>(true);
    }

    public static T GetInstance<T>(bool createInstance) where T : BaseMonoBehaviour
    {
        System.Type classType = typeof(T);
        T myInstance;
        if (createInstance)
        {
            myInstance = (UnityEngine.Object.Instantiate(Resources.Load(classType.Name)) as GameObject).GetComponent<T>();
        }
        else
        {
            myInstance = (Resources.Load(classType.Name) as GameObject).GetComponent<T>();
        }
        return myInstance;
    }
}
