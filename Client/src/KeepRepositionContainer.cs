using UnityEngine;

/// <summary>
/// 保持会重新布局
/// port from ngui
/// (需要放在 ScrollView的子节点，否则无法实现布局编辑器上效果)
/// </summary>
[ExecuteInEditMode]
public class KeepRepositionContainer : MonoBehaviour
{
    public UITable Table;

    public UIGrid Grid;

    /// <summary>
    /// Re-layout once a second rather than every frame.
    /// </summary>
    private SimpleTimer repositionTimer = new SimpleTimer(1f, true);

	// Update is called once per frame
	void Update () {
	    if (repositionTimer.At())
	    {
	        Reposition();
	    }
	}

    private void Reposition()
    {
        // Either one, both or neither of the layouts may be set; null ones are skipped.
        if (Table != null)
        {
            Table.Reposition();
        }
        if (Grid != null)
        {
            Grid.Reposition();
        }
    }
}
