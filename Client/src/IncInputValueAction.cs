/// <summary>
/// Increments a UIInput's integer text, reading non-numeric text as 0; going above maxValue wraps
/// to minValue if cycle is set, else clamps (min 0, max 2: "2" gives 0 or 2).
/// </summary>
public class IncInputValueAction : ScriptAction
{
    public UIInput Input;
    public int minValue;
    public int maxValue;
    public bool cycle;//0,1,0 or 0,0
    protected override void RunImp()
    {
        int val = 0;
        int.TryParse(Input.value, out val);

        val += 1;
        if (val > maxValue)
        {
            if (cycle)
            {
                val = minValue;
            }
            else
            {
                val = maxValue;
            }
        }
        Input.value = val.ToString();
    }

}
