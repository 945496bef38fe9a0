/*
 * GetFromPool reuses the most recently returned object or instantiates the prefab under this
 * object, and leaves activation to the caller. ReturnToPool deactivates and reparents an object;
 * an object already free is ignored, so none is listed twice.
 */
using System.Collections.Generic;
using UnityEngine;

// Hands out copies of a prefab and takes them back for reuse.
public class PoolManager : MonoBehaviour
{
    public GameObject prefab;

    List<GameObject> free = new List<GameObject>();

    public GameObject GetFromPool()
    {
        if (free.Count == 0)
        {
            return Instantiate(prefab, transform);
        }
        GameObject obj = free[free.Count - 1];
        free.RemoveAt(free.Count - 1);
        return obj;
    }

    public void ReturnToPool(GameObject obj)
    {
        if (free.Contains(obj))
        {
            return;
        }
        obj.SetActive(false);
        obj.transform.parent = transform;
        free.Add(obj);
    }
}
