/*
 * On Awake, toggles each listed non-null object by comparing LogicConst.ApkVersion with Version;
 * Show picks the direction.
 */
using UnityEngine;

public class CheckShowAtNewVersion : MonoBehaviour
{
    public bool Show = true;
    public int Version = 10000;
    public GameObject[] Objs;
    void Awake()
    {
        foreach (var obj in Objs)
        {
            if (obj != null)
            {
                // With Show true, a version equal to Version counts as old: at 10000 the object
                // hides, at 10001 it shows.
                if (Show)
                    obj.SetActive(LogicConst.ApkVersion > Version);
                else
                    obj.SetActive(LogicConst.ApkVersion <= Version);
            }
        }
    }
}
