/*
 * Window settings rows are keyed by window name in one static map. Load turns the 0/1 columns into
 * flags and adds the row. The getters run the registered callbacks once, on first use, unless
 * SetLoaded was called. Clear empties the map and leaves the loaded flag unchanged.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One window of the client UI, keyed by its name (the window class and its view Resources/UI/&lt;Name&gt;).
/// </summary>
public class Table_UIWnd:Table
{

	[TableMemberAttribute(0,true,false)]
	public System.String Name;

	[TableMemberAttribute(1,false,false)]
	public System.Boolean IsFullScreen;

	[TableMemberAttribute(2,false,false)]
	public System.Boolean HideMainCamera;

	[TableMemberAttribute(3,false,false)]
	public System.Boolean IsBlurBG;

	[TableMemberAttribute(4,false,false)]
	public System.Boolean IsSceneWnd;

	public void Load(List<string> columns)
	{
		try
		{
			this.Name = columns[0];

			// A flag is true only when its cell parses to 1. So "2" gives false, a blank cell
			// keeps false, and text that is not a number throws into the catch.
			if(columns[1] !="")
				this.IsFullScreen = int.Parse(columns[1])==1;

			if(columns[2] !="")
				this.HideMainCamera = int.Parse(columns[2])==1;

			if(columns[3] !="")
				this.IsBlurBG = int.Parse(columns[3])==1;

			if(columns[4] !="")
				this.IsSceneWnd = int.Parse(columns[4])==1;

			// A name that is already in the map makes Add throw, so the later row is only logged.
			_UIWnd_dic.Add(Name,this);
		}
		catch(System.Exception e)
		{
			hcore.LogSystem<LogicLog>.Error("load ./ClientTables/UIWnd.txt :"+Name+"failed!");
		}
	} // end of func: Load

	static Dictionary<string, Table_UIWnd> _UIWnd_dic = new Dictionary<string, Table_UIWnd>();
	static bool _loaded = false;

	public static void SetLoaded()
	{
		_loaded = true;
	}

	public static void Clear()
	{
		_UIWnd_dic.Clear();
	}


	static LoadFileCallback _callback;

	/// <summary>
	/// Dictionary lookup throws on a null key, so getById(null) throws rather than returning null.
	/// </summary>
	public static Table_UIWnd getById( string  key ) 
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}

		Table_UIWnd ret;
		if(_UIWnd_dic.TryGetValue(key, out ret))
		{
			return ret;
		}
		return null;
	}
	
	public static Dictionary<string, Table_UIWnd> getIdMap()
	{
		if(!_loaded && _callback != null)
		{
			_loaded = true;
			_callback();
		}
		return _UIWnd_dic;
	}

	public static void SetLoadFileCallback(LoadFileCallback callback)
	{
		_callback += callback;
	}
	
}

// end of Table_UIWnd
