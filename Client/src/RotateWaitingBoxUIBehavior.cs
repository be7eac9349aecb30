/*
 * Shows a waiting box with a text when E_ShowRotateWaitingBox arrives, and hides it on
 * E_HideRotateWaitingBox or once its lifeTime timer fires; OnShowImp starts the timer that Update
 * polls.
 */
using hcore;

public class RotateWaitingBoxUIBehavior : UIBehavior
{
    public UILabel DescLabel;
    SimpleTimer m_LifeTimer;

    [InitOnLoad]
    static new public void Init()
    {
        EventManager.RegisterEventHandler<E_ShowRotateWaitingBox>((evt) => { ShowUIImp<RotateWaitingBoxUIBehavior>(evt.lifeTime, evt.text); });
        EventManager.RegisterEventHandler<E_HideRotateWaitingBox>((evt) => { HideUI<RotateWaitingBoxUIBehavior>(true); });
    }

    protected override void OnShowImp(params object[] args)
    {
        // The args come in the order Init passes them to ShowUIImp: lifeTime first, then text.
        int lifeTime = (int)args[0];
        string text = (string)args[1];

        m_LifeTimer = new SimpleTimer(lifeTime, false);
        DescLabel.text = StrDictionary.ParseStr(text);
    }

    void Update()
    {
        if (m_LifeTimer != null && m_LifeTimer.At())
        {
            LogSystem<GameLog>.Debug("auto hide RotateWaitingBox!");
            Hide();
        }
    }


}
