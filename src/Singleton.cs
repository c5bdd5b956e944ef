using UnityEngine;

/// <summary>
/// One live instance per type, reached through Instance; a later copy removes itself.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    /// <summary>
    /// The instance that registered itself in Awake, else the one in the loaded scene; a destroyed
    /// one counts as gone.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
