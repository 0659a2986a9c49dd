using UnityEngine;

/// <summary>
/// Component singleton: Instance is the object of type T in the scene, or a new GameObject
/// carrying T when there is none (kept across scene loads). It dies with its GameObject; the
/// next Instance finds or makes another. It does not rely on Awake: subclasses declare their own.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T sInstance;

    public static T Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<T>();
                if (sInstance == null)
                {
                    sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(sInstance.gameObject);
                }
            }
            return sInstance;
        }
    }
}
