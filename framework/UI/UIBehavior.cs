using System;
using System.Collections.Generic;
using hcore;
using UnityEngine;

/// <summary>
/// Base of every window. A window is the prefab Resources/UI/&lt;name&gt; (name = class name, or the
/// name given to ShowUIByName), loaded once under Root and then shown and hidden by activation.
/// Main windows (shown with ShowUI/ShowUIByName, or marked IsFullScreen in the UIWnd table) go on a
/// stack: a new one covers (hides) the one below it, and hiding the top one brings the one below
/// back as it was.
/// </summary>
public class UIBehavior : MonoBehaviour
{
    /// <summary>Parent of every window (the scene's UIRoot), set by the client at start-up.</summary>
    public static Transform Root;
    /// <summary>The main window on top of the stack, or null.</summary>
    public static UIBehavior CurFullScreenWnd;

    /// <summary>Raised once per load, after the window exists and before it is first shown.</summary>
    public static Action<UIBehavior> LoadUiHandler;
    /// <summary>Raised after every show with the show arguments (never null).</summary>
    public static Action<UIBehavior, object[]> PostShowUiHandler;
    /// <summary>Raised on hide while the window is still active.</summary>
    public static Action<UIBehavior> HideUiHandler;
    /// <summary>Raised when a main window comes to the top of the stack.</summary>
    public static Action<UIBehavior> ShowMainWndHandler;

    static Dictionary<string, UIBehavior> _wnds = new Dictionary<string, UIBehavior>();
    static List<UIBehavior> _stack = new List<UIBehavior>();

    /// <summary>The UIWnd table row of this window (a row with only the name when the table has none).</summary>
    public Table_UIWnd wndInfo;

    bool _shown;

    /// <summary>Forgets every loaded window and the stack.</summary>
    public static void Init()
    {
        _wnds.Clear();
        _stack.Clear();
        CurFullScreenWnd = null;
    }

    public static void ShowUI<T>(params object[] args) where T : UIBehavior
    {
        ShowUIByName(typeof(T).Name, args);
    }

    public static void ShowUIImp<T>(params object[] args) where T : UIBehavior
    {
        ShowUIByNameImp(typeof(T).Name, args);
    }

    /// <summary>Shows the window as a main window.</summary>
    public static void ShowUIByName(string name, params object[] args)
    {
        LoadUI(name, (wnd) => wnd.Show(args, true));
    }

    /// <summary>Shows the window; it is a main window only when the UIWnd table says IsFullScreen.</summary>
    public static void ShowUIByNameImp(string name, params object[] args)
    {
        LoadUI(name, (wnd) => wnd.Show(args, false));
    }

    public static void HideUI<T>(bool immediately) where T : UIBehavior
    {
        // Hiding is always immediate here: windows have no hide animation.
        UIBehavior wnd = GetLoaded(typeof(T).Name);
        if (wnd != null)
        {
            wnd.Hide();
        }
    }

    public static bool IsShow<T>() where T : UIBehavior
    {
        UIBehavior wnd = GetLoaded(typeof(T).Name);
        return wnd != null && wnd._shown && wnd.gameObject.activeSelf;
    }

    /// <summary>Hides every main window on the stack and empties it.</summary>
    public static void ClearUIStack()
    {
        List<UIBehavior> wnds = new List<UIBehavior>(_stack);
        _stack.Clear();
        CurFullScreenWnd = null;
        for (int i = wnds.Count - 1; i >= 0; i--)
        {
            if (wnds[i] != null && wnds[i]._shown)
            {
                wnds[i].HideImp();
            }
        }
    }

    public static void LoadUI<T>(Action<T> callback) where T : UIBehavior
    {
        LoadUI(typeof(T).Name, (wnd) => callback((T)wnd));
    }

