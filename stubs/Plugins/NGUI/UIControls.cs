// Stands in for NGUI's controls: UIButton, UIToggle, UIInput, UIProgressBar/UISlider, UIEventTrigger, UIPlaySound,
// UIDragObject and UIDragScrollView. They react to the messages UICamera sends (OnClick, OnPress, OnDrag, OnSelect).
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>
/// Only a default colour is kept here, and it is written to the widget when set; NGUI's
/// UIButtonColor also tweens hover, pressed and disabled colours.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
    [SerializeField] protected Color mDefaultColor = Color.white;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set { mDefaultColor = value; UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// hoverSprite is never shown, as this stub has no OnHover; NGUI's UIButton shows it while the
    /// pointer is over the button.
    /// </summary>
    public string hoverSprite, pressedSprite, disabledSprite;
    [SerializeField] string mNormalSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; ShowSprite(isEnabled ? value : disabledSprite); }
    }

    // Enabled while the component is and its collider (if any) is; a disabled button's collider takes no touches.
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
            ShowSprite(value ? mNormalSprite : disabledSprite);
        }
    }

    void ShowSprite(string name)
    {
        UISprite s = GetComponent<UISprite>();
        if (s != null && !string.IsNullOrEmpty(name)) s.spriteName = name;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) ShowSprite(isPressed ? pressedSprite : mNormalSprite);
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

/// <summary>
/// No activeSprite is faded with the value here, as NGUI's UIToggle does.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    // Toggles of one non-zero group are exclusive: turning one on turns the others off.
    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mValue, mAwake;

    public bool value
    {
        get { return mAwake ? mValue : startsActive; }
        set
        {
            if (!value && group != 0 && !optionCanBeNone && this.value) return;
            Set(value);
        }
    }

    void Awake()
    {
        if (mAwake) return;
        mAwake = true;
        mValue = startsActive;
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    // Before the toggle wakes, only the starting state changes.
    public void Set(bool state, bool notify = true)
    {
        if (!mAwake) { startsActive = state; return; }
        if (state == mValue) return;
        mValue = state;
        if (state && group != 0)
            foreach (UIToggle t in list.ToArray())
                if (t != this && t.group == group && t.value) t.Set(false, notify);
        if (!notify) return;
        UIToggle prev = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = prev; }
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public Validation validation = Validation.None;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [SerializeField] string mValue = "";
    string mDefaultText;
    bool mInit;

    public bool isSelected { get { return selection == this; } }

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            UIInput prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = prev; }
        }
    }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        mDefaultText = label != null ? label.text : "";
    }

    void UpdateLabel()
    {
        if (label == null) return;
        if (mValue.Length == 0) label.text = mDefaultText;
        else label.text = mValue;
    }

    void OnSelect(bool isSelected)
    {
        if (isSelected) { Init(); selection = this; }
        else if (selection == this) selection = null;
    }

    // Typing arrives through Input.inputString while the input is selected: '\b' erases, '\n' or '\r' submits.
    void Update()
    {
        if (!isSelected) return;
        string s = Input.inputString;
        if (string.IsNullOrEmpty(s)) return;
        foreach (char c in s)
        {
            if (c == '\b') { if (mValue.Length > 0) value = mValue.Substring(0, mValue.Length - 1); }
            else if (c == '\n' || c == '\r') Submit();
            else Insert(c.ToString());
        }
    }

    // Adds typed text, keeping only the characters the validation allows, up to the character limit.
    public void Insert(string text)
    {
        // Text is only added at the end here; NGUI's UIInput inserts at its caret.
        string v = mValue;
        foreach (char c in text)
        {
            if (characterLimit > 0 && v.Length >= characterLimit) break;
            if (Accepts(v, c)) v += c;
        }
        value = v;
    }

    bool Accepts(string text, char c)
    {
        switch (validation)
        {
            case Validation.Integer: return char.IsDigit(c) || c == '-' && text.Length == 0;
            case Validation.Float: return char.IsDigit(c) || c == '-' && text.Length == 0 || c == '.' && !text.Contains(".");
            case Validation.Alphanumeric: return char.IsLetterOrDigit(c);
            // Upper-case letters are refused here and Name keeps the typed case, while NGUI's
            // UIInput lowers a Username's letters and capitalizes each word of a Name.
            case Validation.Username: return char.IsLetterOrDigit(c) && !char.IsUpper(c) || c == '_';
            case Validation.Name: return char.IsLetter(c) || c == ' ' && text.Length > 0 && text[text.Length - 1] != ' ';
            default: return !char.IsControl(c);
        }
    }

    public void Submit()
    {
        UIInput prev = current;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = prev; }
    }

    void OnSubmit() { Submit(); }
}

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIWidget foregroundWidget, backgroundWidget;
    public FillDirection fillDirection = FillDirection.LeftToRight;
    [SerializeField] protected float mValue = 1f;

    // 0..1
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            // Only a Filled sprite follows the value here; NGUI's UIProgressBar also resizes other
            // foreground widgets and moves its thumb.
            if (foregroundWidget is UIBasicSprite s && s.type == UIBasicSprite.Type.Filled) s.fillAmount = v;
            UIProgressBar prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = prev; }
        }
    }
}

