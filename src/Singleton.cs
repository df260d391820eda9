/*
 * Finds and caches the first active object of type T on first access, returning null if none
 * exists. Unity's == null also treats a destroyed instance as null, so the search runs again after
 * destruction.
 */
using UnityEngine;

/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T) FindObjectOfType(typeof(T));
            }

            return _instance;
        }
    }
}
