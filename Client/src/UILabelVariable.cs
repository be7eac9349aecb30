/*
 * Exposes a UILabel's text as a string variable; without a label getValue gives null, and setValue
 * ignores non-string values.
 */
using System;
using UnityEngine;

public class UILabelVariable : ScriptVariable
{
	public UILabel Label;

	public override object getValue()
	{
		if( Label != null )
			return Label.text;
		
		return null;
	}
	
	public override void  setValue( object obj )
	{
		if( Label != null && obj.GetType() == getType() )
		{
			Label.text = (string)obj;
		}
	}
	
	public override Type getType()
	{
		return typeof(string);
	}
}
