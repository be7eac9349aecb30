using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the generated row classes. They override nothing: the loader reaches their Load,
/// Clear, SetLoaded and SetLoadFileCallback by reflection.
/// </summary>
public class Table
{
}

/// <summary>
/// Column of a row field; rows read their cells in their own Load, so nothing reads it back.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TableMemberAttribute : Attribute
{
    public TableMemberAttribute(int column, bool isKey, bool isGroupKey)
    {
    }
}

public delegate void LoadFileCallback();

public interface ITableConfig
{
    void Load();
}

namespace FrameWork
{
    /// <summary>
    /// One table read from the text asset at path (Resources/&lt;path&gt;.txt): UTF-8, tab-separated,
    /// a header line of column names, blank and '#' lines skipped. Also registered as T's lazy
    /// loader, so a lookup before TableManager.Init loads the file too.
    /// </summary>
    public class BaseCsvConfig<T> : ITableConfig where T : Table, new()
    {
        static readonly MethodInfo s_load = typeof(T).GetMethod("Load", new Type[] { typeof(List<string>) });
        readonly string path;

        public BaseCsvConfig(string path)
        {
            this.path = path;
            typeof(T).GetMethod("SetLoadFileCallback").Invoke(null, new object[] { new LoadFileCallback(Load) });
        }

        /// <summary>
        /// Clears the rows, creates one T per data line and hands it the cells (missing trailing cells
        /// as ""), then marks the table loaded. A row that fails is logged by its own Load and left out.
        /// </summary>
        public void Load()
        {
            TextAsset asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                hcore.LogSystem<FrameworkLog>.Error("table not found: " + path);
                return;
            }
            typeof(T).GetMethod("Clear").Invoke(null, null);
            string[] lines = asset.text.TrimStart('\uFEFF').Split('\n');
            int columnCount = lines[0].TrimEnd('\r').Split('\t').Length;
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                List<string> columns = new List<string>(line.Split('\t'));
                while (columns.Count < columnCount)
                {
                    columns.Add("");
                }
                s_load.Invoke(new T(), new object[] { columns });
            }
            typeof(T).GetMethod("SetLoaded").Invoke(null, null);
        }
    }
}

public static class TableManager
{
    public static List<ITableConfig> configs = new List<ITableConfig>();

    public static void AddTable(ITableConfig config)
    {
        configs.Add(config);
    }

    /// <summary>
    /// Loads every registered table, then calls back once.
    /// </summary>
    public static void Init(Action onLoaded)
    {
        foreach (ITableConfig config in configs)
        {
            config.Load();
        }
        onLoaded();
    }
}
