/*
 * Whenever refixTimer.At() fires, moves each inactive direct child back to the local origin.
 */
using UnityEngine;

/// <summary>
/// 未激活的子节点的坐标
/// 排序后显示顺序错乱的问题
/// </summary>
public class RefixInactiveChildrenPosition : MonoBehaviour
{
    private SimpleTimer refixTimer = new SimpleTimer(1f, true);

	// Update is called once per frame
	void Update ()
	{
	    if (refixTimer.At())
	    {
	        var trans = transform;
	        // Only direct children are checked; deeper descendants and active children keep their
	        // positions.
	        for (int i = 0; i < trans.childCount; i++)
	        {
	            var t = trans.GetChild(i);
	            if (!NGUITools.GetActive(t.gameObject))
	            {
                    t.localPosition = Vector3.zero;
	            }
	        }
	    }
	}
}
