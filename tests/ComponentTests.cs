/*
 * Builds views from an indented text description written into a temporary resource folder,
 * instantiates them under a UI root with an orthographic UI camera, and drives them through
 * UICamera touches, OnClick messages, direct Run calls and fixed 0.02 s EngineLoop frames. Each
 * fact then checks positions, active flags, values and delegate calls. Errors from both the Unity
 * log and LogSystemBase are collected in one list, and every fact ends by asserting that list is
 * empty, so an error logged by any component fails it. The constructor resets the loop and
 * redirects resource loading before anything is built. Dispose undoes that and deletes the folder,
 * so each instance starts clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The NGUI helper components of the Client part (J40), built from views under a UI root with a UI camera and driven by
// touches through UICamera, messages, EventDelegates and player-loop frames.
public class ComponentTests : IDisposable
{
    /// <summary>
    /// Filled only with messages above warning level. A component that logs an error still fails
    /// the fact even when every value assertion passes.
    /// </summary>
    readonly List<string> errors = new List<string>();
    /// <summary>
    /// oldRoot is read before the constructor changes Resources.RootPath, so Dispose can put it
    /// back. res gets a random name, so each instance writes and deletes its own view files.
    /// </summary>
    readonly string oldRoot = Resources.RootPath, res = Path.Combine(Path.GetTempPath(), "views_" + Path.GetRandomFileName());
    /// <summary>
    /// Parent of every view made with ui left true. It also carries UIRoot, whose manualHeight the
    /// layout fact checks.
    /// </summary>
    readonly GameObject root;
    /// <summary>
    /// Counts View calls, so every prefab written in one instance gets a fresh name (UI/View1,
    /// UI/View2, ...).
    /// </summary>
    int views;

    /// <summary>
    /// The loop is reset first so no component left over from an earlier instance ticks in this
    /// one. RootPath is set before anything could call Resources.Load.
    /// </summary>
    public ComponentTests()
    {
        EngineLoop.Reset();
        // Log and Warning are ignored; every other LogType (Error, Assert, Exception) is recorded.
        Application.logMessageReceived += (m, s, t) => { if (t != LogType.Log && t != LogType.Warning) errors.Add(m); };
        // Subscribed through a named method rather than a lambda, so Dispose can remove it with
        // -=.
        hcore.LogSystemBase.OnOutput += OnLog;
        Resources.RootPath = res;
        root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        var camGo = new GameObject("Camera-UI");
        camGo.transform.SetParent(root.transform, false);
        Camera cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        // A negative near plane keeps widgets at the camera's own depth (z 0 under the root)
        // inside the view volume.
        cam.nearClipPlane = -10f;
        cam.orthographicSize = 1f;
        camGo.AddComponent<UICamera>();
    }

    /// <summary>
    /// The &gt;= comparison records Error and every level ranked above it.
    /// </summary>
    void OnLog(Type sender, hcore.Log_Type type, string msg) { if (type >= hcore.Log_Type.Error) errors.Add(msg); }

    /// <summary>
    /// Reset runs before the folder is deleted, so no component still on the loop can touch files
    /// that are gone. Directory.Delete with true also removes the UI and Scenes subfolders.
    /// </summary>
    public void Dispose()
    {
        hcore.LogSystemBase.OnOutput -= OnLog;
        EngineLoop.Reset();
        Resources.RootPath = oldRoot;
        Directory.Delete(res, true);
    }

    // A view file loaded and instantiated under the UI root, as a window is; 1 UI unit is 1 screen pixel, (0,0) the centre.
    GameObject View(string text, bool ui = true)
    {
        // Pre-increment, so the first view of an instance is UI/View1.
        string name = "UI/View" + ++views;
        // Every single quote becomes a double quote. Quoted values such as mText='abc' can then be
        // written inside the verbatim string without doubling.
        Put(name + ".prefab", text.Replace('\'', '"'));
        // With ui false the instance sits at scene root, outside the UI Root and its camera, as
        // the scene-helper fact needs.
        return Object.Instantiate(Resources.Load<GameObject>(name), ui ? root.transform : null);
    }

    void Put(string file, string text)
    {
        // The assignment inside the call rewrites the parameter to the full path under res, so
        // WriteAllText below writes to the same place whose directory was just created.
        Directory.CreateDirectory(Path.GetDirectoryName(file = Path.Combine(res, file)));
        File.WriteAllText(file, text);
    }

    /// <summary>
    /// Find resolves the path from the view's root. A wrong path yields null, and GetComponent on
    /// it throws.
    /// </summary>
    static C Get<C>(GameObject view, string path) where C : Component => view.transform.Find(path).GetComponent<C>();

    static void Run(float seconds)
    {
        // Frames are counted by rounding, not truncating. Run(0.5f) is 25 steps, Run(1.1f) is 55,
        // and Run(0.06f) is 3 even when 0.06f/0.02f comes out a hair under 3.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) EngineLoop.Step(0.02f);
    }

    // One finger pressed at `from` (UI units), moved to `to` in steps with a frame after each, then lifted.
    static void Swipe(Vector2 from, Vector2 to, int steps = 4, bool lift = true)
    {
        // Screen centre in pixels. Adding it turns the UI positions used by callers into screen
        // coordinates.
        Vector2 c = new Vector2(Screen.width / 2, Screen.height / 2);
        UICamera.ProcessTouch(0, from + c, TouchPhase.Began);
        EngineLoop.Step(0.02f);
        // Each Moved touch lies on the straight line between from and to: from (0,30) to (0,230)
        // in 4 steps passes 80, 130, 180 and 230.
        for (int i = 1; i <= steps; i++)
        {
            UICamera.ProcessTouch(0, from + (to - from) * i / steps + c, TouchPhase.Moved);
            EngineLoop.Step(0.02f);
        }
        // With lift false the finger stays down, so the caller can step frames and send Ended
        // itself.
        if (lift) UICamera.ProcessTouch(0, to + c, TouchPhase.Ended);
    }

    static Transform T(GameObject view, string path) => view.transform.Find(path);
    static Vector3 Pos(GameObject view, string path) => T(view, path).localPosition;
    static bool On(GameObject view, string path) => T(view, path).gameObject.activeSelf;
    /// <summary>
    /// SendMessage calls OnClick on every component of that object, as a tap would, with no touch
    /// input at all.
    /// </summary>
    static void Click(GameObject view, string path) => T(view, path).SendMessage("OnClick");

    /// <summary>
    /// Vector3 == in Unity compares approximately, so small floating-point error still passes.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, "expected " + expected + ", got " + actual);

    [Fact]
    public void ListContainersFillWrapPoolAndKeepLayout()
    {
        GameObject v = View(@"
Lists
  Box : UIContainer, UIGrid Grid=Box cellWidth=10 UIGrid.hideInactive=true
    A
    B
    C
  Cycle : UICycledContainer
    A
    B
    C
  Next : UIButton onClick=Cycle.OnNextPage
  Back : UIButton onClick=Cycle.OnLastItem
  Pool : UIRecycledItems ItemPrefab=Pool/Tpl
    Tpl : UILabel
  Slots : UIRepositionList PosRoot=Slots/Pos ObjRoot=Slots/Objs
    Pos
      P0 pos=(0,10,0)
      P1 pos=(0,20,0)
    Objs
      X
      Y
      Z active=false
      W
  Keep : KeepRepositionContainer, RefixInactiveChildrenPosition, UIGrid Grid=Keep arrangement=Vertical cellHeight=5 UIGrid.hideInactive=true
    A
    B
    Off active=false pos=(7,7,0)");
        // One frame lets the components start before data is handed to them.
        EngineLoop.Step(0.02f);
        var shown = new Dictionary<string, object>();
        var box = Get<UIContainer>(v, "Box");
        box.listData = new[] { "a", "b" };
        box.initializeItem = (go, d) => shown["Box/" + go.name] = d;
        box.Refresh();
        // Two data items fill A and B. The spare child C is deactivated, and the grid places B one
        // cellWidth (10) to the right.
        Assert.Equal(new object[] { "a", "b" }, new[] { shown["Box/A"], shown["Box/B"] });
        Assert.False(On(v, "Box/C"));
        Assert.Equal(10f, Pos(v, "Box/B").x);

        var cycle = Get<UICycledContainer>(v, "Cycle");
        cycle.listData = new List<object> { 1, 2, 3, 4, 5 };
        cycle.initializeItem = (go, d) => shown[go.name] = d;
        // The container shows three children, so a page is three items.
        cycle.Reset();
        Func<object[]> abc = () => new[] { shown["A"], shown["B"], shown["C"] };
        Assert.Equal(new object[] { 1, 2, 3 }, abc());
        Click(v, "Next");
        // Next advances a whole page from index 0 to 3, wrapping: 4, 5, then 1.
        Assert.Equal(new object[] { 4, 5, 1 }, abc());
        Click(v, "Back");
        // Back steps one item from index 3 to 2, giving 3, 4, 5.
        Assert.Equal(new object[] { 3, 4, 5 }, abc());
        // a page longer than the list wraps round as often as it takes
        cycle.listData = new List<object> { 6 };
        cycle.Reset();
        cycle.OnLastPage();
        Click(v, "Next");
        // With one item, every slot and every page move comes back to index 0.
        Assert.Equal((0, (object)6), (cycle.CurIndex, shown["A"]));

        var pool = Get<UIRecycledItems>(v, "Pool");
        GameObject a = pool.CreateItem(), b = pool.CreateItem();
        // Tpl plus the two created items.
        Assert.Equal(3, pool.transform.childCount);
        pool.RecycleAll();
        Assert.False(a.activeSelf || b.activeSelf);
        // After RecycleAll, CreateItem hands back a pooled item instead of making a new one. Tpl
        // itself stays inactive.
        Assert.Same(a, pool.CreateItem());
        Assert.True(a.activeSelf && !On(v, "Pool/Tpl"));

        var slots = Get<UIRepositionList>(v, "Slots");
        slots.Reset();
        Func<string> ys = () => string.Join(",", new[] { "X", "Y", "W" }.Select(n => Pos(v, "Slots/Objs/" + n).y));
        // Z is inactive and skipped. X and Y take slots P0 (y 10) and P1 (y 20), and W, with no
        // slot, is parked at -10000.
        Assert.Equal("10,20,-10000", ys());
        slots.OnNextItem();
        // One item forward: X is parked, Y moves to P0 and W to P1.
        Assert.Equal("-10000,10,20", ys());
        // more slots than items: a page wraps round as often as it takes
        new GameObject("P2").transform.SetParent(T(v, "Slots/Pos"), false);
        T(v, "Slots/Objs/Y").gameObject.SetActive(false);
        T(v, "Slots/Objs/W").gameObject.SetActive(false);
        slots.Reset();
        slots.OnLastPage();
        slots.OnNextPage();
        // Three slots and one active item. After the page moves, X is back in P0 at y 10.
        Assert.Equal(10f, Pos(v, "Slots/Objs/X").y);

        // B is pushed off its cell, and the inactive Off child keeps its stray (7,7,0).
        T(v, "Keep/B").localPosition = new Vector3(50, 50, 0);
        Run(0.5f);
        // Half a second in, nothing has been laid out again yet.
        Assert.Equal(7f, Pos(v, "Keep/Off").x);
        Run(0.7f);
        // By 1.2 s the vertical grid has put B back in cell 1 (5 × -1) and moved the hidden Off
        // child to zero.
        Assert.Equal(new Vector3(0, -5, 0), Pos(v, "Keep/B"));
        Assert.Equal(Vector3.zero, Pos(v, "Keep/Off"));
        Assert.Empty(errors);
    }
    [Fact]
    public void WarpContainersPoolRowsScrollSnapAndPage()
    {
        GameObject v = View(@"
Warp : TweenPosition, UIWarpContainerTween TweenPosition.m_Enabled=false duration=0.1
  Scroll : UIPanel, UIScrollView mClipping=SoftClip mClipRange=(0,0,200,100) movement=Vertical
    Grid : UIGrid, UIWarpContent cellHeight=40 maxPerLine=1 ContentSize=40
  Cont : UIWarpContainer, SetWarpContainerListData, RefreshWarpContainer, ObjectVariable ItemPrefab=Cont/Row ItemGrid=Scroll/Grid ItemScrollView=Scroll WarpContent=Scroll/Grid AutoAlign=true SetWarpContainerListData.Container=Cont Variable=Cont RefreshWarpContainer.Container=Cont
    Row : UISprite, BoxCollider, UIDragScrollView, ObjectVariable mWidth=100 mHeight=40 size=(100,40,0)
  Scroll2 : UIPanel, UIScrollView mClipping=SoftClip mClipRange=(0,0,200,100) movement=Vertical pos=(300,0,0)
    Grid : UIGrid cellHeight=40 maxPerLine=1
  Big : UIBigWarpContainer2 ItemPrefab=Big/Row ItemGrid=Scroll2/Grid ItemScrollView=Scroll2
    Row : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=40 size=(100,40,0)
  ScrollH : UIPanel, UIScrollView mClipping=SoftClip mClipRange=(0,0,200,100) movement=Horizontal pos=(0,-300,0)
    Grid : UIGrid cellWidth=100
  H : UIWarpContainer ItemGrid=ScrollH/Grid ItemScrollView=ScrollH AutoAlign=true");
        // One frame before any data, so the scroll view and grid are set up first.
        EngineLoop.Step(0.02f);
        Transform grid = T(v, "Scroll/Grid"), scroll = T(v, "Scroll");
        Get<ObjectVariable>(v, "Cont").value = Enumerable.Range(0, 12).Cast<object>().ToList();
        Get<SetWarpContainerListData>(v, "Cont").Run();
        // SetWarpContainerListData hands the ObjectVariable's list to the container;
        // RefreshWarpContainer then rebuilds the rows from it.
        Get<RefreshWarpContainer>(v, "Cont").Run();
        Func<string> active = () => string.Join(",", grid.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<ObjectVariable>().value));
        Assert.Equal(12, grid.childCount);
        // Row 5 sits at 5 × -40 = -200.
        Assert.Equal(-200f, grid.GetChild(5).localPosition.y);
        // Of the twelve rows, only the first three are active at the top of the 100-unit clip.
        Assert.Equal("0,1,2", active());
        EngineLoop.Step(0.02f);

        // a drag up by 200 scrolls the rows in, and the release snaps the panel to a whole row (about 240)
        Swipe(new Vector2(0, 30), new Vector2(0, 230));
        Assert.Equal(230f, scroll.localPosition.y, 0);
        Run(1f);
        // 240 is six whole rows of 40, so rows 4 to 8 are the active ones after the snap.
        Assert.InRange(scroll.localPosition.y, 239.5f, 241.5f);
        Assert.Equal("4,5,6,7,8", active());

        // a shorter list reuses the pooled rows; the rest leave the grid
        Get<ObjectVariable>(v, "Cont").value = new List<object> { "x", "y" };
        Get<SetWarpContainerListData>(v, "Cont").Run();
        Get<RefreshWarpContainer>(v, "Cont").Run();
        // The grid drops from twelve children to two.
        Assert.Equal(2, grid.childCount);
        Assert.Equal("x,y", active());

        // the tween's end lays the rows out again and puts the scroll view back at the top
        grid.GetChild(1).localPosition = new Vector3(9, 9, 0);
        // The tween was built disabled, so it only runs now. 0.2 s covers its 0.1 s duration.
        v.GetComponent<TweenPosition>().PlayForward();
        Run(0.2f);
        // Row 1 is back at 1 × -40.
        Assert.Equal(new Vector3(0, -40, 0), grid.GetChild(1).localPosition);

        // the big container hands 100 rows at a time to the grid and pages on a drag past the end
        var big = Get<UIBigWarpContainer2>(v, "Big");
        big.listData = Enumerable.Range(0, 150).Cast<object>().ToList();
        var first = new List<object>();
        big.initializeItem = (go, d) => first.Add(d);
        big.Refresh();
        Transform grid2 = T(v, "Scroll2/Grid");
        Assert.Equal(100, grid2.childCount);
        EngineLoop.Step(0.02f);
        // Only two Moved steps, reaching far past the bottom of the list.
        Swipe(new Vector2(300, 30), new Vector2(300, 4000), 2);
        // 150 items minus the 100 already shown leaves 50 active rows in the second page.
        Assert.Equal(50, grid2.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // The 101st initializeItem call got item 100, so the new page starts where the first one
        // ended.
        Assert.Equal(100, first[100]);

        // a horizontal list let go 70 to the left snaps to the nearer whole cell, 100 to the left
        T(v, "ScrollH").localPosition = new Vector3(-70, -300, 0);
        // Calling the drag-finished callback directly stands in for a released drag.
        Get<UIScrollView>(v, "ScrollH").onDragFinished();
        Run(1f);
        // -70 is 0.7 of a 100-wide cell, which rounds to one cell: -100.
        Assert.Equal(-100f, T(v, "ScrollH").localPosition.x, 0);
        Assert.Empty(errors);
    }
    [Fact]
    public void PagesRotateAndWheelFollowSwipes()
    {
        GameObject v = View(@"
Paging
  Pages : DragPageController m_PageSize=300 m_MoveSpeed=1000
    P0 : UISprite, BoxCollider, DragPageItem mWidth=300 mHeight=200 size=(300,200,0)
    P1 : UISprite, BoxCollider, DragPageItem mWidth=300 mHeight=200 size=(300,200,0) pos=(300,0,0)
    P2 : UISprite, BoxCollider, DragPageItem mWidth=300 mHeight=200 size=(300,200,0) pos=(600,0,0)
  Empty : UISprite, BoxCollider, EmptyPageDrag m_DragPage=Pages mWidth=300 mHeight=100 size=(300,100,0) pos=(0,-300,0)
  Rot : RotateController m_ChildPages=Rot/R0;Rot/R1 m_RotateSpeed=400 pos=(-450,-220,0)
    R0 : UISprite, BoxCollider, RotateItem mWidth=200 mHeight=200 size=(200,200,0)
    R1 : UISprite, BoxCollider, RotateItem mWidth=200 mHeight=200 size=(200,200,0) active=false
  Scroll : UIPanel, UIScrollView mClipping=SoftClip mClipRange=(0,0,100,100) movement=Vertical pos=(0,250,0)
    Wheel : CircleWheelController, UIWrapContent, UICenterOnChild m_WrapContent=Scroll/Wheel itemSize=50" + string.Concat(Enumerable.Range(0, 5).Select(i => "\n      I" + i + " : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=50 size=(100,50,0)")));
        // One frame so the page, rotate and wheel controllers start before any touch.
        EngineLoop.Step(0.02f);
        var over = new List<string>();
        Get<DragPageController>(v, "Pages").delOnMoveOver = go => over.Add(go.name);
        Func<string> xs = () => string.Join(",", new[] { "P0", "P1", "P2" }.Select(n => Pos(v, "Pages/" + n).x));
        // A 100-unit drag left on P0 moves one whole page of 300.
        Swipe(Vector2.zero, new Vector2(-100, 0));
        Run(0.5f);
        Assert.Equal("-300,0,300", xs());
        // Drags on Empty are forwarded to Pages through m_DragPage.
        Swipe(new Vector2(0, -300), new Vector2(100, -300));
        Run(0.5f);
        Swipe(new Vector2(0, -300), new Vector2(100, -300));
        Run(0.5f);
        // The two right swipes go from P1 back to P0, then from P0 round to P2. The delegate order
        // P1, P0, P2 records those three moves.
        Assert.Equal("-600,-300,0", xs());
        Assert.Equal(new[] { "P1", "P0", "P2" }, over);

        var rot = Get<RotateController>(v, "Rot");
        rot.delOnRotateOver = go => over.Add(go.name);
        Swipe(new Vector2(-450, -220), new Vector2(-400, -170));
        Run(0.1f);
        // After 0.1 s both items are shown, with R1 at R0's position and still turned partway.
        Assert.True(On(v, "Rot/R0") && Pos(v, "Rot/R1") == Vector3.zero);
        Assert.NotEqual(0f, T(v, "Rot/R1").localEulerAngles.z);
        Run(0.3f);
        // By 0.4 s R0 is hidden and R1 has come to rest unrotated.
        Assert.False(On(v, "Rot/R0"));
        Assert.Equal(Quaternion.identity, T(v, "Rot/R1").localRotation);
        rot.JumpPage(0);
        // The first three entries came from the page moves; JumpPage adds R0 after the swipe's R1.
        Assert.Equal(new[] { "R1", "R0" }, over.Skip(3));

        var wheel = Get<CircleWheelController>(v, "Scroll/Wheel");
        var items = new Dictionary<string, int>();
        wheel.InitWheel(10, 2, (go, i) => items[go.name] = i);
        wheel.onCenter = go => over.Add(go.name);
        // Lets the wheel settle on its first item before the swipe.
        Run(0.3f);
        // A 150-unit upward drag is three item heights of 50.
        Swipe(new Vector2(0, 250), new Vector2(0, 400));
        Assert.Equal(7, items["I0"]);
        Assert.Equal("I3", over.Last());
        Assert.Empty(errors);
    }
    // Counters: each Run of IncInputValueAction adds one to its input's value.
    const string Counters = @"
  CA : UIInput, IncInputValueAction Input=CA maxValue=999
  CB : UIInput, IncInputValueAction Input=CB maxValue=999
  CC : UIInput, IncInputValueAction Input=CC maxValue=999
  CD : UIInput, IncInputValueAction Input=CD maxValue=999";

    /// <summary>
    /// An input never incremented has an empty value, so "1,,," means only CA ran, once.
    /// </summary>
    static string Counts(GameObject v) => string.Join(",", new[] { "CA", "CB", "CC", "CD" }.Select(n => Get<UIInput>(v, n).value));

    [Fact]
    public void DragAndPressNotifiersFireTheirDelegates()
    {
        GameObject v = View(@"
Drag" + Counters + @"
  Cx : UISprite, BoxCollider, UIComplexDrag mWidth=100 mHeight=100 size=(100,100,0) DragDirctions=false;true;false;false;false;false;false;false DragLength=100 OnDragComplete=CA.Run
  G : UISprite, BoxCollider, UIDragGesture, UIDragNotify, UILimitDrag, UIDragObject mWidth=100 mHeight=100 size=(100,100,0) pos=(-300,0,0) UIDragGesture.OnDraged=CB.Run UIDragNotify.OnDraged=CC.Run target=G LeftTop=(-350,50,0) RightBottom=(-250,-50,0) OnDragLeftOut=CD.Run OnDragTopOut=CA.Run resetPosition=true
  Long : UISprite, BoxCollider, LongClickNotify mWidth=100 mHeight=100 size=(100,100,0) pos=(300,0,0) OnLongClicked=CD.Run second=0.61
  Sl : UISlider, UISliderValueChangeNotify slider=Sl onChange=CB.Run");
        EngineLoop.Step(0.02f);
        // The swipe right moves Cx by the full 100.
        Swipe(Vector2.zero, new Vector2(100, 0));
        Assert.Equal(new Vector3(100, 0, 0), Pos(v, "Cx"));
        Swipe(new Vector2(100, 0), new Vector2(100, 100), 4, false);
        EngineLoop.Step(0.02f);
        // The drag up, held down and followed by a frame, leaves Cx where it was.
        Assert.Equal(new Vector3(100, 0, 0), Pos(v, "Cx"));
        UICamera.ProcessTouch(0, new Vector2(740, 460), TouchPhase.Ended);
        // Only after the finger lifts does OnDragComplete run CA.
        Assert.Equal("1,,,", Counts(v));

        Swipe(new Vector2(-300, 0), new Vector2(-400, 0));
        // The last Move of a 4-step, 100-unit drag is -25.
        Assert.Equal(new Vector2(-25, 0), Get<UIDragNotify>(v, "G").delta);
        Assert.Equal("1,1,3,1", Counts(v));
        // resetPosition puts G back at zero after the drag.
        Assert.Equal(Vector3.zero, Pos(v, "G"));

        // held for 1 s: once, at 0.6 s
        UICamera.ProcessTouch(0, new Vector2(940, 360), TouchPhase.Began);
        Run(0.5f);
        // Half a second of holding is still under the 0.61 s threshold.
        Assert.Equal("1,1,3,1", Counts(v));
        Run(0.5f);
        // Held for a full second, LongClickNotify fires CD once, not once per frame.
        UICamera.ProcessTouch(0, new Vector2(940, 360), TouchPhase.Ended);
        Get<UISlider>(v, "Sl").value = 0.5f;
        Run(0.2f);
        // CB's second increment comes from the slider change.
        Assert.Equal("1,2,3,2", Counts(v));
        Assert.Empty(errors);
    }
    [Fact]
    public void TweensAndAnimationsPlayOnTheLoop()
    {
        // A tilted main camera gives BillBoard a non-trivial direction to match at the end.
        var main = new GameObject("Main") { tag = "MainCamera" };
        main.AddComponent<Camera>();
        main.transform.rotation = Quaternion.Euler(30, 45, 0);
        GameObject v = View(@"
Anim" + Counters + @"
  TX : TweenPositionX to=100 time=0.2
  TY : TweenPositionY to=50 time=0.2
  TE : TweenEulerAngles to=(0,0,90) time=0.2
  TZ : TweenPositionZ to=5 time=0.1
  Set : TweenSet Set1=TX Set2=TY;TE Set3=TZ
  Play : UIButton onClick=Set.Play
  Tw : TweenPosition, UITweenReset to=(10,0,0) duration=0.1
  Rt : TweenPosition, ResetTweenAction to=(0,20,0) duration=0.1
  Roll : UIPanel mClipping=SoftClip mClipRange=(0,0,200,50)
    L : UILabel, TweenPositionX, UIRollLabel Label=Roll/L Panel=Roll tween=Roll/L time=1 mWidth=60
  Op : UISprite, OpenPlayEffect m_PlayPos=true m_PlayAlpha=true m_FromPos=(0,-100,0) m_FromAlpha=0 m_ToAlpha=1 m_Duration=0.2 m_PlayMode=PingPong onPlayOver=CA.Run
  Fa : UISprite, UIFrameAnimation mSprite=Fa m_SpriteNameList=a;b;c mFPS=5 mSnap=false
  Ta : UITexture, UITextureAnimation mFPS=5
  Gif : UITexture, GifTexture tex=Gif speed=0.5
  Uv : MeshRenderer, uvAnimation uvAnimationRate=(0.5,0)
  Ro : Rotate speed=1
  Pm : ParabolaMotion
  Bb : BillBoard");
        Texture2D t0 = new Texture2D(1, 1), t1 = new Texture2D(1, 1);
        Get<UITextureAnimation>(v, "Ta").Textures = new List<Texture> { t0, t1 };
        Get<GifTexture>(v, "Gif").Frames = new List<Texture2D> { t0, t1 };
        // The uv animation needs a material to write to; a null shader is enough.
        Get<MeshRenderer>(v, "Uv").sharedMaterial = new Material((Shader)null);
        var pm = Get<ParabolaMotion>(v, "Pm");
        // Init gets two vectors and a duration of 1 s; Go starts the motion.
        pm.Init(new Vector3(10, 0, 0), new Vector3(0, -10, 0), 1f);
        pm.Go();
        bool done = false;
        Get<TweenSet>(v, "Set").onComplete = () => done = true;
        Click(v, "Play");
        Run(0.04f);
        Assert.Same(t1, Get<UITexture>(v, "Gif").mainTexture);
        Run(0.06f);
        // 0.1 s into a 0.2 s tween, TX is halfway to 100.
        Assert.Equal(50f, Pos(v, "TX").x, 0);
        // Op rises from -100 toward 0 over 0.2 s, so it is halfway at 0.1 s.
        Assert.Equal(-50f, Pos(v, "Op").y, 0);
        Run(0.12f);
        Assert.Equal(new Vector3(100, 0, 0), Pos(v, "TX"));
        Assert.Equal(new Vector3(10, 0, 0), Pos(v, "Tw"));
        Assert.Equal(new Vector3(0, 20, 0), Pos(v, "Rt"));
        // At 5 fps a frame lasts 0.2 s, so by 0.22 s the second sprite, b, is shown.
        Assert.Equal("b", Get<UISprite>(v, "Fa").spriteName);
        Assert.Same(t1, Get<UITexture>(v, "Ta").mainTexture);
        Run(0.36f);
        // TweenSet plays Set1, then Set2's two tweens together, then Set3. That is 0.2 + 0.2 + 0.1
        // = 0.5 s, within the 0.58 s run, so all three positions are at their ends.
        Assert.Equal(new Vector3(100, 50, 5), Pos(v, "TZ") + Pos(v, "TX") + Pos(v, "TY"));
        Assert.Equal(90f, T(v, "TE").eulerAngles.z, 1);
        Assert.True(done);
        // PingPong carries Op to its end and back to m_FromPos, then onPlayOver runs CA once.
        Assert.Equal(new Vector3(0, -100, 0), Pos(v, "Op"));
        Assert.Equal("1", Get<UIInput>(v, "CA").value);
        Assert.InRange(Pos(v, "Roll/L").x, -52f, -49f);

        T(v, "Tw").gameObject.SetActive(false);
        // UITweenReset returns Tw to its start as soon as the object is disabled.
        Assert.Equal(Vector3.zero, Pos(v, "Tw"));
        Get<ResetTweenAction>(v, "Rt").Run();
        // Run snaps Rt to its start, then the tween plays again.
        Assert.Equal(Vector3.zero, Pos(v, "Rt"));
        Run(0.6f);
        Assert.Equal(new Vector3(0, 20, 0), Pos(v, "Rt"));
        Assert.Equal(-160f, Pos(v, "Roll/L").x);
        Assert.Equal(41.3f, T(v, "Ro").localEulerAngles.y, 0);
        Assert.Equal(10f, Pos(v, "Pm").x, 0);
        Assert.False(pm.Going);
        // enabled again, the effect waits for its delay once more
        var op = Get<OpenPlayEffect>(v, "Op");
        op.m_Delay = 0.1f;
        op.gameObject.SetActive(false);
        op.gameObject.SetActive(true);
        Run(0.06f);
        Assert.Equal(-100f, Pos(v, "Op").y);
        Transform bb = T(v, "Bb");
        // Both the forward and the up vectors must match the main camera's, so the check covers
        // roll as well as direction.
        Assert.InRange((main.transform.forward - bb.forward).magnitude + (main.transform.up - bb.up).magnitude, 0f, 1e-3f);
        Assert.Empty(errors);
    }
    [Fact]
    public void LayoutHelpersFitRootPanelsLabelsCamerasAndQueues()
    {
        // Added before the view, so the root is adapted on the first frame.
        root.AddComponent<UIRootAdapter>();
        GameObject v = View(@"
Layout
  Pan : UIPanel, RefixPanelSize Panel=Pan
  W : UISprite, BoxCollider, RefixBoxCollider Widget=W Collider=W mWidth=40 mHeight=30
  Dyn : UILabel, UIDynamicLabel Label=Dyn MaxCharacterLength=5 MaxWidth=60 LimitOverFlow=ResizeHeight mText='abc'
  Free : UILabel, FreeHeightLabel label=Free MaxWidth=100 pos=(30,5,0)
  Anc : UISprite, UpdateAnchor Rect=Anc leftAnchor='W,0,0' rightAnchor='W,1,10'
  Sel : UISelectedObjects activate=On deactivate=Off
  On
  Off active=false
  Rq : UIPanel mDepth=1
    Fx : MeshRenderer, SetRenderQueue
    Fx2 : MeshRenderer, SetRenderQueue m_value_type=E_LOWER_THAN_PANEL
    L : UILabel
  TL pos=(-320,180,0)
  BR pos=(320,-180,0)
  Cam : Camera, Viewport topLeft=TL bottomRight=BR
  Cam2 : Camera, SetViewPort m_Enabled=false topLeft=TL bottomRight=BR camera=Cam2");
        Get<MeshRenderer>(v, "Rq/Fx").sharedMaterial = new Material((Shader)null);
        Get<MeshRenderer>(v, "Rq/Fx2").sharedMaterial = new Material((Shader)null);
        EngineLoop.Step(0.02f);
        Assert.Equal(640, root.GetComponent<UIRoot>().manualHeight);
        Assert.Equal(new Vector4(0, 0, 1138, 640), Get<UIPanel>(v, "Pan").baseClipRegion);
        Assert.Equal(new Vector3(40, 30, 0), Get<BoxCollider>(v, "W").size);
        Assert.Equal(30, Get<UILabel>(v, "Dyn").width);
        // Fx is placed above the panel's queue and Fx2 (E_LOWER_THAN_PANEL) below it.
        Assert.Equal(new[] { 3002, 2999 }, new[] { "Rq/Fx", "Rq/Fx2" }.Select(p => Get<MeshRenderer>(v, p).sharedMaterial.renderQueue));
        Assert.Equal(new Rect(0.21875f, 0.21875f, 0.5625f, 0.5625f), Get<Camera>(v, "Cam").rect);

        Get<UIWidget>(v, "W").width = 80;
        Get<UILabel>(v, "Dyn").text = "abcdefghij";
        Get<FreeHeightLabel>(v, "Free").text = "abcdefghijklmnopqrst";
        // UpdateAnchor and SetViewPort apply only when run.
        Get<UpdateAnchor>(v, "Anc").Run();
        Get<SetViewPort>(v, "Cam2").Run();
        Get<UISelectedObjects>(v, "Sel").active = true;
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(80, 30, 0), Get<BoxCollider>(v, "W").size);
        // Ten characters exceed MaxCharacterLength 5, so the label is capped at MaxWidth 60 and
        // wraps with ResizeHeight.
        Assert.Equal(60, Get<UILabel>(v, "Dyn").width);
        Assert.Equal(UILabel.Overflow.ResizeHeight, Get<UILabel>(v, "Dyn").overflowMethod);
        Assert.Equal(new[] { 100, 40 }, new[] { Get<UILabel>(v, "Free").width, Get<UILabel>(v, "Free").height });
        // Refitting to MaxWidth 100 moves Free's x from 30 to 0 while y 5 is kept.
        Assert.Equal(new Vector3(0, 5, 0), Pos(v, "Free"));
        // Anchored from W's left edge to W's right edge plus 10, Anc is 80 + 10 = 90 wide, and its
        // centre shifts 5 to the right.
        Assert.Equal(90, Get<UIWidget>(v, "Anc").width);
        Assert.Equal(5f, Pos(v, "Anc").x);
        Assert.True(Get<Camera>(v, "Cam2").enabled);
        Assert.Equal(Get<Camera>(v, "Cam").rect, Get<Camera>(v, "Cam2").rect);
        Assert.True(On(v, "On") && !On(v, "Off"));

        // The static parse method is saved, then restored after the check, so the Init call below
        // does not change labels in later facts.
        Func<string, string> force = UILabel.ParseForceColorMethod;
        typeof(NguiUtils).GetMethod("Init", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
        var label = Get<UILabel>(v, "Rq/L");
        label.text = "a" + ColorUtils.SetColorFlag("b", ColorUtils.GetColorStr(ColorUtils.ColorEnum.Female)) + "[00ff00]c";
        // The colour flag and the inline [00ff00] both end up wrapped in [c]...[/c].
        Assert.Equal("a[c][ff22b9]b[-][/c][c][00ff00]c[/c]", label.processedText);
        UILabel.ParseForceColorMethod = force;
        // Every child of Rq is removed.
        NguiUtils.CleanGrid(T(v, "Rq").gameObject);
        Assert.Equal(0, T(v, "Rq").childCount);

        Screen.width = 1024;
        Screen.height = 768;
        root.SetActive(false);
        // Toggling the root runs the adapter again for the new 1024×768 screen.
        root.SetActive(true);
        Assert.Equal(850, root.GetComponent<UIRoot>().manualHeight);
        Assert.Empty(errors);
    }
    [Fact]
    public void ScriptActionsMoveValuesBetweenWidgets()
    {
        GameObject v = View(@"
Script" + Counters + @"
  Lbl : UILabel, UILabelVariable Label=Lbl
  In : UIInput, UIInputVariable Input=In
  In2 : UIInput, UIInputVariable Input=In2
  Tg : UIToggle, UIToggleVariable Toggle=Tg
  Tg2 : UIToggle
  Sl : UISlider, UISliderVariable Slider=Sl
  Sp : UISprite
  Grid : UIGrid cellWidth=10
    A
    B
  Tab : UITable
    A : UISprite mWidth=20 mHeight=20
    B : UISprite mWidth=20 mHeight=20
    C active=false pos=(5,5,0)
  Go : UIButton onClick=Handle.Run
  Handle : EventDelegateHandle handle=SetL.Run;SetI.Run;SetT.Run;SetT2.Run;SetS.Run;Tint.Run;RepG.Run;RepT.Run;Ask.Run
  SetL : SetLabelValue Label=Lbl Variable=In
  SetI : SetInputValue Input=In2 Variable=Lbl
  SetT : SetToggleValue Toggle=Tg value=true
  SetT2 : SetToggleValue Toggle=Tg2 Variable=Tg
  SetS : SetSpriteName Sprite=Sp Variable=Lbl
  Tint : SetSpriteColorTint Sprite=Sp
  RepG : RepositionGrid Grid=Grid
  RepT : RepositionTable Table=Tab refixChildrenPosition=true
  Ask : ShowInputBoxAction TitleVariable=Lbl InputStringVariable=In Callback=SetL characterLength=8
  Inc : UIButton, IncInputValueAction onClick=Inc.Run Input=CA maxValue=2 cycle=true
  Dec : UIButton, DecInputValueAction onClick=Dec.Run Input=CA
  Th : ToggledHandle Toggle=Tg Handles=IncB UntoggledHandles=IncC
  IncB : IncInputValueAction Input=CB maxValue=9
  IncC : IncInputValueAction Input=CC maxValue=9");
        EngineLoop.Step(0.02f);
        Get<SetSpriteColorTint>(v, "Tint").colorTint = new Color32(255, 0, 0, 255);
        // The chained assignment moves both Grid/B and Tab/B off their cells.
        T(v, "Grid/B").localPosition = T(v, "Tab/B").localPosition = new Vector3(50, 50, 0);
        string asked = null;
        // Answers the input box at once, recording title plus maxLength and returning "typed"
        // through the callback.
        Action<E_ShowInputBox> box = e => { asked = e.title + e.maxLength; e.callback("typed"); };
        EventManager.RegisterEventHandler(box);
        Get<UIInput>(v, "In").value = "abc";
        // Handle runs the nine actions in order. SetL copies "abc" from In to Lbl, SetI copies it
        // to In2, and SetS names Sp "abc". Ask then raises the box with title "abc" and length 8,
        // and its callback stores "typed" in In and runs SetL again, so Lbl ends as "typed".
        Click(v, "Go");
        EventManager.RemoveEventHandler(box);
        EngineLoop.Step(0.02f);
        Assert.Equal("abc8", asked);
        Assert.Equal(new[] { "typed", "abc", "typed", "abc" }, new[] { Get<UILabel>(v, "Lbl").text, Get<UIInput>(v, "In2").value, Get<UIInput>(v, "In").value, Get<UISprite>(v, "Sp").spriteName });
        Assert.True(Get<UIToggle>(v, "Tg").value && Get<UIToggle>(v, "Tg2").value);
        Assert.Equal(new Color(1, 0, 0, 1), Get<UISprite>(v, "Sp").color);
        Assert.Equal(10f, Pos(v, "Grid/B").x);
        Near(new Vector3(30, -10, 0), Pos(v, "Tab/B"));
        // refixChildrenPosition also moves the inactive C back to zero.
        Assert.Equal(Vector3.zero, Pos(v, "Tab/C"));

        foreach (string b in new[] { "Inc", "Inc", "Inc", "Dec" }) Click(v, b);
        Assert.Equal("0,1,,", Counts(v));
        Click(v, "Tg");
        // Clicking turned Tg off, so Run takes UntoggledHandles and CC becomes 1.
        Get<ToggledHandle>(v, "Th").Run();
        Assert.Equal("0,1,1,", Counts(v));
        Get<UISliderVariable>(v, "Sl").setValue(0.25f);
        Assert.Equal(0.25f, Get<UISlider>(v, "Sl").value);
        // A game booted earlier in this process also answers E_ShowInputBox, with no window view in this folder.
        errors.RemoveAll(e => e.StartsWith("UIBehavior.LoadUI"));
        Assert.Empty(errors);
    }
    [Fact]
    public void SceneHelpersCullLightAndRebind()
    {
        // Built outside the UI root, so these objects sit at plain world positions.
        GameObject v = View(@"
Scene
  Cam : Camera tag=MainCamera
  Near : CullByDistance distance=10 Targets=Near/T pos=(0,0,5)
    T
  Far : CullByDistance distance=10 Targets=Far/T pos=(0,0,50)
    T
  Kids : CullChildrenByDistance distance=10
    A : MeshRenderer pos=(0,0,5)
    B : MeshRenderer pos=(0,0,40)
  Box : BoxCollider, CullByRect Rect=Box Targets=Box/T size=(10,10,10)
    T
  Lt : Light, LightTrigger light=Lt zones=Zones/Zone actives=Lt/On
    On
  Zones pos=(100,0,0)
    Zone : BoxCollider size=(10,10,10)
  Gyro : gero
  Bip01
    'Bip01 Spine'
  Skin : SkinnedMeshRenderer, BoneRefix2 bonename='\'Bip01\'\'Bip01 Spine\''", false);
        var player = new GameObject("Player");
        player.transform.position = new Vector3(1, 0, 1);
        ControllerManager.CurControlTransform = player.transform;
        // 1.1 s of frames, so every distance and trigger check has run.
        Run(1.1f);
        // From the camera at the origin, Near (5) and Kids/A (5) are within distance 10; Far (50)
        // and Kids/B (40) are not.
        Assert.Equal(new[] { true, false, true, false, false }, new[] { "Near/T", "Far/T", "Kids/A", "Kids/B", "Box/T" }.Select(p => On(v, p)));
        Assert.False(Get<Light>(v, "Lt").enabled || On(v, "Lt/On"));
        T(v, "Cam").position = new Vector3(0, 0, 45);
        player.transform.position = new Vector3(101, 0, 1);
        // With the camera at z 45, Far and Kids/B are 5 away and Near and Kids/A 40, so the
        // results flip. The player at x 101 now stands in Zone, so the light turns on.
        Run(1f);
        // The static player transform is cleared so later code does not see this object.
        ControllerManager.CurControlTransform = null;
        Assert.Equal(new[] { false, true, false, true, true }, new[] { "Near/T", "Far/T", "Kids/A", "Kids/B", "Box/T" }.Select(p => On(v, p)));
        Assert.True(Get<Light>(v, "Lt").enabled && On(v, "Lt/On"));
        Assert.Equal("camParent", T(v, "camParent/Gyro").parent.name);
        Assert.Equal(new[] { T(v, "Bip01"), T(v, "Bip01/Bip01 Spine") }, Get<SkinnedMeshRenderer>(v, "Skin").bones);
        Assert.Empty(errors);
    }

    [Fact]
    public void OtherHelpersGuideCountAndInstantiate()
    {
        // The guide flag is cleared, so both bubbles start visible.
        PlayerPrefs.SetInt("Guide_0", 0);
        // Scene index 3 resolves to this file; its LoginAdditiveSceneLogic runs the callback.
        Put("Scenes/3.prefab", "Extra : LoginAdditiveSceneLogic");
        // An empty file is enough for SoundUtils.hitSound to load by name.
        Put("UI/Sound/hit_music.wav", "");
        GameObject v = View(@"
Others
  Guide : GuideBubble Root=Guide/Bubble
    Bubble
  Guide2 : GuideBubble Root=Guide2/Bubble
    Bubble
  Tap : UIButton onClick=Guide.OnClickGuide
  Ver : CheckShowAtNewVersion Objs=New;Old
  Ver2 : CheckShowAtNewVersion Show=false Objs=Old
  Dbg : CheckShowAtDebug Objs=New2
  New active=false
  Old
  New2 active=false
  Cdb : CountDownButton countDown=2
    L : UILabel
  Cdl : UILabel, CountDownLabel Lable=Cdl countDown=125 minute=true
  Ref : UIRefrence Prefab=Tpl
  Tpl : UILabel pos=(5,5,0)
  G : Grid width=2 height=3 columns=2
    A
    B
    C");
        int done = 0;
        Get<CountDownButton>(v, "Cdb").OnCountDownComplete = () => done++;
        LoginAdditiveSceneLogic.loadSceneAdditive(3, () => done += 10);
        Assert.True(On(v, "Guide/Bubble") && On(v, "Guide2/Bubble"));
        Click(v, "Tap");
        Assert.False(On(v, "Guide/Bubble") || On(v, "Guide2/Bubble"));
        Assert.True(GuideBubble.IsGuided(GuideBubbleType.None));
        // The flag is cleared again so the click leaves no guide state behind.
        PlayerPrefs.SetInt("Guide_0", 0);
        // New2 follows LogicConst.Debug, so the expectation reads the same constant.
        Assert.Equal(new[] { true, false, LogicConst.Debug }, new[] { "New", "Old", "New2" }.Select(p => On(v, p)));
        // 125 seconds shown with minutes is 02:05.
        Assert.Equal("02:05", Get<UILabel>(v, "Cdl").text);
        Run(1.1f);
        Assert.Equal("1", Get<UILabel>(v, "Cdb/L").text);
        Assert.Equal("02:04", Get<UILabel>(v, "Cdl").text);
        Run(1f);
        Assert.Equal("0", Get<UILabel>(v, "Cdb/L").text);
        Run(1f);
        // The countdown adds 1 after its 2 s, and the scene callback added 10.
        Assert.Equal(11, done);
        // Cleared so a later load does not call back into this instance.
        LoginAdditiveSceneLogic.callback = null;
        Near(Vector3.zero, Pos(v, "Ref/Tpl(Clone)"));
        Near(new Vector3(2, 0, 0), Pos(v, "G/C"));
        Near(new Vector3(0, 0, 3), Pos(v, "G/B"));

        var bytes = new ByteArrayTool();
        bytes.writeByte(7);
        bytes.writeByte(9);
        // Bytes come back in the order written.
        Assert.Equal(new byte[] { 7, 9 }, bytes.GetAllBytes());
        Assert.Equal(-765806418, FileIDUtil.Compute("UnityEngine.UI", "Image"));
        Assert.Equal("hit_music", SoundUtils.hitSound.name);
        Assert.Empty(errors);
    }
}
