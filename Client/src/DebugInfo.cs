using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using hcore;

public class DebugInfo : SingletonMonoBehavior<DebugInfo>
{
    public GameObject RootObj;
    public UILabel FpsLabel;
	void Start () {
        RootObj.SetActive(LogicConst.showDebugInfo);
        if (!LogicConst.showDebugInfo)
        {
            return;
        }
        StartCoroutine(CalFPS());
    }

    public void Show()
    {
        RootObj.SetActive(true);
        // Each call starts another counting loop; several loops share and reset the same counters.
        StartCoroutine(CalFPS());
    }
    private float frameCount = 1.0f;
    private float interval = 1.0f;
    private float fpsSum;

    IEnumerator CalFPS()
    {
        while (true)
        {
            if (frameCount > 0)
            {
                // fpsSum sums per-frame instantaneous fps, so this is the average fps over the last
                // interval, e.g. 30 frames at 60 fps give 1800 / 30 = 60.
                float fps = fpsSum / frameCount;
                // Clamp(1, 0, 10) is always 1, so the label shows one decimal.
                FpsLabel.text = fps.ToString("f" + Mathf.Clamp(1, 0, 10));
                // Resetting frameCount to 0 skips the update in a second with no frames, keeping
                // the last shown value.
                frameCount = 0.0f;
                fpsSum = 0.0f;
            }
            yield return new WaitForSeconds(interval);
        }
    }

	void Update () {
        // When this flag is off, Update adds nothing, so a counter started through Show keeps
        // showing the last value.
        if (!LogicConst.showDebugInfo)
        {
            return;
        }
        // A paused game has no frame time and adds 0, so the figure reads 0 while it is paused.
        fpsSum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        frameCount += 1;
    }

    public void OnBtnShowMenus()
    {
        List<PopMenuItemInfo> extraList = new List<PopMenuItemInfo>();
        extraList.Add(new PopMenuItemInfo("ShowLog", () =>
        {
            DebugLogBoxUIBehavior.Show();
        }));

        extraList.Add(new PopMenuItemInfo("LogAll", () =>
        {
            FileLog.logAll = true;
        }));

        extraList.Add(new PopMenuItemInfo("ClearData", () =>
        {
            PlayerPrefs.DeleteAll();
        }));

        extraList.Add(new PopMenuItemInfo("UploadLog", () =>
        {
            StatisticUtils.uploadMessage(DebugLogBoxUIBehavior.GetLog(10000));
        }));

        extraList.Add(new PopMenuItemInfo("ShowPlatformInfo", () =>
        {
            LogSystem<GameLog>.Info("IsEditor:" + BasePlatform.instance.isEditor);
            LogSystem<GameLog>.Info("IsWin:" + BasePlatform.instance.isWin);
            LogSystem<GameLog>.Info("PlatformString:" + BasePlatform.instance.PlatformString);
        }));

        UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
    }



}
