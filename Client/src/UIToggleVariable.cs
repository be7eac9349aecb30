/*
 * Exposes a UIToggle's state as a bool variable; without a toggle getValue gives null, and
 * setValue ignores non-bool values.
 */
using System;
using UnityEngine;

public class UIToggleVariable : ScriptVariable
{
	public UIToggle Toggle;

	public override object getValue()
	{
		if( Toggle != null )
			return Toggle.value;

		return null;
	}

	public override void  setValue( object obj )
	{
		if( Toggle != null && obj.GetType() == getType() )
		{
			Toggle.Set( (bool)obj );
		}
	}

	public override Type getType()
	{
		return typeof( bool );
	}
}