    /// <summary>
    /// Loads the window if needed (inactive, under Root) and passes it to callback; a window whose
    /// prefab is missing is logged and callback is not called.
    /// </summary>
    public static void LoadUI(string name, Action<UIBehavior> callback)
    {
        UIBehavior wnd = GetLoaded(name);
        if (wnd == null)
        {
            GameObject prefab = Resources.Load<GameObject>("UI/" + name);
            if (prefab == null)
            {
                LogSystem<FrameworkLog>.Error("UIBehavior.LoadUI: no prefab UI/" + name);
                return;
            }
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, Root);
            go.name = name;
            wnd = go.GetComponent<UIBehavior>();
            if (wnd == null)
            {
                LogSystem<FrameworkLog>.Error("UIBehavior.LoadUI: UI/" + name + " has no UIBehavior");
                UnityEngine.Object.Destroy(go);
                return;
            }
            wnd.wndInfo = GetWndInfo(name);
            go.SetActive(false);
            _wnds[name] = wnd;
            if (LoadUiHandler != null)
            {
                LoadUiHandler(wnd);
            }
        }
        callback(wnd);
    }

    /// <summary>Shows this loaded window with no show arguments.</summary>
    public void Show()
    {
        Show(new object[0], false);
    }

    /// <summary>
    /// Runs OnHideImp, OnHide and the hide hook at once, then deactivates the window. Hiding the top
    /// main window brings back the one below it. Harmless on a window that is not shown.
    /// </summary>
    public void Hide()
    {
        bool top = _stack.Count > 0 && _stack[_stack.Count - 1] == this;
        _stack.Remove(this);
        if (_shown)
        {
            HideImp();
        }
        if (top)
        {
            if (_stack.Count > 0)
            {
                UIBehavior below = _stack[_stack.Count - 1];
                below.ShowImp(null);
                SetTop(below);
            }
            else
            {
                CurFullScreenWnd = null;
            }
        }
    }

    protected virtual void OnShowImp(params object[] args)
    {
    }

    protected virtual void OnHideImp()
    {
    }

    /// <summary>
    /// Shows the window; a main window first covers the top of the stack and becomes the top itself
    /// (when it is already the top, it is only shown again with the new arguments).
    /// </summary>
    void Show(object[] args, bool main)
    {
        if (!main && !wndInfo.IsFullScreen)
        {
            ShowImp(args ?? new object[0]);
            return;
        }
        UIBehavior top = _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
        if (top != this)
        {
            _stack.Remove(this);
            if (top != null && top._shown)
            {
                top.HideImp();
            }
            _stack.Add(this);
        }
        ShowImp(args ?? new object[0]);
        if (_stack.Count > 0 && _stack[_stack.Count - 1] == this)
        {
            SetTop(this);
        }
    }

    /// <summary>
    /// Activates the window and runs OnShowImp with the arguments as given (args null: a covered main
    /// window coming back, which skips OnShowImp), then OnShow on the window and its children when it
    /// was hidden, then the post-show hook.
    /// </summary>
    void ShowImp(object[] args)
    {
        bool wasShown = _shown;
        _shown = true;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (args != null)
        {
            OnShowImp(args);
        }
        if (!wasShown && _shown)
        {
            BroadcastMessage("OnShow", SendMessageOptions.DontRequireReceiver);
        }
        if (PostShowUiHandler != null)
        {
            PostShowUiHandler(this, args ?? new object[0]);
        }
    }

    void HideImp()
    {
        _shown = false;
        OnHideImp();
        BroadcastMessage("OnHide", SendMessageOptions.DontRequireReceiver);
        if (HideUiHandler != null)
        {
            HideUiHandler(this);
        }
        gameObject.SetActive(false);
    }

    /// <summary>The loaded window of that name, or null.</summary>
    protected static UIBehavior GetLoaded(string name)
    {
        UIBehavior wnd;
        return _wnds.TryGetValue(name, out wnd) && wnd != null ? wnd : null;
    }

    static void SetTop(UIBehavior wnd)
    {
        CurFullScreenWnd = wnd;
        if (ShowMainWndHandler != null)
        {
            ShowMainWndHandler(wnd);
        }
    }

    static Table_UIWnd GetWndInfo(string name)
    {
        Table_UIWnd info = Table_UIWnd.getById(name);
        if (info != null)
        {
            return info;
        }
        info = new Table_UIWnd();
        info.Name = name;
        return info;
    }
}
