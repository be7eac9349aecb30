/*
 * Rotates the transform's Euler angles linearly from `from` to `to` over `time` seconds, counted
 * from the last enable. When time is up it disables itself and calls onComplete.
 */
using UnityEngine;

public class TweenEulerAngles : TweenBase
{
    public Vector3 from;
    public Vector3 to;
    public float time;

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

    /// <summary>
    /// A zero duration leaves the tween idle, and it never completes. Example: from (0,0,0) to
    /// (0,90,0) with time 2 gives (0,22.5,0) after 0.5 s. Each component is interpolated on its
    /// own, so going from 350 to 10 sweeps back through 180.
    /// </summary>
    protected void Update()
    {
        if (time == 0)
        {
            return;
        }

        Vector3 value = from + (to - from) * ((Time.time - m_startTime) / time);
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
   
    protected void SetValue(Vector3 value)
    {
        cachedTransform.eulerAngles = value;
    }
}
