/*
 * Text input dialog. A show passes title, length limit, confirm callback, placeholder tips,
 * integer-only flag and cancel callback in that fixed order, and OnShowImp unpacks them by
 * position. A confirmed close hands the typed value to the confirm callback, and any other close
 * calls the cancel callback.
 */
using System;
using UnityEngine;

public class InputBoxUIBehavior : UIBehavior
{
    public UILabel TitleLabel;
    public UIInput Input;

    private Action<string> m_Callback;
    private Action m_CancelCallback;
    /// <summary>
    /// 确认后设置，用于判断是否是点击取消按钮关闭窗口
    /// </summary>
    private bool m_IsConfimCallback = false;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowInputBox>((evt) =>
                                                                {
                                                                    UIBehavior.ShowUIImp<InputBoxUIBehavior>(evt.title, evt.maxLength, evt.callback, evt.tips, evt.number, evt.canclecallback);
                                                                });
        EventManager.RegisterEventHandler<E_ShowMagicTowerInputBox>(
                (evt) =>
                {
                    // This variant always passes null as the cancel callback.
                    UIBehavior.ShowUIByName("MagicTowerInputBox", evt.title, evt.maxLength, evt.callback, evt.tips, evt.number, null);
                });
    }

    protected override void OnShowImp(params object[] args)
    {
        string title = (string)args[0];
        int maxLength = (int)args[1];
        Action<string> callback = (Action<string>)args[2];
        string tips = (string)args[3];
        bool number = (bool)args[4];
        m_CancelCallback = (Action)args[5];

        if (TitleLabel != null)
            TitleLabel.text = StrDictionary.ParseStr(title);
        // Clears any value left from an earlier show; tips replace the placeholder label only when
        // non-empty.
        Input.value = "";
        if (!string.IsNullOrEmpty(tips))
            Input.label.text = StrDictionary.ParseStr(tips);
        Input.characterLimit = maxLength;
        if (number)
            Input.validation = UIInput.Validation.Integer;
        else
            Input.validation = UIInput.Validation.None;
        m_Callback = callback;

        m_IsConfimCallback = false;
    }

    /// <summary>
    /// Runs the cancel callback for every close that did not go through OnBtnConfirm.
    /// </summary>
    protected override void OnHideImp()
    {
        if (!m_IsConfimCallback && m_CancelCallback != null)
        {
            m_CancelCallback();
        }
    }

    public void OnBtnConfirm()
    {
        // Set before Hide so OnHideImp treats this close as a confirmation and skips the cancel
        // callback. Input.value is read after hiding and still holds the typed text, since only
        // OnShowImp clears it.
        m_IsConfimCallback = true;

        Hide();

        if (m_Callback != null)
            m_Callback(Input.value);
    }
}
