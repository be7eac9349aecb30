using System;
using UnityEngine;

/// <summary>
/// Base of the small in-house tweens (TweenEulerAngles, TweenPositionBase). Each tween samples on
/// its own Update while enabled, turns itself off at the end and then calls onComplete; TweenSet
/// chains groups through enabled and onComplete.
/// </summary>
public class TweenBase : MonoBehaviour
{
    public Action onComplete;

    /// <summary>
    /// Puts the target back at the start value.
    /// </summary>
    public virtual void ResetToBeginning()
    {
    }
}
