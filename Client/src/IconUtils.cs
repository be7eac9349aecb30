/*
 * Assigns images to UI widgets. Textures arrive asynchronously through DownloadManager or
 * AssetLoader, and atlases through AssetLoader or a synchronous Resources lookup. The shared
 * textures map records the latest request made for each UITexture, so a callback whose request has
 * since been replaced is dropped instead of overwriting the newer image. The map is emptied
 * whenever a scene switch starts.
 */
using FrameWork;
using System;
using System.Collections.Generic;
using UnityEngine;

public class IconUtils
{
    /// <summary>
    /// Holds the URL or icon name of the pending request for each UITexture; a callback applies its
    /// result only while the entry still matches, then removes it.
    /// </summary>
    private static Dictionary<UITexture, string> textures = new Dictionary<UITexture, string>();

    [InitOnLoad]
    private static void Init()
    {
        // Emptying the map at scene start makes every load still pending from the old scene fail
        // its owner check and leave its widget alone.
        EventManager.RegisterEventHandler<E_SwitchSceneStart>(evt =>
        {
            textures.Clear();
        });
    }

    private static UIAtlas _commonAtlas;
    /// <summary>
    /// Loaded on first read through GetAtlas; if that returns null, the next read tries again.
    /// </summary>
    public static UIAtlas commonAtlas
    {
        get
        {
            if (_commonAtlas == null)
                _commonAtlas = GetAtlas("CommonAtlas");
            return _commonAtlas;
        }
    }

    public static void SetTexture(string url, UITexture texture, System.Action callback = null)
    {
        // Blanks the widget at once and overwrites its map entry, so any earlier request for the
        // same widget fails its owner check when it completes.
        texture.mainTexture = null;
        textures[texture] = url;
        var self = texture;
        var self_url = url;
        var self_callback = callback;
        Singleton<DownloadManager>.instance.DownloadImage(url, "", texture.width, (texure) =>
        {
            string owner;
            // Drops the result if a later call replaced this widget's entry or a scene switch
            // cleared the map.
            if (!textures.TryGetValue(self, out owner) || owner != self_url) return;
            textures.Remove(self);
            if (!self.IsValid())
                return;
            self.mainTexture = texure;
            if (self_callback != null)
                self_callback();
        }, false);
    }

    public static void SetTextureRefixSize(string url, int width, int height, UITexture texture, System.Action callback = null)
    {
        texture.mainTexture = null;
        textures[texture] = url;

        var self = texture;
        var self_url = url;
        var self_width = width;
        var self_height = height;
        var self_callback = callback;
        // The larger of the two limits is passed to DownloadImage here, where SetTexture passes
        // the widget's current width.
        Singleton<DownloadManager>.instance.DownloadImage(url, "", Math.Max(width, height), (texure) =>
        {
            string owner;
            if (!textures.TryGetValue(self, out owner) || owner != self_url) return;
            textures.Remove(self);
            if (!self.IsValid())
                return;

            self.mainTexture = texure;
            // Scales to fit both limits while keeping the aspect ratio. For example, a 400x200
            // image with limits 100x100 gives ratios 4 and 2, so ratio 4 and a 100x50 widget. A
            // 50x50 image gives ratio 0.5, which is clamped to 1, so images are never enlarged.
            float ratio = Math.Max(1.0f * texure.width / self_width, 1.0f * texure.height / self_height);
            if (ratio < 1.0f)
                ratio = 1.0f;
            self.width = (int)(texure.width / ratio);
            self.height = (int)(texure.height / ratio);
            if (self_callback != null)
                self_callback();
        }, false);
    }

    /// <summary>
    /// Same fit-within-limits scaling as SetTextureRefixSize, applied to the widget's current size
    /// instead of a downloaded texture.
    /// </summary>
    public static void RefixTextureSize(UITexture texture, int maxwidth, int maxheight)
    {
        float ratio = Math.Max(1.0f * texture.width / maxwidth, 1.0f * texture.height / maxheight);
        if (ratio < 1.0f)
            ratio = 1.0f;

        texture.width = (int)(texture.width / ratio);
        texture.height = (int)(texture.height / ratio);
    }

