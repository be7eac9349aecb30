using System;
using System.Collections;
using hcore;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches scenes by Scene table id. The switch runs over the next frames: E_SwitchSceneStart step
/// 0 (windows closed) and step 1 (logic torn down), the loading UI, the engine scene load, then
/// CurSceneId, E_SwitchSceneEnd, the scene's music and E_EnterSceneComplete.
/// </summary>
public class GameSceneManager : Singleton<GameSceneManager>
{
    /// <summary>Scene table ids of the client's scenes.</summary>
    public enum SceneType
    {
        LOGIN = 1,
        L2_GAME = 5,
    }

    /// <summary>Id of the scene entered last (0 before the first switch).</summary>
    public int CurSceneId;

    /// <summary>pos and param are for scenes that place a player; these scenes place none.</summary>
    public void ChangeScene(int sceneId, Vector3f pos, string param)
    {
        Table_Scene scene = Table_Scene.getById(sceneId);
        if (scene == null)
        {
            LogSystem<SceneLog>.Error("GameSceneManager.ChangeScene: no scene " + sceneId);
            return;
        }
        FrameworkRunner.Ensure().StartCoroutine(Switch(scene));
    }

    /// <summary>The same with a client enum whose values are Scene table ids.</summary>
    public void ChangeScene(Enum sceneType, Vector3f pos, string param)
    {
        ChangeScene(Convert.ToInt32(sceneType), pos, param);
    }

    IEnumerator Switch(Table_Scene scene)
    {
        LogSystem<SceneLog>.Info("switch scene to " + scene.Id + " " + scene.ResourceName);
        EventManager.DispatchEvent(new E_SwitchSceneStart(0));
        EventManager.DispatchEvent(new E_ShowLoadingUI(true, 0f, 0.5f, scene.Name));
        yield return null;
        EventManager.DispatchEvent(new E_SwitchSceneStart(1));
        EventManager.DispatchEvent(new E_ShowLoadingUI(true, 0.5f, 1f, scene.Name));
        yield return SceneManager.LoadSceneAsync(scene.ResourceName);
        CurSceneId = scene.Id;
        EventManager.DispatchEvent(new E_ShowLoadingUI(true, 1f, 1f, scene.Name));
        EventManager.DispatchEvent(new E_SwitchSceneEnd());
        EventManager.DispatchEvent(new E_ShowLoadingUI(false, 1f, 1f, scene.Name));
        if (scene.BGMusic != 0)
        {
            SoundManager.Instance.PlayBGMusic(scene.BGMusic);
        }
        EventManager.DispatchEvent(new E_EnterSceneComplete());
    }
}
