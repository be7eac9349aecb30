using System;
using System.Collections.Generic;
/// <summary>
/// One row of the DefenseTower table: a tower type the player can build, its cost, its level-up
/// steps (levels 2 and 3) and what selling it returns at levels 1 to 3.
/// </summary>
public class Table_DefenseTower : Table
{
	[TableMemberAttribute(0, true, false)]
	public	int		Id;
	[TableMemberAttribute(1, false, false)]
	public	string		Name;
	[TableMemberAttribute(2, false, false)]
	public	float		Range;
	[TableMemberAttribute(3, false, false)]
	public	float		AttackTime;
	[TableMemberAttribute(4, false, false)]
	public	int		Attack;
	[TableMemberAttribute(5, false, false)]
	public	int		Resource;
	[TableMemberAttribute(6, false, false)]
	public	int		DescStrId;
	/// <summary>
	/// Columns 7 and 8: the cost of reaching level 2 and level 3.
	/// </summary>
	public	int[]	LevelUpResource_ = new int[2];
	/// <summary>
	/// Columns 9 and 10: the attack added at level 2 and level 3.
	/// </summary>
	public	int[]	AddAttackLevel_ = new int[2];
	/// <summary>
	/// Columns 11 to 13: the resource returned by selling at level 1, 2 and 3.
	/// </summary>
	public	int[]	SellOutResource_ = new int[3];
	public void Load(List<string> columns)
	{
		try
		{
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			Name = columns[1];
			if (columns[2] != "") {
				Range = float.Parse(columns[2], System.Globalization.CultureInfo.InvariantCulture);
			}
			if (columns[3] != "") {
				AttackTime = float.Parse(columns[3], System.Globalization.CultureInfo.InvariantCulture);
			}
			if (columns[4] != "") {
				Attack = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				Resource = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				DescStrId = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				LevelUpResource_[0] = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				LevelUpResource_[1] = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				AddAttackLevel_[0] = int.Parse(columns[9]);
			}
			if (columns[10] != "") {
				AddAttackLevel_[1] = int.Parse(columns[10]);
			}
			if (columns[11] != "") {
				SellOutResource_[0] = int.Parse(columns[11]);
			}
			if (columns[12] != "") {
				SellOutResource_[1] = int.Parse(columns[12]);
			}
			if (columns[13] != "") {
				SellOutResource_[2] = int.Parse(columns[13]);
			}
			m_IdMap.Add(Id, this);
		}
		catch (System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load " + "./ClientTables/DefenseTower.txt" + " :" + Id + "failed!");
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
	private static Dictionary<int, Table_DefenseTower> m_IdMap = new Dictionary<int, Table_DefenseTower>();
	private static bool mIsLoaded = false;
	private static LoadFileCallback m_loadFileCallback;
	public static Table_DefenseTower getById(int key)
	{
		if (mIsLoaded == false && m_loadFileCallback != null)
		{
			mIsLoaded = true;
			m_loadFileCallback();
		}
		Table_DefenseTower ret;
		if (m_IdMap.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_DefenseTower> getIdMap()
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
