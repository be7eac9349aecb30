/*
 * Exposes a UIInput's text as a string variable; without an input getValue gives null, and
 * setValue ignores non-string values.
 */
using System;
using UnityEngine;

public class UIInputVariable : ScriptVariable
{
	public UIInput Input;

	public override object getValue()
	{
	    if( Input != null )
	        return Input.value;

		return null;
	}

	public override void  setValue( object obj )
	{
		if( Input != null && obj.GetType() == getType() )
		{
			Input.value = (string)obj;
		}
	}

	public override Type getType()
	{
		return typeof(string);
	}
}
