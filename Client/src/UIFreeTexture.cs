/*
 * Shows a texture in a UITexture scaled to fit LimitPanel, and lets the user pinch to zoom and
 * drag to pan. Show sets the image and flip, then RefixSize fits it. OnPinch rescales from the
 * current size through TouchManager, and OnDrag moves the image. Both call refixPosition to keep
 * the image against the panel edges, though IsNoLimit turns this off for dragging. When vertical
 * is set, every size check swaps axes, laying the texture's width along the panel's height.
 */
using System;
using UnityEngine;

public class UIFreeTexture : MonoBehaviour
{
    public virtual void Show(Texture texture, bool flipY = false)
    {
        Texture.mainTexture = texture;
        _flipY = flipY;
        if (flipY)
        {
            Texture.flip = UIBasicSprite.Flip.Vertically;
        }
        else
        {
            Texture.flip = UIBasicSprite.Flip.Nothing;
        }
        RefixSize();
    }

    public void RefixSize()
    {
        // The scale is the smaller of the two panel-to-texture ratios, so the whole image fits;
        // e.g. a 2000 by 1000 texture in a 1000 by 800 panel gets min(0.5, 0.8) = 0.5 and becomes
        // 1000 by 500.
        if (vertical)
        {
            float tmp = Math.Min((float) LimitPanel.width/Texture.mainTexture.height,
                (float) LimitPanel.height/Texture.mainTexture.width);
            Texture.width = (int) (Texture.mainTexture.width*tmp);
            Texture.height = (int) (Texture.mainTexture.height*tmp);
        }
        else
        {
            float tmp = Math.Min((float) LimitPanel.width/Texture.mainTexture.width,
                (float) LimitPanel.height/Texture.mainTexture.height);
            Texture.width = (int) (Texture.mainTexture.width*tmp);
            Texture.height = (int) (Texture.mainTexture.height*tmp);
        }
    }

    /// <summary>
    /// After Clear, Show must be called again before RefixSize or OnPinch, since both read the
    /// mainTexture size.
    /// </summary>
    public void Clear()
    {
        Texture.transform.localPosition = Vector3.zero;
        Texture.mainTexture = null;
    }

    #region UITexture脚本用的一些
    public UITexture Texture;

    public UIPanel LimitPanel;

    public Action OnPinched;

    public bool IsNoLimit;

    public bool vertical;

    protected bool _flipY;

    /// <summary>
    /// TouchManager state is static and shared: enabling turns single touch on for every listener
    /// and puts OnPinch first in the pinch handler list.
    /// </summary>
    void OnEnable()
    {
        TouchManager.EnableSingleTouch = true;
        TouchManager.On_PinchSingle.Insert(0, new TouchManager.PinchHandler(OnPinch));
    }

    void OnDisable()
    {
        TouchManager.EnableSingleTouch = false;
        // Removing a new delegate works because delegates compare equal by target and method, so
        // the one added in OnEnable is found.
        TouchManager.On_PinchSingle.Remove(new TouchManager.PinchHandler(OnPinch));
    }

    private void OnPinch(GestureState state, float delta)
    {
        // The current zoom is widget width over texture width; e.g. 1000 over 2000 is 0.5, and a
        // pinch delta of 60 adds 0.2 to give 0.7, or 1400 by 700.
        float tmp = (float) Texture.width/(float) Texture.mainTexture.width;
        tmp += delta/300;

        //限制最大最小倍率
        if (tmp < 0)
        {
            tmp = 0.1f;
        }

        if (tmp > 3)
        {
            tmp = 3f;
        }

        int width = (int) (Texture.mainTexture.width*tmp);
        int height = (int) (Texture.mainTexture.height*tmp);
        // A step that would make either side smaller than 100 is dropped whole, so the previous
        // size stays.
        if (width < 100 || height < 100)
            return;
        Texture.width = width;
        Texture.height = height;
        // The position is clamped again after every zoom, even when IsNoLimit is set.
        refixPosition();
        if (OnPinched != null)
            OnPinched();
    }

