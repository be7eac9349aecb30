using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The NGUI helper components of part 003 (J40), built from views under a UI root with a UI camera and driven by
// touches through UICamera, messages, EventDelegates and player-loop frames.
public class ComponentTests : IDisposable
{
    readonly List<string> errors = new List<string>();
    readonly string oldRoot = Resources.RootPath, res = Path.Combine(Path.GetTempPath(), "views_" + Path.GetRandomFileName());
    readonly GameObject root;
    int views;

    public ComponentTests()
    {
        EngineLoop.Reset();
        Application.logMessageReceived += (m, s, t) => { if (t != LogType.Log && t != LogType.Warning) errors.Add(m); };
        hcore.LogSystemBase.OnOutput += OnLog;
        Resources.RootPath = res;
        root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        var camGo = new GameObject("Camera-UI");
        camGo.transform.SetParent(root.transform, false);
        Camera cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        cam.nearClipPlane = -10f;
        cam.orthographicSize = 1f;
        camGo.AddComponent<UICamera>();
    }

    void OnLog(Type sender, hcore.Log_Type type, string msg) { if (type >= hcore.Log_Type.Error) errors.Add(msg); }

    public void Dispose()
    {
        hcore.LogSystemBase.OnOutput -= OnLog;
        EngineLoop.Reset();
        Resources.RootPath = oldRoot;
        Directory.Delete(res, true);
    }

    // A view file loaded and instantiated under the UI root, as a window is; 1 UI unit is 1 screen pixel, (0,0) the centre.
    GameObject View(string text)
    {
        string name = "View" + ++views;
        Directory.CreateDirectory(Path.Combine(res, "UI"));
        File.WriteAllText(Path.Combine(res, "UI", name + ".prefab"), text.Replace('\'', '"'));
        return Object.Instantiate(Resources.Load<GameObject>("UI/" + name), root.transform);
    }

    static T Get<T>(GameObject view, string path) where T : Component => view.transform.Find(path).GetComponent<T>();

