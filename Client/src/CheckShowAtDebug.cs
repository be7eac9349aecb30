/*
 * On Awake, shows each listed non-null object only when LogicConst.Debug is true, hiding it
 * otherwise.
 */
using UnityEngine;


public class CheckShowAtDebug : MonoBehaviour
{
    public GameObject[] Objs;
    void Awake()
    {
        foreach (var obj in Objs)
        {
            if (obj != null)
            {
                obj.SetActive(LogicConst.Debug);
            }
        }
    }
}
