/*
 * Runs the InitOnLoad processing for this assembly's type once, triggered when this MonoBehaviour
 * is enabled, including in edit mode.
 */
using UnityEngine;
using FrameWork;
using FrameWork.Module;

[ExecuteInEditMode]

public class InitLogicOnLoad : MonoBehaviour
{
    public static bool loaded = false;

    protected void OnEnable()
    {
        Init();
    }

    public static void Init()
    {
        if (!loaded)
        {
			InitOnLoadMethodManager.ProcessInitOnLoadMethods(typeof(InitLogicOnLoad));
            // The static flag turns later enables and direct Init calls into no-ops.
            loaded = true;
        }
    }
}
