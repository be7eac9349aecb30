/*
 * On Awake, instantiates Prefab under this transform, named after the prefab with "(Clone)"
 * appended.
 */
using UnityEngine;

public class UIRefrence : MonoBehaviour
{
    public GameObject Prefab;

    void Awake()
    {
        Expand.InstantiateObject(Prefab, transform, Prefab.name + "(Clone)");
    }
}
