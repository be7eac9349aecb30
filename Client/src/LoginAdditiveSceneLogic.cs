/*
 * Loads a scene additively and runs a stored callback from Start once this component exists in the
 * loaded scene; since the callback is static, a later load replaces an earlier one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginAdditiveSceneLogic : MonoBehaviour
{
    public static Action callback;

    public static void loadSceneAdditive(int sceneBuildIndex, Action cb)
    {
        callback = cb;
        SceneManager.LoadScene(sceneBuildIndex, LoadSceneMode.Additive);
    }

    private void Start()
    {
        if (callback != null)
        {
            callback();
        }
    }
}
