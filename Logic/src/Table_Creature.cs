/*
 * Holds one row of the creature table plus a static index by Id. Load parses a row's seven columns
 * into fields and adds the row to the index. getById and getIdMap run the registered load callback
 * once, on first use, unless SetLoaded was called first.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_Creature : Table
{
    //编号
    [TableMember(0, true, false)]
    public int Id;
    //创建种类
    [TableMember(1, false, false)]
    public int Type;
    //初始模式脚本名
    [TableMember(2, false, false)]
    public string HeadIcon;
    //死亡恢复魔法百分比
    [TableMember(3, false, false)]
    public int IncMaxMpRate;
    //可复活
    [TableMember(4, false, false)]
    public bool Relivable;
    //尸体存在时间
    [TableMember(5, false, false)]
    public int DeadBodyTime;
    //复活时间
    [TableMember(6, false, false)]
    public int ReviveTime;

    public void Load( List<string> columns)
    {
        try
        {
            // An empty cell leaves the field at its default of 0 or false.
            if (columns[0] != "")
            {
                Id = int.Parse(columns[0]);
            }
            if (columns[1] != "")
            {
                Type = int.Parse(columns[1]);
            }
            // HeadIcon is copied as-is, so an empty cell gives an empty string.
            HeadIcon = columns[2];
            if (columns[3] != "")
            {
                IncMaxMpRate = int.Parse(columns[3]);
            }
            if (columns[4] != "")
            {
                // Only a cell parsing to 1 is true; for example, "0" or "2" gives false.
                Relivable = int.Parse(columns[4]) == 1;
            }
            if (columns[5] != "")
            {
                DeadBodyTime = int.Parse(columns[5]);
            }
            if (columns[6] != "")
            {
                ReviveTime = int.Parse(columns[6]);
            }

            // A duplicate Id makes Add throw, as does a non-numeric cell or a row with fewer than
            // seven columns. The catch logs it, and the row stays out of the index. If column 0
            // itself fails to parse, the logged Id is 0.
            mIdMap.Add(Id, this);

        }
        catch (Exception)
        {
            LogSystem<LogicLog>.Error("load ./PublicTables/component/Creature.txt :" + Id + "failed!");
        }
    }

    private static Dictionary<int, Table_Creature> mIdMap = new Dictionary<int, Table_Creature>();
    private static bool loaded = false;
    public static void SetLoaded()
    {
        loaded = true;
    }
    public static void Clear()
    {
        // Clear empties the index but leaves loaded set, so the callback does not run again.
        mIdMap.Clear();
    }
    public static Table_Creature getById(int key)
    {
        if (!loaded && _loadFileCB != null)
        {
            // loaded is set before the callback runs, so a lookup made during loading does not
            // start it again.
            loaded = true;
            _loadFileCB();
        }
        Table_Creature value;
        if (mIdMap.TryGetValue(key, out value) == false)
        {
            return null;
        }
        return value;
    }
    public static Dictionary<int, Table_Creature> getIdMap()
    {
        if (!loaded && _loadFileCB != null)
        {
            loaded = true;
            _loadFileCB();
        }
        return mIdMap;
    }

    static LoadFileCallback _loadFileCB;
    public static void SetLoadFileCallback(LoadFileCallback callback)
    {
        // Callbacks are chained with +=, so every registered one runs on the first lookup.
        _loadFileCB += callback;
    }
}