public class UISlider : UIProgressBar
{
    void OnPress(bool pressed) { if (pressed && enabled) value = ScreenToValue(UICamera.lastEventPosition); }
    void OnDrag(Vector2 delta) { if (enabled) value = ScreenToValue(UICamera.lastEventPosition); }

    // The touched point's place along the bar, from the bar widget's corners.
    float ScreenToValue(Vector2 screenPos)
    {
        UIWidget bar = backgroundWidget != null ? backgroundWidget : foregroundWidget != null ? foregroundWidget : GetComponent<UIWidget>();
        Camera cam = UICamera.currentCamera;
        if (bar == null || cam == null) return value;
        Vector3[] c = bar.worldCorners;
        Plane plane = new Plane(bar.transform.rotation * Vector3.back, c[0]);
        Ray ray = cam.ScreenPointToRay(screenPos);
        float dist;
        if (!plane.Raycast(ray, out dist)) return value;
        Vector3 p = bar.transform.InverseTransformPoint(ray.GetPoint(dist));
        Vector3[] lc = bar.localCorners;
        float x = Mathf.InverseLerp(lc[0].x, lc[2].x, p.x), y = Mathf.InverseLerp(lc[0].y, lc[2].y, p.y);
        switch (fillDirection)
        {
            case FillDirection.RightToLeft: return 1f - x;
            case FillDirection.BottomToTop: return y;
            case FillDirection.TopToBottom: return 1f - y;
            default: return x;
        }
    }
}

/// <summary>
/// Only click and press are handled here; NGUI's UIEventTrigger also has hover, release, select and
/// drag lists.
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();

    void OnClick() { Run(onClick); }
    void OnPress(bool pressed) { if (pressed) Run(onPress); }

    void Run(List<EventDelegate> list)
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = null; }
    }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;

    /// <summary>
    /// Only a click plays a sound here; NGUI's UIPlaySound has a trigger setting and a pitch.
    /// </summary>
    void OnClick() { if (enabled) NGUITools.PlaySound(audioClip, volume); }
}

// Drags its target with the touch, in the plane of the target.
public class UIDragObject : MonoBehaviour
{
    public Transform target;
    bool mPressed;

    void OnPress(bool pressed) { mPressed = pressed && enabled; }

    void OnDrag(Vector2 delta)
    {
        if (!mPressed || target == null) return;
        // The target follows the touch with no limit or momentum, unlike NGUI's UIDragObject.
        target.position += NGUIMath.ScreenToWorldDelta(UICamera.lastEventPosition, delta, target.position);
    }

    // Stops the movement of the current touch.
    public void CancelMovement() { mPressed = false; }
}

// Forwards the touches on an item to the scroll view that holds it.
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
    void OnPress(bool pressed) { if (scrollView != null && enabled) scrollView.Press(pressed); }
    void OnDrag(Vector2 delta) { if (scrollView != null && enabled) scrollView.Drag(delta); }
}