    static void Run(float seconds, float dt = 0.02f)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / dt); i++) EngineLoop.Step(dt);
    }

    // One finger pressed at `from` (UI units), moved to `to` in steps with a frame after each, then lifted.
    static void Swipe(Vector2 from, Vector2 to, int steps = 4, bool lift = true)
    {
        Vector2 c = new Vector2(Screen.width / 2, Screen.height / 2);
        UICamera.ProcessTouch(0, from + c, TouchPhase.Began);
        EngineLoop.Step(0.02f);
        for (int i = 1; i <= steps; i++)
        {
            UICamera.ProcessTouch(0, Vector2.Lerp(from, to, (float)i / steps) + c, TouchPhase.Moved);
            EngineLoop.Step(0.02f);
        }
        if (lift) UICamera.ProcessTouch(0, to + c, TouchPhase.Ended);
    }

    static Vector3 Pos(GameObject view, string path) => view.transform.Find(path).localPosition;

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
        EngineLoop.Step(0.02f);
        var shown = new Dictionary<string, object>();
        var box = Get<UIContainer>(v, "Box");
        box.listData = new[] { "a", "b" };
        box.initializeItem = (go, d) => shown["Box/" + go.name] = d;
        box.Refresh();
        Assert.Equal(new object[] { "a", "b" }, new[] { shown["Box/A"], shown["Box/B"] });
        Assert.False(v.transform.Find("Box/C").gameObject.activeSelf);
        Assert.Equal(10f, Pos(v, "Box/B").x);

        var cycle = Get<UICycledContainer>(v, "Cycle");
        cycle.listData = new List<object> { 1, 2, 3, 4, 5 };
        cycle.initializeItem = (go, d) => shown[go.name] = d;
        cycle.Reset();
        Func<object[]> abc = () => new[] { shown["A"], shown["B"], shown["C"] };
        Assert.Equal(new object[] { 1, 2, 3 }, abc());
        v.transform.Find("Next").SendMessage("OnClick");
        Assert.Equal(new object[] { 4, 5, 1 }, abc());
        v.transform.Find("Back").SendMessage("OnClick");
        Assert.Equal(new object[] { 3, 4, 5 }, abc());

        var pool = Get<UIRecycledItems>(v, "Pool");
        GameObject a = pool.CreateItem(), b = pool.CreateItem();
        Assert.Equal(3, pool.transform.childCount);
        pool.RecycleAll();
        Assert.False(a.activeSelf || b.activeSelf);
        Assert.Same(a, pool.CreateItem());
        Assert.True(a.activeSelf && !v.transform.Find("Pool/Tpl").gameObject.activeSelf);

        var slots = Get<UIRepositionList>(v, "Slots");
        slots.Reset();
        Assert.Equal(new[] { 10f, 20f, -10000f }, new[] { "X", "Y", "W" }.Select(n => Pos(v, "Slots/Objs/" + n).y));
        slots.OnNextItem();
        Assert.Equal(new[] { -10000f, 10f, 20f }, new[] { "X", "Y", "W" }.Select(n => Pos(v, "Slots/Objs/" + n).y));

        v.transform.Find("Keep/B").localPosition = new Vector3(50, 50, 0);
        Run(0.5f);
        Assert.Equal(7f, Pos(v, "Keep/Off").x);
        Run(0.7f);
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
  Scroll2 : UIPanel, UIScrollView mClipping=SoftClip mClipRange=(0,0,200,100) movement=Vertical
    Grid : UIGrid cellHeight=40 maxPerLine=1
  Big : UIBigWarpContainer2 ItemPrefab=Big/Row ItemGrid=Scroll2/Grid ItemScrollView=Scroll2
    Row : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=40 size=(100,40,0)");
        EngineLoop.Step(0.02f);
        Transform grid = v.transform.Find("Scroll/Grid"), scroll = v.transform.Find("Scroll");
        Get<ObjectVariable>(v, "Cont").value = Enumerable.Range(0, 12).Cast<object>().ToList();
        Get<SetWarpContainerListData>(v, "Cont").Run();
        Get<RefreshWarpContainer>(v, "Cont").Run();
        Func<string> active = () => string.Join(",", grid.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<ObjectVariable>().value));
        Assert.Equal(12, grid.childCount);
        Assert.Equal(-200f, grid.GetChild(5).localPosition.y);
        Assert.Equal("0,1,2", active());
        EngineLoop.Step(0.02f);

        // a drag up by 200 scrolls the rows in, and the release snaps the panel to a whole row (about 240)
        Swipe(new Vector2(0, 30), new Vector2(0, 230));
        Assert.Equal(230f, scroll.localPosition.y, 0);
        Run(1f);
        Assert.InRange(scroll.localPosition.y, 239.5f, 241.5f);
        Assert.Equal("4,5,6,7,8", active());

        // a shorter list reuses the pooled rows; the rest leave the grid
        Get<ObjectVariable>(v, "Cont").value = new List<object> { "x", "y" };
        Get<SetWarpContainerListData>(v, "Cont").Run();
        Get<RefreshWarpContainer>(v, "Cont").Run();
        Assert.Equal(2, grid.childCount);
        Assert.Equal("x,y", active());

        // the tween's end lays the rows out again and puts the scroll view back at the top
        grid.GetChild(1).localPosition = new Vector3(9, 9, 0);
        v.GetComponent<TweenPosition>().PlayForward();
        Run(0.2f);
        Assert.Equal(new Vector3(0, -40, 0), grid.GetChild(1).localPosition);

        // the big container hands 100 rows at a time to the grid and pages on a drag past the end
        var big = Get<UIBigWarpContainer2>(v, "Big");
        big.listData = Enumerable.Range(0, 150).Cast<object>().ToList();
        var first = new List<object>();
        big.initializeItem = (go, d) => first.Add(d);
        big.Refresh();
        Transform grid2 = v.transform.Find("Scroll2/Grid");
        Assert.Equal(100, grid2.childCount);
        Swipe(new Vector2(0, 30), new Vector2(0, 4000), 2);
        Assert.Equal(50, grid2.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.Equal(100, first[100]);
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
    Wheel : CircleWheelController, UIWrapContent, UICenterOnChild m_WrapContent=Scroll/Wheel itemSize=50
      I0 : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=50 size=(100,50,0)
      I1 : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=50 size=(100,50,0)
      I2 : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=50 size=(100,50,0)
      I3 : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=50 size=(100,50,0)
      I4 : UISprite, BoxCollider, UIDragScrollView mWidth=100 mHeight=50 size=(100,50,0)");
        EngineLoop.Step(0.02f);
        var over = new List<string>();
        Get<DragPageController>(v, "Pages").delOnMoveOver = go => over.Add(go.name);
        Func<string> xs = () => string.Join(",", new[] { "P0", "P1", "P2" }.Select(n => Pos(v, "Pages/" + n).x));
        Swipe(Vector2.zero, new Vector2(-100, 0));
        Run(0.5f);
        Assert.Equal("-300,0,300", xs());
        Swipe(new Vector2(0, -300), new Vector2(100, -300));
        Run(0.5f);
        Swipe(new Vector2(0, -300), new Vector2(100, -300));
        Run(0.5f);
        Assert.Equal("-600,-300,0", xs());
        Assert.Equal(new[] { "P1", "P0", "P2" }, over);

        var rot = Get<RotateController>(v, "Rot");
        rot.delOnRotateOver = go => over.Add(go.name);
        Swipe(new Vector2(-450, -220), new Vector2(-400, -170));
        Run(0.1f);
        Assert.True(v.transform.Find("Rot/R0").gameObject.activeSelf && Pos(v, "Rot/R1") == Vector3.zero);
        Assert.NotEqual(0f, v.transform.Find("Rot/R1").localEulerAngles.z);
        Run(0.3f);
        Assert.False(v.transform.Find("Rot/R0").gameObject.activeSelf);
        Assert.Equal(Quaternion.identity, v.transform.Find("Rot/R1").localRotation);
        rot.JumpPage(0);
        Assert.Equal(new[] { "R1", "R0" }, over.Skip(3));

        var wheel = Get<CircleWheelController>(v, "Scroll/Wheel");
        var items = new Dictionary<string, int>();
        wheel.InitWheel(10, 2, (go, i) => items[go.name] = i);
        wheel.onCenter = go => over.Add(go.name);
        Run(0.3f);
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

    static string Counts(GameObject v) => string.Join(",", new[] { "CA", "CB", "CC", "CD" }.Select(n => Get<UIInput>(v, n).value));

    [Fact]
    public void DragAndPressNotifiersFireTheirDelegates()
    {
        GameObject v = View(@"
Drag" + Counters + @"
  Cx : UISprite, BoxCollider, UIComplexDrag mWidth=100 mHeight=100 size=(100,100,0) DragDirctions=false;true;false;false;false;false;false;false DragLength=100 OnDragComplete=CA.Run
  G : UISprite, BoxCollider, UIDragGesture, UIDragNotify, UILimitDrag, UIDragObject mWidth=100 mHeight=100 size=(100,100,0) pos=(-300,0,0) UIDragGesture.OnDraged=CB.Run UIDragNotify.OnDraged=CC.Run target=G LeftTop=(-350,50,0) RightBottom=(-250,-50,0) OnDragLeftOut=CD.Run OnDragTopOut=CA.Run resetPosition=true
  Long : UISprite, BoxCollider, LongClickNotify mWidth=100 mHeight=100 size=(100,100,0) pos=(300,0,0) OnLongClicked=CD.Run
  Sl : UISlider, UISliderValueChangeNotify slider=Sl onChange=CB.Run");
        EngineLoop.Step(0.02f);
        Swipe(Vector2.zero, new Vector2(100, 0));
        Assert.Equal(new Vector3(100, 0, 0), Pos(v, "Cx"));
        Swipe(new Vector2(100, 0), new Vector2(100, 100), 4, false);
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(100, 0, 0), Pos(v, "Cx"));
        UICamera.ProcessTouch(0, new Vector2(740, 460), TouchPhase.Ended);
        Assert.Equal("1,,,", Counts(v));

        Swipe(new Vector2(-300, 0), new Vector2(-400, 0));
        Assert.Equal(new Vector2(-25, 0), Get<UIDragNotify>(v, "G").delta);
        Assert.Equal("1,1,3,1", Counts(v));
        Assert.Equal(Vector3.zero, Pos(v, "G"));

        UICamera.ProcessTouch(0, new Vector2(940, 360), TouchPhase.Began);
        Run(0.5f);
        Assert.Equal("1", Get<UIInput>(v, "CD").value);
        Run(0.5f);
        UICamera.ProcessTouch(0, new Vector2(940, 360), TouchPhase.Ended);
        int held = int.Parse(Get<UIInput>(v, "CD").value);
        Run(0.2f);
        Assert.InRange(held, 15, 25);
        Assert.Equal(held.ToString(), Get<UIInput>(v, "CD").value);

        Get<UISlider>(v, "Sl").value = 0.5f;
        Run(0.1f);
        Assert.Equal("2", Get<UIInput>(v, "CB").value);
        Assert.Empty(errors);
    }
    [Fact]
    public void TweensAndAnimationsPlayOnTheLoop()
    {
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
        Get<MeshRenderer>(v, "Uv").sharedMaterial = new Material((Shader)null);
        var pm = Get<ParabolaMotion>(v, "Pm");
        pm.Init(new Vector3(10, 0, 0), new Vector3(0, -10, 0), 1f);
        pm.Go();
        bool done = false;
        Get<TweenSet>(v, "Set").onComplete = () => done = true;
        v.transform.Find("Play").SendMessage("OnClick");
        Run(0.04f);
        Assert.Same(t1, Get<UITexture>(v, "Gif").mainTexture);
        Run(0.06f);
        Assert.Equal(50f, Pos(v, "TX").x, 0);
        Assert.Equal(0f, Pos(v, "TY").y);
        Assert.Equal(-50f, Pos(v, "Op").y, 0);
        Assert.Equal(0.5f, Get<UISprite>(v, "Op").alpha, 1);
        Run(0.12f);
        Assert.Equal(new Vector3(100, 0, 0), Pos(v, "TX"));
        Assert.Equal(new Vector3(10, 0, 0), Pos(v, "Tw"));
        Assert.Equal(new Vector3(0, 20, 0), Pos(v, "Rt"));
        Assert.Equal("b", Get<UISprite>(v, "Fa").spriteName);
        Assert.Same(t1, Get<UITexture>(v, "Ta").mainTexture);
        Run(0.36f);
        Assert.Equal(new Vector3(100, 50, 5), Pos(v, "TZ") + Pos(v, "TX") + Pos(v, "TY"));
        Assert.Equal(90f, v.transform.Find("TE").eulerAngles.z, 1);
        Assert.True(done);
        Assert.Equal(new Vector3(0, -100, 0), Pos(v, "Op"));
        Assert.Equal("1", Get<UIInput>(v, "CA").value);
        Assert.InRange(Pos(v, "Roll/L").x, -52f, -49f);

        v.transform.Find("Tw").gameObject.SetActive(false);
        Assert.Equal(Vector3.zero, Pos(v, "Tw"));
        Get<ResetTweenAction>(v, "Rt").Run();
        Assert.Equal(Vector3.zero, Pos(v, "Rt"));
        Run(0.6f);
        Assert.Equal(new Vector3(0, 20, 0), Pos(v, "Rt"));
        Assert.Equal(-160f, Pos(v, "Roll/L").x);
        Assert.Equal(41.3f, v.transform.Find("Ro").localEulerAngles.y, 0);
        Assert.Equal(10f, Pos(v, "Pm").x, 0);
        Assert.False(pm.Going);
        Transform bb = v.transform.Find("Bb");
        Assert.InRange((main.transform.forward - bb.forward).magnitude + (main.transform.up - bb.up).magnitude, 0f, 1e-3f);
        Assert.Empty(errors);
    }
    [Fact]
    public void LayoutHelpersFitRootPanelsLabelsCamerasAndQueues()
    {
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
  Btn : UIButton, UISprite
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
        Assert.Equal(UILabel.Overflow.ResizeFreely, Get<UILabel>(v, "Dyn").overflowMethod);
        Assert.Equal(30, Get<UILabel>(v, "Dyn").width);
        Assert.Equal(new[] { 3002, 2999 }, new[] { "Rq/Fx", "Rq/Fx2" }.Select(p => Get<MeshRenderer>(v, p).sharedMaterial.renderQueue));
        Assert.Equal(new Rect(0.21875f, 0.21875f, 0.5625f, 0.5625f), Get<Camera>(v, "Cam").rect);

        Get<UIWidget>(v, "W").width = 80;
        Get<UILabel>(v, "Dyn").text = "abcdefghij";
        Get<FreeHeightLabel>(v, "Free").text = "abcdefghijklmnopqrst";
        Get<UpdateAnchor>(v, "Anc").Run();
        Get<SetViewPort>(v, "Cam2").Run();
        Get<UISelectedObjects>(v, "Sel").active = true;
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(80, 30, 0), Get<BoxCollider>(v, "W").size);
        Assert.Equal(60, Get<UILabel>(v, "Dyn").width);
        Assert.Equal(UILabel.Overflow.ResizeHeight, Get<UILabel>(v, "Dyn").overflowMethod);
        Assert.Equal(new[] { 100, 40 }, new[] { Get<UILabel>(v, "Free").width, Get<UILabel>(v, "Free").height });
        Assert.Equal(new Vector3(0, 5, 0), Pos(v, "Free"));
        Assert.Equal(90, Get<UIWidget>(v, "Anc").width);
        Assert.Equal(5f, Pos(v, "Anc").x);
        Assert.True(Get<Camera>(v, "Cam2").enabled);
        Assert.Equal(Get<Camera>(v, "Cam").rect, Get<Camera>(v, "Cam2").rect);
        Assert.True(v.transform.Find("On").gameObject.activeSelf && !v.transform.Find("Off").gameObject.activeSelf);

        Func<string, string> force = UILabel.ParseForceColorMethod;
        typeof(NguiUtils).GetMethod("Init", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
        var label = Get<UILabel>(v, "Rq/L");
        label.text = "a" + ColorUtils.SetColorFlag("b", ColorUtils.GetColorStr(ColorUtils.ColorEnum.Female)) + "[00ff00]c";
        Assert.Equal("a[c][ff22b9]b[-][/c][c][00ff00]c[/c]", label.processedText);
        UILabel.ParseForceColorMethod = force;
        Assert.Equal(new Color(1f, 34 / 255f, 185 / 255f), ColorUtils.GetColor(ColorUtils.ColorEnum.Female));
        NguiUtils.SetButtonSprite(Get<UIButton>(v, "Btn"), "ok");
        Assert.Equal("ok", Get<UISprite>(v, "Btn").spriteName);
        NguiUtils.CleanGrid(v.transform.Find("Rq").gameObject);
        Assert.Equal(0, v.transform.Find("Rq").childCount);

        Screen.width = 1024;
        Screen.height = 768;
        root.SetActive(false);
        root.SetActive(true);
        Assert.Equal(850, root.GetComponent<UIRoot>().manualHeight);
        Assert.Empty(errors);
    }
}
