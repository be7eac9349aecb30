/*
 * Sets a UILabel's text by letting it grow freely, then, if it exceeds MaxWidth, fixing the width
 * and letting only the height grow, and finally centring it horizontally.
 */
using UnityEngine;

/// <summary>
/// 设置文本后自适应高度
/// </summary>
public class FreeHeightLabel : MonoBehaviour
{
    public UILabel label;

    public int MaxWidth = 0;

    public string text
    {
        get
        {
            return label.text;
        }
        set
        {
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            label.text = value;
            // 立刻更新文本大小
            label.ProcessText();


            // ProcessText above has just measured the unwrapped width, so this compares the text's
            // natural width.
            if (label.width > MaxWidth)
            {
                label.width = MaxWidth;
                label.overflowMethod = UILabel.Overflow.ResizeHeight;
                label.ProcessText();
            }

            //居中显示
            label.transform.localPosition = new Vector3(0f, label.transform.localPosition.y, label.transform.localPosition.z);
        }
    }

   
}
