/*
 * Texts of the string dictionary are kept in one static map by Id. Load parses a row and adds it
 * to the map. The getters run the registered load callbacks once, on first use, unless SetLoaded
 * came first. Clear drops the rows but does not reset the flag.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One text of the string dictionary; {0}.. mark where StrDictionary.GetStr fills its arguments.
/// </summary>
public class Table_StrDictionary:Table
{

	[TableMemberAttribute(0,true,false)]
	public System.Int32 Id;

	[TableMemberAttribute(1,false,false)]
	public System.String Content;

	public void Load(List<string> columns)
	{
		try
		{
			if(columns[0] !="")
				this.Id = int.Parse(columns[0]);

			this.Content = columns[1];

			_StrDictionary_dic.Add(Id,this);
		}
		catch(System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load ./ClientTables/StrDictionary.txt :"+Id+"failed!");
		}
	} // end of func: Load

	static Dictionary<int, Table_StrDictionary> _StrDictionary_dic = new Dictionary<int, Table_StrDictionary>();
	static bool _loaded = false;

	public static void SetLoaded()
	{
		_loaded = true;
	}

	public static void Clear()
	{
		_StrDictionary_dic.Clear();
	}


	static LoadFileCallback _callback;

	public static Table_StrDictionary getById( int  key ) 
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			// The flag is set before the callbacks run, so a lookup made from inside a callback
			// does not start them again.
			_callback();
		}

		Table_StrDictionary ret;
		if(_StrDictionary_dic.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	
	public static Dictionary<int, Table_StrDictionary> getIdMap()
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}
		return _StrDictionary_dic;
	}

	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		// Callbacks combine with +=, so each one registered runs, in the order it was added, on
		// the single lazy load.
		_callback += callback;
	}
	
}

// end of Table_StrDictionary
