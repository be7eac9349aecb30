/*
 * Writes the X coordinate in world or local space, as worldSpace selects, keeping the current Y
 * and Z read from that same space.
 */
using UnityEngine;
public class TweenPositionX : TweenPositionBase
{
    protected override void SetValue(float value)
    {
        if (worldSpace)
        {
            this.cachedTransform.position = new Vector3(value, this.cachedTransform.position.y, this.cachedTransform.position.z);
        }
        else
        {
            this.cachedTransform.localPosition = new Vector3(value, this.cachedTransform.localPosition.y, this.cachedTransform.localPosition.z);
        }
    }
}
