/*
 * Rows of the Constant table are kept in one static map by Id. Load parses one row into this
 * instance and adds it to the map. On their first call, getById and getIdMap run the callbacks
 * given to SetLoadFileCallback so the map can be filled on demand. SetLoaded skips that step.
 * Clear empties the map but leaves the flag as it is, so a later lookup does not refill it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One named number of the client, indexed by Id.
/// </summary>
public class Table_Constant:Table
{

	[TableMemberAttribute(0,true,false)]
	public System.Int32 Id;

	[TableMemberAttribute(1,false,false)]
	public System.String Desc;

	[TableMemberAttribute(2,false,false)]
	public System.Int32 Value;

	public void Load(List<string> columns)
	{
		try
		{
			// A blank cell leaves the field at 0. A cell that is not a number throws, and the
			// catch below logs it.
			if(columns[0] !="")
				this.Id = int.Parse(columns[0]);

			this.Desc = columns[1];

			if(columns[2] !="")
				this.Value = int.Parse(columns[2]);

			// A repeated Id makes Add throw, so the later row is only logged and the first one
			// stays in the map.
			_Constant_dic.Add(Id,this);
		}
		catch(System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load ./ClientTables/Constant.txt :"+Id+"failed!");
		}
	} // end of func: Load

	static Dictionary<int, Table_Constant> _Constant_dic = new Dictionary<int, Table_Constant>();
	static bool _loaded = false;

	public static void SetLoaded()
	{
		_loaded = true;
	}

	public static void Clear()
	{
		_Constant_dic.Clear();
	}


	static LoadFileCallback _callback;

	public static Table_Constant getById( int  key ) 
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}

		Table_Constant ret;
		if(_Constant_dic.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	
	public static Dictionary<int, Table_Constant> getIdMap()
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}
		return _Constant_dic;
	}

	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		_callback += callback;
	}
	
}

// end of Table_Constant
