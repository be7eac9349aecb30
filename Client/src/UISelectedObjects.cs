/*
 * Setting active shows every object in activate and hides every one in deactivate, or the reverse
 * when false. OnEnable reapplies the stored value so the objects match it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISelectedObjects : MonoBehaviour
{
    public List<GameObject> activate;

    public List<GameObject> deactivate;

    bool _active;

    public bool active { get { return _active; } set{
    _active=value;
            for (int i = 0; i < activate.Count; i++)
                activate[i].SetActive(value);
            for (int i = 0; i < deactivate.Count; i++)
                deactivate[i].SetActive(!value);
    } }

    void OnEnable()
    {
        active = _active;
    }
}
