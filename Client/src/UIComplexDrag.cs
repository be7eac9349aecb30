/*
 * Lets an object be dragged in one of eight directions, then snaps it a full DragLength away or
 * back to where it started. OnPress records the start position and OnDrag moves the object freely.
 * While _drag is set, LateUpdate runs each frame: it forces the offset onto the dominant axis or a
 * diagonal, clamps it to DragLength, and undoes it if DragDirctions forbids that direction.
 * OnDragEnd clears _drag and either places the object a whole DragLength away and runs
 * OnDragComplete, or returns it to the start.
 */
using UnityEngine;
using System;

public class UIComplexDrag : MonoBehaviour
{
	/// <summary>
	/// Allowed directions by index: 0 left, 1 right, 2 up, 3 down, 4 up-left, 5 down-left, 6
	/// up-right, 7 down-right.
	/// </summary>
	public bool[] DragDirctions=new bool[8];
	public float DragLength;
	public EventDelegate OnDragComplete;
	Transform _transform;
	Vector3 _origin;
	private Transform transform
	{
		get
		{
			if(_transform==null)
			{
				_transform=base.transform;
			}
			return _transform;
		}
	}
	bool _drag;
	protected void OnPress(bool press)
	{
		if (press)
		{
		    Debug.Log("onpress:"+transform.localPosition.ToString());
			_origin = transform.localPosition;
		}
	}
	protected void OnDragStart()
	{
		_drag = true;
	}
	protected void OnDrag(Vector2 delta)
	{
	    // The angle test is an exact float compare, so any other angle, even 179.9, leaves the
	    // delta unchanged.
	    if (transform.localEulerAngles.z == 180f)
            delta = -delta;
		transform.localPosition=new Vector3(transform.localPosition.x+delta.x,transform.localPosition.y+delta.y,0);
	}
	void LateUpdate()
	{
		if(!_drag)
			return;
		float x = transform.localPosition.x - _origin.x;
		float y = transform.localPosition.y - _origin.y;
		// Offsets under 5 units on both axes are a dead zone and are left alone.
		if(Math.Abs(x)<5&&Math.Abs(y)<5)
			return;
		// Zero components become 1 so the ratio tests below never divide by zero.
		if(x==0)
			x=1;
		if(y==0)
			y=1;
		if(Math.Abs(x)>DragLength)
		{
			x=x/Math.Abs(x)*DragLength;
		}
		if(Math.Abs(y)>DragLength)
		{
			y=y/Math.Abs(y)*DragLength;
		}
		// A ratio under 0.3 counts as a straight move along one axis; e.g. x = -50, y = 10 gives
		// 0.2, a pure left move, while x = 40, y = 30 falls through to the diagonals.
		if(Math.Abs(y)/Math.Abs(x)<0.3)
		{
			if(x<0)
			{
				if(!DragDirctions[0])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x+x,_origin.y,0);
			}
			else
			{
				if(!DragDirctions[1])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x+x,_origin.y,0);
			}
		}
		else if(Math.Abs(x)/Math.Abs(y)<0.3)
		{
			if(y<0)
			{
				if(!DragDirctions[3])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x,_origin.y+y,0);
			}
			else
			{
				if(!DragDirctions[2])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x,_origin.y+y,0);
			}
		}
		else if(x<0)
		{
			// Diagonal moves follow x only: the y offset is set to plus or minus x, so the object
			// stays on a 45 degree line.
			if(y>0)
			{
				if(!DragDirctions[4])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x+x,_origin.y-x,0);
			}
			else
			{
				if(!DragDirctions[5])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x+x,_origin.y+x,0);
			}
		}
		else
		{
			if(y > 0)
			{
				if(!DragDirctions[6])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x+x,_origin.y+x,0);
			}
			else
			{
				if(!DragDirctions[7])
				{
					transform.localPosition=_origin;
					return;
				}
				transform.localPosition=new Vector3(_origin.x+x,_origin.y-x,0);
			}
		}
	}
	protected void OnDragEnd()
	{
		// The final offset gets the same zero guard and clamp as in LateUpdate, but here the dead
		// zone sends the object back to the start.
		float x = transform.localPosition.x - _origin.x;
		float y = transform.localPosition.y - _origin.y;
		if (Math.Abs(x) < 5 && Math.Abs(y) < 5)
		{
		    transform.localPosition = _origin;
			return;
		}
		if(x==0)
			x=1;
		if(y==0)
			y=1;
		if(Math.Abs(x)>DragLength)
		{
			x=x/Math.Abs(x)*DragLength;
		}
		if(Math.Abs(y)>DragLength)
		{
			y=y/Math.Abs(y)*DragLength;
		}
		_drag=false;
		if(Math.Abs(y)/Math.Abs(x)<0.3)
		{
			if(x<0)
			{
				// A drag completes only when it ends within 10 units of DragLength; e.g. with
				// DragLength 100, ending at x = -95, y = -10 snaps the object 100 left and runs
				// OnDragComplete, while ending at x = -80 springs it back.
				if(Math.Abs(-x-DragLength)<10)
				{
					transform.localPosition=new Vector3(_origin.x-DragLength,_origin.y,0);
					if(OnDragComplete!=null)
						OnDragComplete.Execute();
				}
				else
				{
					transform.localPosition=_origin;
					return;
				}
			}
			else
			{
				if(Math.Abs(x-DragLength)<10)
				{
					transform.localPosition=new Vector3(_origin.x+DragLength,_origin.y,0);
					if(OnDragComplete!=null)
					OnDragComplete.Execute();
				}
				else
				{
					transform.localPosition=_origin;
					return;
				}
			}
		}
		else if(Math.Abs(x)/Math.Abs(y)<0.3)
		{
			if(y<0)
			{
				if(Math.Abs(-y-DragLength)<10)
				{
					transform.localPosition=new Vector3(_origin.x,_origin.y-DragLength,0);
					if(OnDragComplete!=null)
						OnDragComplete.Execute();
				}
				else
				{
					transform.localPosition=_origin;
					return;
				}
			}
			else
			{
				if(Math.Abs(y-DragLength)<10)
				{
					transform.localPosition=new Vector3(_origin.x,_origin.y+DragLength,0);
					if(OnDragComplete!=null)
						OnDragComplete.Execute();
				}
				else
				{
					transform.localPosition=_origin;
					return;
				}
			}
		}
		else
		{
			// Diagonal completion also checks only x, then moves both axes a full DragLength.
			if(x<0)
			{
				if(y>0)
				{
					if(Math.Abs(-x-DragLength)<10)
					{
						transform.localPosition=new Vector3(_origin.x-DragLength,_origin.y+DragLength,0);
						if(OnDragComplete!=null)
							OnDragComplete.Execute();
					}
					else
					{
						transform.localPosition=_origin;
						return;
					}
				}
				else
				{
					if(Math.Abs(-x-DragLength)<10)
					{
						transform.localPosition=new Vector3(_origin.x-DragLength,_origin.y-DragLength,0);
						if(OnDragComplete!=null)
							OnDragComplete.Execute();
					}
					else
					{
						transform.localPosition=_origin;
						return;
					}
				}
			}
			else
			{
				if(y>0)
				{
					if(Math.Abs(x-DragLength)<10)
					{
						transform.localPosition=new Vector3(_origin.x+DragLength,_origin.y+DragLength,0);
						if(OnDragComplete!=null)
							OnDragComplete.Execute();
					}
					else
					{
						transform.localPosition=_origin;
						return;
					}
				}
				else
				{
					if(Math.Abs(x-DragLength)<10)
					{
						transform.localPosition=new Vector3(_origin.x+DragLength,_origin.y-DragLength,0);
						if(OnDragComplete!=null)
							OnDragComplete.Execute();
					}
					else
					{
						transform.localPosition=_origin;
						return;
					}
				}
			}
		}
	}

}
