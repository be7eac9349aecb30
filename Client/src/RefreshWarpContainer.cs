/// <summary>
/// Refreshes a UIWarpContainer when the action runs, and only logs when no container is assigned.
/// </summary>
public class RefreshWarpContainer : ScriptAction
{
    public UIWarpContainer Container;

    protected override void RunImp()
    {
        if (Container == null)
        {
            base.LogError("null Container!");
            return;
        }
        Container.Refresh();
    }
}