    public static void SetAtlas(UISprite icon, string atlas, string spritename)
    {
        var self = icon;
        var self_spritename = spritename;
        LoadAtlas(atlas, (uiatlas) =>
        {
            if (!self.IsValid())
                return;

            // A failed atlas load arrives as null and blanks the sprite rather than leaving an old
            // sprite shown.
            if (uiatlas == null)
            {
                self.atlas = null;
                self.spriteName = "";
            }
            else
            {
                self.atlas = uiatlas;
                self.spriteName = self_spritename;
            }
        });
    }
    public static void SetItemIcon(UITexture icon, string iconname, System.Action callback = null)
    {
        icon.mainTexture = null;
        // Shares the map with SetTexture and SetIcon, so whichever of these calls comes last on a
        // widget wins.
        textures[icon] = iconname;

        var self = icon;
        var self_iconname = iconname;
        var self_callback = callback;

        Singleton<AssetLoader>.instance.LoadTexture("UI/Texture/ItemIcon/" + iconname, (obj) =>
        {
            string owner;
            if (!textures.TryGetValue(self, out owner) || owner != self_iconname) return;
            textures.Remove(self);
            if (!self.IsValid())
                return;
            self.mainTexture = obj;
            if (self_callback != null)
                self_callback();
        });
    }
    public static void SetIcon(UITexture icon, string iconname)
    {
        icon.mainTexture = null;
        textures[icon] = iconname;

        var self = icon;
        var self_iconname = iconname;

        Singleton<AssetLoader>.instance.LoadTexture("UI/Texture/" + iconname, (obj) =>
        {
            string owner;
            if (!textures.TryGetValue(self, out owner) || owner != self_iconname) return;
            textures.Remove(self);
            if (!self.IsValid())
                return;
            self.mainTexture = obj;
        });
    }

    public static void LoadAtlas(string atlas, System.Action<UIAtlas> onload)
    {
        var self_atlas = atlas;
        var self_onload = onload;
        // Each failure is logged and reported as onload(null), so callers handle success and
        // failure in one callback.
        Singleton<AssetLoader>.instance.LoadAsset<GameObject>("UI/Atlas/" + atlas, (GameObject obj) =>
        {
            if (obj == null)
            {
                GameLog.Error("Atlas load failed: " + self_atlas);
                self_onload(null);
                return;
            }

            UIAtlas uiatlas = obj.GetComponent<UIAtlas>();
            if (uiatlas == null)
            {
                GameLog.Error("Atlas not found:" + self_atlas);
                self_onload(null);
                return;
            }

            self_onload(uiatlas);
        }, true);
    }

    public static UIAtlas GetAtlas(string name)
    {
        // Synchronous, unlike LoadAtlas. Returns null when the prefab is missing or has no UIAtlas
        // component.
        var go = Resources.Load<GameObject>("UI/Atlas/" + name);
        if (go == null)
            return null;
        return go.GetComponent<UIAtlas>();
    }

    public static Texture2D GetTexture(string name)
    {
        return Resources.Load<Texture2D>("UI/Texture/" + name);
    }

    //设置玩家VIP等级图标
    public static void SetVipIcon(UISprite icon, byte vip)
    {
        icon.atlas = commonAtlas;
        // Sprite name is the prefix plus the level, so vip 3 gives "v_3" (SetVipIcon2 gives
        // "vip_3").
        icon.spriteName = "v_" + vip;
    }

    //设置玩家VIP等级图标
    public static void SetVipIcon2(UISprite icon, byte vip)
    {
        icon.atlas = commonAtlas;
        icon.spriteName = "vip_" + vip;
    }
}
