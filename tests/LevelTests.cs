using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The tower-defence level driven as the HUD drives it: E_TowerDefenseLevelStart, taps on the map
// through ControllerManager, the put menu's buttons, and frames of the engine loop.
public class LevelTests : IDisposable
{
    // display side of the logic objects (the client part is not loaded here)
    class Gfx : GfxSystem, IAttrOwnerGfx, ICreatureGfx
    {
        public override IComponentGfx createGfxComponent(int componentType, ObjectComponent component) { return this; }
        public void OnAttrChanged(int changedAttrType) { }
        public void OnCombatAttrChanged(int changedCombatAttrType) { }
        public void OnDie() { }
    }

    readonly List<ModuleEvent> events = new List<ModuleEvent>();
    readonly Action<E_TowerDefenseShowPutMenu> onMenu;
    readonly Action<E_TowerDefenseLevelSuccess> onSuccess;
    readonly Action<E_TowerDefenseLevelFailed> onFailed;
    readonly Action<E_TowerDefenseUseToolComplete> onTool;
    static TowerDefenseSceneManager Scene => Singleton<TowerDefenseSceneManager>.instance;

    public LevelTests()
    {
        EngineLoop.Reset();
        TestSupport.InitLogic();
        InitGameOnLoad.Init();
        TableManager.Init(() => { });
        if (GfxSystem.instance == null) new Gfx();
        var unused = MainLogic.Instance;
        Object.Instantiate(Resources.Load<GameObject>("Scenes/L2_GAME"));
        EventManager.RegisterEventHandler(onMenu = events.Add);
        EventManager.RegisterEventHandler(onSuccess = events.Add);
        EventManager.RegisterEventHandler(onFailed = events.Add);
        EventManager.RegisterEventHandler(onTool = events.Add);
    }

    public void Dispose()
    {
        EventManager.RemoveEventHandler(onMenu);
        EventManager.RemoveEventHandler(onSuccess);
        EventManager.RemoveEventHandler(onFailed);
        EventManager.RemoveEventHandler(onTool);
        EngineLoop.Reset();
    }

    static int Const(int id) => Table_Constant.getById(id).Value;

    static void Start(int level, int mode)
    {
        GameLogic.CurLevel = level;
        GameLogic.CurMode = mode;
        EventManager.DispatchEvent(new E_TowerDefenseLevelStart(true));
        EngineLoop.Step(0.01f);
    }

    static void Run(float seconds, float dt = 0.1f, Func<bool> until = null)
    {
        for (float t = 0; t < seconds && (until == null || !until()); t += dt) EngineLoop.Step(dt);
    }

    static void Tap(Vector3 world)
    {
        TouchManager.On_Tap(Camera.main.WorldToScreenPoint(world));
        EngineLoop.Step(0.01f);
    }

    static void Tap(EmptyTowerDefenser slot) => Tap(slot.GetComponent<Collider>().bounds.center);

    static IEnumerable<ModuleEvent> Ends(List<ModuleEvent> events) => events.Where(e => e is E_TowerDefenseLevelSuccess || e is E_TowerDefenseLevelFailed);

    static EmptyTowerDefenser[] Slots => Object.FindObjectsOfType<EmptyTowerDefenser>();
    static TowerDefenser[] Towers => Object.FindObjectsOfType<TowerDefenser>().Where(t => t.GetType() == typeof(TowerDefenser) && t.active).ToArray();
    static TowerDefenseAttacker[] Attackers => Object.FindObjectsOfType<TowerDefenseAttacker>();
    static string PreviewMaterial => GameObject.Find("PutPreview")?.GetComponentInChildren<Renderer>().sharedMaterial.name;
    static int Hp(LogicObject o) => o.GetComponent<Creature>().HP;

    // the level's grid as the generator makes it for the level, and whether a tower on pos cuts the way
    static bool Cuts(int level, Vector3 pos)
    {
        var cells = new List<List<bool>>();
        Rect range = new Rect();
        Vector3 power = Vector3.zero;
        TowerDefenseUtils.GenerateLevel(new System.Random(level), new List<Vector3>(), cells, ref range, ref power);
        cells[(int)(pos.x - range.xMin)][(int)(pos.z - range.yMin)] = false;
        return TowerDefenseUtils.FindingPath(cells, -(int)range.xMin, -(int)range.yMin, (int)(power.x - range.xMin), (int)(power.z - range.yMin)).Count == 0;
    }

