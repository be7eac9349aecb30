/*
 * Static glue between the window system and NGUI. Init connects UIBehavior's load, show, hide and
 * main-window hooks, and answers input-query events so that other systems can ask whether a point
 * is over UI. When a window loads, its buttons, triggers and toggles that already have handlers
 * get click, press or toggle sounds. After a window shows, placeholder objects are toggled, show
 * parameters are copied into script variables by name, and OnShowUIAction components run. Root,
 * camera and sound clips are found or loaded on first access and cached. It also converts between
 * screen, world and UI-root coordinates.
 */
using hcore;
using hjxczd;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// UI管理器。
/// 负责管理为数众多的UI界面的打开、隐藏等操作。
/// </summary>
public class UIManager
{

    private static UIRoot _uiRoot;
    public static UIRoot Root
    {
        get
        {
            if (_uiRoot == null)
            {
                _uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
            }
            return _uiRoot;
        }
    }

    public static int ScreenWidth
    {
        get
        {
            // Scales pixels into UIRoot units; for example, activeHeight 720 on a 1920x1080 screen
            // gives a ratio of 0.667, so the width is 1280 and the height 720.
            float ratio = (float)Root.activeHeight / Screen.height;
            return Mathf.CeilToInt(Screen.width * ratio);
        }
    }

    public static int ScreenHeight
    {
        get
        {
            float ratio = (float)Root.activeHeight / Screen.height;
            return Mathf.CeilToInt(Screen.height * ratio);
        }
    }

    static UICamera _uiCamera;
    public static UICamera uiCamera
    {
        get
        {
            if (_uiCamera == null)
            {
                // GameObject.Find returns null when this path is missing, and GetComponent then
                // throws.
                _uiCamera = GameObject.Find("UI Root/Camera-UI").GetComponent<UICamera>();
            }
            return _uiCamera;
        }
    }

    /// <summary>
    /// Projects the last NGUI event position onto the root's plane and returns it in root-local
    /// space, or zero when the ray misses that plane.
    /// </summary>
    public static Vector3 LastMouseUIPos
    {
        get
        {
            Transform transform = Root.transform;
            // The plane passes through the root, with its normal along the root's back direction,
            // which is the plane the UI lies in.
            Plane plane = new Plane(transform.rotation * Vector3.back, transform.position);
            float distance;
            Ray ray = uiCamera.cachedCamera.ScreenPointToRay(UICamera.lastEventPosition);
            if (!plane.Raycast(ray, out distance))
            {
                return Vector3.zero;
            }
            return transform.InverseTransformPoint(ray.GetPoint(distance));
        }
    }

    static AudioClip _clickSound;
    public static AudioClip clickSound
    {
        get
        {
            if (_clickSound == null)
            {
                // Resources.Load returns null for a missing clip, so each access tries to load it
                // again.
                _clickSound = Resources.Load<AudioClip>("UI/Sound/click");
            }
            return _clickSound;
        }
    }

    static AudioClip _toggleSound;
    public static AudioClip toggleSound
    {
        get
        {
            if (_toggleSound == null)
            {
                _toggleSound = Resources.Load<AudioClip>("UI/Sound/toggle");
            }
            return _toggleSound;
        }
    }

    static AudioClip _pressSound;
    public static AudioClip pressSound
    {
        get
        {
            if (_pressSound == null)
            {
                _pressSound = Resources.Load<AudioClip>("UI/Sound/press");
            }
            return _pressSound;
        }
    }

    /// <summary>
    /// Written only by OnSetShowRotateWaitingBox; LocalMusicManager sends false after a scene entry
    /// completes.
    /// </summary>
    static bool _showRotateWaitingBox = true;

