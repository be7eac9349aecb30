// Stands in for the FingerGestures library: fingers read each frame from an input provider (Input.touches), a global
// touch filter, and the Tap/Drag/Pinch recognizers that send OnTap/OnDrag/OnPinch with their gesture to their own object.
// A finger the filter refuses when it goes down is ignored by every recognizer until it is lifted.
using System.Collections.Generic;
using UnityEngine;

public enum GestureState { Ready, Started, InProgress, Failed, Ended, Recognized = Ended }

public class FingerGestures : MonoBehaviour
{
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    public interface IFingerList
    {
        Finger this[int index] { get; }
        int Count { get; }
    }

    public class Finger
    {
        public int Index;
        public bool IsDown, WasDown, Filtered;
        public Vector2 Position, PreviousPosition, StartPosition;
        public bool JustDown { get { return IsDown && !WasDown; } }
    }

    internal class FingerList : List<Finger>, IFingerList { }

    public static GlobalTouchFilterDelegate GlobalTouchFilter;

    static FingerGestures mInstance;
    FGInputProvider mInput;
    readonly List<Finger> mFingers = new List<Finger>();
    int mFrame = -1;

    // The one instance, made on first use when the scene has none.
    public static FingerGestures Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<FingerGestures>();
                if (mInstance == null)
                {
                    var go = new GameObject("FingerGestures");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<FingerGestures>();
                }
            }
            return mInstance;
        }
    }

    public FGInputProvider InputProvider
    {
        get
        {
            if (mInput == null) mInput = GetComponent<FGInputProvider>();
            if (mInput == null) mInput = gameObject.AddComponent<FGTouchInputProvider>();
            return mInput;
        }
    }

    // The fingers of this frame (read once per frame, whoever asks first).
    public static List<Finger> Fingers
    {
        get
        {
            FingerGestures fg = Instance;
            if (fg.mFrame != Time.frameCount) { fg.mFrame = Time.frameCount; fg.ReadFingers(); }
            return fg.mFingers;
        }
    }

    void Awake() { if (mInstance == null) mInstance = this; }

    void ReadFingers()
    {
        FGInputProvider input = InputProvider;
        while (mFingers.Count < input.MaxSimultaneousFingers) mFingers.Add(new Finger { Index = mFingers.Count });
        foreach (Finger f in mFingers)
        {
            bool down;
            Vector2 pos;
            input.GetInputState(f.Index, out down, out pos);
            f.WasDown = f.IsDown;
            f.PreviousPosition = f.Position;
            f.IsDown = down;
            if (!down) continue;
            f.Position = pos;
            if (f.WasDown) continue;
            f.PreviousPosition = f.StartPosition = pos;
            f.Filtered = GlobalTouchFilter != null && !GlobalTouchFilter(f.Index, pos);
        }
    }
}

public abstract class FGInputProvider : MonoBehaviour
{
    public abstract int MaxSimultaneousFingers { get; }
    public abstract void GetInputState(int fingerIndex, out bool down, out Vector2 position);
}

// Finger i is the touch with fingerId i.
public class FGTouchInputProvider : FGInputProvider
{
    public int maxTouches = 5;

    public override int MaxSimultaneousFingers { get { return maxTouches; } }

    public override void GetInputState(int fingerIndex, out bool down, out Vector2 position)
    {
        foreach (Touch t in Input.touches)
            if (t.fingerId == fingerIndex)
            {
                down = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
                position = t.position;
                return;
            }
        down = false;
        position = Vector2.zero;
    }
}

public abstract class Gesture
{
    internal readonly FingerGestures.FingerList fingers = new FingerGestures.FingerList();

    public FingerGestures.IFingerList Fingers { get { return fingers; } }
    public GestureState State { get; internal set; }
    public Vector2 Position { get; internal set; }
}

// In FingerGestures a TapGesture is a DiscreteGesture, which the client declares itself; here it derives from Gesture.
public class TapGesture : Gesture { }

public class ContinuousGesture : Gesture { }

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; internal set; }
}

public class PinchGesture : ContinuousGesture
{
    // Change of the gap between the two fingers since the last report, in pixels (positive when they spread).
    public float Delta { get; internal set; }
    public float Gap { get; internal set; }
}

public abstract class GestureRecognizer : MonoBehaviour
{
    protected static List<FingerGestures.Finger> Touching()
    {
        var list = new List<FingerGestures.Finger>();
        foreach (FingerGestures.Finger f in FingerGestures.Fingers) if (f.IsDown && !f.Filtered) list.Add(f);
        return list;
    }

    /// <summary>
    /// Always sends the message to this recognizer's own object and raises no C# event, unlike
    /// FingerGestures, whose recognizers also offer an OnGesture event and can send their message
    /// to another target object.
    /// </summary>
    protected void Send(string message, Gesture gesture)
    {
        gameObject.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
    }

