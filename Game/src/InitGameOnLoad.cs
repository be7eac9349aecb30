/*
 * Runs InitOnLoadMethodManager.ProcessInitOnLoadMethods once, from OnEnable in edit or play mode
 * or from a direct Init call, guarded by loaded.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InitGameOnLoad : MonoBehaviour
{
    public static bool loaded = false;

    protected void OnEnable()
    {
        Init();
    }

    public static void Init()
    {
        if (!InitGameOnLoad.loaded)
        {
            InitOnLoadMethodManager.ProcessInitOnLoadMethods(typeof(InitGameOnLoad));
            loaded = true;
        }
    }
}
