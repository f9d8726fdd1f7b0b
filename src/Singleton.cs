/*
 * Caches an existing object of the type found by search; while none is found it returns null and
 * searches again on each read.
 */
using UnityEngine;

public class Singleton <T> where T : UnityEngine.Object
{
    static T sInstance;
    public static T instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = Util.FindExpensivelyObjectOfType(typeof(T)) as T;
            }

            return sInstance;
        }
        set
        {
            sInstance = value;
        }
    }
}
