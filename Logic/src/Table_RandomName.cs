/*
 * Table_RandomName rows come from string columns; Load files each row under its Type in a static
 * map of lists, where many rows may share a Type. getListByType and TypeMap run the load callback
 * once on first use while loaded is false. SetLoaded and Clear act on that flag and that map.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_RandomName : Table
{
    //取名类型
    [TableMember(0, false, true)]
    public int Type;
    //名字
    [TableMember(2, false, false)]
    public string Name;

    public void Load( List<string> columns)
    {
        try
        {
            if (columns[0] != "")
            {
                // A blank type column leaves Type at its default, so the row joins the group for
                // 0.
                Type = int.Parse(columns[0]);
            }
            // Name is read from column 2, and column 1 is not read.
            Name = columns[2];

            // Rows are grouped by Type, so duplicates are allowed and each row is appended to its
            // type's list.
            if (!mTypeMap.ContainsKey(Type))
            {
                mTypeMap.Add(Type, new List<Table_RandomName>());
            }
            mTypeMap[Type].Add(this);
        }
        catch (Exception)
        {
            // A row that throws before the Add is logged and left out of every list.
            LogSystem<LogicLog>.Error("load ./ClientTables/RandomName.txt :" + Type + "failed!");
        }
    }

    private static Dictionary<int, List<Table_RandomName>> mTypeMap = new Dictionary<int, List<Table_RandomName>>();
    private static bool loaded = false;
    public static void SetLoaded()
    {
        loaded = true;
    }
    public static void Clear()
    {
        mTypeMap.Clear();
    }
    public static List<Table_RandomName> getListByType(int key)
    {
        if (!loaded && _loadFileCB != null)
        {
            loaded = true;
            _loadFileCB();
        }
        List<Table_RandomName> value;
        if (mTypeMap.TryGetValue(key, out value) == false)
        {
            // An unknown type returns a new empty list and never null; adding to it changes
            // nothing stored.
            return new List<Table_RandomName>();
        }
        // The stored list itself is returned, so changes made by the caller show in later calls
        // for that type.
        return value;
    }
    public static Dictionary<int, List<Table_RandomName>> TypeMap
    {
        get
        {
            if (!loaded && _loadFileCB != null)
            {
                loaded = true;
                _loadFileCB();
            }
            return mTypeMap;
        }
    }

    static LoadFileCallback _loadFileCB;
    public static void SetLoadFileCallback(LoadFileCallback callback)
    {
        // Callbacks are combined with +=, and each one runs once on the first lookup.
        _loadFileCB += callback;
    }
}
