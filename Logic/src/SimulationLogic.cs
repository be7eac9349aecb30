/*
 * At load, gives LogicObject the component and gfx component type counts and registers a
 * scene-switch handler. When a switch reaches step 1, the handler destroys all logic objects.
 */
using FrameWork;
using FrameWork.Event;

public class SimulationLogic : Singleton<SimulationLogic>
{
    [InitOnLoad]
    private static void InitOnLoad()
    {
        // Taken from the TOTAL_NUMBER entries of the type enums, so adding enum values updates
        // these counts.
        LogicObject.ComponentTypeNumber = (int)ComponentType.TOTAL_NUMBER;
        LogicObject.GfxComponentTypeNumber = (int)GfxComponentType.TOTAL_NUMBER;
        instance.Init();
    }

    void Init()
    {
        EventManager.RegisterEventHandler<E_SwitchSceneStart>(OnSwitchSceneStart);
    }

    void OnSwitchSceneStart(E_SwitchSceneStart p)
    {
        // Only step 1 acts; all other steps of E_SwitchSceneStart are ignored.
        if (1 == p.step)
        {
            LogicObjectManager.instance.Destroy();
        }
    }
}
