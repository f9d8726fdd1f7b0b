/*
 * Lazily creates a new GameObject named after the type and adds the component on first read; the
 * setter replaces the cached instance.
 */
using UnityEngine;

public class SelfInstantiatingSingleton<T> where T : Component
{
    static T sInstance;

    public static T instance
    {
        get
        {
            if(sInstance == null)
            {
                GameObject go = new GameObject(typeof(T).ToString());
                sInstance = go.AddComponent<T>();
            }

            return sInstance;
        }
        set
        {
            sInstance = value;
        }
    }
}
