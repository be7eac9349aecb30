/*
 * Holds the tower-defense helpers: resource loaders with fixed paths, a grid path search, seeded
 * wave generation and random level layout. FindingPath flattens a grid of bools into NodeItem
 * objects and stores its size in static fields. It then runs A* through FindPath, GetDistance and
 * RetracePath, which returns a thinned list of cells. GenerateLevel lays down strips of cells,
 * fills allcells in the same x-then-y List<List<bool>> layout that FindingPath reads, and cuts a
 * few interior holes. GenerateAttackTowers builds a fixed sequence of batches from one generator
 * seeded by the level, and GenerateEnabledDefenseTowers picks which tower ids a level allows.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TowerDefenseUtils
{
	/// <summary>
	/// Tower type ids. GenerateAttackTowers passes them to RandomUtils, and
	/// GenerateEnabledDefenseTowers adds BaseTowerId and FloorTowerId to its result. They are
	/// assignable static fields, so changing one at runtime changes what those methods produce.
	/// </summary>
	public static int BaseTowerId = 8;
	public static int FloorTowerId = 9;
	public static int InVisiableTowerId = 2;
	public static int QuickTowerId = 1;
	public static int HighDefenseTowerId = 3;
	public static int HighAttackDefenseTowerId = 4;

    /// <summary>
    /// Each property read calls ResUtils.Load with its fixed path again, because this class keeps
    /// no reference to what was loaded.
    /// </summary>
    public static GameObject explosionPrefab
    {
        get { return ResUtils.Load<GameObject>("Game/TowerDefense/Explosion"); }
    }

    public static Material material_g
    {
        get { return ResUtils.Load<Material>("Game/TowerDefense/TurretMaterial_g"); }
    }

    public static Material material_r
    {
        get { return ResUtils.Load<Material>("Game/TowerDefense/TurretMaterial_r"); }
    }

    public static AudioClip explosionSound
    {
        get { return ResUtils.Load<AudioClip>("Game/TowerDefense/TowerExplosion"); }
    }

    /// <summary>
    /// The path is the prefix plus the index, so index 3 loads "Game/TowerDefense/Tower_3".
    /// GetAttackerPrefab and GetToolEffectPrefab build their paths the same way with their own
    /// prefixes.
    /// </summary>
    public static GameObject GetTowerPrefab(int index)
    {
        return ResUtils.Load<GameObject>("Game/TowerDefense/Tower_" + index);
    }

    public static GameObject GetAttackerPrefab(int index)
    {
        return ResUtils.Load<GameObject>("Game/TowerDefense/AttackTower_" + index);
    }

    public static GameObject GetToolEffectPrefab(int index)
    {
        return ResUtils.Load<GameObject>("Game/TowerDefense/ToolEffect_" + index);
    }

    public static GameObject rangeIndicatorRPrefab
    {
        get { return ResUtils.Load<GameObject>("Game/TowerDefense/RangeIndicatorR"); }
    }

    public static AudioClip toolSound
    {
        get { return ResUtils.Load<AudioClip>("Game/TowerDefense/ToolSound"); }
    }

    /// <summary>
    /// ToolNames, ToolRanges and ToolAttacks are parallel arrays read at the same index by
    /// GetToolDesc, so they must keep equal length. For example, index 1 pairs the second name with
    /// range 7 and attack 40.
    /// </summary>
    public static string[] ToolNames = new string[] { "初级弹道导弹", "中级弹道导弹", "高级弹道导弹" };
    public static float[] ToolRanges = new float[] { 5, 7, 9 };
    public static int[] ToolAttacks = new int[] { 30, 40, 50 };

    /// <summary>
    /// One grid cell in the A* search. fCost is recomputed on each read from gCost and hCost, and
    /// parent links each reached cell back toward the start for RetracePath.
    /// </summary>
    public class NodeItem
    {
        public int x;
        public int y;
        /// <summary>
        /// Both costs start at 0. FindPath overwrites them the first time a cell is reached from a
        /// neighbour, because the cell is then not yet in the open set.
        /// </summary>
        public int gCost = 0;
        public int hCost = 0;
        public int fCost
        {
            get
            {
                return gCost + hCost;
            }
        }
        public bool canWalk;

        public NodeItem parent;

        public NodeItem(int x, int y, bool canWalk)
        {
            this.x = x;
            this.y = y;
            this.canWalk = canWalk;
        }
    }

    /// <summary>
    /// Grid size shared between FindingPath, which sets it, and FindPath and GetNodeFromGrid, which
    /// read it. FindPath is therefore only valid when reached through FindingPath on the same grid.
    /// </summary>
    private static int cellWCount;
    private static int cellHCount;

    /// <summary>
    /// Builds a fresh NodeItem per cell on every call, so costs and parents from an earlier search
    /// never carry over. cells is indexed [x][y], and true marks a walkable cell.
    /// </summary>
    public static List<KeyValuePair<int,int>> FindingPath(List<List<bool>> cells, int srcX, int srcY, int dstX, int dstY)
    {
        cellWCount = cells.Count;
        // cells must be non-empty, because cells[0] is read. Every column must also have
        // cells[0].Count entries, or the flat index in GetNodeFromGrid lands on the wrong cell.
        cellHCount = cells[0].Count;
        List<NodeItem> grid = new List<NodeItem>();
        // x is the outer loop and y the inner loop, which produces the x * cellHCount + y order
        // that GetNodeFromGrid depends on.
        for (int x = 0; x < cells.Count; x++)
            for (int y = 0; y < cells[x].Count; y++)
                grid.Add(new NodeItem(x, y, cells[x][y]));

        return FindPath(grid, srcX, srcY, dstX, dstY);
    }

    /// <summary>
    /// A* search with four-way moves. It returns the path from RetracePath(start, end) when the target
    /// is reached, and an empty list when the open set runs out first.
    /// </summary>
    private static List<KeyValuePair<int, int>> FindPath(List<NodeItem> grid, int srcPosX, int srcPosY, int dstPosX, int dstPosY)
    {
        // Source and destination must lie inside the grid. Coordinates outside it either throw in
        // the list lookup or, when y overflows, wrap onto another column.
        NodeItem startNode = GetNodeFromGrid(grid, srcPosX, srcPosY);
        NodeItem endNode = GetNodeFromGrid(grid, dstPosX, dstPosY);

        List<NodeItem> openSet = new List<NodeItem>();
        HashSet<NodeItem> closedSet = new HashSet<NodeItem>();
        // The start is seeded without checking canWalk, so a search can begin on a false cell.
        openSet.Add(startNode);

        while (openSet.Count > 0)
        {
            // Linear scan of the open set instead of a heap, so each step costs O(open set size).
            // A node replaces the current one when its fCost is lower, or equal with a strictly
            // lower hCost, so fCost ties resolve toward the target.
            NodeItem currentNode = openSet[0];
            for (int i = 0, max = openSet.Count; i < max; i++)
            {
                if (openSet[i].fCost < currentNode.fCost
                    || openSet[i].fCost == currentNode.fCost && openSet[i].hCost < currentNode.hCost)
                    currentNode = openSet[i];
            }

            openSet.Remove(currentNode);
            closedSet.Add(currentNode);

            // This is a reference comparison, which works because GetNodeFromGrid returns the
            // single NodeItem stored for each coordinate.
            if (currentNode == endNode)
            {
                return RetracePath(startNode, endNode);
            }

            // Only the four orthogonal neighbours are collected, and each one is bounds-checked
            // against the stored grid size, so the search never moves diagonally.
            List<NodeItem> neighbours = new List<NodeItem>();
            if (currentNode.x - 1 >= 0)
                neighbours.Add(GetNodeFromGrid(grid, currentNode.x - 1, currentNode.y));
            if (currentNode.x + 1 < cellWCount)
                neighbours.Add(GetNodeFromGrid(grid, currentNode.x + 1, currentNode.y));
            if (currentNode.y - 1 >= 0)
                neighbours.Add(GetNodeFromGrid(grid, currentNode.x, currentNode.y - 1));
            if (currentNode.y + 1 < cellHCount)
                neighbours.Add(GetNodeFromGrid(grid, currentNode.x, currentNode.y + 1));

            foreach (var neighbour in neighbours)
            {
                // Unwalkable cells are never entered. A destination cell marked false is therefore
                // unreachable unless it is also the start, and in that case the loop ends with an
                // empty path.
                if (!neighbour.canWalk || closedSet.Contains(neighbour))
                {
                    continue;
                }
                // For orthogonal neighbours GetDistance is always 10, so gCost is ten times the
                // number of steps taken from the start.
                int newCostToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour);
                // A cell is updated either when it is reached for the first time (it is not open
                // yet) or when this route is cheaper than its recorded gCost. The Contains checks
                // are linear scans of the open set.
                if (newCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                {
                    neighbour.gCost = newCostToNeighbour;
                    // hCost uses the same 14/10 formula as GetDistance. From (2,1) to a target at
                    // (5,2), distX is 3 and distY is 1, giving 14 + 20 = 34.
                    neighbour.hCost = GetDistance(neighbour, endNode);
                    neighbour.parent = currentNode;

                    if (!openSet.Contains(neighbour))
                        openSet.Add(neighbour);
                }
            }
        }

        // Passing null as endNode makes RetracePath return an empty list, which is how callers see
        // that no route exists.
        return RetracePath(startNode, null);
    }

    private static NodeItem GetNodeFromGrid(List<NodeItem> grid, int x, int y)
    {
        // Maps a coordinate into the flat list built by FindingPath. With cellHCount 4, the cell
        // (2,1) sits at index 2 * 4 + 1 = 9.
        return grid[x * cellHCount + y];
    }

    /// <summary>
    /// Follows parent links back from the target and returns the route from start to target. Cells
    /// in the middle of straight runs are dropped, and endNode itself is left out.
    /// </summary>
    private static List<KeyValuePair<int, int>> RetracePath(NodeItem startNode, NodeItem endNode)
    {
        List<KeyValuePair<int, int>> path = new List<KeyValuePair<int, int>>();

        if (endNode != null)
        {
            // The walk starts at endNode.parent, so endNode itself is never added. When start and
            // end are the same node its parent is null, and the path is the start alone.
            NodeItem currentNode = endNode.parent;
            while (currentNode != null && currentNode != startNode)
            {
                path.Add(new KeyValuePair<int, int>(currentNode.x, currentNode.y));

                // Moves past every node that lies on one line with its parent and grandparent.
                // Trace for S(0,0), A(1,0), B(1,1), C(1,2), end E(1,3): C is added; C, B and A
                // share x, so the walk moves to B; B, A and S do not line up, so it continues from
                // A. A is added, then S ends the loop. After reversal the result is [S, A, C].
                while (currentNode.parent != null && currentNode.parent.parent != null)
                {
                    if ((currentNode.x == currentNode.parent.x && currentNode.x == currentNode.parent.parent.x)
                        || (currentNode.y == currentNode.parent.y && currentNode.y == currentNode.parent.parent.y))
                        currentNode = currentNode.parent;
                    else
                        break;
                }

                currentNode = currentNode.parent;
            }
            // The start is added once after the loop, because the loop stops before reaching it.
            // Reverse then puts the path in start-to-end order.
            path.Add(new KeyValuePair<int, int>(startNode.x, startNode.y));

            path.Reverse();
        }

        return path;
    }

    /// <summary>
    /// Uses 14 for each diagonal unit and 10 for each straight unit. For example, distX 4 and distY
    /// 1 give 14 * 1 + 10 * 3 = 44, and adjacent orthogonal cells give 10.
    /// </summary>
    private static int GetDistance(NodeItem nodeA, NodeItem nodeB)
    {
        int distX = System.Math.Abs(nodeA.x - nodeB.x);
        int distY = System.Math.Abs(nodeA.y - nodeB.y);

        if (distX > distY)
            return 14 * distY + 10 * (distX - distY);
        return 14 * distX + 10 * (distY - distX);
    }

    /// <summary>
    /// Extension on Table_DefenseTower that fills the string with id DescStrId using the tower's
    /// fields. Only DescStrId 856 passes Attack divided by 100f, so an Attack of 250 is formatted
    /// as 2.5. Every other id passes Attack unchanged.
    /// </summary>
    public static string GetDesc(this Table_DefenseTower towerInfo)
    {
        if (towerInfo.DescStrId == 856)
        {
            return StrDictionary.GetStr(towerInfo.DescStrId, towerInfo.Name, towerInfo.Range, towerInfo.AttackTime, towerInfo.Attack / 100f, towerInfo.Resource);
        }
        else
        {
            return StrDictionary.GetStr(towerInfo.DescStrId, towerInfo.Name, towerInfo.Range, towerInfo.AttackTime, towerInfo.Attack, towerInfo.Resource);
        }
    }

    /// <summary>
    /// Builds the attacker waves for one level as an ordered list of batches. Each batch holds
    /// towers grouped by type, and each group ends with type -1 entries. Later blocks use more
    /// types and higher levels, and mode appends up to three extra batches.
    /// </summary>
    public static List<AttackTowerBatch> GenerateAttackTowers(int mode, int curLevel)
    {
        List<AttackTowerBatch> attackTowerBatchs = new List<AttackTowerBatch>();
        // Seeded with curLevel, and every random draw in this method goes through this generator.
        // The same curLevel and mode therefore give the same sequence of draws.
        System.Random randomNumGenerator = new System.Random(curLevel);
        int attackTowerCount = 0;
        int attackTowerTypeCount = 6;

        int emptyUnitCount = 0;
        // Mode 0 gives 9 trailing -1 units per group, mode 1 gives 6, mode 2 gives 3, and mode 3
        // gives 0. Any other mode leaves emptyUnitCount at 0.
        if (mode == 0)
            emptyUnitCount = 9;
        else if (mode == 1)
            emptyUnitCount = 6;
        else if (mode == 2)
            emptyUnitCount = 3;
        else if (mode == 3)
            emptyUnitCount = 0;

        // First batch: a single group whose type is the loop index, 0, sized between 15 and 20.
        for (int i = 0; i < 1; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            // attackTowerCount accumulates every generated unit, -1 entries included, but it is
            // never returned.
            int count = RandomUtils.RandomNumber(randomNumGenerator, 15, 20);
            attackTowerCount += count;
            for (int j = 0; j < count; j++)
            {
                AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                // Places the type -1 units at the end of each group. Example: with count 17 and an
                // emptyUnitCount of 6, indices 11 to 16 are -1. When emptyUnitCount is at least count,
                // the whole group is -1.
                if (j + emptyUnitCount >= count)
                    attackTower.type = -1;
                else
                    attackTower.type = i;
                attackTower.level = 1;
                newAttackTowerBatch.towers.Add(attackTower);
            }
            // The second argument shrinks by 0.1 for each batch already in the list, including
            // this one. It is 1.9 here, and it reaches 1.0 for the tenth batch.
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        // Two batches, each with two types drawn with QuickTowerId and InVisiableTowerId passed to
        // RandomUtils.RandomNumbers.
        for (int i = 0; i < 2; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(0, attackTowerTypeCount, 2, new List<int> { QuickTowerId, InVisiableTowerId}, randomNumGenerator);
            for (int j = 0; j < typeList.Count; j++)
            {
                // Bounds depend on the list size after the current batch was added, split across
                // the types. For the second batch with two types, they are (10 + 10) / 2 = 10 and
                // (15 + 10) / 2 = 12.
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int k = 0; k < count; k++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (k + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = typeList[j];
                    attackTower.level = 1;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        {
            // Here each entry of typeList gets a batch of its own rather than a group inside one
            // batch.
            var typeList = RandomUtils.RandomNumbers(1, attackTowerTypeCount, 1, new List<int> { QuickTowerId, InVisiableTowerId }, randomNumGenerator);
            for (int j = 0; j < typeList.Count; j++)
            {
                AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
                attackTowerBatchs.Add(newAttackTowerBatch);
                // Unlike the other blocks, the bounds here are not divided by the number of types,
                // because each batch holds one type.
                int count = RandomUtils.RandomNumber(randomNumGenerator, 10 + attackTowerBatchs.Count * 5, 15 + attackTowerBatchs.Count * 5);
                attackTowerCount += count;
                for (int k = 0; k < count; k++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (k + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = typeList[j];
                    attackTower.level = 1;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
                newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
            }
        }

        for (int z = 0; z < 1; z++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            // From here on, the mixed batches take 4, 3 or 2 types. The per-type count is divided
            // by that number, so the batch size grows with position in the list rather than with
            // the number of types.
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 4, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 1;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 1; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 3, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 1;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 1; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(0, attackTowerTypeCount, 2, new List<int> { HighDefenseTowerId, HighAttackDefenseTowerId }, randomNumGenerator);
            // Each type in typeList gets the level at the same index in levelList, so the two
            // lists must be the same length for the loop below.
            var levelList = RandomUtils.RandomNumbers(1, 3, 2, randomNumGenerator);
            for (int j = 0; j < typeList.Count; j++)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int k = 0; k < count; k++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (k + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = typeList[j];
                    attackTower.level = levelList[j];
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int z = 0; z < 1; z++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 4, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    // In this batch every unit draws its own level, rather than one level per
                    // group.
                    attackTower.level = RandomUtils.RandomNumber(randomNumGenerator, 1, 3);
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 2; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 3, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    // From here the fixed level is 2 for these five batches, then 3 for the
                    // remaining ones.
                    attackTower.level = 2;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 3; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 2, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 2;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 2; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(0, attackTowerTypeCount, 2, new List<int> { HighDefenseTowerId, HighAttackDefenseTowerId }, randomNumGenerator);
            // Same shape as the earlier HighDefense batch, but with the level range passed to
            // RandomNumbers raised to 2 and 4.
            var levelList = RandomUtils.RandomNumbers(2, 4, 2, randomNumGenerator);
            for (int j = 0; j < typeList.Count; j++)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int k = 0; k < count; k++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (k + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = typeList[j];
                    attackTower.level = levelList[j];
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 1; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 4, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 3;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 2; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 3, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 3;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        for (int i = 0; i < 2; i++)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 2, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 3;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        // Extra batches by mode: mode 1 adds one, mode 2 adds two and mode 3 adds three, all at
        // level 3.
        if (mode > 0)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 3, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 3;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        if (mode > 1)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 2, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 3;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }
            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        if (mode > 2)
        {
            AttackTowerBatch newAttackTowerBatch = new AttackTowerBatch();
            attackTowerBatchs.Add(newAttackTowerBatch);
            var typeList = RandomUtils.RandomNumbers(attackTowerTypeCount, 2, randomNumGenerator);
            foreach (int type in typeList)
            {
                int count = RandomUtils.RandomNumber(randomNumGenerator, (10 + attackTowerBatchs.Count * 5) / typeList.Count, (15 + attackTowerBatchs.Count * 5) / typeList.Count);
                attackTowerCount += count;
                for (int j = 0; j < count; j++)
                {
                    AttackTowerBatch.AttackTower attackTower = new AttackTowerBatch.AttackTower();
                    if (j + emptyUnitCount >= count)
                        attackTower.type = -1;
                    else
                        attackTower.type = type;
                    attackTower.level = 3;
                    newAttackTowerBatch.towers.Add(attackTower);
                }
            }

            newAttackTowerBatch.GenerateTimes(randomNumGenerator, 0.2f, 2f - attackTowerBatchs.Count * 0.1f);
        }

        return attackTowerBatchs;
    }

    /// <summary>
    /// Builds a level from up to ten rectangular strips. Each strip starts near where the previous
    /// one ended. Each new cell is added to both cells and boxesPos at the same index, and range
    /// grows through MathUtils.Expand. The method then fills allcells, which must arrive empty, and
    /// removes a few interior cells. boxesPos must also arrive empty, or its indexes stop matching
    /// cells.
    /// </summary>
    public static void GenerateLevel(System.Random rand, List<Vector3> boxesPos, List<List<bool>> allcells, ref Rect range, ref Vector3 powerSourcePos)
    {
        List<KeyValuePair<int, int>> cells = new List<KeyValuePair<int, int>>();
        int previousDerection = -1;
        int x = 0;
        int y = 0;
        int preWidth = 0;
        int preDepth = 0;

        int maxIndex = 10;
        for (int i = 0; i < maxIndex; i++)
        {
            // rand.Next(0, 4) gives 0 to 3: 0 runs toward +x, 3 toward -x, 1 toward +z and 2
            // toward -z.
            int derection = rand.Next(0, 4);

            // Sums of 3 pair opposite directions (0 with 3, 1 with 2), so this rejects both the
            // previous direction and its opposite. Example: previous 0 and a draw of 3 step to 0,
            // then to 1. Consecutive strips therefore always alternate between the x axis and the
            // z axis.
            while (derection + previousDerection == 3 || derection == previousDerection)
            {
                derection = (derection + 1) % 4;
            }

            if (derection == 0)
            {
                // Strips are 5 to 9 cells long. The first strip is 1 cell thick, and later strips
                // are 2 to 4 thick.
                int width = rand.Next(5, 10);
                int depth = 1;
                if (i != 0)
                    depth = rand.Next(2, 5);
                for (int j = 0; j < width; j++)
                {
                    for (int k = 0; k < depth; k++)
                    {
                        // Starting at x - preWidth lines the strip up with the start of the
                        // previous x-strip. For example, a cursor at x 6 with preWidth 6 and width
                        // 7 fills x 0 to 6.
                        var keyPair = new KeyValuePair<int, int>(x + j - preWidth, y + k);
                        // Overlapping strips revisit cells, and this check keeps each cell, box
                        // and range update single. The check is a linear scan of cells.
                        if (!cells.Contains(keyPair))
                        {
                            cells.Add(keyPair);

                            boxesPos.Add(new Vector3(x + j - preWidth, 0.5f, y + k));

                            MathUtils.Expand(ref range, x + j - preWidth, y + k);
                        }
                    }
                }
                // On the last strip the power source sits at its far end, at the middle row: y +
                // depth / 2.
                if (i == maxIndex - 1)
                    powerSourcePos = new Vector3(x + width - 1 - preWidth, 1f, y + depth / 2);

                // The cursor moves to just past the strip's end on x and past its depth on y,
                // which is where the next strip, always on the other axis, starts.
                x += width - preWidth;
                y += depth;
                preWidth = width;
                preDepth = depth;
            }
            else if (derection == 3)
            {
                int width = rand.Next(5, 10);
                int depth = 1;
                if (i != 0)
                    depth = rand.Next(2, 5);
                // The final strip gets an odd thickness, so depth / 2 in the power source position
                // is an exact centre row. For example, 4 becomes 5, centred at offset 2.
                if (i == maxIndex - 1 && depth % 2 == 0)
                    depth += 1;

                for (int j = 0; j < width; j++)
                {
                    for (int k = 0; k < depth; k++)
                    {
                        var keyPair = new KeyValuePair<int, int>(x - j, y + k);
                        if (!cells.Contains(keyPair))
                        {
                            cells.Add(keyPair);

                            boxesPos.Add(new Vector3(x - j, 0.5f, y + k));

                            MathUtils.Expand(ref range, x - j, y + k);
                        }
                    }
                }

                if (i == maxIndex - 1)
                    powerSourcePos = new Vector3(x - (width - 1), 1f, y + depth / 2);

                x -= width;
                y += depth;
                preWidth = width;
                preDepth = depth;
            }
            else if (derection == 1)
            {
                int width = 1;
                if (i != 0)
                    width = rand.Next(2, 5);
                // Same rule for the final z-strip: an even width is raised by one so width / 2
                // centres the power source.
                if (i == maxIndex - 1 && width % 2 == 0)
                    width += 1;
                int depth = rand.Next(5, 10);

                for (int j = 0; j < width; j++)
                {
                    for (int k = 0; k < depth; k++)
                    {
                        var keyPair = new KeyValuePair<int, int>(x + j, y + k - preDepth);
                        if (!cells.Contains(keyPair))
                        {
                            cells.Add(keyPair);

                            boxesPos.Add(new Vector3(x + j, 0.5f, y + k - preDepth));

                            MathUtils.Expand(ref range, x + j, y + k - preDepth);
                        }
                    }
                }

                if (i == maxIndex - 1)
                    powerSourcePos = new Vector3(x + (width / 2), 1f, y + depth - 1 - preDepth);

                x += width;
                y += depth - preDepth;
                preWidth = width;
                preDepth = depth;
            }
            else if (derection == 2)
            {
                int width = 1;
                if (i != 0)
                    width = rand.Next(2, 5);
                if (i == maxIndex - 1 && width % 2 == 0)
                    width += 1;
                int depth = rand.Next(5, 10);

                for (int j = 0; j < width; j++)
                {
                    for (int k = 0; k < depth; k++)
                    {
                        var keyPair = new KeyValuePair<int, int>(x + j, y - k);
                        if (!cells.Contains(keyPair))
                        {
                            cells.Add(keyPair);

                            boxesPos.Add(new Vector3(x + j, 0.5f, y - k));

                            MathUtils.Expand(ref range, x + j, y - k);
                        }
                    }
                }

                if (i == maxIndex - 1)
                    powerSourcePos = new Vector3(x + (width / 2), 1f, y - (depth - 1));

                x += width;
                y -= depth;
                preWidth = width;
                preDepth = depth;
            }

            previousDerection = derection;

            // Once more than 90 boxes exist, maxIndex becomes i + 2, so exactly one more strip is
            // built. That strip is then the last one and places the power source. Example:
            // crossing 90 at i = 6 ends the loop after i = 7.
            if (boxesPos.Count > 90 && maxIndex == 10)
                maxIndex = i + 2;
        }

        // While MathUtils.HorizenLength of the power source is below 1.1, it is moved onto a
        // randomly chosen existing box.
        while (MathUtils.HorizenLength(powerSourcePos) < 1.1f)
        {
            powerSourcePos = boxesPos[rand.Next(0, boxesPos.Count)];
        }

        // allcells is (range.size.x + 1) columns by (range.size.y + 1) rows, all false. The extra
        // 1 covers both edge cells of range.
        for (int i = 0; i < range.size.x + 1; i++)
        {
            List<bool> zlist = new List<bool>();
            for (int j = 0; j < range.size.y + 1; j++)
            {
                zlist.Add(false);
            }
            allcells.Add(zlist);
        }
        foreach (KeyValuePair<int, int> keyPair in cells)
        {
            // Cells are shifted by range.xMin and range.yMin, so the smallest coordinate lands on
            // index 0.
            allcells[keyPair.Key - (int)range.xMin][keyPair.Value - (int)range.yMin] = true;
        }

        {
            // Tries to remove 3 to 6 boxes. j counts every attempt, including skipped ones, and
            // stops the loop after 20, so fewer boxes may be removed.
            int boxesCount = rand.Next(3, 7);

            for (int i = 0, j = 0; ; j++)
            {
                if (i == boxesCount)
                    break;
                else if (j == 20)
                    break;
                int index = rand.Next(cells.Count);
                KeyValuePair<int, int> keyPair = cells[index];
                if (CheckRemovable(allcells, keyPair.Key - (int)range.xMin, keyPair.Value - (int)range.yMin))
                {
                    // Boxes whose HorizenLength, or whose offset from powerSourcePos, is under 2
                    // are kept.
                    if (MathUtils.HorizenLength(boxesPos[index]) < 2f)
                        continue;
                    else if (MathUtils.HorizenLength(boxesPos[index] - powerSourcePos) < 2f)
                        continue;
                    i++;
                    allcells[keyPair.Key - (int)range.xMin][keyPair.Value - (int)range.yMin] = false;
                    cells.RemoveAt(index);
                    // Removing at the same index from cells and boxesPos keeps the two lists
                    // aligned for later draws.
                    boxesPos.RemoveAt(index);
                }
            }
        }
    }

    /// <summary>
    /// A cell can be removed only if it is not on the grid border and it and all eight neighbours
    /// are still true. The border test also keeps the 3x3 scan inside the lists.
    /// </summary>
    private static bool CheckRemovable(List<List<bool>> cells, int x, int y)
    {
        if (x == 0 || x == cells.Count - 1)
            return false;
        if (y == 0 || y == cells[0].Count - 1)
            return false;

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (!cells[x + i][y + j])
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Always returns 0, 1, 2, BaseTowerId and FloorTowerId. Levels 1 to 5 add one id each, 3 to 7
    /// in order. Any other level except 0, including negative ones, adds random ids.
    /// </summary>
    public static List<int> GenerateEnabledDefenseTowers(int curLevel, System.Random rand)
    {
        int towerTypeCount = 9;
        List<int> towerList = new List<int>();
        towerList.Add(0);
        towerList.Add(1);
        towerList.Add(2);
        towerList.Add(BaseTowerId);
        towerList.Add(FloorTowerId);

        if (curLevel == 0)
        {
            //nothing
        }
        else if (curLevel == 1)
        {
            towerList.Add(3);
        }
        else if (curLevel == 2)
        {
            towerList.Add(4);
        }
        else if (curLevel == 3)
        {
            towerList.Add(5);
        }
        else if (curLevel == 4)
        {
            towerList.Add(6);
        }
        else if (curLevel == 5)
        {
            towerList.Add(7);
        }
        else
        {
            // rand.Next(1, 4) yields 1 to 3 ids, drawn by RandomUtils.RandomNumbers with the
            // bounds 3 and towerTypeCount - 1, which is 8.
            int towerCount = rand.Next(1, 4);
            towerList.AddRange(RandomUtils.RandomNumbers(3, towerTypeCount - 1, towerCount, rand));
        }

        return towerList;
    }

    /// <summary>
    /// Formats string 871 with the tool's name, range and attack. Only indexes 0 to 2 exist in the
    /// arrays.
    /// </summary>
    public static string GetToolDesc(int index)
    {
        return StrDictionary.GetStr(871, ToolNames[index], ToolRanges[index], ToolAttacks[index]);
    }
}
