/*
 * Plays three groups of tweens in sequence. Play starts Set1, and once every tween in a group has
 * disabled itself, the next non-empty group is reset and started; onComplete fires after the last
 * one. OnEnable disables all tweens so nothing runs before Play.
 */
using System;
using UnityEngine;

public class TweenSet : MonoBehaviour {

	public TweenBase[] Set1;
	public TweenBase[] Set2;
	public TweenBase[] Set3;

	public Action onComplete;
	
	protected void OnEnable()
	{
		foreach (TweenBase tb in Set1)
		{
			tb.enabled = false;
		}
		foreach (TweenBase tb in Set2)
		{
			tb.enabled = false;
		}
		foreach (TweenBase tb in Set3)
		{
			tb.enabled = false;
		}
	}

	public void Play()
	{
		// Each stage callback runs once per finishing tween and returns while any tween in its
		// group is still enabled, so only the last one to finish moves the sequence on.
		Action onTween3Complete = delegate()
		{
			foreach (TweenBase tb in Set3)
			{
				if (tb.enabled)
				{
					return;
				}
			}
			
			if (onComplete != null) onComplete();
		};

		Action onTween2Complete = delegate()
		{
			foreach (TweenBase tb in Set2)
			{
				if (tb.enabled)
				{
					return;
				}
			}
			
			if (Set3.Length > 0)
			{
				foreach (TweenBase tb2 in Set3)
				{
					tb2.ResetToBeginning();
					tb2.enabled = true;
					tb2.onComplete = onTween3Complete;
				}
			}
			else
			{
				if (onComplete != null) onComplete();
			}
		};

		Action onTween1Complete = delegate()
		{
			foreach (TweenBase tb in Set1)
			{
				if (tb.enabled)
				{
					return;
				}
			}
			
			if (Set2.Length > 0)
			{
				foreach (TweenBase tb2 in Set2)
				{
					tb2.ResetToBeginning();
					tb2.enabled = true;
					tb2.onComplete = onTween2Complete;
				}
			}
			else
			{
				if (onComplete != null) onComplete();
			}
		};

		// If Set1 is empty, no callback is ever assigned, so neither the later groups nor
		// onComplete ever run.
		foreach (TweenBase tb in Set1)
		{
			tb.ResetToBeginning();
			tb.enabled = true;
			tb.onComplete = onTween1Complete;
		}

		foreach (TweenBase tb in Set2)
		{
			tb.enabled = false;
		}

		foreach (TweenBase tb in Set3)
		{
			tb.enabled = false;
		}
	}
}
