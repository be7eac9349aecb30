/// <summary>
/// The show parameters of the windows shown with arguments, for ScriptableUtils
/// (ScriptDataTypes.ShowUIFunctionTypes): "&lt;window&gt;OnShow" names them in order, so a window's
/// OnShowUIParams can bind each one to a ScriptVariable. Signatures only; nothing calls them.
/// </summary>
public static class ShowUIFunctionTypes
{
    public static void NoticeUIBehaviorOnShow(string title, string text) { }
    public static void HelpBoxUIBehaviorOnShow(string title, string content) { }
    public static void MagicTowerHelpBoxOnShow(string title, string content) { }
    public static void PopupNoticeUIBehaviorOnShow(string content) { }
    public static void ProtocalWndUIBehaviorOnShow(string content) { }
    public static void RollNoticeUIBehaviorOnShow(string notice, int priority) { }
    public static void WaitingBoxUIBehaviorOnShow(string content) { }
    public static void RotateWaitingBoxUIBehaviorOnShow(int lifeTime, string text) { }
    public static void DisableOperationUIBehaviorOnShow(int lifeTime) { }
    public static void ProgressBarUIBehaviorOnShow(E_ShowProgressBar evt) { }
}
