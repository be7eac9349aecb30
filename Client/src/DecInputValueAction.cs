/// <summary>
/// Decrements a UIInput's integer text, reading non-numeric text as 0; going below minValue wraps
/// to maxValue if cycle is set, else clamps (min 0, max 2: "0" gives 2 or 0).
/// </summary>
public class DecInputValueAction : ScriptAction
{
    public UIInput Input;
    public int minValue;
    public int maxValue;
    public bool cycle;//0,1,0 or 0,0
    protected override void RunImp()
    {
        int val = 0;
        int.TryParse(Input.value, out val);

        val -= 1;
        if (val < minValue)
        {
            if (cycle)
            {
                val = maxValue;
            }
            else
            {
                val = minValue;
            }
        }
        Input.value = val.ToString();
    }

}
