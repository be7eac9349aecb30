/*
 * Pools clones of ItemPrefab under this object. CreateItem reuses the oldest recycled clone or
 * makes a new one. Recycle and RecycleAll deactivate clones and return them to the pool for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRecycledItems : MonoBehaviour
{
    public GameObject ItemPrefab;
    List<GameObject> _inactive = new List<GameObject>();
    List<GameObject> _active = new List<GameObject>();

    void Awake()
    {
        // CreateItem activates every item it hands out, so the template itself can stay hidden.
        if (null!=ItemPrefab)
            ItemPrefab.SetActive(false);
    }

    public GameObject CreateItem()
    {
        GameObject go;
        if (_inactive.Count == 0)
        {
            go = Instantiate(ItemPrefab) as GameObject;
            Expand.SetParent(go, gameObject);
        }
        else
        {
            go = _inactive[0];
            _inactive.RemoveAt(0);
        }
        _active.Add(go);
        go.SetActive(true);
        return go;
    }

    public void Recycle(GameObject obj)
    {
        obj.SetActive(false);
        _active.Remove(obj);
        _inactive.Add(obj);
    }

    public void RecycleAll()
    {
        while (_active.Count > 0)
        {
            var go = _active[0];
            _active.RemoveAt(0);
            go.SetActive(false);
            _inactive.Add(go);
        }
    }
}
