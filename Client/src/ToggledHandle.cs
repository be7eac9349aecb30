/// <summary>
/// Runs Handles when the bound UIToggle becomes checked and UntoggledHandles when it becomes
/// unchecked. OnChange is added to the toggle's onChange list in Awake, so Toggle must be assigned
/// by then. Run calls OnChange only while the toggle is checked.
/// </summary>
public class ToggledHandle : ScriptAction
{
    public UIToggle Toggle;
    public ScriptAction[] Handles;
    public ScriptAction[] UntoggledHandles;

    void Awake()
    {
        Toggle.onChange.Add(new EventDelegate(OnChange));
    }

    public void OnChange()
    {
        if (Toggle == null)
        {
            base.LogError("null toggle!");
            return;
        }

        if (Toggle.value)
        {
            foreach (ScriptAction a in Handles)
            {
                a.Run();
            }
        }
        else
        {
            foreach (ScriptAction a in UntoggledHandles)
            {
                a.Run();
            }
        }
    }

    public void Run()
    {
        if (Toggle.value)
        {
            OnChange();
        }
    }


}
