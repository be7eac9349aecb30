/*
 * Sets UIRoot's manual height from the screen aspect: 850 below 1.7, else 640. E.g. 1920 by 1080
 * is 1.78, which gives 640 and a logic width of 1920 * 640 / 1080 = 1137 in integer math.
 */
using UnityEngine;
public class UIRootAdapter : MonoBehaviour
{
    void OnEnable()
    {
        UIRoot r = gameObject.GetComponent<UIRoot>();
        if (null!=r)
        {
            r.manualHeight = GetLogicHeight();
        }
    }

	static public int GetLogicWidth()
	{
		return Screen.width*GetLogicHeight()/Screen.height;
	}

	static public int GetLogicHeight()
	{
		float W = Screen.width;
		float H = Screen.height;
		if(W/H<1.7f)
			return 850;
		return 640;
	}
}