    // J7
    [Fact]
    public void LevelStart_BuildsFloorPowerSourceTowerListAndWaves_AndRestartsCleanly()
    {
        Start(0, 0);
        var boxes = new List<Vector3>();
        var cells = new List<List<bool>>();
        Rect range = new Rect();
        Vector3 power = Vector3.zero;
        TowerDefenseUtils.GenerateLevel(new System.Random(0), boxes, cells, ref range, ref power);

        Assert.Equal(boxes.OrderBy(b => b.x).ThenBy(b => b.z), Slots.Where(s => !s.hole).Select(s => s.transform.position).OrderBy(b => b.x).ThenBy(b => b.z));
        Assert.Equal(power, Scene.powerSource.transform.position);
        Assert.Equal(Const(702), Hp(Scene.powerSource.logicObject));
        Assert.Equal(Const(702), Scene.powerSource.logicObject.GetComponent<Creature>().MaxHP);
        Assert.Equal(new[] { 0, 1, 2, 8, 9 }, Scene.enabledDefenseTowers);
        Assert.Equal(20, Scene.GetTotalBatchCount());
        Assert.Equal(0, Scene.GetAttackTowerBatchIndex());
        Assert.Empty(Scene.GetAttackTowerBatch(99).towers);
        Assert.Equal(Const(701), Scene.curResource);

        GameLogic.CurLevel = 1;
        EventManager.DispatchEvent(new E_TowerDefenseLevelStart(false));
        EngineLoop.Step(0.01f);
        boxes.Clear();
        TowerDefenseUtils.GenerateLevel(new System.Random(1), boxes, new List<List<bool>>(), ref range, ref power);
        Assert.Equal(boxes.Count, Slots.Count(s => !s.hole));
        Assert.Equal(6, Scene.enabledDefenseTowers.Count);
        events.Clear();
        Tap(Slots.First(s => s.active && !s.hole));
        Assert.Single(events.OfType<E_TowerDefenseShowPutMenu>());
    }

    // J9
    [Fact]
    public void PutTower_OnAFreeCell_RefusedWhenItCutsTheWayOrCostsTooMuch_AndCancel()
    {
        Start(0, 0);
        var free = Slots.Where(s => s.active && !s.hole && !Cuts(0, s.transform.position)).ToArray();
        EmptyTowerDefenser cut = Slots.First(s => s.active && !s.hole && Cuts(0, s.transform.position));
        int cost = Table_DefenseTower.getById(0).Resource;

        Tap(cut);
        var menu = (E_TowerDefenseShowPutMenu)events.Last();
        Assert.True(menu.show);
        Assert.Equal(cut.transform, menu.target);
        Assert.Equal("TurretMaterial_r", PreviewMaterial);
        Scene.PutTower();
        EngineLoop.Step(0.01f);
        Assert.False(((E_TowerDefenseShowPutMenu)events.Last()).show);
        Assert.Empty(Towers);
        Assert.Null(PreviewMaterial);

        Tap(free[0]);
        Assert.Equal("TurretMaterial_g", PreviewMaterial);
        Scene.DeletePutTower();
        EngineLoop.Step(0.01f);
        Assert.Null(PreviewMaterial);
        Assert.Empty(Towers);

        Tap(free[0]);
        Scene.PutTower();
        EngineLoop.Step(0.01f);
        Assert.Equal(free[0].transform.position + new Vector3(0, 0.5f, 0), Assert.Single(Towers).transform.position);
        Assert.Equal(Const(701) - cost, Scene.curResource);
        Assert.False(free[0].active);

        Scene.curResource = cost - 1;
        Tap(free.Last());
        Scene.PutTower();
        EngineLoop.Step(0.01f);
        Assert.Single(Towers);
        Assert.Equal(cost - 1, Scene.curResource);

        // a floor cell goes into a hole
        EmptyTowerDefenser hole = Slots.First(s => s.hole);
        Scene.curResource = 100;
        Scene.SetCurTower(Scene.enabledDefenseTowers.IndexOf(TowerDefenseUtils.FloorTowerId));
        Tap(hole);
        Assert.Equal("TurretMaterial_g", PreviewMaterial);
        Scene.PutTower();
        EngineLoop.Step(0.01f);
        Assert.Contains(Slots, s => !s.hole && s.active && s.transform.position == hole.transform.position);
    }

