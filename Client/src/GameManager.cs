/*
 * Boots the client. Awake names the app, hooks the post-start callback, routes framework logs to
 * the Unity console, runs the three InitOnLoad passes and registers the managers. Start then
 * initialises local streaming assets and loads the tables before it starts the app. The post-start
 * hook shows the login UI.
 */
using System;
using FrameWork.Event;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	private static bool s_isContinueHandleError = true;

	[InitOnLoad]
	private static void InitOnLoad()
	{
		EventManager.RegisterEventHandler<E_StopContinueHandleError>(OnStopContinueHandleError);
	}

	private void Awake()
	{
		MainApplication.AppName = "ryrs";
		// OnPostStarted is raised by MainApplication, not called here; it opens the login UI.
		MainApplication.OnPostStarted += OnPostStarted;
		Init();
	}

	public void Start()
	{
		StatisticUtils.Statistic("StartGame");
		// Any exception from the local-only init is held in e and checked only after
		// TableManager.Init completes, so the tables load even when that init failed.
		Singleton<StreamingAssetsManager>.instance.BeginInitLocalOnly(delegate(Exception e)
		{
			StatisticUtils.Statistic("LoadLocalResVer");
			TableManager.Init(delegate
			{
				if (e == null)
				{
					MainApplication.Instance.StartApp();
				}
				else
				{
					hcore.LogSystem<FrameworkLog>.Error("OnAppStarted BeginInitLocalOnly failure:" + e.Message);
				}
			});
		});
	}

	private void Init()
	{
		hcore.LogSystem<GameLog>.Info("MainApplication.OnAppInited");
		// Exceptions are both counted by StatisticMessage and written with LogError. Errors and
		// SceneLog or GameLog output go to Debug.Log, and every other sender is shown only when
		// FileLog.logAll is set.
		hcore.LogSystemBase.OnOutput += delegate(Type sender, hcore.Log_Type type, string msg)
		{
			if (hcore.Log_Type.Exception == type)
			{
				StatisticUtils.StatisticMessage(msg);
				Debug.LogError(msg);
			}
			else if (hcore.Log_Type.Error == type)
			{
				Debug.Log(msg);
			}
			else if (sender == typeof(SceneLog))
			{
				Debug.Log(msg);
			}
			else if (sender == typeof(GameLog))
			{
				Debug.Log(msg);
			}
			else if (FileLog.logAll)
			{
				Debug.Log(msg);
			}
		};
		// Unity-level exceptions are sent back into the framework log as errors together with
		// their stack trace.
		Application.logMessageReceived += Handler;
		new LogicManager();
		InitLogicOnLoad.Init();
		InitGameOnLoad.Init();
		InitClientOnLoad.Init();
		RegisterManager();
	}

	private void Handler(string logString, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
		{
			hcore.LogSystem<FrameworkLog>.Error("exception caught:" + logString + " stack:" + stackTrace);
		}
	}

	private void RegisterManager()
	{
		MainApplication.AddManager(new LoadingManager());
		MainApplication.AddManager(new PopUpManager());
		MainApplication.AddManager(new LoginManager());
	}

	private void OnPostStarted()
	{
		StatisticUtils.Statistic("ChangeLoginScene");
		UIBehavior.ShowUI<PrivateLoginUIBehavior>();
	}

	private static void OnStopContinueHandleError(E_StopContinueHandleError evt)
	{
		s_isContinueHandleError = false;
	}
}