    protected static Vector2 Average(List<FingerGestures.Finger> fingers)
    {
        Vector2 sum = Vector2.zero;
        foreach (FingerGestures.Finger f in fingers) sum += f.Position;
        return fingers.Count > 0 ? sum / fingers.Count : sum;
    }
}

// Fingers that go down together and are all lifted without moving further than MoveTolerance make one tap.
public class TapRecognizer : GestureRecognizer
{
    public float MoveTolerance = 20f;
    readonly TapGesture mGesture = new TapGesture();

    void Update()
    {
        foreach (FingerGestures.Finger f in FingerGestures.Fingers)
        {
            if (!f.JustDown || f.Filtered) continue;
            if (mGesture.State != GestureState.Started && mGesture.State != GestureState.Failed)
            {
                mGesture.fingers.Clear();
                mGesture.State = GestureState.Started;
            }
            if (!mGesture.fingers.Contains(f)) mGesture.fingers.Add(f);
        }
        if (mGesture.State != GestureState.Started && mGesture.State != GestureState.Failed) return;
        bool anyDown = false;
        foreach (FingerGestures.Finger f in mGesture.fingers)
        {
            if ((f.Position - f.StartPosition).magnitude > MoveTolerance) mGesture.State = GestureState.Failed;
            anyDown |= f.IsDown;
        }
        if (anyDown) return;
        if (mGesture.State == GestureState.Started)
        {
            mGesture.Position = Average(mGesture.fingers);
            mGesture.State = GestureState.Recognized;
            Send("OnTap", mGesture);
        }
        mGesture.State = GestureState.Ready;
    }
}

// One finger moving further than MoveTolerance drags; the drag ends when it is lifted or another finger comes down.
public class DragRecognizer : GestureRecognizer
{
    public float MoveTolerance = 5f;
    readonly DragGesture mGesture = new DragGesture();

    void Update()
    {
        List<FingerGestures.Finger> touching = Touching();
        bool active = mGesture.State == GestureState.Started || mGesture.State == GestureState.InProgress;
        if (active)
        {
            FingerGestures.Finger f = mGesture.fingers[0];
            if (touching.Count != 1 || !f.IsDown)
            {
                mGesture.State = GestureState.Ended;
                mGesture.DeltaMove = Vector2.zero;
                Send("OnDrag", mGesture);
                mGesture.State = GestureState.Ready;
                return;
            }
            Vector2 delta = f.Position - mGesture.Position;
            if (delta == Vector2.zero) return;
            mGesture.State = GestureState.InProgress;
            mGesture.Position = f.Position;
            mGesture.DeltaMove = delta;
            Send("OnDrag", mGesture);
        }
        else if (touching.Count == 1 && (touching[0].Position - touching[0].StartPosition).magnitude > MoveTolerance)
        {
            FingerGestures.Finger f = touching[0];
            mGesture.fingers.Clear();
            mGesture.fingers.Add(f);
            mGesture.State = GestureState.Started;
            mGesture.Position = f.Position;
            mGesture.DeltaMove = f.Position - f.StartPosition;
            Send("OnDrag", mGesture);
        }
    }
}

// Two fingers whose gap changes by more than MinDistance pinch, until one of them is lifted.
public class PinchRecognizer : GestureRecognizer
{
    public float MinDistance = 5f;
    readonly PinchGesture mGesture = new PinchGesture();
    float mStartGap = -1f;

    void Update()
    {
        List<FingerGestures.Finger> touching = Touching();
        bool active = mGesture.State == GestureState.Started || mGesture.State == GestureState.InProgress;
        if (touching.Count != 2)
        {
            mStartGap = -1f;
            if (!active) return;
            mGesture.State = GestureState.Ended;
            mGesture.Delta = 0f;
            Send("OnPinch", mGesture);
            mGesture.State = GestureState.Ready;
            return;
        }
        float gap = Vector2.Distance(touching[0].Position, touching[1].Position);
        if (active)
        {
            float delta = gap - mGesture.Gap;
            if (delta == 0f) return;
            mGesture.State = GestureState.InProgress;
            mGesture.Delta = delta;
        }
        else
        {
            if (mStartGap < 0f) mStartGap = gap;
            if (Mathf.Abs(gap - mStartGap) <= MinDistance) return;
            mGesture.fingers.Clear();
            mGesture.fingers.AddRange(touching);
            mGesture.State = GestureState.Started;
            mGesture.Delta = gap - mStartGap;
        }
        mGesture.Gap = gap;
        mGesture.Position = Average(touching);
        Send("OnPinch", mGesture);
    }
}