    [InitOnLoad]
    static void Init()
    {
        // UIRoot must be findable when this runs, because its transform is read at once.
        UIBehavior.Root = UIManager.Root.transform;

        UIBehavior.LoadUiHandler += OnLoadUI;
        UIBehavior.PostShowUiHandler += OnPostShowUI;
        UIBehavior.HideUiHandler += OnHideUI;
        UIBehavior.ShowMainWndHandler += OnShowMainWnd;


        EventManager.RegisterEventHandler<E_SwitchSceneStart>(OnSwitchSceneStart);
        EventManager.RegisterEventHandler<E_CheckCanDragCamera>(OnCheckCanDragCamera);
        EventManager.RegisterEventHandler<E_CheckCanSelectObject>(OnCheckCanSelectObject);
        EventManager.RegisterEventHandler<E_CheckOverUI>(OnCheckOverUI);
        EventManager.RegisterEventHandler<E_CheckCanPinchCamera>(OnCheckCanPinchCamera);
        EventManager.RegisterEventHandler<E_SetShowRotateWaitingBox>(OnSetShowRotateWaitingBox);

        // GameUtil and UILabel call these delegates; here they are bound to ScenePosToUIPos and to
        // StrDictionary lookups by id.
        GameUtil.ScenePosToUIPosMethod = ScenePosToUIPos;
        UILabel.GetDictByIdMethod = (int id) =>
        {
            return StrDictionary.GetStr(id);
        };
    }
    /// <summary>
    /// Same projection as LastMouseUIPos, but onto the plane of the given transform and in its
    /// local space.
    /// </summary>
    public static Vector3 GetLastMouseRelativeUIPos(Transform trans)
    {
        Plane plane = new Plane(trans.rotation * Vector3.back, trans.position);
        float distance;
        Ray ray = uiCamera.cachedCamera.ScreenPointToRay(UICamera.lastEventPosition);
        if (!plane.Raycast(ray, out distance))
        {
            return Vector3.zero;
        }
        return trans.InverseTransformPoint(ray.GetPoint(distance));
    }

    static Camera mainCamera;
    /// <summary>
    /// Camera.main finds only enabled cameras, so a window flagged HideMainCamera saves the camera
    /// before disabling it. A later window without the flag re-enables that saved camera only when
    /// no main camera is active.
    /// </summary>
    static void OnShowMainWnd(UIBehavior wnd)
    {
        if (wnd.wndInfo.HideMainCamera)
        {
            if (Camera.main != null)
            {
                mainCamera = Camera.main;
                Camera.main.enabled = false;
            }
        }
        else
        {
            if (Camera.main == null && mainCamera != null)
            {
                mainCamera.enabled = true;
            }
        }
    }

    static void OnLoadUI(UIBehavior wnd)
    {
        // Inactive children are included. A trigger with both click and press handlers gets only
        // the click sound, and one with no handlers gets none.
        foreach (UIEventTrigger evt in wnd.GetComponentsInChildren<UIEventTrigger>(true))
        {
            if (evt.onClick.Count > 0)
            {
                evt.onClick.Add(new EventDelegate(() =>
                {
                    NGUITools.PlaySound(clickSound);
                }));
            }
            else if (evt.onPress.Count > 0)
            {
                evt.onPress.Add(new EventDelegate(() =>
                {
                    NGUITools.PlaySound(pressSound);
                }));
            }
        }

        foreach (UIToggle toggle in wnd.GetComponentsInChildren<UIToggle>(true))
        {
            if (toggle.onChange.Count > 0)
            {
                toggle.gameObject.TryAddComponent<UIPlaySound>().audioClip = toggleSound;
            }
        }

        foreach (UIButton button in wnd.GetComponentsInChildren<UIButton>(true))
        {
            if (button.onClick.Count > 0)
            {
                button.onClick.Add(new EventDelegate(() =>
                {
                    NGUITools.PlaySound(clickSound);
                }));
            }
        }

    }
    static void OnPostShowUI(UIBehavior wnd, object[] showparams)
    {
        foreach (ActivateWhenLoad a in wnd.GetComponentsInChildren<ActivateWhenLoad>(true))
        {
            // Turning an inactive object on and then off lets its Awake and OnEnable run once
            // while it stays hidden.
            if (!a.gameObject.activeSelf)
            {
                a.gameObject.SetActive(true);
                a.gameObject.SetActive(false);
            }
        }

        foreach (KeepActiveOnLoad a in wnd.GetComponentsInChildren<KeepActiveOnLoad>(true))
        {
            if (!a.gameObject.activeSelf)
            {
                a.gameObject.SetActive(true);
            }
        }

        // Blur-background windows hide head boards and the joystick; OnHideUI brings them back.
        if (wnd.wndInfo.IsBlurBG)
        {
            HeadBoardOwnerGfx.headBoardRoot.SetActive(false);
            EventManager.DispatchEvent(new E_HideJoyStick());
        }

        if (showparams.Length != 0)
        {
            // Without includeInactive this finds only the first active OnShowUIParams.
            OnShowUIParams showParams = wnd.GetComponentInChildren<OnShowUIParams>();
            if (showParams != null)
            {

                // Looks up a method named after the window plus "OnShow", whose parameter count
                // must equal the number of passed values. Each value is stored into every entry
                // with a matching name, so for (int id, string title) and {5, "A"} the entry named
                // "title" gets "A". Either failed check returns before OnShowUIAction runs.
                MethodInfo methodInfo = ScriptableUtils.getMethod(ScriptDataTypes.ShowUIFunctionTypes, wnd.wndInfo.Name + "OnShow");
                if (methodInfo == null)
                {
                    LogSystem<GameLog>.Error("");
                    return;
                }

                List<ParameterInfo> paramsInfo = ScriptableUtils.getParams(methodInfo, false, true);
                if (paramsInfo.Count != showparams.Length)
                {
                    LogSystem<GameLog>.Error("");
                    return;
                }

                for (int i = 0; i < paramsInfo.Count; i++)
                {
                    for (int j = 0; j < showParams.showParams.Length; ++j)
                    {
                        if (showParams.showParams[j].name == paramsInfo[i].Name && showParams.showParams[j].variable != null)
                        {
                            showParams.showParams[j].variable.setValue(showparams[i]);
                        }
                    }

                }
            }
        }

        // Show actions run even on inactive children, but they are skipped by the early returns
        // above.
        foreach (OnShowUIAction a in wnd.GetComponentsInChildren<OnShowUIAction>(true))
        {
            (a as ScriptAction).Run();
        }
    }


