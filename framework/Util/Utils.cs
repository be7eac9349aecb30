public static class Utils
{
    /// <summary>
    /// Floating notice in the middle of the screen (CenterNoticeUIBehavior); "#id" texts are
    /// resolved by the window.
    /// </summary>
    public static void CenterNotice(string s)
    {
        EventManager.DispatchEvent(new E_CenterNotice(s));
    }

    /// <summary>
    /// Short toast (PopupNoticeUIBehavior).
    /// </summary>
    public static void PopUpNotice(string s)
    {
        EventManager.DispatchEvent(new E_PopUpNotice2(s));
    }
}
