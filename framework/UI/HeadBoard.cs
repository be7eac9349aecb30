using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A board (name, icons, HP/MP bars) that follows its owner on screen, heightRefix world units above
/// ownerTransform.
/// </summary>
public abstract class HeadBoard : MonoBehaviour
{
    public Transform ownerTransform;
    public float heightRefix;

    public abstract void ShowNameBoard(string name, List<string> leftPics, List<string> rightPics);
    public abstract void ShowHp(int hp, int maxHp);
    public abstract void HideHp();
    public abstract void ShowHpMp(float hpPercent, float mpPercent);
    public abstract void HideHpMp();
}

/// <summary>The display side of objects that carry head boards.</summary>
public class HeadBoardOwnerGfx : MonoBehaviour
{
    static GameObject _headBoardRoot;

    /// <summary>Parent of every head board, created on first use and kept across scenes.</summary>
    public static GameObject headBoardRoot
    {
        get
        {
            if (_headBoardRoot == null)
            {
                _headBoardRoot = new GameObject("HeadBoardRoot");
                DontDestroyOnLoad(_headBoardRoot);
            }
            return _headBoardRoot;
        }
    }
}
