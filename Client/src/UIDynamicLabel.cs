/*
 * Each frame, lets a label grow freely while it is shorter than MaxCharacterLength characters;
 * once longer and wider than MaxWidth, it switches to LimitOverFlow and pins the width to
 * MaxWidth.
 */
using UnityEngine;

public class UIDynamicLabel : MonoBehaviour
{
	public UILabel Label;
	public int MaxCharacterLength;
	public int MaxWidth;
	public UILabel.Overflow LimitOverFlow;
	void Update()
	{
		if(Label.text.Length<MaxCharacterLength)
		{
			Label.overflowMethod=UILabel.Overflow.ResizeFreely;
		}
		else 
		{
			if(Label.width>MaxWidth)
			{
				Label.overflowMethod=LimitOverFlow;
				Label.width=MaxWidth;
			}
		}
	}
}
