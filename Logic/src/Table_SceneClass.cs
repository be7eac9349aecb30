/*
 * Holds the scene class table as one object per row in a static dictionary keyed by Id, filled by
 * Load from column strings 0 through 9. getById and getIdMap trigger the registered load callback
 * once if nothing has marked the table loaded, and SetLoaded suppresses that step entirely.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Table_SceneClass:Table
{

	[TableMemberAttribute(0,true,false)]
	public System.Int32 Id;

	[TableMemberAttribute(1,false,false)]
	public System.String Name;

	[TableMemberAttribute(2,false,false)]
	public System.Int32 Type;

	[TableMemberAttribute(3,false,false)]
	public System.Int32 SceneId;

	[TableMemberAttribute(4,false,false)]
	public System.String Routines;

	[TableMemberAttribute(5,false,false)]
	public System.Boolean ShareScriptState;

	[TableMemberAttribute(6,false,false)]
	public System.Int32 ScriptId;

	[TableMemberAttribute(7,false,false)]
	public System.Int32 MaxPlayerCount;

	[TableMemberAttribute(8,false,false)]
	public System.Int32 SceneRuleId;

	[TableMemberAttribute(9,false,false)]
	public System.Int32 LifeTime;

	public void Load(List<string> columns)
	{
		try
		{
			if(columns[0] !="")
				this.Id = int.Parse(columns[0]);

			// Name and Routines are copied without the empty check, so an empty cell is stored as
			// is rather than skipped.
			this.Name = columns[1];

			if(columns[2] !="")
				this.Type = int.Parse(columns[2]);

			if(columns[3] !="")
				this.SceneId = int.Parse(columns[3]);

			this.Routines = columns[4];

			// The cell is parsed as an int and compared with 1: "1" gives true, "0" or "2" give
			// false, and text such as "true" throws, so the row is dropped.
			if(columns[5] !="")
				this.ShareScriptState = int.Parse(columns[5])==1;

			if(columns[6] !="")
				this.ScriptId = int.Parse(columns[6]);

			if(columns[7] !="")
				this.MaxPlayerCount = int.Parse(columns[7]);

			if(columns[8] !="")
				this.SceneRuleId = int.Parse(columns[8]);

			if(columns[9] !="")
				this.LifeTime = int.Parse(columns[9]);

			_SceneClass_dic.Add(Id,this);
		}
		catch(System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load ./PublicTables/scene/SceneClass.txt :"+Id+"failed!");
		}
	} // end of func: Load

	static Dictionary<int, Table_SceneClass> _SceneClass_dic = new Dictionary<int, Table_SceneClass>();
	static bool _loaded = false;

	public static void SetLoaded()
	{
		_loaded = true;
	}

	public static void Clear()
	{
		_SceneClass_dic.Clear();
	}


	static LoadFileCallback _callback;

	public static Table_SceneClass getById( int  key ) 
	{
		if(!_loaded && _callback != null)
		{
			// _loaded is set before the callback runs, so a lookup made from inside the callback
			// does not start loading again.
			_loaded = true;
			_callback();
		}

		Table_SceneClass ret;
		if(_SceneClass_dic.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	
	public static Dictionary<int, Table_SceneClass> getIdMap()
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}
		return _SceneClass_dic;
	}

	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		_callback += callback;
	}
	
}

// end of Table_SceneClass
