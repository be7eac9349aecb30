/*
 * Writes the Y coordinate in world or local space, as worldSpace selects, keeping the current X
 * and Z from that same space.
 */
using UnityEngine;

public class TweenPositionY : TweenPositionBase
{
    protected override void SetValue(float value)
    {
        if (worldSpace)
        {
            cachedTransform.position = new Vector3(cachedTransform.position.x, value, cachedTransform.position.z);
        }
        else
        {
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, value, cachedTransform.localPosition.z);
        }
    }
}
