/*
 * Exposes a UISlider's value as a float variable; without a slider getValue gives null, and
 * setValue ignores non-float values.
 */
using System;
using UnityEngine;

public class UISliderVariable : ScriptVariable
{
	public UISlider Slider;

	public override object getValue()
	{
		if( Slider != null )
			return Slider.value;

		return null;
	}

	public override void  setValue( object obj )
	{
		if( Slider != null && obj.GetType() == getType() )
		{
			Slider.value = (float)obj;
		}
	}

	public override Type getType()
	{
		return typeof(float);
	}
}
