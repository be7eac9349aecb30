/*
 * Each Table_Effect instance holds one row of effect settings, which Load parses from a list of
 * string columns before adding the row to a static map keyed by Id. Lookups through getById or
 * getIdMap first run the registered load callback once while loaded is false, so the table fills
 * on first use. SetLoaded marks the table loaded without running the callback. Clear empties the
 * map but leaves that flag as it was. A row whose parse or insert throws is logged and stays out
 * of the map.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_Effect : Table
{
    //id
    [TableMember(0, true, false)]
    public int Id;
    //名称
    [TableMember(1, false, false)]
    public string Name;
    //EffectName
    [TableMember(2, false, false)]
    public string EffectName;
    //延迟产生时间
    [TableMember(3, false, false)]
    public float DelayTime;
    //只激活不销毁
    [TableMember(4, false, false)]
    public bool IsOnlyDeactive;
    //所属类型
    [TableMember(5, false, false)]
    public byte EffectType;
    //父物件名字
    [TableMember(6, false, false)]
    public string ParentName;
    //归属者类型
    [TableMember(7, false, false)]
    public int FellowOwnerType;
    //最大拥有数量
    [TableMember(8, false, false)]
    public int MaxOwnNum;
    //是否樵关相机时隐藏
    [TableMember(9, false, false)]
    public bool IsCanHide;
    //相对于角色X轴的偏移位置
    [TableMember(10, false, false)]
    public float X;
    //相对于角色Y轴的偏移位置
    [TableMember(11, false, false)]
    public float Y;
    //相对于角色Z轴的偏移位置
    [TableMember(12, false, false)]
    public float Z;
    //角色X轴的旋转角度
    [TableMember(13, false, false)]
    public float RotationX;
    //角色Y轴的旋转角度
    [TableMember(14, false, false)]
    public float RotationY;
    //角色Z轴的旋转的角度
    [TableMember(15, false, false)]
    public float RotationZ;
    //播放次数
    [TableMember(16, false, false)]
    public int PlayTimes;
    //一次播放持续时间
    [TableMember(17, false, false)]
    public float Duration;
    //是否按模型缩放（基于玩家模型）
    [TableMember(18, false, false)]
    public bool IsNeedScaleByModel;
    //sound
    [TableMember(19, false, false)]
    public int SoundID;
    //范围类型
    [TableMember(20, false, false)]
    public int RangeEffectType;
    //范围参数
    public int[] RangeEffectPara = new int[2];

    /// <summary>
    /// Fixed at 2, matching the size of RangeEffectPara and columns 21 to 22.
    /// </summary>
    public int GetRangeEffectParaCount()
    {
        return 2;
    }
    public int getRangeEffectParaByIndex(int idx)
    {
        // An index outside 0 to 1 returns -1 instead of throwing.
        if (idx >= 0 && idx < 2)
        {
            return RangeEffectPara[idx];
        }
        return -1;
    }

    /// <summary>
    /// Needs at least 23 columns; a shorter row throws and is logged with whatever Id was parsed by
    /// then.
    /// </summary>
    public void Load( List<string> columns)
    {
        try
        {
            // A blank numeric column skips the parse and leaves the field unchanged, which on a
            // new row is its default. For example, a blank column 8 leaves MaxOwnNum at 0.
            if (columns[0] != "")
            {
                Id = int.Parse(columns[0]);
            }
            // String columns are copied as given, so a blank column becomes an empty string rather
            // than null.
            Name = columns[1];
            EffectName = columns[2];
            if (columns[3] != "")
            {
                // InvariantCulture makes a value such as "1.5" parse with a dot whatever the
                // device locale is.
                DelayTime = float.Parse(columns[3], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[4] != "")
            {
                // Flag columns are true only for the integer 1, so "2" gives false. Text such as
                // "true" throws, and the rest of the row is abandoned.
                IsOnlyDeactive = int.Parse(columns[4]) == 1;
            }
            if (columns[5] != "")
            {
                // byte.Parse throws for values below 0 or above 255, which stops the row before it
                // is added to the map.
                EffectType = byte.Parse(columns[5]);
            }
            ParentName = columns[6];
            if (columns[7] != "")
            {
                FellowOwnerType = int.Parse(columns[7]);
            }
            if (columns[8] != "")
            {
                MaxOwnNum = int.Parse(columns[8]);
            }
            if (columns[9] != "")
            {
                IsCanHide = int.Parse(columns[9]) == 1;
            }
            if (columns[10] != "")
            {
                X = float.Parse(columns[10], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[11] != "")
            {
                Y = float.Parse(columns[11], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[12] != "")
            {
                Z = float.Parse(columns[12], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[13] != "")
            {
                RotationX = float.Parse(columns[13], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[14] != "")
            {
                RotationY = float.Parse(columns[14], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[15] != "")
            {
                RotationZ = float.Parse(columns[15], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[16] != "")
            {
                PlayTimes = int.Parse(columns[16]);
            }
            if (columns[17] != "")
            {
                Duration = float.Parse(columns[17], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (columns[18] != "")
            {
                IsNeedScaleByModel = int.Parse(columns[18]) == 1;
            }
            if (columns[19] != "")
            {
                SoundID = int.Parse(columns[19]);
            }
            if (columns[20] != "")
            {
                RangeEffectType = int.Parse(columns[20]);
            }
            if (columns[21] != "")
            {
                // Columns 21 and 22 fill RangeEffectPara[0] and [1].
                RangeEffectPara[0] = int.Parse(columns[21]);
            }
            if (columns[22] != "")
            {
                RangeEffectPara[1] = int.Parse(columns[22]);
            }

            // A repeated Id throws and is logged; only the first row with that Id is kept.
            mIdMap.Add(Id, this);

        }
        catch (Exception)
        {
            // Fields set before the failure stay on this object, but it is never added to mIdMap,
            // so lookups cannot reach it.
            LogSystem<LogicLog>.Error("load ./PublicTables/Effect.txt :" + Id + "failed!");
        }
    }

    /// <summary>
    /// Static and shared by every row. It holds only rows whose Load reached the Add call.
    /// </summary>
    private static Dictionary<int, Table_Effect> mIdMap = new Dictionary<int, Table_Effect>();
    private static bool loaded = false;
    /// <summary>
    /// Lets a caller that filled the map itself stop later lookups from running the callback.
    /// </summary>
    public static void SetLoaded()
    {
        loaded = true;
    }
    /// <summary>
    /// loaded stays true, so lookups after a Clear do not reload and return null until Load is
    /// called again.
    /// </summary>
    public static void Clear()
    {
        mIdMap.Clear();
    }
    public static Table_Effect getById(int key)
    {
        // The first lookup loads the file once; clearing the table afterwards does not reset
        // loaded.
        if (!loaded && _loadFileCB != null)
        {
            // The flag is set before the callback runs, so a lookup made from inside the callback
            // does not start loading again.
            loaded = true;
            _loadFileCB();
        }
        Table_Effect value;
        // An Id that is missing or failed to load gives null.
        if (mIdMap.TryGetValue(key, out value) == false)
        {
            return null;
        }
        return value;
    }
    public static Dictionary<int, Table_Effect> getIdMap()
    {
        if (!loaded && _loadFileCB != null)
        {
            loaded = true;
            _loadFileCB();
        }
        // The live dictionary is returned, so a caller that adds or removes entries changes what
        // every later lookup sees.
        return mIdMap;
    }

    static LoadFileCallback _loadFileCB;
    public static void SetLoadFileCallback(LoadFileCallback callback)
    {
        // += combines delegates, so each callback registered before the first lookup runs, in
        // registration order, during that single load.
        _loadFileCB += callback;
    }
}
