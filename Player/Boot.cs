// The start: does Unity's part for the program. Builds the boot scene's objects, points the game at its server and steps the player loop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Boot
    {
        public const string DefaultGameServerUrl = "http://127.0.0.1:8661/sgame";
        // one frame of game time
        public const float FrameTime = 1f / 30f;

        public static GameObject UIRootObject { get; private set; }
        public static Camera UICameraObject { get; private set; }
        // the boot scene's root objects, in scene order
        public static readonly List<GameObject> SceneObjects = new List<GameObject>();

        static MeterListener s_http;
        static int s_activeRequests, s_idlePoolThreads;

        // the game server named by the setting GAME_SERVER_URL
        public static string GameServerUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
                return string.IsNullOrEmpty(url) ? DefaultGameServerUrl : url;
            }
        }

        /// <summary>
        /// Loads the boot scene as Unity would: every object is built with its serialized fields while
        /// inactive, then the objects wake (Awake, OnEnable) in scene order, then the first frames run
        /// Start, which loads the tables and opens the first window.
        /// </summary>
        public static void Start()
        {
            LogicConst.sgame_addr = GameServerUrl;
            WatchHttp();
            s_idlePoolThreads = PoolThreadsBusy();
            SceneObjects.Clear();

            // UI Root (UIRoot, UIRootAdapter) with its child Camera-UI (Camera, UICamera): the NGUI camera
            // looks down +z at the root's plane, one world unit per half screen height.
            GameObject uiRoot = Inactive("UI Root");
            uiRoot.layer = 5;
            uiRoot.AddComponent<UIRoot>();
            uiRoot.AddComponent<UIRootAdapter>();
            var camGo = new GameObject("Camera-UI") { layer = 5 };
            camGo.transform.SetParent(uiRoot.transform, false);
            Camera cam = camGo.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 1f;
            cam.nearClipPlane = -10f;
            cam.farClipPlane = 10f;
            camGo.AddComponent<UICamera>();
            UIRootObject = uiRoot;
            UICameraObject = cam;

            Inactive("NativeBridge").AddComponent<NativeBridge>();
            Inactive("PopUpMsgManager").AddComponent<PopUpMsgManager>();
            TouchObjects();
            JoystickObjects();
            Inactive("GameManager").AddComponent<GameManager>();
            Inactive("LocalMusicManager").AddComponent<LocalMusicManager>();
            Inactive("AndroidSplash").AddComponent<AndroidSplash>();
            DebugObjects();

            // The game's scenes load in Single mode and the tree keeps only some boot objects itself (TouchManagerImp,
            // JoystickManagerImp, PopUpMsgManager, LocalMusicManager); the boot scene (UI Root and the windows under it,
            // GameManager, NativeBridge) stays under every scene, so all of it is kept.
            foreach (GameObject go in SceneObjects) UnityEngine.Object.DontDestroyOnLoad(go);
            foreach (GameObject go in SceneObjects) go.SetActive(true);
            Run(1f);
        }

        // TouchManagerImp with the gesture recognizers beside it that send it OnTap/OnDrag/OnPinch
        static void TouchObjects()
        {
            Inactive("FingerGestures").AddComponent<FingerGestures>();
            GameObject touch = Inactive("TouchManagerImp");
            touch.AddComponent<TouchManagerImp>();
            touch.AddComponent<TapRecognizer>();
            touch.AddComponent<DragRecognizer>();
            touch.AddComponent<PinchRecognizer>();
        }

        // JoystickManagerImp and its knob, which reports to OnJoyStickEvent(type, x, y) (starts hidden; the TD HUD does not use it)
        static void JoystickObjects()
        {
            GameObject manager = Inactive("JoystickManagerImp");
            JoystickManagerImp imp = manager.AddComponent<JoystickManagerImp>();
            var stick = new GameObject("JoyStick");
            stick.transform.SetParent(manager.transform, false);
            imp._joystick = stick.AddComponent<JoyStick2>();
            imp._joystick.m_func = new EventDelegate(imp, "OnJoyStickEvent");
        }

        // DebugInfo and the FPS label under its RootObj, which shows only with LogicConst.showDebugInfo (off in this release)
        static void DebugObjects()
        {
            DebugInfo info = Inactive("DebugInfo").AddComponent<DebugInfo>();
            info.RootObj = new GameObject("Root");
            info.RootObj.transform.SetParent(info.transform, false);
            info.FpsLabel = info.RootObj.AddComponent<UILabel>();
        }

        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            SceneObjects.Add(go);
            return go;
        }

        /// <summary>
        /// Runs frames covering the given game time. After each frame, while HTTP requests are out,
        /// real time passes (up to 10 s) so their answers reach the loop as they would on a device.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames && !EngineLoop.IsQuitting; i++) Frame();
        }

        public static void Frame()
        {
            EngineLoop.Step(FrameTime);
            var waited = Stopwatch.StartNew();
            Thread.Sleep(1);
            while (Busy(waited.ElapsedMilliseconds)) Thread.Sleep(2);
        }

        // HTTP requests in flight (up to 10 s), or work on the thread pool, where an HTTP call starts (up to 1 s)
        static bool Busy(long waited)
        {
            if (waited >= 10000) return false;
            if (Volatile.Read(ref s_activeRequests) > 0) return true;
            return waited < 1000 && (ThreadPool.PendingWorkItemCount > 0 || PoolThreadsBusy() > s_idlePoolThreads);
        }

        static int PoolThreadsBusy()
        {
            ThreadPool.GetMaxThreads(out int max, out _);
            ThreadPool.GetAvailableThreads(out int free, out _);
            return max - free;
        }

        // counts the HTTP requests in flight (the runtime's http.client.active_requests instrument)
        static void WatchHttp()
        {
            if (s_http != null) return;
            s_http = new MeterListener();
            s_http.InstrumentPublished = (inst, l) =>
            {
                if (inst.Meter.Name == "System.Net.Http" && inst.Name == "http.client.active_requests") l.EnableMeasurementEvents(inst);
            };
            s_http.SetMeasurementEventCallback<long>((inst, value, tags, state) => Interlocked.Add(ref s_activeRequests, (int)value));
            s_http.Start();
        }
    }
}
