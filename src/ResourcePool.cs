/*
 * Hands out instances of named prefabs. Fetch reuses the most recently returned instance of that
 * name, or clones the prefab when none is free. ReturnManually deactivates an instance and files
 * it under the name it was created with, ready for the next Fetch.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's pool: prefabs are keyed by their names, and returned instances are reused.
/// </summary>
public class ResourcePool : MonoBehaviour
{
    public GameObject[] prefabs;

    private static ResourcePool _instance = null;
    private Dictionary<string, List<GameObject>> free = new Dictionary<string, List<GameObject>>();
    private Dictionary<GameObject, string> keys = new Dictionary<GameObject, string>();

    private static ResourcePool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ResourcePool)) as ResourcePool;
            }

            return _instance;
        }
    }

    public static GameObject Fetch(string key, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        return Instance.Take(key, position, rotation, parent);
    }

    public static void ReturnManually(GameObject item)
    {
        Instance.Give(item);
    }

    GameObject Take(string key, Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject item;
        List<GameObject> list;
        // Each free list works as a stack: the last instance returned is the first one reused.
        if (free.TryGetValue(key, out list) && list.Count > 0)
        {
            item = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            item = Instantiate(System.Array.Find(prefabs, p => p.name == key));
            // The name is reset to the key, dropping the suffix that Instantiate appends.
            item.name = key;
            // Only instances created here are recorded, so Give accepts only objects that came
            // from Take; any other object makes the keys lookup throw.
            keys[item] = key;
        }

        item.transform.SetParent(parent, false);
        // The parent is set without keeping the world position, and then position and rotation are
        // applied in world space.
        item.transform.position = position;
        item.transform.rotation = rotation;
        item.SetActive(true);
        return item;
    }

    void Give(GameObject item)
    {
        item.SetActive(false);
        string key = keys[item];
        if (!free.ContainsKey(key))
        {
            free[key] = new List<GameObject>();
        }
        free[key].Add(item);
    }
}