    // J10
    [Fact]
    public void Tower_LevelsUpToThree_ThenSells()
    {
        Start(0, 0);
        EmptyTowerDefenser slot = Slots.First(s => s.active && !s.hole && !Cuts(0, s.transform.position));
        Tap(slot);
        Scene.PutTower();
        EngineLoop.Step(0.01f);
        TowerDefenser tower = Assert.Single(Towers);
        Table_DefenseTower info = tower.towerInfo;
        Scene.curResource = 100;

        tower.LevelUp();
        tower.LevelUp();
        tower.LevelUp();
        Assert.Equal(3, tower.level);
        Assert.Equal(100 - info.LevelUpResource_[0] - info.LevelUpResource_[1], Scene.curResource);
        Assert.Equal(info.Attack + info.AddAttackLevel_[1], tower.attack);
        Assert.Equal(StrDictionary.GetStr(860), tower.GetLevelUpDesc());

        int before = Scene.curResource;
        tower.SellOut();
        EngineLoop.Step(0.01f);
        Assert.Equal(before + info.SellOutResource_[2], Scene.curResource);
        Assert.Empty(Towers);
        Assert.True(slot.active);
    }

    // J12
    [Fact]
    public void Waves_CountDownAsTheirUnitsAppear()
    {
        Start(0, 3);
        AttackTowerBatch first = Scene.GetAttackTowerBatch(0);
        int units = first.towers.Count, typeCount = first.typeCounts.Values.Sum();
        Run(Const(703) - 0.5f);
        Assert.Empty(Attackers);
        Assert.Equal(units, first.towers.Count);

        Run(5);
        Assert.NotEmpty(Attackers);
        Assert.Equal(typeCount - Attackers.Length, first.typeCounts.Values.Sum());
        Assert.Equal(units - Attackers.Length, first.towers.Count);

        Run(60, 0.1f, () => Scene.GetAttackTowerBatchIndex() == 1);
        Assert.Equal(1, Scene.GetAttackTowerBatchIndex());
        Assert.Empty(first.towers);
        Assert.All(first.typeCounts.Values, c => Assert.Equal(0, c));
    }

    // J13
    [Fact]
    public void ClearingAllWaves_WinsOnceAndStops()
    {
        Start(0, 0);
        Run(8);
        for (int i = 0; i < Scene.GetTotalBatchCount(); i++)
            while (Scene.GetAttackTowerBatch(i).towers.Count > 0) Scene.GetAttackTowerBatch(i).CreateTower();
        int before = Scene.curResource, killed = Attackers.Length;
        Assert.True(killed > 0);
        foreach (TowerDefenseAttacker a in Attackers) a.Hurt(1000);
        Assert.Equal(before + killed * Const(704), Scene.curResource);

        Run(200, 0.5f, () => Ends(events).Any());
        Assert.IsType<E_TowerDefenseLevelSuccess>(Assert.Single(Ends(events)));
        Assert.Equal(Const(702), Hp(Scene.powerSource.logicObject));
        Run(5);
        Assert.Single(Ends(events));
    }

    // J14
    [Fact]
    public void LosingThePowerSource_FailsOnceAndStops()
    {
        Start(0, 3);
        // a few attackers are enough for what is left
        TowerDefenseSceneManager.Damage(Scene.powerSource.logicObject, Const(702) - 30);
        Run(300, 0.25f, () => Ends(events).Any());
        Assert.IsType<E_TowerDefenseLevelFailed>(Assert.Single(Ends(events)));
        Creature power = Scene.powerSource.logicObject.GetComponent<Creature>();
        Assert.Equal(0, power.HP);
        Assert.True(power.Die);

        var positions = Attackers.Select(a => a.transform.position).ToArray();
        Run(2);
        Assert.Equal(positions, Attackers.Select(a => a.transform.position));
        Assert.Single(Ends(events));
    }

    // J22
    [Fact]
    public void Tool_HitsEveryAttackerInItsRange()
    {
        Start(0, 3);
        Run(Const(703) + 8);
        TowerDefenseAttacker target = Attackers.First();
        Vector3 aim = target.transform.position + new Vector3(0, 0.5f, 0);
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(aim)), out RaycastHit hit));
        var hp = Attackers.ToDictionary(a => a, a => Hp(a.logicObject));
        var inRange = hp.Keys.Where(a => MathUtils.HorizenLength(a.transform.position - hit.point) <= TowerDefenseUtils.ToolRanges[1]).ToArray();
        Assert.NotEmpty(inRange);

        Scene.curToolIndex = 1;
        TouchManager.On_Tap(Camera.main.WorldToScreenPoint(aim));
        foreach (var pair in hp)
            Assert.Equal(inRange.Contains(pair.Key) ? Math.Max(0, pair.Value - TowerDefenseUtils.ToolAttacks[1]) : pair.Value, Hp(pair.Key.logicObject));
        Assert.Equal(-1, Scene.curToolIndex);
        Assert.IsType<E_TowerDefenseUseToolComplete>(events.Last());
        Assert.DoesNotContain(events, e => e is E_TowerDefenseShowPutMenu menu && menu.show);
    }
}
