/*
 * When a drag ends, compares the local position with the box from LeftTop to RightBottom, where
 * top is the larger y. It runs at most one horizontal and one vertical out-of-bounds event.
 */
using UnityEngine;

public class UILimitDrag : MonoBehaviour
{
	public Vector3 LeftTop;
	public Vector3 RightBottom;
	public EventDelegate OnDragLeftOut;
	public EventDelegate OnDragRightOut;
	public EventDelegate OnDragTopOut;
	public EventDelegate OnDragBottomOut;
	public bool resetPosition;
	protected void OnDragEnd()
	{
		// Equal bounds on an axis turn off the check for that axis.
		if(LeftTop.x!=RightBottom.x)
		{
			if(transform.localPosition.x<LeftTop.x)
			{
				if(OnDragLeftOut!=null)
					OnDragLeftOut.Execute();
			}
			else if(transform.localPosition.x>RightBottom.x)
			{
				if(OnDragRightOut!=null)
					OnDragRightOut.Execute();
			}
		}
		if(LeftTop.y!=RightBottom.y)
		{
			if(transform.localPosition.y>LeftTop.y)
			{
				if(OnDragTopOut!=null)
					OnDragTopOut.Execute();
			}
			else if(transform.localPosition.y<RightBottom.y)
			{
				if(OnDragBottomOut!=null)
					OnDragBottomOut.Execute();
			}
		}
		if(resetPosition)
		{
			transform.localPosition=Vector3.zero;
			// Cancelling UIDragObject movement stops leftover drag momentum from carrying the
			// object away from zero again.
			var target=GetComponent<UIDragObject>();
			if(target!=null)
			{
				target.CancelMovement();
			}
		}
	}
}
