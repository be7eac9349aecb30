/*
 * Moves one float from `from` to `to` over `time` seconds after enabling and passes each value to
 * SetValue. Subclasses override SetValue to write a single position axis, and worldSpace tells
 * them whether to use world or local position.
 */
using UnityEngine;

public class TweenPositionBase : TweenBase
{
    public float from;
    public float to;
    public float time;
    public bool worldSpace;

    private Transform _cachedTransform;
    private float m_startTime;

    protected Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    protected void OnEnable()
    {
        m_startTime = Time.time;
    }

    protected void OnDisable()
    {

    }

    protected void Update()
    {
        if (time == 0)
        {
            return;
        }

        float value = from + (to - from) * ((Time.time - m_startTime) / time);
        // Once the duration is reached, the exact end value is written instead of the overshot
        // interpolation. The component disables itself before calling onComplete, so a listener
        // already sees it as finished.
        if (Time.time - m_startTime >= time)
        {
            SetValue(to);
            this.enabled = false;
            if (onComplete != null)
                onComplete();
        }
        else
        {
            SetValue(value);
        }
    }

    public override void ResetToBeginning()
    {
        SetValue(from);
    }

    protected virtual void SetValue(float value)
    {
    }
    
}
