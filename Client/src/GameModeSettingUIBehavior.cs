/*
 * A dialog for choosing a game mode. Show passes the current mode, the mode names, a selection
 * callback and an optional hide callback. OnShowImp reads these back from the argument array in
 * that same order. Confirming hides the dialog and then reports the index of the selected toggle.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeSettingUIBehavior : UIBehavior
{
    public UIContainer Container;
    public UIToggle[] GameMode;

    System.Action<int> m_modeCB;
    System.Action     m_hideCB;


    public static void Show(int mode, List<string> modes, System.Action<int> callback, System.Action hideCallback = null)
    {
        // The argument order here must match the casts in OnShowImp: index 0 is mode, 1 is modes,
        // 2 is callback and 3 is hideCallback.
        ShowUIImp<GameModeSettingUIBehavior>(mode,modes,callback,hideCallback);
    }

    protected override void OnShowImp(params object[] args)
    {
        int mode                = (int)args[0];
        List<string> modes      = (List<string>)args[1];
        m_modeCB                = (System.Action<int>)args[2];
        m_hideCB                = (System.Action)args[3];

        Container.initializeItem = (obj, data) =>
        {
            obj.GetComponentInChildren<UILabel>().text = (string)data;
        };
        Container.listData = modes;
        Container.Refresh();
        // The mode value is used as an index into the toggle array, so it must be less than
        // GameMode.Length.
        GameMode[mode].Set(true);
    }
    protected override void OnHideImp()
    {
        if (m_hideCB != null) { m_hideCB(); }
    }

    public void OnBtnSet()
    {
        // Hide runs first, so any hide callback fires before the mode callback receives the
        // choice.
        Hide();
        m_modeCB(CurGameMode);
    }

    /// <summary>
    /// Returns the index of the first toggle that is on. If none is on, it returns 0.
    /// </summary>
    int CurGameMode
    {
        get
        {
            for (int i=0;i<GameMode.Length;i++)
            {
                if (GameMode[i].value)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
