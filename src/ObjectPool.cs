/*
 * Reuses copies of prefabs instead of creating new ones. Spawn takes the most recently pushed live
 * copy for that prefab or instantiates one, then places, records and activates it and raises
 * changeColor. Recycle takes back only objects recorded by Spawn and destroys any other. The state
 * is split: _spawned maps copies in use to their prefab, _pooled holds each prefab's idle copies,
 * and a copy sits in at most one of them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Keeps recycled copies of prefabs, inactive under the pool's own object, and hands them out again on Spawn.
/// A recycled object's tweens end as it goes back, so its next use starts still.
/// Every spawn raises changeColor with the spawned object.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static event Action<GameObject> changeColor;

    static ObjectPool _instance;
    readonly Dictionary<GameObject, Stack<GameObject>> _pooled = new Dictionary<GameObject, Stack<GameObject>>();
    readonly Dictionary<GameObject, GameObject> _spawned = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Created on first use as a new object named ObjectPool. It is not kept across scene loads, so
    /// after a load the next call builds a fresh pool with empty stacks.
    /// </summary>
    static ObjectPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ObjectPool").AddComponent<ObjectPool>();
            }
            return _instance;
        }
    }

    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position)
    {
        ObjectPool pool = Instance;
        Stack<GameObject> stack;
        GameObject obj = null;
        if (pool._pooled.TryGetValue(prefab, out stack))
        {
            // Skips copies destroyed while pooled, which compare equal to null. With [A, destroyed
            // B] on the stack, B is popped and dropped, then A is used.
            while (obj == null && stack.Count > 0)
            {
                obj = stack.Pop();
            }
        }
        if (obj == null)
        {
            obj = Instantiate(prefab);
            obj.name = prefab.name;
        }
        // With worldPositionStays false, position is local to parent, or world when parent is
        // null.
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = position;
        obj.transform.localRotation = prefab.transform.localRotation;
        pool._spawned[obj] = prefab;
        obj.SetActive(true);
        if (changeColor != null)
        {
            changeColor(obj);
        }
        return obj;
    }

    public static void Recycle(GameObject obj)
    {
        ObjectPool pool = Instance;
        GameObject prefab;
        if (!pool._spawned.TryGetValue(obj, out prefab))
        {
            // An object not handed out by Spawn, including one already recycled, is destroyed
            // instead of pooled.
            Destroy(obj);
            return;
        }
        pool._spawned.Remove(obj);
        if (!pool._pooled.ContainsKey(prefab))
        {
            pool._pooled[prefab] = new Stack<GameObject>();
        }
        pool._pooled[prefab].Push(obj);
        obj.transform.DOKill();
        obj.SetActive(false);
        obj.transform.SetParent(pool.transform, false);
    }

    public static void RecycleAll(GameObject prefab)
    {
        // The matches are collected first because Recycle removes entries from _spawned, and
        // changing a dictionary while enumerating it throws.
        List<GameObject> spawned = new List<GameObject>();
        foreach (KeyValuePair<GameObject, GameObject> pair in Instance._spawned)
        {
            if (pair.Value == prefab)
            {
                spawned.Add(pair.Key);
            }
        }
        foreach (GameObject obj in spawned)
        {
            Recycle(obj);
        }
    }
}

public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, parent, position);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return ObjectPool.Spawn(prefab, parent, Vector3.zero);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, null, position);
    }

    public static void Recycle(this GameObject obj)
    {
        ObjectPool.Recycle(obj);
    }

    public static void Recycle(this Transform obj)
    {
        ObjectPool.Recycle(obj.gameObject);
    }

    public static void RecycleAll(this GameObject prefab)
    {
        ObjectPool.RecycleAll(prefab);
    }
}
