/*
 * Tests the tower-defense helpers: grid path finding, seeded level generation, attack-wave
 * generation and the choice of enabled defense towers. Grid builds column-major walkability grids,
 * and Walkable and Length check a returned corner list by testing every cell on each straight leg
 * and summing Manhattan lengths. Repeatability is checked by calling a generator twice with the
 * same inputs and comparing the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TowerDefenseUtilsTests
{
    // cells[x][y], true = walkable
    static List<List<bool>> Grid(int w, int h, Func<int, int, bool> walkable)
    {
        // The outer list has w columns and each inner list h cells, so indexing is cells[x][y].
        return Enumerable.Range(0, w).Select(x => Enumerable.Range(0, h).Select(y => walkable(x, y)).ToList()).ToList();
    }

    static bool Walkable(List<List<bool>> cells, KeyValuePair<int, int> a, KeyValuePair<int, int> b)
    {
        // Consecutive corners must share x or y, so a diagonal leg fails; both ends and every cell
        // between them are checked inclusively.
        if (a.Key != b.Key && a.Value != b.Value)
            return false;
        for (int x = Math.Min(a.Key, b.Key); x <= Math.Max(a.Key, b.Key); x++)
            for (int y = Math.Min(a.Value, b.Value); y <= Math.Max(a.Value, b.Value); y++)
                if (!cells[x][y])
                    return false;
        return true;
    }

    static int Length(List<KeyValuePair<int, int>> path, int dstX, int dstY)
    {
        int len = 0;
        // The loop goes up to path.Count so the last leg runs to the destination, which the path
        // leaves out. For example, (0,0),(0,4),(4,4),(4,1) to (4,0) gives 4 + 4 + 3 + 1 = 12.
        for (int i = 1; i <= path.Count; i++)
        {
            var b = i < path.Count ? path[i] : new KeyValuePair<int, int>(dstX, dstY);
            len += Math.Abs(path[i - 1].Key - b.Key) + Math.Abs(path[i - 1].Value - b.Value);
        }
        return len;
    }

    [Fact]
    public void FindingPath_ReturnsCornersOfShortestPathAroundWall_OrEmpty()
    {
        // 5x5 field, wall at x = 2 from y = 0 to 3: the way from (0,0) to (4,0) goes over y = 4.
        var cells = Grid(5, 5, (x, y) => !(x == 2 && y < 4));
        var path = TowerDefenseUtils.FindingPath(cells, 0, 0, 4, 0);

        Assert.Equal(new KeyValuePair<int, int>(0, 0), path[0]);
        // the end cell itself is left out: the last point is its neighbour
        var last = path[path.Count - 1];
        Assert.Equal(1, Math.Abs(last.Key - 4) + Math.Abs(last.Value));
        Assert.Equal(12, Length(path, 4, 0));
        for (int i = 1; i < path.Count; i++)
            Assert.True(Walkable(cells, path[i - 1], path[i]));
        // corners only: no three points in a row on one line
        for (int i = 2; i < path.Count; i++)
            Assert.False((path[i - 2].Key == path[i].Key && path[i - 1].Key == path[i].Key)
                || (path[i - 2].Value == path[i].Value && path[i - 1].Value == path[i].Value));

        // Column 2 is all wall, so no way exists and the result is an empty list.
        var closed = Grid(5, 5, (x, y) => x != 2);
        Assert.Empty(TowerDefenseUtils.FindingPath(closed, 0, 0, 4, 0));

        // the open node of lowest total cost goes first, so the way found is the shortest one (10, not 12)
        string[] rows = { "#.....", ".#.##.", ".#....", "..##..", "......" }; // y = 4 down to 0
        // rows[4 - y] makes the first string the top row, y = 4.
        var maze = Grid(6, 5, (x, y) => rows[4 - y][x] == '.');
        Assert.Equal(10, Length(TowerDefenseUtils.FindingPath(maze, 4, 4, 0, 0), 0, 0));
        // a way from the end cell itself is that cell alone
        Assert.Equal(new[] { new KeyValuePair<int, int>(4, 0) }, TowerDefenseUtils.FindingPath(cells, 4, 0, 4, 0));
    }

    [Fact]
    public void GenerateLevel_IsRepeatableAndKeepsAWayToThePowerSource()
    {
        // Each of 30 seeds is generated twice, and all four outputs must match.
        for (int seed = 0; seed < 30; seed++)
        {
            TestSupport.GenerateLevel(seed, out var boxes, out var cells, out var range, out var power);
            TestSupport.GenerateLevel(seed, out var boxes2, out var cells2, out var range2, out var power2);
            Assert.Equal(boxes, boxes2);
            Assert.Equal(cells, cells2);
            Assert.Equal(range, range2);
            Assert.Equal(power, power2);

            Assert.True(MathUtils.HorizenLength(power) >= 1.1f);
            // The world origin sits at cell (−xMin, −yMin), and the power point's x and z map the
            // same way. For example, xMin = −3 and power.x = 2 give column 5.
            int sx = -(int)range.xMin, sy = -(int)range.yMin;
            int dx = (int)power.x - (int)range.xMin, dy = (int)power.z - (int)range.yMin;
            Assert.True(cells[sx][sy] && cells[dx][dy]);
            // Every walkable cell has exactly one box, counted over the whole grid.
            Assert.Equal(boxes.Count, cells.Sum(col => col.Count(c => c)));
            Assert.NotEmpty(TowerDefenseUtils.FindingPath(cells, sx, sy, dx, dy));
        }
    }

    [Fact]
    public void GenerateAttackTowers_GivesTwentyPlusModeWavesOfTheModesMakeUp()
    {
        // The expected number of type −1 units in the first wave: 9 for mode 0, falling by 3 per
        // mode to 0 for mode 3.
        int[] unarmed = { 9, 6, 3, 0 };
        for (int mode = 0; mode < 4; mode++)
        {
            var waves = TowerDefenseUtils.GenerateAttackTowers(mode, 7);
            Assert.Equal(20 + mode, waves.Count);
            // the first wave is one group of type 0 whose last units are the mode's type -1 ones
            Assert.All(waves[0].towers, t => Assert.True(t.type == 0 || t.type == -1));
            Assert.Equal(unarmed[mode], waves[0].towers.Count(t => t.type == -1));
            // Only modes above 0 have waves past index 20, and all their units are level 3.
            Assert.All(waves.Skip(20).SelectMany(w => w.towers), t => Assert.Equal(3, t.level));
            foreach (var wave in waves)
            {
                // typeCounts leaves out type −1 units, so they are filtered before grouping.
                var counts = wave.towers.Where(t => t.type != -1).GroupBy(t => t.type).ToDictionary(g => g.Key, g => g.Count());
                Assert.Equal(counts, wave.typeCounts);
            }
            Assert.Equal(waves.SelectMany(w => w.towers).Select(t => (t.type, t.level, t.time)),
                TowerDefenseUtils.GenerateAttackTowers(mode, 7).SelectMany(w => w.towers).Select(t => (t.type, t.level, t.time)));
        }

        // Mode 3's first wave has no type −1 units, so the first unit's type is always a key in
        // typeCounts.
        var batch = TowerDefenseUtils.GenerateAttackTowers(3, 1)[0];
        int first = batch.towers[0].type, before = batch.typeCounts[first], n = batch.towers.Count;
        batch.CreateTower();
        Assert.Equal(n - 1, batch.towers.Count);
        Assert.Equal(before - 1, batch.typeCounts[first]);
    }

    [Fact]
    public void GenerateEnabledDefenseTowers_AddsOneFixedTowerPerEarlyLevelThenRandomOnes()
    {
        var always = new[] { 0, 1, 2, 8, 9 };
        // Level 0 gives the five fixed ids; levels 1 to 5 each add 2 + level, so 3 to 7 in turn.
        Assert.Equal(always, TowerDefenseUtils.GenerateEnabledDefenseTowers(0, new System.Random(1)));
        for (int level = 1; level <= 5; level++)
            Assert.Equal(always.Append(2 + level), TowerDefenseUtils.GenerateEnabledDefenseTowers(level, new System.Random(1)));
        for (int seed = 0; seed < 20; seed++)
        {
            // From level 6 on, one to three distinct extras in the range 3 to 7 follow the fixed
            // five.
            var towers = TowerDefenseUtils.GenerateEnabledDefenseTowers(6 + seed, new System.Random(seed));
            var extra = towers.Skip(5).ToList();
            Assert.Equal(always, towers.Take(5));
            Assert.InRange(extra.Count, 1, 3);
            Assert.Equal(extra.Count, extra.Distinct().Count());
            Assert.All(extra, id => Assert.InRange(id, 3, 7));
        }
    }
}
