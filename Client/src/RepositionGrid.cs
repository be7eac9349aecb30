/// <summary>
/// Flags a UIGrid to reposition its children, and only logs when no grid is assigned.
/// </summary>
public class RepositionGrid : ScriptAction
{
    public UIGrid Grid;

    protected override void RunImp()
    {
        if (Grid == null)
        {
            base.LogError("null Grid!");
            return;
        }
        Grid.repositionNow = true;
    }

}
