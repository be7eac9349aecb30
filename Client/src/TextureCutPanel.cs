/*
 * Lets the user pick a rectangle of a texture by dragging and pinching a frame sprite over a
 * scaled-down preview, then copies that rectangle out of the source pixels. SetTexture scales the
 * preview to fit LimitPanel, storing textureRatio, and shrinks the frame so it fits inside the
 * preview. Drag and pinch input then move and resize the frame, and refixPosition keeps it inside
 * the preview. CutPhoto maps the frame back into source pixels through textureRatio, and Cut
 * encodes the result as JPG. Pinch input is hooked into TouchManager only while the component is
 * enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// Texture cut panel
/// 
/// 截图面板，截取指定格式的图片，仅该面板内相应功能有效
/// </summary>
public class TextureCutPanel : MonoBehaviour
{
    /// <summary>
    /// 被截实体纹理
    /// </summary>
    public UITexture Texture;

    /// <summary>
    /// 截取纹理
    /// </summary>
    public UISprite CutSprite;

    /// <summary>
    /// 大小限制
    /// </summary>
    public UIWidget LimitPanel;
    /// <summary>
    /// Source pixels per preview unit, never below 1. ResetTextureSize sets it and CutPhoto reads
    /// it, so SetTexture must run before any cut.
    /// </summary>
    private float textureRatio;
    private Texture2D texture
    {
        get
        {
            return Texture.mainTexture as Texture2D;
        }
    }

    private Transform _cut_trans;
    private Transform cuttrans
    {
        get
        {
            if (null == _cut_trans)
            {
                _cut_trans = CutSprite.transform;
            }
            return _cut_trans;
        }
    }

    void OnEnable()
    {
        TouchManager.EnableSingleTouch = true;

        // Inserted at index 0 so this handler comes first. OnDisable removes it with an equal
        // delegate for the same method.
        TouchManager.On_PinchSingle.Insert(0, new TouchManager.PinchHandler(OnPinch));


        // The frame stays hidden until SetTexture supplies a picture, and while it is hidden
        // CutPhoto returns the whole texture uncut.
        this.CutSprite.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        TouchManager.EnableSingleTouch = false;

        TouchManager.On_PinchSingle.Remove(new TouchManager.PinchHandler(OnPinch));
    }

    public void SetTexture(Texture texture)
    {
        ResetTextureSize(texture);
        Texture.mainTexture = texture;

        this.CutSprite.gameObject.SetActive(true);
    }

    public byte[] Cut(int maxwidth = 0, int maxheight = 0)
    {
        Texture2D textture = CutPhoto();

        if (null == textture)
        {
            return null;
        }

        // With both limits at 0 the cut is encoded at full size; otherwise
        // TextureUtil.RefixTexture gets the limits before encoding.
        if (0 == maxwidth && 0 == maxheight)
        {
            return textture.EncodeToJPG();
        }

        return TextureUtil.RefixTexture(textture, maxwidth, maxheight).EncodeToJPG();
    }

    public Texture2D CutPhoto(int textureWidth = 0, int textureHeight = 0)
    {
        if (FileLog.logAll)
        {
            LogSystem<GameLog>.Info("cut texture begin!");
            FileLog.Flush();
        }

        if (null == texture)
        {
            return null;
        }

        Texture2D result;

        if (CutSprite.gameObject.activeSelf) { 
            // Offset of the frame's bottom-left corner from the preview's bottom-left corner in
            // preview units, treating each widget's position as its centre.
            float x = cuttrans.localPosition.x - (CutSprite.width / 2f) - (Texture.transform.localPosition.x - Texture.width / 2f);
            float y = cuttrans.localPosition.y - (CutSprite.height / 2f) - (Texture.transform.localPosition.y - Texture.height / 2f);

            result = new Texture2D((int)(CutSprite.width * textureRatio), (int)(CutSprite.height * textureRatio), texture.format, false);

            int width = (int)(CutSprite.width * textureRatio);
            // The offset is scaled into source pixels and clamped so the width-by-height block
            // stays inside the texture. Example: with ratio 2, an x of 10 gives xx 20; on a
            // 1000-wide texture with a width of 300, any xx above 700 is cut back to 700.
            int xx = (int)(x * textureRatio);
            if (xx < 0)
            {
                xx = 0;
            }
            if (xx > texture.width - width)
            {
                xx = texture.width - width;
            }

            int height = (int)(CutSprite.height * textureRatio);
            int yy = (int)(y * textureRatio);
            if (yy < 0)
            {
                yy = 0;
            }
            if (yy > texture.height - height)
            {
                yy = texture.height - height;
            }

            result.SetPixels(texture.GetPixels(xx, yy, width, height));
            result.Apply();
        } else
        {
            result = texture;
        }

        // Downscaling happens only when both target sizes are set and the cut exceeds one of them.
        // The larger ratio keeps the aspect and fits both limits. Example: 800x400 into 400x400
        // gives a factor of 2 and a 400x200 result.
        if (0 != textureWidth && 0 != textureHeight)
        {
            if (textureWidth < result.width || textureHeight < result.height)
            {
                float xx = Math.Max((float)result.width / (float)textureWidth, (float)result.height / (float)textureHeight);
                int width = (int)(result.width / xx);
                int height = (int)(result.height / xx);
                result = GameUtil.CopyTexture(result, width, height);
            }
        }


        if (FileLog.logAll)
        {
            LogSystem<GameLog>.Info("cut texture end!");
            FileLog.Flush();
        }
        return result;
    }

    private void ResetTextureSize(Texture tex)
    {
        // The larger of the two ratios fits the whole image inside LimitPanel. Images that are
        // already smaller keep a ratio of 1 and are not enlarged. Example: 2000x1000 in a 500x500
        // limit gives 4 and a 500x250 preview.
        textureRatio = Math.Max((float)tex.width / (float)LimitPanel.width, (float)tex.height / (float)LimitPanel.height);
        if (textureRatio < 1.0f)
        {
            textureRatio = 1;
        }

        Texture.width = (int)((float)tex.width / textureRatio);
        Texture.height = (int)((float)tex.height / textureRatio);
        Texture.mainTexture = tex;

        // Scales the frame by the smaller factor so it keeps its aspect and fits inside the
        // preview. It is then centred on the preview and its collider is sized to match.
        float ratio = Math.Min((float)Texture.width / (float)CutSprite.width, (float)Texture.height / (float)CutSprite.height);

        CutSprite.width = (int)((float)CutSprite.width * ratio);
        CutSprite.height = (int)((float)CutSprite.height * ratio);

        CutSprite.transform.localPosition = Texture.transform.localPosition;
        CutSprite.GetComponent<BoxCollider>().size = new Vector3(CutSprite.width, CutSprite.height, 0);
    }

    private void OnPinch(GestureState state, float delta)
    {
        if (!CutSprite.enabled)
        {
            return;
        }

        // A frame shrinking below 50 units is refused unless the preview itself is under 50 in
        // that dimension. Growing past the preview instead snaps the frame to the largest size
        // that fits. Otherwise width and height both change by the same delta.
        if (CutSprite.width + delta < 50)
        {
            if (Texture.width >= 50)
            {
                return;
            }
        }
        else if (CutSprite.height + delta < 50)
        {
            if (Texture.height >= 50)
            {
                return;
            }
        }
        else if (CutSprite.width + delta > Texture.width)
        {
            float ratio = Math.Min((float)Texture.width / (float)CutSprite.width, (float)Texture.height / (float)CutSprite.height);
            CutSprite.width = (int)((float)CutSprite.width * ratio);
            CutSprite.height = (int)((float)CutSprite.height * ratio);
        }
        else if (CutSprite.height + delta > Texture.height)
        {
            float ratio = Math.Min((float)Texture.width / (float)CutSprite.width, (float)Texture.height / (float)CutSprite.height);
            CutSprite.width = (int)((float)CutSprite.width * ratio);
            CutSprite.height = (int)((float)CutSprite.height * ratio);
        }
        else
        {
            CutSprite.width += (int)delta;
            CutSprite.height += (int)delta;
        }

        // The collider follows the new frame size, and refixPosition pulls the frame back inside
        // the preview after the resize.
        CutSprite.GetComponent<BoxCollider>().size = new Vector3(CutSprite.width, CutSprite.height, 0);

        refixPosition();
    }

    public void OnCutDrag(Vector2 delta)
    {
        Vector3 pos = CutSprite.transform.localPosition;
        pos = new Vector3(pos.x + delta.x, pos.y + delta.y, pos.z);
        CutSprite.transform.localPosition = pos;

        refixPosition();
    }

    private void refixPosition()
    {
        Vector3 pos = CutSprite.transform.localPosition;
        // Clamps each edge of the frame to the preview's half-extents around local zero, treating
        // the preview as centred there. The halves use integer division.
        if (pos.y + CutSprite.height / 2 > Texture.height / 2)
        {
            pos.y = Texture.height / 2 - CutSprite.height / 2;
        }
        if (pos.y - CutSprite.height / 2 < -Texture.height / 2)
        {
            pos.y = CutSprite.height / 2 - Texture.height / 2;
        }
        if (pos.x + CutSprite.width / 2 > Texture.width / 2)
        {
            pos.x = Texture.width / 2 - CutSprite.width / 2;
        }
        if (pos.x - CutSprite.width / 2 < -Texture.width / 2)
        {
            pos.x = CutSprite.width / 2 - Texture.width / 2;
        }

        CutSprite.transform.localPosition = pos;
    }
}
