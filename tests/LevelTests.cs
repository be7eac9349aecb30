/*
 * Plays the tower-defence level inside the booted game the way a player would. Each test sets
 * GameLogic's game type, level and mode, switches to the game scene, then taps map cells and HUD
 * buttons by their path under TowerDefenseGameUIBehavior. Expected values are worked out
 * independently: TestSupport.GenerateLevel rebuilds the level's boxes, walkable grid, bounds and
 * power-source position, and Cuts reruns TowerDefenseUtils.FindingPath with one cell blocked.
 * Put-menu, success, failure and tool-complete events are gathered in one list. Dispose
 * unregisters the handlers and goes back to the login scene, so every test in the shared
 * collection starts from the same place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static BootedGame;

// The tower-defence level (J7-J22) in the booted game: the game scene entered as /entergame's answer
// enters it, then taps on the screen and the HUD's buttons as the Player types them.
[Collection(BootedGame.Collection)]
public class LevelTests : IDisposable
{
    /// <summary>
    /// Label and Shown prepend this prefix, while Tap takes full paths, so callers add Hud
    /// themselves, and the result screen's Exit path does not use it.
    /// </summary>
    const string Hud = "TowerDefenseGameUIBehavior/";
    readonly List<ModuleEvent> events = new List<ModuleEvent>();
    readonly Action<E_TowerDefenseShowPutMenu> onMenu;
    readonly Action<E_TowerDefenseLevelSuccess> onSuccess;
    readonly Action<E_TowerDefenseLevelFailed> onFailed;
    readonly Action<E_TowerDefenseUseToolComplete> onTool;

    public LevelTests(BootedGame game)
    {
        // Each handler is stored by the assignment inside the call, so Dispose can remove the same
        // delegate.
        EventManager.RegisterEventHandler(onMenu = events.Add);
        EventManager.RegisterEventHandler(onSuccess = events.Add);
        EventManager.RegisterEventHandler(onFailed = events.Add);
        EventManager.RegisterEventHandler(onTool = events.Add);
    }

    // notices answered and back to the login scene, where the booted game starts
    public void Dispose()
    {
        EventManager.RemoveEventHandler(onMenu);
        EventManager.RemoveEventHandler(onSuccess);
        EventManager.RemoveEventHandler(onFailed);
        EventManager.RemoveEventHandler(onTool);
        BackToLogin();
    }

    /// <summary>
    /// These statics choose the level that is built. Level 0 shows as "1" on the HUD. Run(1) gives
    /// the scene a second of game time to load before the HUD is checked.
    /// </summary>
    static void Enter(int level, int mode)
    {
        GameLogic.CurGameType = 7;
        GameLogic.CurLevel = level;
        GameLogic.CurMode = mode;
        Singleton<GameSceneManager>.instance.ChangeScene(GameSceneManager.SceneType.L2_GAME, Vector3f.zero, "");
        Run(1);
        Assert.True(UIBehavior.IsShow<TowerDefenseGameUIBehavior>());
    }

    static string Label(string path) => UIBehavior.Root.Find(Hud + path).GetComponent<UILabel>().text;
    static bool Shown(string path) => UIBehavior.Root.Find(Hud + path).gameObject.activeInHierarchy;

    static EmptyTowerDefenser[] Slots => Object.FindObjectsOfType<EmptyTowerDefenser>();
    /// <summary>
    /// Slots includes holes and inactive cells. FreeCells keeps only active, non-hole cells that
    /// also pass Central.
    /// </summary>
    static EmptyTowerDefenser[] FreeCells => Slots.Where(s => s.active && !s.hole && Central(s)).ToArray();
    /// <summary>
    /// The exact-type check leaves out derived types such as EmptyTowerDefenser, and the active
    /// check leaves out inactive towers, so only placed towers are counted.
    /// </summary>
    static TowerDefenser[] Towers => Object.FindObjectsOfType<TowerDefenser>().Where(t => t.GetType() == typeof(TowerDefenser) && t.active).ToArray();
    /// <summary>
    /// Returns null while no PutPreview object exists. Otherwise the name tells the previews apart:
    /// _r appears on a cell that is refused and _g on one that is accepted.
    /// </summary>
    static string PreviewMaterial => GameObject.Find("PutPreview")?.GetComponentInChildren<Renderer>().sharedMaterial.name;
    IEnumerable<ModuleEvent> Ends => events.Where(e => e is E_TowerDefenseLevelSuccess || e is E_TowerDefenseLevelFailed);

    // whether a tower on the cell cuts the way of the level's generated grid
    static bool Cuts(int level, EmptyTowerDefenser cell)
    {
        // The grid is generated again on every call, so blocking one cell here never carries over
        // to another check.
        TestSupport.GenerateLevel(level, out _, out var cells, out Rect range, out Vector3 power);
        cells[cell.x][cell.y] = false;
        // Both points are shifted by the range's lower corner so they index the grid from 0. With
        // range.xMin = -5 and power.x = 3, the x values passed are 5 and 8. An empty path means
        // the cell would leave the attackers no way through.
        return TowerDefenseUtils.FindingPath(cells, -(int)range.xMin, -(int)range.yMin, (int)(power.x - range.xMin), (int)(power.z - range.yMin)).Count == 0;
    }

    // J7
    [Fact]
    public void LevelStart_BuildsFloorPowerSourceTowerListAndWaves_AndEnteringAgainRebuilds()
    {
        Enter(0, 0);
        TestSupport.GenerateLevel(0, out var boxes, out _, out _, out Vector3 power);

        // Both sides are sorted by x and then z, so the comparison does not depend on the order in
        // which objects are found.
        Assert.Equal(boxes.OrderBy(b => b.x).ThenBy(b => b.z), Slots.Where(s => !s.hole).Select(s => s.transform.position).OrderBy(b => b.x).ThenBy(b => b.z));
        Assert.Equal(power, Scene.powerSource.transform.position);
        Assert.Equal(Const(702), Hp(Scene.powerSource.logicObject));
        Assert.Equal("能源", ((HeadBoardImp)Scene.powerSource.GetComponent<HeadBoardOwnerGfx>().headBoard).NameLabel.text);
        Assert.Equal(new[] { 0, 1, 2, 8, 9 }, Scene.enabledDefenseTowers);
        Assert.Equal("1", Label("Level"));
        Assert.Equal(Const(701).ToString(), Label("Resource"));
        Assert.Equal(Table_DefenseTower.getById(0).GetDesc(), Label("TowerDesc"));
        Assert.Equal("第1/20波", Label("BatchPanel/BatchIndex"));
        // With the five towers enabled at level 0, buttons Tower0 to Tower4 are shown and Tower5
        // is hidden.
        Assert.True(Shown("Towers/Tower4") && !Shown("Towers/Tower5"));

        // Entering a second level rebuilds the floor, so the slot count matches level 1 and
        // exactly one inactive non-slot tower remains.
        Enter(1, 0);
        TestSupport.GenerateLevel(1, out boxes, out _, out _, out _);
        Assert.Equal(boxes.Count, Slots.Count(s => !s.hole));
        Assert.Single(Object.FindObjectsOfType<TowerDefenser>(), t => !t.active && !(t is EmptyTowerDefenser));
        Assert.Equal("2", Label("Level"));
        events.Clear();
        // A single tap must raise exactly one put-menu event, so handlers registered by the first
        // entry are not doubled.
        TapAt(FreeCells[0]);
        Assert.Single(events);
    }

    // J8, J9
    [Fact]
    public void PutTower_OnAFreeCell_RefusedWhenItCutsTheWayOrCostsTooMuch_AndCancel()
    {
        Enter(0, 0);
        EmptyTowerDefenser cut = FreeCells.First(s => Cuts(0, s));
        EmptyTowerDefenser[] free = FreeCells.Where(s => !Cuts(0, s)).ToArray();
        Tap(Hud + "Towers/Tower2");
        Table_DefenseTower sniper = Table_DefenseTower.getById(2);
        Assert.Equal(sniper.GetDesc(), Label("TowerDesc"));

        // Tapping a cell that would cut the way still opens the menu, showing the _r preview. Put
        // then closes the menu and places nothing.
        TapAt(cut);
        Assert.Equal(cut.transform, ((E_TowerDefenseShowPutMenu)events.Last()).target);
        Assert.True(Shown("PutMenu/Root"));
        Assert.Equal("TurretMaterial_r", PreviewMaterial);
        Tap(Hud + "PutMenu/Root/Put");
        Assert.False(Shown("PutMenu/Root"));
        Assert.Null(PreviewMaterial);
        Assert.Empty(Towers);

        TapAt(free[0]);
        Assert.Equal("TurretMaterial_g", PreviewMaterial);
        // Delete cancels placement: the preview goes and no tower is built.
        Tap(Hud + "PutMenu/Root/Delete");
        Assert.Null(PreviewMaterial);
        Assert.Empty(Towers);

        TapAt(free[0]);
        Tap(Hud + "PutMenu/Root/Put");
        TowerDefenser tower = Assert.Single(Towers);
        Assert.Equal(sniper, tower.towerInfo);
        // A placed tower sits half a unit above its cell, and its Resource is taken from the
        // total.
        Assert.Equal(free[0].transform.position + new Vector3(0, 0.5f, 0), tower.transform.position);
        Assert.Equal((Const(701) - sniper.Resource).ToString(), Label("Resource"));

        // With one unit too little, Put places nothing and the resource count does not change.
        Scene.curResource = sniper.Resource - 1;
        TapAt(free.Last());
        Tap(Hud + "PutMenu/Root/Put");
        Assert.Single(Towers);
        Assert.Equal(sniper.Resource - 1, Scene.curResource);
    }

    // J10
    [Fact]
    public void Tower_LevelsUpToThree_ThenSells()
    {
        Enter(0, 0);
        EmptyTowerDefenser cell = FreeCells.First(s => !Cuts(0, s));
        TapAt(cell);
        Tap(Hud + "PutMenu/Root/Put");
        TowerDefenser tower = Assert.Single(Towers);
        Table_DefenseTower info = tower.towerInfo;
        // Setting 100 makes both level-ups affordable, so the remainder is 100 minus
        // LevelUpResource_[0] minus LevelUpResource_[1].
        Scene.curResource = 100;

        // Two level-ups take the tower from level 1 to level 3. The button label shows the next
        // step's description before each tap.
        for (int i = 0; i < 2; i++)
        {
            TapAt(tower);
            Assert.Equal(tower.GetLevelUpDesc(), Label("LevelUpBar/Root/LevelUp/Label"));
            Tap(Hud + "LevelUpBar/Root/LevelUp");
        }
        Assert.Equal(3, tower.level);
        Assert.Equal(100 - info.LevelUpResource_[0] - info.LevelUpResource_[1], Scene.curResource);
        TapAt(tower);
        // At level 3 the button shows string 860, and the sell label uses SellOutResource_[2], the
        // price for level 3.
        Assert.Equal(StrDictionary.GetStr(860), Label("LevelUpBar/Root/LevelUp/Label"));
        Assert.Equal(StrDictionary.GetStr(855, info.SellOutResource_[2]), Label("LevelUpBar/Root/Sell/Label"));

        int before = Scene.curResource;
        Tap(Hud + "LevelUpBar/Root/Sell");
        Assert.Equal(before + info.SellOutResource_[2], Scene.curResource);
        Assert.Empty(Towers);
        // Selling gives the level 3 price back and makes the cell free again.
        Assert.True(cell.active);

        // a wall (Range 0) does not attack: it is at its top level and sells for its own price
        Tap(Hud + "Towers/Tower3");
        TapAt(cell);
        Tap(Hud + "PutMenu/Root/Put");
        TowerDefenser wall = Assert.Single(Towers);
        Assert.Equal(8, wall.towerInfo.Id);
        TapAt(wall);
        Assert.Equal(StrDictionary.GetStr(860), Label("LevelUpBar/Root/LevelUp/Label"));
        before = Scene.curResource;
        // Level-up on the wall leaves it at level 1 and costs nothing. Selling it returns
        // SellOutResource_[0].
        Tap(Hud + "LevelUpBar/Root/LevelUp");
        Assert.Equal(1, wall.level);
        Assert.Equal(before, Scene.curResource);
        TapAt(wall);
        Tap(Hud + "LevelUpBar/Root/Sell");
        Assert.Equal(before + wall.towerInfo.SellOutResource_[0], Scene.curResource);
    }

    // J13, J14: a tower hits an invisible attacker as any other
    [Fact]
    public void Tower_HitsAnInvisibleAttacker()
    {
        Enter(0, 0);
        // a sniper beside a corner of the attackers' way
        Tap(Hud + "Towers/Tower2");
        TestSupport.GenerateLevel(0, out _, out var cells, out Rect range, out Vector3 power);
        var way = TowerDefenseUtils.FindingPath(cells, -(int)range.xMin, -(int)range.yMin, (int)(power.x - range.xMin), (int)(power.z - range.yMin));
        // Chooses the free cell that does not cut the way and has the smallest Manhattan distance
        // to any path cell. Each path entry holds x in Key and y in Value.
        TapAt(FreeCells.Where(s => !Cuts(0, s)).OrderBy(s => way.Min(c => Math.Abs(c.Key - s.x) + Math.Abs(c.Value - s.y))).First());
        Tap(Hud + "PutMenu/Root/Put");
        TowerDefenser sniper = Assert.Single(Towers);
        RunUntil(Const(703), () => Attackers.Any());
        TowerDefenseAttacker ghost = Attackers.First();
        // Swapping its towerInfo to the invisible attacker row makes it invisible in place.
        ghost.towerInfo = Table_AttackTower.getById(TowerDefenseUtils.InVisiableTowerId);
        int hp = Hp(ghost.logicObject);
        RunUntil(60, () => Hp(ghost.logicObject) < hp);
        // The hp must fall by exactly one sniper hit.
        Assert.Equal(hp - sniper.attack, Hp(ghost.logicObject));
    }

    // J12
    [Fact]
    public void WavePanel_CountsDownTheWavesAndTheirUnits()
    {
        // Mode 3 adds waves: the panel counts 20 + 3 = 23 waves.
        Enter(0, 3);
        AttackTowerBatch first = Scene.GetAttackTowerBatch(0);
        int type = first.typeCounts.Keys.First(), count = first.typeCounts[type];
        Assert.Equal(Table_AttackTower.getById(type).Name + "(1级)", Label("BatchPanel/Attackers/Item0/Label1"));
        Assert.Equal(count.ToString(), Label("BatchPanel/Attackers/Item0/Label2"));

        Run(Const(703) + 3);
        Assert.NotEmpty(Attackers);
        // Once units are spawned, the count label shows the first wave's count minus the attackers
        // on the map.
        Assert.Equal((count - Attackers.Length).ToString(), Label("BatchPanel/Attackers/Item0/Label2"));

        RunUntil(60, () => Scene.GetAttackTowerBatchIndex() == 1);
        // The extra 0.1 s lets the panel catch up with the new wave index before it is read.
        Run(0.1f);
        Assert.Equal("第2/" + (20 + 3) + "波", Label("BatchPanel/BatchIndex"));
        Assert.Empty(first.towers);
    }

    // J13
    [Fact]
    public void ClearingAllWaves_WinsOnceAndStops()
    {
        Enter(0, 0);
        Run(Const(703) + 3);
        // Every wave is released and every attacker is killed at once, and each kill adds
        // Const(704). For 3 kills that is 3 * Const(704).
        SendAllWaves();
        int before = Scene.curResource, killed = Attackers.Length;
        Assert.True(killed > 0);
        foreach (TowerDefenseAttacker a in Attackers) a.Hurt(1000);
        Assert.Equal(before + killed * Const(704), Scene.curResource);

        RunUntil(10, () => Ends.Any());
        Assert.IsType<E_TowerDefenseLevelSuccess>(Assert.Single(Ends));
        Assert.Equal(Const(702), Hp(Scene.powerSource.logicObject));
        // Two more seconds must bring no second end event.
        Run(2);
        Assert.Single(Ends);
    }

    // J14
    [Fact]
    public void LosingThePowerSource_FailsOnceAndStops()
    {
        Enter(0, 3);
        // a few attackers are enough for what is left
        TowerDefenseSceneManager.Damage(Scene.powerSource.logicObject, Const(702) - 30);
        RunUntil(200, () => Ends.Any());
        Assert.IsType<E_TowerDefenseLevelFailed>(Assert.Single(Ends));
        Assert.True(Scene.powerSource.logicObject.GetComponent<Creature>().Die);
        // After the failure the attackers stop: their positions are the same one second later.
        var positions = Attackers.Select(a => a.transform.position).ToArray();
        Run(1);
        Assert.Equal(positions, Attackers.Select(a => a.transform.position));
        Assert.Single(Ends);

        Assert.True(UIBehavior.IsShow<GameResultUIBehavior>());
        // Exit on the fail screen goes back to the login scene.
        Tap("GameResultUIBehavior/Fail/Exit");
        Run(1);
        Assert.True(UIBehavior.IsShow<PrivateLoginUIBehavior>());
    }

    // J22: the tool bought on the tool panel (/assist answered) hits where the map is tapped
    [Fact]
    public void Tool_HitsEveryAttackerInItsRange()
    {
        Enter(0, 3);
        // More than one attacker passing Central is needed, so the tool's range can be checked
        // against attackers it should not reach.
        RunUntil(30, () => Attackers.Count(Central) > 1);
        TowerDefenseToolPanel panel = UIBehavior.Root.Find(Hud + "ToolPanel").GetComponent<TowerDefenseToolPanel>();
        UIToggle toggle = UIBehavior.Root.Find(Hud + "ToolPanel/Tool1").GetComponent<UIToggle>();
        toggle.Set(true, false);
        // The panel's private _toggle is set by reflection, so the panel treats Tool1 as the
        // chosen tool, matching curToolIndex 1.
        SetField(panel, "_toggle", toggle);
        Scene.curToolIndex = 1;

        TowerDefenseAttacker target = Attackers.First(Central);
        var hp = Attackers.ToDictionary(a => a, a => Hp(a.logicObject));
        TapAt(target);
        int attack = TowerDefenseUtils.ToolAttacks[1];
        // The hit is clamped at 0, so an attacker with less hp than the tool's attack reads 0.
        Assert.True(Hp(target.logicObject) == Math.Max(0, hp[target] - attack));
        // Attackers destroyed by the hit compare equal to null and are skipped. Every other one
        // either kept its hp or lost exactly one tool attack.
        Assert.All(hp.Where(pair => pair.Key != null), pair => Assert.True(Hp(pair.Key.logicObject) == pair.Value || Hp(pair.Key.logicObject) == pair.Value - attack));
        // After use the tool index resets to -1, the toggle is cleared and no put menu is left
        // open.
        Assert.Equal(-1, Scene.curToolIndex);
        Assert.IsType<E_TowerDefenseUseToolComplete>(events.Last());
        Assert.False(toggle.value);
        Assert.False(Shown("PutMenu/Root"));
    }
}
