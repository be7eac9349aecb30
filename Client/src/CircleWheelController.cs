/*
 * Turns an NGUI wrap-content list into a looping wheel over a fixed number of items. InitWheel
 * stores the item count, start index, direction and per-item callback, and turns the wrap content
 * off. It then calls ResetScroll, which puts the panel back to the clip offset and position
 * captured on the first call and restacks the children, and turns wrapping back on 0.2 s later.
 * While the wrap content is on, its item callback maps NGUI's unbounded real index into 0..count-1
 * around the default index before calling the update delegate. Centering events are passed on to
 * onCenter only after at least one item has been initialized.
 */
using UnityEngine;

public class CircleWheelController : MonoBehaviour
{
    public delegate void OnContenCenterCallback(GameObject centeredObject);
    public OnContenCenterCallback onCenter;

    public delegate void OnUpdateItem(GameObject item, int index);
    public OnUpdateItem m_delOnUpdateItem;
    private UICenterOnChild m_UICenterOnChild;
    private UIPanel mPanel;
    private UIScrollView mDrag;
    public UIWrapContent m_WrapContent;
    /// <summary>
    /// Set by the first OnInitializeItem; until then OnCentreCallBack drops centering events.
    /// </summary>
    private bool bInitCenterOn = false;
    /// <summary>
    /// Cleared by the first ResetScroll, so the component lookups and the panel baseline capture
    /// happen once.
    /// </summary>
    private bool bNeedInit = true;

    //记录上次滑动的壁纸序号 
    private int nRealIndexDefault = 0;

    /// <summary>
    /// Set by InitWheel and used as the modulus in OnInitializeItem, so it must be positive before
    /// any item is initialized with a delegate set.
    /// </summary>
    private int count;
    private Transform myTransform;
    /// <summary>
    /// Panel clip offset and position from the first ResetScroll; later resets always return to
    /// these.
    /// </summary>
    private Vector2 gClipOffset;
    private Vector3 gPosition;
    /// <summary>
    /// When true the real index is negated, so scrolling one way walks the items in the opposite
    /// order.
    /// </summary>
    private bool bDownward = true;

    void OnEnable()
    {
        // m_UICenterOnChild is only found in Init, so an enable before the first InitWheel
        // attaches nothing here.
        if (null != m_UICenterOnChild)
        {
            m_UICenterOnChild.onCenter = OnCentreCallBack;
        }
        if (null != m_WrapContent)
        {
            m_WrapContent.onInitializeItem = OnInitializeItem;
        }
    }

    void OnDisable()
    {
        if (null != m_UICenterOnChild)
        {
            m_UICenterOnChild.onCenter = null;
        }
        if (null != m_WrapContent)
        {
            m_WrapContent.onInitializeItem = null;
        }

        // Stops any spring motion still running on the parent scroll view when the wheel is
        // disabled.
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
        if (mDrag != null)
        {

            mDrag.DisableSpring();

        }
    }

    private void Init()
    {
        m_UICenterOnChild = GetComponentInChildren<UICenterOnChild>();
        if (null != m_UICenterOnChild)
        {
            m_UICenterOnChild.onCenter = OnCentreCallBack;
        }
        m_WrapContent.onInitializeItem = OnInitializeItem;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);
        myTransform = transform;
    }

    public void ResetScroll()
    {

        if (bNeedInit)
        {
            Init();

            if (mPanel != null)
            {
                gClipOffset = mPanel.clipOffset;
                gPosition = mPanel.cachedTransform.localPosition;
            }
            bNeedInit = false;
        }

        if (mPanel == null || myTransform == null)
        {
            return;
        }
        mPanel.clipOffset = gClipOffset;
        mPanel.cachedTransform.localPosition = gPosition;
        // Child i is placed at y = -itemSize * i, keeping its x and z; with itemSize 100 the
        // children sit at 0, -100, -200 and so on.
        for (int i = 0; i < myTransform.childCount; ++i)
        {
            Transform t = myTransform.GetChild(i);
            t.localPosition = new Vector3(t.localPosition.x, -m_WrapContent.itemSize * i, t.localPosition.z);
        }
    }

    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (null != m_delOnUpdateItem)
        {
            // Example: count 5, default 2, bDownward true, realIndex 3 gives -3, then -1, then -1
            // % 5 = -1, then 4. The C# remainder keeps the sign of the dividend, so negatives are
            // lifted by count.
            realIndex *= bDownward ? -1 : 1;
            realIndex += nRealIndexDefault;
            realIndex %= count;
            if (realIndex < 0)
            {
                realIndex += count;
            }
            m_delOnUpdateItem(go, realIndex);
        }

        if (!bInitCenterOn)
        {
            bInitCenterOn = true;
        }
    }

    //外部调用
    //itemcount 个数（从1开始）
    //defaultindex 默认显示索引
    public void InitWheel(int itemcount, int defaultindex, OnUpdateItem delOnUpdateItem, bool bDownward = true)
    {
        count = itemcount;
        nRealIndexDefault = defaultindex;
        this.m_delOnUpdateItem = delOnUpdateItem;
        this.bDownward = bDownward;
        // Kept off during the reset. OpenWrap turns it back on 0.2 s later, and Invoke finds
        // OpenWrap by its name string, so renaming that method breaks this.
        m_WrapContent.enabled = false;
        ResetScroll();
        Invoke("OpenWrap", 0.2f);
    }

    void OpenWrap()
    {
        m_WrapContent.enabled = true;
    }

    /*
     * UI Center On Child 回调 参数object 当前中心的item
     * */
    public void OnCentreCallBack(GameObject obj)
    {
        // Calls that arrive before the first item is initialized are dropped.
        if (bInitCenterOn && onCenter != null)
        {
            onCenter(obj);
        }
    }
}
