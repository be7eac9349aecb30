/*
 * Waiting box window. E_ShowWaitingBox opens it with a message that is parsed through
 * StrDictionary into MessageLabel, and E_HideWaitingBox closes it through HideUI. An empty message
 * leaves the window open with ObjRoot turned off.
 */
using UnityEngine;

public class WaitingBoxUIBehavior : UIBehavior
{
    public UILabel MessageLabel;
    public GameObject ObjRoot;

    [InitOnLoad]
    private static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowWaitingBox>((evt) => { Show(evt.Content); });
        // The event's force flag is handed straight to HideUI, and this class never reads it.
        EventManager.RegisterEventHandler<E_HideWaitingBox>((evt) => { HideUI<WaitingBoxUIBehavior>(evt.force); });
    }

    public static void Show(string content)
    {
        ShowUIImp<WaitingBoxUIBehavior>(content);
    }

    protected override void OnShowImp(params object[] args)
    {
        string strContent = (string)args[0];
        // An empty string hides the box content while the window itself stays shown.
        if (strContent == "")
        {
            ObjRoot.SetActive(false);
            return;
        }
        else
        {
            ObjRoot.SetActive(true);
        }
        MessageLabel.text = StrDictionary.ParseStr(strContent);
    }
}
