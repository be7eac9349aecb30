/*
 * Shows a window whose title (args[0]) and text (args[1]) come from E_ShowNoticeWnd, passing both
 * through StrDictionary.ParseStr.
 */
using UnityEngine;

public class NoticeUIBehavior : UIBehavior
{
	public UILabel TitleLabel;
    public UILabel TextLabel;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowNoticeWnd>((evt) => { Show(evt.Title, evt.Content); });
    }

    public static void Show(string title, string text)
    {
		UIBehavior.ShowUIImp<NoticeUIBehavior>(title, text);
    }

	protected override void OnShowImp(params object[] args)
	{
		TitleLabel.text = StrDictionary.ParseStr((string)args[0]);
		TextLabel.text = StrDictionary.ParseStr((string)args[1]);
	}
}
