/*
 * Message box with up to three buttons. ShowMessageBox stores one callback per button and shows or
 * hides buttons 2 and 3 depending on whether their labels are empty. Each button handler runs its
 * callback and then hides the box, and hiding also stops every countdown button.
 */
using System;
using UnityEngine;

public class MessageBoxUIBehavior : PopUpBaseUIBehavior
{
    public UILabel m_TitleLabel;
    public UILabel m_TextLabel;
    public UIGrid m_BtnGrid;

    public GameObject[] Buttons = new GameObject[3];
    public UILabel[] ButtonLables = new UILabel[3];
    public CountDownButton[] CountDownButtons = new CountDownButton[3];

    Action[] m_Callbacks = new Action[3];

    protected override void OnHideImp()
    {
        // Base runs first, so PopUpMsgManager learns of the hide before the countdowns stop.
        base.OnHideImp();

        foreach (var item in CountDownButtons)
        {
            item.Stop();
        }
    }

    //分别表示标题 内容  左右按钮标题和回调 按钮是对应3个按钮 默认为左中右对应 123
    public void ShowMessageBox(string title, string text, string buttonLable1 = "", Action onButton1 = null,
            string buttonLable2 = "", Action onButton2 = null,
            string buttonLable3 = "", Action onButton3 = null
        )
    {
        // An empty first label returns before the box is shown, so every caller must supply button
        // 1, and that button is never hidden here.
        if (buttonLable1 == "")
            return;

        base.Show();

        // Only the body text goes through StrDictionary.ParseStr; the title is shown as given.
        m_TitleLabel.text = title;
        m_TextLabel.text = StrDictionary.ParseStr(text);

        m_Callbacks[0] = onButton1;
        m_Callbacks[1] = onButton2;
        m_Callbacks[2] = onButton3;

        ButtonLables[0].text = buttonLable1;

        //二字按钮
        if (buttonLable2 == "")
        {
            Buttons[1].SetActive(false);
        }
        else
        {
            Buttons[1].SetActive(true);

            ButtonLables[1].text = buttonLable2;
        }

        //三字按钮
        if (buttonLable3 == "")
        {
            Buttons[2].SetActive(false);
        }
        else
        {
            Buttons[2].SetActive(true);

            ButtonLables[2].text = buttonLable3;
        }

        // Lays the grid out again after buttons are toggled, so the visible ones line up.
        m_BtnGrid.Reposition();
    }

    public void OnBtn1()
    {
        // The callback runs before Hide, so it sees the box still open.
        if (m_Callbacks[0] != null)
            m_Callbacks[0]();
        Hide();
    }

    public void OnBtn2()
    {
        if (m_Callbacks[1] != null)
            m_Callbacks[1]();
        Hide();
    }

    public void OnBtn3()
    {
        if (m_Callbacks[2] != null)
            m_Callbacks[2]();
        Hide();
    }
}
