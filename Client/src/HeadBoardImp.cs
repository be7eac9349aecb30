/*
 * Keeps a UI head board over a scene object and fills in what it shows. Each late update, it
 * projects a point above the owner from the main camera into screen space. It then maps that point
 * back into world space through a separate head-board camera. The board shows a name with up to
 * three icons per side, plus either a single HP bar or a combined HP/MP bar. The late-update
 * callback is registered on enable and removed on disable, so positioning runs only while the
 * board is active.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

public class HeadBoardImp : HeadBoard
{
    public UISprite[] LeftPics = new UISprite[3];
    public UISprite[] RightPics = new UISprite[3];
    public UILabel NameLabel;
    public UIGrid LeftPicGrid;
    public UIGrid RightPicGrid;

    public GameObject HpBar;
    public UISprite HpPic;
    public UILabel HpText;

    public GameObject HpMpBar;
    public UISprite HpMpHpPic;
    public UISprite HpMpMpPic;

    private GameObject _owner;
    private Transform _thisTrans;
    /// <summary>
    /// Static, so every head board shares one camera found by object name. The lookup runs again
    /// only while the cached value is still null.
    /// </summary>
    private static Camera _headBoardCamera;

    private Transform thisTrans
    {
        get
        {
            if (_thisTrans == null)
            {
                _thisTrans = transform;
            }

            return _thisTrans;
        }
    }

    private static Camera headBoardCamera
    {
        get
        {
            if (_headBoardCamera == null)
            {
                GameObject obj = GameObject.Find("Camera-HeadBoard");

                if (obj != null)
                {
                    _headBoardCamera = obj.GetComponent<Camera>();
                }
            }

            return _headBoardCamera;
        }
    }

    /// <summary>
    /// Pairs with the removal in OnDisable, so a disabled board stops being repositioned.
    /// </summary>
    private void OnEnable()
    {
        Singleton<TimerManager>.instance.AddLateUpdate(OnLateUpdate);
    }

    private void OnDisable()
    {
        Singleton<TimerManager>.instance.RemoveLateUpdate(OnLateUpdate);
    }

    private void OnLateUpdate()
    {
        if (Camera.main == null)
        {
            return;
        }

        Vector3 pos = ownerTransform.position;
        // Raises the anchor by heightRefix world units above the owner's position before
        // projecting it.
        pos = new Vector3(pos.x, pos.y + heightRefix, pos.z);
        pos = Camera.main.WorldToScreenPoint(pos);

        // A negative screen z means the point is behind the main camera. The board is then moved
        // to a far local offset instead of being placed on screen.
        if (pos.z < 0)
        {
            thisTrans.localPosition = new Vector3(1000f, 1000f, 1000f);
            return;
        }

        // z is zeroed before the second projection through the head-board camera, and y gains 20
        // screen pixels so the board sits slightly above the projected point.
        pos.z = 0;
        pos.y += 20;
        Vector3 cameraPos = headBoardCamera.ScreenToWorldPoint(pos);

        thisTrans.position = cameraPos;
    }

    public override void ShowNameBoard(string name, List<string> leftPics, List<string> rightPics)
    {
        NameLabel.text = name;

        // Slots past the list length are hidden and names past the third are ignored. Reposition
        // runs after the visibility changes so the grid lays out only the shown icons.
        for (int i = 0; i < 3; i++)
        {
            if (leftPics.Count > i)
            {
                LeftPics[i].gameObject.SetActive(true);
                LeftPics[i].spriteName = leftPics[i];
            }
            else
            {
                LeftPics[i].gameObject.SetActive(false);
            }
        }
        LeftPicGrid.Reposition();

        for (int i = 0; i < 3; i ++)
        {
            if (rightPics.Count > i)
            {
                RightPics[i].spriteName = rightPics[i];
                RightPics[i].gameObject.SetActive(true);
            }
            else
            {
                RightPics[i].gameObject.SetActive(false);
            }
        }
        RightPicGrid.Reposition();
    }

    /// <summary>
    /// Switches to the single bar and hides the HP/MP bar. The fill is hp divided by maxHp as a
    /// float: for example 30 of 120 gives 0.25, with the text "30/120".
    /// </summary>
    public override void ShowHp(int hp, int maxHp)
    {
        HpBar.SetActive(true);
        HpMpBar.SetActive(false);

        HpPic.fillAmount = (float)hp/maxHp;
        HpText.text = hp + "/" + maxHp;
    }

    public override void HideHp()
    {
        HpBar.SetActive(false);
    }

    /// <summary>
    /// Switches to the combined bar and hides the single one. Both values are assigned directly as
    /// fill amounts, so callers pass fractions rather than raw points.
    /// </summary>
    public override void ShowHpMp(float hpPercent, float mpPercent)
    {
        HpBar.SetActive(false);
        HpMpBar.SetActive(true);

        HpMpHpPic.fillAmount = hpPercent;
        HpMpMpPic.fillAmount = mpPercent;
    }

    public override void HideHpMp()
    {
        HpMpBar.SetActive(false);
    }
}
