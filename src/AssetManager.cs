using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads prefabs and assets by Resources path, keeps them cached, and places the copies. A copy
/// made under a parent is put at the parent's origin with unit scale, as NGUI adds a child.
/// </summary>
public static class AssetManager
{
    static Dictionary<string, Object> m_cache = new Dictionary<string, Object>();

    static Object Load(string path)
    {
        Object asset;
        if (!m_cache.TryGetValue(path, out asset))
        {
            asset = Resources.Load(path);
            if (asset != null)
            {
                m_cache[path] = asset;
            }
        }
        return asset;
    }

    static GameObject LoadPrefab(string path)
    {
        GameObject prefab = Load(path) as GameObject;
        if (prefab == null)
        {
            throw new System.ArgumentException("Prefab not found: " + path);
        }
        return prefab;
    }

    public static GameObject Instantiate(string path)
    {
        return Instantiate(LoadPrefab(path));
    }

    public static GameObject Instantiate(string path, GameObject parent)
    {
        return Instantiate(LoadPrefab(path), parent.transform);
    }

    public static GameObject Instantiate(string path, Transform parent)
    {
        return Instantiate(LoadPrefab(path), parent);
    }

    public static GameObject Instantiate(string path, Vector3 position)
    {
        GameObject go = Instantiate(LoadPrefab(path));
        go.transform.position = position;
        return go;
    }

    public static GameObject Instantiate(GameObject prefab)
    {
        return (GameObject)Object.Instantiate(prefab);
    }

    public static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        GameObject go = Instantiate(prefab);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.gameObject.layer;
        return go;
    }

    public static Object InstantiateObject(string path)
    {
        return Load(path);
    }

    /// <summary>
    /// Drops the cache only; live objects stay and later calls load again.
    /// </summary>
    public static void ReleaseAllAsset()
    {
        m_cache.Clear();
        Resources.UnloadUnusedAssets();
    }
}
