/*
 * Plain data holders for a ranking, marked with numbered ProtoMember attributes for serialization.
 * DynamicRankData pairs a rank type with a DynamicRankExtData, which holds a list of bare
 * uuid/score entries and a list of fuller per-player records. None of these classes sorts or ranks
 * anything; they only hold and reset values.
 */
using System.Collections.Generic;

using hcore;

public class dynamic_rank_data
{
    public static void Init()
    {

    }
};
public class DynamicRankPlayerData
{
	[ProtoMember(1, false)]
    public string uuid;
    [ProtoMember(2, false)]
    public int score = 0;

	public DynamicRankPlayerData()
	{
	}

	public DynamicRankPlayerData(string uuid, int score)
	{
		this.uuid = uuid;
		this.score = score;
	}

    /// <summary>
    /// Resets to an empty uuid and a zero score so the instance can be reused.
    /// </summary>
    public void clear()
    {
        this.uuid = "";
        this.score = 0;
    }
}

public class DynamicRankFullPlayerData
{
    [ProtoMember(1, false)]
    public string uuid;
    [ProtoMember(2, false)]
    public string name;
    [ProtoMember(3, false)]
    public byte sex = 0;
	/// <summary>
	/// The tags go from 3 to 5, then to 9 and 12. Each field keeps its own number, whatever its
	/// position in the class.
	/// </summary>
	[ProtoMember(5, false)]
    public int score = 0;
    [ProtoMember(6, false)]
    public long time = 0;
	[ProtoMember(9, false)]
    public int data1 = 0;
	[ProtoMember(10, false)]
    public int data2 = 0;

	[ProtoMember(12, false)]
    public byte subType = 0;

	public DynamicRankFullPlayerData()
	{
	}

	public DynamicRankFullPlayerData(string uuid, string name, byte sex, int score, long time, int data1, int data2, byte subType)
	{
		this.uuid = uuid;
		this.name = name;
		this.sex = sex;
		this.score = score;
		this.time = time;
		this.data1 = data1;
		this.data2 = data2;

		this.subType = subType;
	}

    public void clear()
    {
        this.uuid = "";
		this.sex = 0;
        this.score = 0;
		this.time = 0;
		this.data1 = 0;
		this.data2 = 0;
		this.subType = 0;
    }
}

public class DynamicRankExtData
{
	[ProtoMember(1, false)]
	public List<DynamicRankPlayerData> scores = new List<DynamicRankPlayerData>();

	[ProtoMember(2, false)]
	public List<DynamicRankFullPlayerData> ranks = new List<DynamicRankFullPlayerData>();

	public DynamicRankExtData()
	{
		
	}

	/// <summary>
	/// Stores the caller's list objects, not copies. Changes made through either reference show up
	/// in both, and clear() here empties the caller's lists.
	/// </summary>
	public DynamicRankExtData(List<DynamicRankPlayerData> scores, List<DynamicRankFullPlayerData> ranks)
	{
		this.scores = scores;
		this.ranks = ranks;
	}

	public void clear()
	{
		scores.Clear();
		ranks.Clear();
	}
}

public class DynamicRankData
{
	[ProtoMember(1, false)]
    public int rankType = 0;

	[ProtoMember(2, true)]
	public DynamicRankExtData rankData = new DynamicRankExtData();

	public DynamicRankData()
	{
		
	}

	public DynamicRankData(int rankType, DynamicRankExtData rankData)
	{
		this.rankType = rankType;
		this.rankData = rankData;
	}

	public void clear()
	{
		rankType = 0;
	}
}
