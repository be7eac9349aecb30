/*
 * Shows a short notice from E_PopUpNotice2. Each show parses the text, re-anchors the child
 * texture after the text changes, and restarts the alpha tween from its beginning.
 */
using UnityEngine;

public class PopupNoticeUIBehavior : UIBehavior
{
	public FreeHeightLabel MessageLabel;
	public UITweener TweenAlpha;

	[InitOnLoad]
	static void Init()
	{
		EventManager.RegisterEventHandler<E_PopUpNotice2>((evt) => { Show(evt.content); });
	}

	public static void Show(string content)
    {
		UIBehavior.ShowUIImp<PopupNoticeUIBehavior>(content);
    }

	protected override void OnShowImp(params object[] args)
	{
		var content = (string)args[0];
		MessageLabel.text = StrDictionary.ParseStr(content);
		MessageLabel.GetComponentInChildren<UITexture>().ResetAndUpdateAnchors();
		TweenAlpha.ResetToBeginning();
		TweenAlpha.PlayForward();
	}
}
