/*
 * Holds one music row per Id, parsed from five string columns and stored in a static dictionary by
 * Id; lookups run the registered file callback once on first use unless SetLoaded was called.
 */
using System;
using System.Collections.Generic;
using System.IO;
public class Table_Music : Table
{
	[TableMemberAttribute(0, true, false)]
	public	int		Id;
	[TableMemberAttribute(1, false, false)]
	public	string		Name;
	[TableMemberAttribute(2, false, false)]
	public	float		Length;
	[TableMemberAttribute(3, false, false)]
	public	string		Path;
	[TableMemberAttribute(4, false, false)]
	public	int		Type;
	/// <summary>
	/// Blank Id, Length or Type columns stay 0, while Name and Path are copied even when blank. A
	/// parse error, too few columns or a repeated Id is logged, and the row is skipped.
	/// </summary>
	public void Load(List<string> columns)
	{
		try
		{
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			Name = columns[1];
			if (columns[2] != "") {
				// Invariant culture reads "3.5" as 3.5 regardless of locale.
				Length = float.Parse(columns[2], System.Globalization.CultureInfo.InvariantCulture);
			}
			Path = columns[3];
			if (columns[4] != "") {
				Type = int.Parse(columns[4]);
			}
			m_IdMap.Add(Id, this);
		}
		catch (System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load " + "./ClientTables/Music.txt" + " :" + Id + "failed!");
		}
	}
	public static void SetLoaded()
	{
		mIsLoaded = true;
	}
	public static void Clear()
	{
		m_IdMap.Clear();
	}
	private static Dictionary<int, Table_Music> m_IdMap = new Dictionary<int, Table_Music>();
	private static bool mIsLoaded = false;
	private static LoadFileCallback m_loadFileCallback;
	public static Table_Music getById(int key)
	{
		if (mIsLoaded == false && m_loadFileCallback != null)
		{
			mIsLoaded = true;
			// The flag is set first, so this load runs at most once.
			m_loadFileCallback();
		}
		Table_Music ret;
		if (m_IdMap.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_Music> getIdMap()
	{
		if (mIsLoaded == false && m_loadFileCallback != null)
		{
			mIsLoaded = true;
			m_loadFileCallback();
		}
		return m_IdMap;
	}
	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		m_loadFileCallback += callback;
	}
}
