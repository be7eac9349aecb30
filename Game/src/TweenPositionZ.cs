/*
 * Writes the Z coordinate in world or local space, as worldSpace selects, keeping the current X
 * and Y read from that same space.
 */
using UnityEngine;
public class TweenPositionZ : TweenPositionBase
{
    protected override void SetValue(float value)
    {
        if (worldSpace)
        {
            this.cachedTransform.position = new Vector3(this.cachedTransform.position.x, this.cachedTransform.position.y, value);
        }
        else
        {
            this.cachedTransform.localPosition = new Vector3(this.cachedTransform.localPosition.x, this.cachedTransform.localPosition.y, value);
        }
    }
}
