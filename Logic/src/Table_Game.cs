/*
 * Holds one game setting row per Id, parsed from 25 string columns, and stores each parsed row in
 * a static dictionary keyed by Id. Load writes columns 0 to 11 and 24 into scalar fields and
 * columns 12 to 23 into three fixed arrays. getById and getIdMap run the registered file callback
 * once, on first use, unless SetLoaded ran first. The ByIndex accessors read the arrays with
 * bounds checks.
 */
using System;
using System.Collections.Generic;
public class Table_Game : Table
{
	[TableMemberAttribute(0, true, false)]
	public	int		Id;
	[TableMemberAttribute(1, false, false)]
	public	string		Desc;
	[TableMemberAttribute(2, false, false)]
	public	bool		IsOpen;
	[TableMemberAttribute(3, false, false)]
	public	int		ModeCount;
	[TableMemberAttribute(4, false, false)]
	public	string		MinGameTime;
	[TableMemberAttribute(5, false, false)]
	public	int		FreeLevels;
	[TableMemberAttribute(6, false, false)]
	public	int		DailyChallengeCount;
	[TableMemberAttribute(7, false, false)]
	public	int		DailyGameCount;
	[TableMemberAttribute(8, false, false)]
	public	int		DailyMaxGameCount;
	[TableMemberAttribute(9, false, false)]
	public	int		ChallengeUseDiamond;
	[TableMemberAttribute(10, false, false)]
	public	int		ChallengeUseCoin;
	[TableMemberAttribute(11, false, false)]
	public	int		UseCoinChallengeCount;
	/// <summary>
	/// Filled from columns 12 to 14; unlike the scalar fields, the three arrays carry no column
	/// attribute.
	/// </summary>
	public	int[]	AssistUseDiamond_ = new int[3];
	public	string[]	EvaluateReward_ = new string[6];
	public	string[]	RankReward_ = new string[3];
	[TableMemberAttribute(24, false, false)]
	public	int		ProfessionType;
	/// <summary>
	/// A blank numeric column keeps the default 0 or false, while text columns are copied as is, so
	/// a blank Desc or reward stays an empty string. A failure at any column, including fewer than
	/// 25 columns or a repeated Id, is caught and logged with the Id read so far.
	/// </summary>
	public void Load(List<string> columns)
	{
		try
		{
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			Desc = columns[1];
			if (columns[2] != "") {
				// True only when the column holds exactly 1.
				IsOpen = int.Parse(columns[2])==1;
			}
			if (columns[3] != "") {
				ModeCount = int.Parse(columns[3]);
			}
			MinGameTime = columns[4];
			if (columns[5] != "") {
				FreeLevels = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				DailyChallengeCount = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				DailyGameCount = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				DailyMaxGameCount = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				ChallengeUseDiamond = int.Parse(columns[9]);
			}
			if (columns[10] != "") {
				ChallengeUseCoin = int.Parse(columns[10]);
			}
			if (columns[11] != "") {
				UseCoinChallengeCount = int.Parse(columns[11]);
			}
			if (columns[12] != "") {
				AssistUseDiamond_[0] = int.Parse(columns[12]);
			}
			if (columns[13] != "") {
				AssistUseDiamond_[1] = int.Parse(columns[13]);
			}
			if (columns[14] != "") {
				AssistUseDiamond_[2] = int.Parse(columns[14]);
			}
			// Columns 15 to 20 map to indices 0 to 5, and columns 21 to 23 map to RankReward_ 0 to
			// 2.
			EvaluateReward_[0] = columns[15];
			EvaluateReward_[1] = columns[16];
			EvaluateReward_[2] = columns[17];
			EvaluateReward_[3] = columns[18];
			EvaluateReward_[4] = columns[19];
			EvaluateReward_[5] = columns[20];
			RankReward_[0] = columns[21];
			RankReward_[1] = columns[22];
			RankReward_[2] = columns[23];
			if (columns[24] != "") {
				ProfessionType = int.Parse(columns[24]);
			}
			// Because the add comes last, a row is registered only when every column parsed.
			m_IdMap.Add(Id, this);
		}
		catch (System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load " + "./PublicTables/Game.txt" + " :" + Id + "failed!");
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
	private static Dictionary<int, Table_Game> m_IdMap = new Dictionary<int, Table_Game>();
	private static bool mIsLoaded = false;
	private static LoadFileCallback m_loadFileCallback;
	public static Table_Game getById(int key)
	{
		if (mIsLoaded == false && m_loadFileCallback != null)
		{
			mIsLoaded = true;
			m_loadFileCallback();
		}
		Table_Game ret;
		if (m_IdMap.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_Game> getIdMap()
	{
		if (mIsLoaded == false && m_loadFileCallback != null)
		{
			// The flag is set before loading, so a lookup inside the callback does not reload;
			// with no callback registered, the flag stays false and the current map is returned.
			mIsLoaded = true;
			m_loadFileCallback();
		}
		return m_IdMap;
	}
	public int GetAssistUseDiamond_Count()
	{
		return 3;
	}
	public int getAssistUseDiamond_ByIndex(int idx)
	{
		if (0 <= idx && idx < 3)
		{
			return AssistUseDiamond_[idx];
		}
		return -1;
	}
	public int GetEvaluateReward_Count()
	{
		return 6;
	}
	public string getEvaluateReward_ByIndex(int idx)
	{
		if (0 <= idx && idx < 6)
		{
			return EvaluateReward_[idx];
		}
		// Index 6 or -1 returns an empty string, not null.
		return "";
	}
	public int GetRankReward_Count()
	{
		return 3;
	}
	public string getRankReward_ByIndex(int idx)
	{
		if (0 <= idx && idx < 3)
		{
			return RankReward_[idx];
		}
		return "";
	}
	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		// += chains callbacks, so every registered one runs, in order, on the lazy load.
		m_loadFileCallback += callback;
	}
}