    static void OnHideUI(UIBehavior wnd)
    {
        if (wnd.wndInfo.IsBlurBG)
        {
            HeadBoardOwnerGfx.headBoardRoot.SetActive(true);
            EventManager.DispatchEvent(new E_ShowJoyStick());
        }

        // No includeInactive here, so only active OnHideUIAction components run, unlike the show
        // path.
        foreach (OnHideUIAction a in wnd.GetComponentsInChildren<OnHideUIAction>())
        {
            (a as ScriptAction).Run();
        }
    }



    static void OnSwitchSceneStart(E_SwitchSceneStart evt)
    {
        // Only step 0 of a scene switch clears the window stack.
        if (evt.step == 0)
        {
            UIBehavior.ClearUIStack();
        }
    }

    /// <summary>
    /// These handlers only set a blocking result, or set over to true, and never clear one, so the
    /// dispatcher's initial value stands when no UI is hit.
    /// </summary>
    static void OnCheckCanDragCamera(E_CheckCanDragCamera evt)
    {
        if (UICamera.Raycast(UICamera.lastEventPosition))
        {
            evt.canDrag = false;
        }
    }

    static void OnCheckCanSelectObject(E_CheckCanSelectObject evt)
    {
        if (UICamera.isOverUI)
        {
            evt.can = false;
        }
    }

    static void OnCheckOverUI(E_CheckOverUI evt)
    {
        if (UICamera.Raycast(evt.pos))
        {
            evt.over = true;
        }
    }

    static void OnCheckCanPinchCamera(E_CheckCanPinchCamera evt)
    {
        // Pinch is blocked while a full-screen window that is not a scene window is current.
        if (UIBehavior.CurFullScreenWnd != null && !UIBehavior.CurFullScreenWnd.wndInfo.IsSceneWnd)
        {
            evt.can = false;
        }
    }

    static void OnSetShowRotateWaitingBox(E_SetShowRotateWaitingBox evt)
    {
        _showRotateWaitingBox = evt.show;
    }
    /// <summary>
    /// Converts world to screen through the main camera, shifts up by heightRefix pixels, then
    /// converts to world space through the UI camera; screen point (400,300) with heightRefix 50
    /// maps from (400,350,0). Points behind the camera (z &lt; 0) return the fixed point
    /// (1000,1000,1000).
    /// </summary>
    public static Vector3 ScenePosToUIPos(Vector3 pos, float heightRefix)
    {
        Vector3 v = Camera.main.WorldToScreenPoint(pos);

        if (v.z < 0)
        {
            return new Vector3(1000, 1000, 1000);
        }

        v.z = 0;
        v.y += heightRefix;
        return uiCamera.cachedCamera.ScreenToWorldPoint(v);
    }
}
