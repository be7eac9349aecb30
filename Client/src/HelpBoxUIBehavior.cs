/*
 * Fills a title and scrollable content from E_ShowHelpBox, or sends the same pair to the UI named
 * "MagicTowerHelpBox", parsing both strings through StrDictionary.
 */
using UnityEngine;

public class HelpBoxUIBehavior : UIBehavior
{
    public UILabel TitleLabel;
    public UILabel ContentLabel;
    public UIScrollView ScrollView;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowHelpBox>((evt) => { Show(evt.Title, evt.Content); });
        EventManager.RegisterEventHandler<E_ShowMagicTowerHelpBox>(
                (evt) => { UIBehavior.ShowUIByNameImp("MagicTowerHelpBox", evt.Title, evt.Content); });
    }

    public static void Show(string title, string content)
    {
        UIBehavior.ShowUIImp<HelpBoxUIBehavior>(title, content);
    }

    protected override void OnShowImp(params object[] args)
    {
        var title = (string)args[0];
        var content = (string)args[1];

        // A null or empty title keeps the previous title text, while the content is always
        // replaced.
        if (!string.IsNullOrEmpty(title))
            TitleLabel.text = StrDictionary.ParseStr(title);

        ContentLabel.text = StrDictionary.ParseStr(content);
        // The scroll view is reset after the new text is set, so each show starts from its reset
        // position.
        ScrollView.ResetPosition();
    }

}
