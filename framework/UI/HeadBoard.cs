using System;
using System.Collections.Generic;
using hcore;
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

/// <summary>
/// The display side of objects that carry head boards. Put on an object's GameObject with its logic
/// object, it makes the board UI/HeadBoard under headBoardRoot, following the object heightRefix world
/// units above it, and hands it to OnHeadBoardCreated (the client binds it to the object's
/// attributes); the board goes with the object.
/// </summary>
public class HeadBoardOwnerGfx : MonoBehaviour
{
    static GameObject _headBoardRoot;

    public static Action<HeadBoardOwnerGfx> OnHeadBoardCreated;

    public LogicObject logicObject;
    public float heightRefix = 2f;
    public HeadBoard headBoard;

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

    void Start()
    {
        // the camera that places the boards, with the first one
        if (headBoardRoot.transform.Find("Camera-HeadBoard") == null)
        {
            GameObject cameraObj = new GameObject("Camera-HeadBoard");
            cameraObj.transform.SetParent(headBoardRoot.transform, false);
            Camera camera = cameraObj.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            camera.nearClipPlane = -10f;
            camera.clearFlags = CameraClearFlags.Depth;
        }
        GameObject prefab = Resources.Load<GameObject>("UI/HeadBoard");
        if (prefab == null)
        {
            LogSystem<FrameworkLog>.Error("HeadBoardOwnerGfx: no prefab UI/HeadBoard");
            return;
        }
        headBoard = ((GameObject)Instantiate(prefab, headBoardRoot.transform)).GetComponent<HeadBoard>();
        headBoard.ownerTransform = transform;
        headBoard.heightRefix = heightRefix;
        if (OnHeadBoardCreated != null)
        {
            OnHeadBoardCreated(this);
        }
    }

    void OnDestroy()
    {
        if (headBoard != null)
        {
            Destroy(headBoard.gameObject);
        }
    }
}
