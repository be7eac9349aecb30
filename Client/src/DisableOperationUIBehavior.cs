/*
 * Shows the operation-blocking screen on E_DisableUIOperation and hides it on E_EnableUIOperation
 * or once lifeTime runs out, timed by a SimpleTimer created fresh on every show.
 */
using UnityEngine;

public class DisableOperationUIBehavior : UIBehavior
{
    private SimpleTimer m_LifeTimer;

    [InitOnLoad]
    public static void Init()
    {
        //窗口通知
        EventManager.RegisterEventHandler<E_DisableUIOperation>(evt => { UIBehavior.ShowUIImp<DisableOperationUIBehavior>(evt.lifeTime); });
        //hide
        EventManager.RegisterEventHandler<E_EnableUIOperation>(
                                                                evt => { UIBehavior.HideUI<DisableOperationUIBehavior>(true); });
    }

    protected override void OnShowImp(params object[] args)
    {
        // args[0] must be a boxed int, because unboxing any other type throws.
        int time = (int)args[0];
        m_LifeTimer = new SimpleTimer(time, false);
    }

    void Update()
    {
        if (m_LifeTimer != null && m_LifeTimer.At())
        {
            GameLog.Debug("auto hide DisableOperation!");
            Hide();
        }
    }
}