    protected void OnDrag(Vector2 delta)
    {
        //移动图片
        Vector3 pos = Texture.transform.localPosition;
        pos = new Vector3(pos.x + delta.x, pos.y + delta.y, pos.z);
        Texture.transform.localPosition = pos;

        if (!IsNoLimit)
        {
            refixPosition();
        }

    }
    /// <summary>
    /// 限制位置，只能显示图片
    /// </summary>
    private void refixPosition()
    {
        // On each axis, an image larger than the panel must cover it with no gap at either edge,
        // while a smaller one must stay wholly inside. E.g. image width 1200, panel width 800 and
        // x = 300 put the left edge at -300, inside -400, so x moves to 200.
        Vector3 pos = Texture.transform.localPosition;

        if (vertical)
        {
            if (Texture.width > LimitPanel.height)
            {
                //y轴最小
                if (pos.y + Texture.width/2 < LimitPanel.height/2)
                {
                    pos.y = LimitPanel.height/2 - Texture.width/2;
                }

                //y轴最大
                if (pos.y - Texture.width/2 > -LimitPanel.height/2)
                {
                    pos.y = Texture.width/2 - LimitPanel.height/2;
                }
            }
            else
            {
                //y轴最小
                if (pos.y + Texture.width/2 > LimitPanel.height/2)
                {
                    pos.y = LimitPanel.height/2 - Texture.width/2;
                }

                //y轴最大
                if (pos.y - Texture.width/2 < -LimitPanel.height/2)
                {
                    pos.y = Texture.width/2 - LimitPanel.height/2;
                }
            }

            if (Texture.height > LimitPanel.width)
            {
                //x轴最小
                if (pos.x + Texture.height/2 < LimitPanel.width/2)
                {
                    pos.x = LimitPanel.width/2 - Texture.height/2;
                }

                //x轴最大
                if (pos.x - Texture.height/2 > -LimitPanel.width/2)
                {
                    pos.x = Texture.height/2 - LimitPanel.width/2;
                }
            }
            else
            {
                //x轴最小
                if (pos.x + Texture.height/2 > LimitPanel.width/2)
                {
                    pos.x = LimitPanel.width/2 - Texture.height/2;
                }

                //x轴最大
                if (pos.x - Texture.height/2 < -LimitPanel.width/2)
                {
                    pos.x = Texture.height/2 - LimitPanel.width/2;
                }
            }
        }
        else
        {
            if (Texture.height > LimitPanel.height)
            {
                //y轴最小
                if (pos.y + Texture.height/2 < LimitPanel.height/2)
                {
                    pos.y = LimitPanel.height/2 - Texture.height/2;
                }

                //y轴最大
                if (pos.y - Texture.height/2 > -LimitPanel.height/2)
                {
                    pos.y = Texture.height/2 - LimitPanel.height/2;
                }
            }
            else
            {
                //y轴最小
                if (pos.y + Texture.height/2 > LimitPanel.height/2)
                {
                    pos.y = LimitPanel.height/2 - Texture.height/2;
                }

                //y轴最大
                if (pos.y - Texture.height/2 < -LimitPanel.height/2)
                {
                    pos.y = Texture.height/2 - LimitPanel.height/2;
                }
            }

            if (Texture.width > LimitPanel.width)
            {
                //x轴最小
                if (pos.x + Texture.width/2 < LimitPanel.width/2)
                {
                    pos.x = LimitPanel.width/2 - Texture.width/2;
                }

                //x轴最大
                if (pos.x - Texture.width/2 > -LimitPanel.width/2)
                {
                    pos.x = Texture.width/2 - LimitPanel.width/2;
                }
            }
            else
            {
                //x轴最小
                if (pos.x + Texture.width/2 > LimitPanel.width/2)
                {
                    pos.x = LimitPanel.width/2 - Texture.width/2;
                }

                //x轴最大
                if (pos.x - Texture.width/2 < -LimitPanel.width/2)
                {
                    pos.x = Texture.width/2 - LimitPanel.width/2;
                }
            }
        }
        Texture.transform.localPosition = pos;
    }


    #endregion

}
