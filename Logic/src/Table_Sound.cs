/*
 * Holds the sound table as one object per row in a static dictionary keyed by Id. Load parses
 * fourteen columns into typed fields and registers the row. Lookups run the combined load callback
 * once on first use unless SetLoaded came first. Clear empties the rows without resetting the
 * loaded flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Table_Sound:Table
{

	[TableMemberAttribute(0,true,false)]
	public System.Int32 Id;

	[TableMemberAttribute(1,false,false)]
	public System.String Desc;

	[TableMemberAttribute(2,false,false)]
	public System.String Name;

	[TableMemberAttribute(3,false,false)]
	public System.String FullPathName;

	[TableMemberAttribute(4,false,false)]
	public System.Single PanLevel;

	[TableMemberAttribute(5,false,false)]
	public System.Single Volume;

	[TableMemberAttribute(6,false,false)]
	public System.Single MinDistance;

	[TableMemberAttribute(7,false,false)]
	public System.Single Spread;

	[TableMemberAttribute(8,false,false)]
	public System.Boolean IsLoop;

	[TableMemberAttribute(9,false,false)]
	public System.Single Delay;

	[TableMemberAttribute(10,false,false)]
	public System.Single FadeInTime;

	[TableMemberAttribute(11,false,false)]
	public System.Single FadeOutTime;

	[TableMemberAttribute(12,false,false)]
	public System.Int32 CurMaxPlayingCount;

	[TableMemberAttribute(13,false,false)]
	public System.Int32 Priority;

	/// <summary>
	/// Reads columns 0 to 13, so a row needs at least fourteen entries; a shorter row throws and is
	/// only logged.
	/// </summary>
	public void Load(List<string> columns)
	{
		try
		{
			if(columns[0] !="")
				this.Id = int.Parse(columns[0]);

			this.Desc = columns[1];

			this.Name = columns[2];

			this.FullPathName = columns[3];

			// Floats are parsed with the invariant culture, so "0.5" reads as one half whatever
			// the system locale.
			if(columns[4] !="")
				this.PanLevel = float.Parse(columns[4], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[5] !="")
				this.Volume = float.Parse(columns[5], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[6] !="")
				this.MinDistance = float.Parse(columns[6], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[7] !="")
				this.Spread = float.Parse(columns[7], System.Globalization.CultureInfo.InvariantCulture);

			// Only "1" makes the sound loop; any other integer gives false.
			if(columns[8] !="")
				this.IsLoop = int.Parse(columns[8])==1;

			if(columns[9] !="")
				this.Delay = float.Parse(columns[9], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[10] !="")
				this.FadeInTime = float.Parse(columns[10], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[11] !="")
				this.FadeOutTime = float.Parse(columns[11], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[12] !="")
				this.CurMaxPlayingCount = int.Parse(columns[12]);

			if(columns[13] !="")
				this.Priority = int.Parse(columns[13]);

			_Sound_dic.Add(Id,this);
		}
		catch(System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load ./ClientTables/Sound.txt :"+Id+"failed!");
		}
	} // end of func: Load

	static Dictionary<int, Table_Sound> _Sound_dic = new Dictionary<int, Table_Sound>();
	static bool _loaded = false;

	public static void SetLoaded()
	{
		_loaded = true;
	}

	/// <summary>
	/// _loaded is left as it is, so after Clear the lookups will not run the callback again, and
	/// they find nothing until Load is called once more.
	/// </summary>
	public static void Clear()
	{
		_Sound_dic.Clear();
	}


	static LoadFileCallback _callback;

	public static Table_Sound getById( int  key ) 
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}

		Table_Sound ret;
		if(_Sound_dic.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	
	/// <summary>
	/// Returns the live dictionary itself, not a copy, so changes a caller makes to it change the
	/// table.
	/// </summary>
	public static Dictionary<int, Table_Sound> getIdMap()
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}
		return _Sound_dic;
	}

	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		// += combines delegates, so each registered callback stays and all of them run, in
		// registration order, on the first lookup.
		_callback += callback;
	}
	
}

// end of Table_Sound
