/*
 * Holds the scene block table as one object per row in a static dictionary keyed by Id. Load fills
 * a row from its column strings and registers it. getById and getIdMap run the registered load
 * callback the first time either is called while not yet loaded, then read from the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Table_SceneBlock:Table
{

	[TableMemberAttribute(0,true,false)]
	public System.Int32 Id;

	[TableMemberAttribute(2,false,false)]
	public System.Single BlockWidth;

	[TableMemberAttribute(3,false,false)]
	public System.Single BlockHeight;

	[TableMemberAttribute(4,false,false)]
	public System.Int32 WidthCount;

	[TableMemberAttribute(5,false,false)]
	public System.Int32 HeightCount;

	/// <summary>
	/// Column 1 is never read, and an empty cell leaves its field at 0. A failed parse, a row with
	/// fewer than six entries or a duplicate Id throws before or at Add, so the row is logged and
	/// left out of the dictionary.
	/// </summary>
	public void Load(List<string> columns)
	{
		try
		{
			if(columns[0] !="")
				this.Id = int.Parse(columns[0]);

			if(columns[2] !="")
				this.BlockWidth = float.Parse(columns[2], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[3] !="")
				this.BlockHeight = float.Parse(columns[3], System.Globalization.CultureInfo.InvariantCulture);

			if(columns[4] !="")
				this.WidthCount = int.Parse(columns[4]);

			if(columns[5] !="")
				this.HeightCount = int.Parse(columns[5]);

			_SceneBlock_dic.Add(Id,this);
		}
		catch(System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load ./PublicTables/scene/SceneBlock.txt :"+Id+"failed!");
		}
	} // end of func: Load

	static Dictionary<int, Table_SceneBlock> _SceneBlock_dic = new Dictionary<int, Table_SceneBlock>();
	static bool _loaded = false;

	public static void SetLoaded()
	{
		_loaded = true;
	}

	public static void Clear()
	{
		_SceneBlock_dic.Clear();
	}


	static LoadFileCallback _callback;

	public static Table_SceneBlock getById( int  key ) 
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}

		Table_SceneBlock ret;
		if(_SceneBlock_dic.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	
	public static Dictionary<int, Table_SceneBlock> getIdMap()
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}
		return _SceneBlock_dic;
	}

	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		_callback += callback;
	}
	
}

// end of Table_SceneBlock
