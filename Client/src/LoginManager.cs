/*
 * Shows the private login UI, after recording a statistic, each time a scene switch finishes on
 * the login scene; the handler is registered once, when the manager is constructed.
 */
using FrameWork.Event;

public class LoginManager : BaseManager<LoginManager>
{
    public LoginManager()
    {
        EventManager.RegisterEventHandler<E_SwitchSceneEnd>(OnSwitchSceneEnd);
    }

    private void OnSwitchSceneEnd(E_SwitchSceneEnd evt)
    {
        if (Singleton<GameSceneManager>.instance.CurSceneId == (int)GameSceneManager.SceneType.LOGIN)
        {
            StatisticUtils.Statistic("ShowLoginPanel", 1);
            ShowLoginUI();
        }
    }

    public static void ShowLoginUI()
    {
        UIBehavior.ShowUI<PrivateLoginUIBehavior>();
    }
}
