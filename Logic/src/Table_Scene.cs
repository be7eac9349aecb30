/*
 * Table_Scene rows are parsed from string columns by Load and kept in a static map keyed by Id for
 * getById and getIdMap. Both lookups run the registered load callback once, the first time they
 * are called while loaded is false. The flag is set before the callback so that loading does not
 * restart. SetLoaded skips loading, and Clear empties the map without resetting the flag. A row
 * that throws while parsing is logged and not added.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_Scene : Table
{
    //id
    [TableMember(0, true, false)]
    public int Id;
    //名字
    [TableMember(1, false, false)]
    public string Name;
    //地图索引
    [TableMember(2, false, false)]
    public int BlockId;
    //导航网格文件
    [TableMember(3, false, false)]
    public string NavMeshFile;
    //是否要用活动导航网格
    [TableMember(4, false, false)]
    public bool UseDynamicNavMesh;
    //人数上限
    [TableMember(5, false, false)]
    public int MaxPlayerCount;
    //资源名称
    [TableMember(6, false, false)]
    public string ResourceName;
    //进入X坐标
    [TableMember(7, false, false)]
    public float EntryX;
    //进入Y坐标
    [TableMember(8, false, false)]
    public float EntryY;
    //进入Z坐标
    [TableMember(9, false, false)]
    public float EntryZ;
    //视野广播半径
    [TableMember(10, false, false)]
    public float PlayerViewRadius;
    //看到广播半径
    [TableMember(11, false, false)]
    public float PlayerViewEdgeInc;
    //场景音乐
    [TableMember(12, false, false)]
    public int BGMusic;
    //最大飞行高度
    [TableMember(13, false, false)]
    public int MaxFlyHeight;

    /// <summary>
    /// Needs at least 14 columns; string columns are copied as given, empty included.
    /// </summary>
    public void Load( List<string> columns)
    {
        try
        {
            if (columns[0] != "")
            {
                // A blank Id column leaves Id at 0, so such a row is stored under key 0.
                Id = int.Parse(columns[0]);
            }
            Name = columns[1];
            if (columns[2] != "")
            {
                BlockId = int.Parse(columns[2]);
            }
            NavMeshFile = columns[3];
            if (columns[4] != "")
            {
                // Only the integer 1 means true; 0 or 2 gives false, and non-numeric text throws
                // and drops the row.
                UseDynamicNavMesh = int.Parse(columns[4]) == 1;
            }
            if (columns[5] != "")
            {
                MaxPlayerCount = int.Parse(columns[5]);
            }
            ResourceName = columns[6];
            if (columns[7] != "")
            {
                // InvariantCulture parses a value such as "12.5" with a dot on any locale. A
                // comma-decimal value would throw and drop the row.
                EntryX = float.Parse(columns[7], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[8] != "")
            {
                EntryY = float.Parse(columns[8], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[9] != "")
            {
                EntryZ = float.Parse(columns[9], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[10] != "")
            {
                PlayerViewRadius = float.Parse(columns[10], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[11] != "")
            {
                PlayerViewEdgeInc = float.Parse(columns[11], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[12] != "")
            {
                BGMusic = int.Parse(columns[12]);
            }
            if (columns[13] != "")
            {
                MaxFlyHeight = int.Parse(columns[13]);
            }

            // A duplicate Id throws and is logged, so the first row with that Id is kept.
            mIdMap.Add(Id, this);

        }
        catch (Exception)
        {
            // The log shows Id as parsed so far, which is 0 if column 0 was blank or failed to
            // parse.
            LogSystem<LogicLog>.Error("load ./PublicTables/scene/Scene.txt :" + Id + "failed!");
        }
    }

    private static Dictionary<int, Table_Scene> mIdMap = new Dictionary<int, Table_Scene>();
    private static bool loaded = false;
    public static void SetLoaded()
    {
        loaded = true;
    }
    public static void Clear()
    {
        // The flag is untouched, so getById returns null for every key afterwards unless Load is
        // called again.
        mIdMap.Clear();
    }
    public static Table_Scene getById(int key)
    {
        // The first lookup runs the callback once, even if the map was filled some other way.
        if (!loaded && _loadFileCB != null)
        {
            loaded = true;
            _loadFileCB();
        }
        Table_Scene value;
        if (mIdMap.TryGetValue(key, out value) == false)
        {
            // An unknown Id, or a row that failed to load, gives null.
            return null;
        }
        return value;
    }
    public static Dictionary<int, Table_Scene> getIdMap()
    {
        if (!loaded && _loadFileCB != null)
        {
            loaded = true;
            _loadFileCB();
        }
        // The live map is returned, so anything a caller adds or removes changes later getById
        // results.
        return mIdMap;
    }

    static LoadFileCallback _loadFileCB;
    public static void SetLoadFileCallback(LoadFileCallback callback)
    {
        // Callbacks are combined, so registering the same one twice makes it run twice on the
        // first lookup.
        _loadFileCB += callback;
    }
}
