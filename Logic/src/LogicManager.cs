/*
 * At load, registers the CSV table configs: three fixed ones here, then the generated list in
 * table.init. It also points StreamingAssetsManager at LogicConst.ResUrl. A constructed instance
 * becomes the static Instance and subscribes to MainLogic's stop and update callbacks.
 */
using FrameWork;
using FrameWork.Module;
using FrameWork.Event;
using hcore;
using UnityEngine;

public class LogicManager
{
    bool mAppStopped = false;
    private static LogicManager _instance;
    public static LogicManager Instance
    {
        // Stays null until an instance is constructed; the last one constructed wins.
        get { return LogicManager._instance; }
    }

    public LogicManager()
    {
        _instance = this;
        MainLogic.OnAppStopped += AppStopped;
        MainLogic.OnUpdate += OnUpdate;
    }

    [InitOnLoad]
    private static void InitOnLoad()
    {
        InitTables();
        StreamingAssetsManager.remoteUrl = LogicConst.ResUrl;
        
    }

	private static void InitTables()
    {
        // Clearing first means a repeated run rebuilds the list instead of adding to it.
        TableManager.configs.Clear();
        TableManager.AddTable(new BaseCsvConfig<Table_UIWnd>("Table/UIWnd"));
        TableManager.AddTable(new BaseCsvConfig<Table_StrDictionary>("Table/StrDictionary"));
        TableManager.AddTable(new BaseCsvConfig<Table_Constant>("Table/Constant"));
        
		// 初始化动态生成的表格
        table.init();
    }

    private void AppStopped()
    {
        // E_AppStoped is dispatched before the stopped flag is set.
        EventManager.DispatchEvent(new E_AppStoped());
        mAppStopped = true;
    }

    private void OnUpdate()
    {
        if (mAppStopped)
        { }
    }
}
