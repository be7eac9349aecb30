/*
 * Holds one tower row per Id, read from a list of column strings, and keeps each successfully
 * loaded row in a static map keyed by Id. Load fills the fields and registers the row, while
 * getById and getIdMap run the registered load callback on first use unless a load was already
 * marked. SetLoaded suppresses that lazy call, and Clear empties the map.
 */
using System;
using System.Collections.Generic;
public class Table_AttackTower : Table
{
	[TableMemberAttribute(0, true, false)]
	public	int		Id;
	[TableMemberAttribute(1, false, false)]
	public	string		Name;
	[TableMemberAttribute(2, false, false)]
	public	int		Hp;
	[TableMemberAttribute(3, false, false)]
	public	float		MoveSpeed;
	[TableMemberAttribute(4, false, false)]
	public	int		Attack;
	[TableMemberAttribute(5, false, false)]
	public	int		Defense;
	[TableMemberAttribute(6, false, false)]
	public	bool		InVisiable;
	public	int[]	AddAttackLevel_ = new int[2];
	public	int[]	AddDefenseLevel_ = new int[2];
	/// <summary>
	/// A blank numeric column leaves its field at the default (0, 0f or false). Any exception, such
	/// as a bad number, too few columns or an Id already in the map, is caught and logged, and the
	/// row is not added.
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
				Hp = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				// Invariant culture makes "2.5" parse as 2.5 under any device locale.
				MoveSpeed = float.Parse(columns[3], System.Globalization.CultureInfo.InvariantCulture);
			}
			if (columns[4] != "") {
				Attack = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				Defense = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				// Only the value 1 gives true; 0 or 2 give false.
				InVisiable = int.Parse(columns[6])==1;
			}
			if (columns[7] != "") {
				AddAttackLevel_[0] = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				AddAttackLevel_[1] = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				AddDefenseLevel_[0] = int.Parse(columns[9]);
			}
			if (columns[10] != "") {
				AddDefenseLevel_[1] = int.Parse(columns[10]);
			}
			m_IdMap.Add(Id, this);
		}
		catch (System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load " + "./ClientTables/AttackTower.txt" + " :" + Id + "failed!");
		}
	}
	public static void SetLoaded()
	{
		mIsLoaded = true;
	}
	/// <summary>
	/// mIsLoaded is left as is, so a later lookup does not run the callback again.
	/// </summary>
	public static void Clear()
	{
		m_IdMap.Clear();
	}
	private static Dictionary<int, Table_AttackTower> m_IdMap = new Dictionary<int, Table_AttackTower>();
	private static bool mIsLoaded = false;
	private static LoadFileCallback m_loadFileCallback;
	public static Table_AttackTower getById(int key)
	{
		if (mIsLoaded == false && m_loadFileCallback != null)
		{
			// Set before the callback runs, so a lookup made during loading does not start it
			// again.
			mIsLoaded = true;
			m_loadFileCallback();
		}
		Table_AttackTower ret;
		if (m_IdMap.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_AttackTower> getIdMap()
	{
		if (mIsLoaded == false && m_loadFileCallback != null)
		{
			mIsLoaded = true;
			m_loadFileCallback();
		}
		return m_IdMap;
	}
	public int GetAddAttackLevel_Count()
	{
		return 2;
	}
	public int getAddAttackLevel_ByIndex(int idx)
	{
		// Indexes outside 0..1 return -1 instead of throwing.
		if (0 <= idx && idx < 2)
		{
			return AddAttackLevel_[idx];
		}
		return -1;
	}
	public int GetAddDefenseLevel_Count()
	{
		return 2;
	}
	public int getAddDefenseLevel_ByIndex(int idx)
	{
		if (0 <= idx && idx < 2)
		{
			return AddDefenseLevel_[idx];
		}
		return -1;
	}
	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		m_loadFileCallback += callback;
	}
}
