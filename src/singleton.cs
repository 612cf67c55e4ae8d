/*
 * Base for components that publish through the static Instance property the most recently awakened
 * instance, or null before any Awake runs.
 */
using UnityEngine;
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T m_instance = null;          //单例

    public static T Instance
    {
        get
        {
            return m_instance;
        }
    }

    protected virtual void Awake()
    {
        m_instance = this as T;
    }
}
