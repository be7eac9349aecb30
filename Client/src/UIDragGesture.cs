/*
 * Sums every drag delta between drag begin and drag end; on end, it runs OnDraged once if the
 * total is non-zero, then zeroes it.
 */
using UnityEngine;

public class UIDragGesture : MonoBehaviour
{

	public EventDelegate OnDraged;
	public Vector2 delta;
	protected void OnDragBegin()
	{
		delta = Vector2.zero;
	}
	protected void OnDrag(Vector2 delta)
	{
		this.delta += delta;
	}
	protected void OnDragEnd()
	{
		if (delta == Vector2.zero) return;
		if (OnDraged != null) OnDraged.Execute();
		delta = Vector2.zero;
	}
	 
}
