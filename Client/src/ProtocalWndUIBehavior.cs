/// <summary>
/// Window that shows one text. Show, or an E_ShowProtocalWnd event registered at load, opens it
/// with that text, and OnShowImp runs it through StrDictionary.ParseStr into ContentLabel.
/// </summary>
public class ProtocalWndUIBehavior : UIBehavior
{
    public UILabel ContentLabel;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowProtocalWnd>((E_ShowProtocalWnd evt) => { Show(evt.Content); });
    }

    static public void Show(string content)
    {
        ShowUIImp<ProtocalWndUIBehavior>(content);
    }

    protected override void OnShowImp(params object[] args)
    {
        string content = (string)args[0];
        ContentLabel.text = StrDictionary.ParseStr(content);
    }
}
