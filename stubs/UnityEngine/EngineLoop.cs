// Stand-in for Unity's player loop: life-cycle messages, coroutines, Invoke timers, destroy queue and Time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedTime => time;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public partial class YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < m_Until;
	}
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal Func<bool> m_Wait;
		internal bool m_EndOfFrame, m_Done;
		internal int m_Frame;
	}
	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		internal void Complete() => isDone = true;
	}

	public static partial class EngineLoop
	{
		class InvokeEntry { public MonoBehaviour b; public string name; public float next, rate; }

		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();
		static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();

		// set by Application.Quit: the host stops stepping
		public static bool IsQuitting { get; set; }
		// Debug.Log* also write to the console
		public static bool LogToConsole { get; set; } = true;
		// run an action on the loop thread at the start of the next Step
		public static void Post(Action action) => s_Posted.Enqueue(action);

		static System.Threading.Thread s_LoopThread;
		internal static bool OnLoopThread => s_LoopThread == null || s_LoopThread == System.Threading.Thread.CurrentThread;

		public static void Step(float deltaTime)
		{
			s_LoopThread = System.Threading.Thread.CurrentThread;
			while (s_Posted.TryDequeue(out Action a))
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
			Time.unscaledDeltaTime = deltaTime;
			// deltaTime is used as given. Unity caps it at Time.maximumDeltaTime, so here one long
			// step moves Time.time, WaitForSeconds and Invoke timers forward by the full amount.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += deltaTime;
			// realtimeSinceStartup advances only by the stepped deltas, not by wall-clock time as
			// in Unity. So WaitForSecondsRealtime waits for the sum of Step arguments, ignoring
			// timeScale.
			Time.realtimeSinceStartup += deltaTime;
			Time.frameCount++;

			MonoBehaviour[] starts = s_StartQueue.ToArray();
			s_StartQueue.Clear();
			foreach (MonoBehaviour b in starts)
			{
				b.m_StartQueued = false;
				if (b.m_On && !b.m_Started && !b.m_Destroyed) { b.m_Started = true; Messages.Call(b, "Start"); }
			}
			// No FixedUpdate is ever sent, and fixedTime just mirrors time. Unity calls
			// FixedUpdate at fixed intervals and advances fixedTime in those steps.
			RunMessage("Update");
			RunInvokes();
			RunCoroutines(false);
			AudioSource.Tick(deltaTime);
			Video.VideoPlayer.Tick();
			RunMessage("LateUpdate");
			RunCoroutines(true);

			foreach (var d in s_DestroyQueue.ToArray())
				if (d.time <= Time.time) { s_DestroyQueue.Remove(d); DestroyNow(d.obj); }
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			GameObject.s_Live.RemoveAll(g => g.m_Destroyed);
		}

		static void RunMessage(string name)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_On && b.m_Started && !b.m_Destroyed) Messages.Call(b, name);
		}

		// destroys every object and resets the engine statics
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_Live.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
			GameObject.s_Live.Clear();
			s_Behaviours.Clear(); s_StartQueue.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear();
			while (s_Posted.TryDequeue(out _)) { }
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1; Time.frameCount = 0;
			IsQuitting = false; s_LoopThread = null;
			Application.ResetStatics();
			Resources.ClearCache();
			Input.ResetStatics();
			// Screen size goes back to a fixed 1280 by 720 on every Reset, whereas in Unity it
			// follows the actual window or display.
			Screen.width = 1280; Screen.height = 720;
			AudioSource.s_Playing.Clear();
			Video.VideoPlayer.s_Playing.Clear();
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b) { s_Behaviours.Add(b); Refresh(b); }
		}
		internal static void RegisterSilently(Component c)
		{
			if (c is MonoBehaviour b) s_Behaviours.Add(b);
		}

		// brings Awake/OnEnable/OnDisable in line with the object's active and enabled state
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.m_Destroyed || b.m_GameObject == null || !b.m_GameObject.IsLive) return;
			GameObject go = b.m_GameObject;
			bool active = go.activeInHierarchy;
			if (active && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Messages.Call(b, "Awake");
				if (b.m_Destroyed) return;
				active = go.activeInHierarchy;
			}
			bool on = active && b.m_Enabled;
			if (on && !b.m_On)
			{
				b.m_On = true;
				Messages.Call(b, "OnEnable");
				if (!b.m_Started && !b.m_StartQueued) { b.m_StartQueued = true; s_StartQueue.Add(b); }
			}
			else if (!on && b.m_On)
			{
				b.m_On = false;
				Messages.Call(b, "OnDisable");
				if (!go.activeInHierarchy) StopCoroutines(b, c => true);
			}
		}
		internal static void RefreshTree(GameObject root)
		{
			if (!root.IsLive) return;
			foreach (GameObject g in GameObject.WalkAll(root).ToArray())
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour b) Refresh(b);
		}

		internal static void QueueDestroy(Object obj, float t) => s_DestroyQueue.Add((obj, Time.time + t));

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				Transform p = go.transform.m_Parent;
				GameObject[] all = GameObject.WalkAll(go).ToArray();
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour b && b.m_On) { b.m_On = false; Messages.Call(b, "OnDisable"); }
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) Messages.Call(b, "OnDestroy");
						c.m_Destroyed = true;
					}
				foreach (GameObject g in all) g.m_Destroyed = true;
				if (p != null) p.m_Children.Remove(go.transform);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour b)
				{
					if (b.m_On) { b.m_On = false; Messages.Call(b, "OnDisable"); }
					if (b.m_Awoken && !b.m_Destroyed) Messages.Call(b, "OnDestroy");
				}
				comp.m_Destroyed = true;
				comp.m_GameObject?.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Root = routine, m_Frame = Time.frameCount };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in s_Coroutines) if (c.m_Owner == (object)owner && match(c)) c.m_Done = true;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
				if (endOfFrame != co.m_EndOfFrame) continue;
				if (!endOfFrame && co.m_Frame == Time.frameCount) continue;
				if (co.m_Wait != null && co.m_Wait()) continue;
				co.m_Wait = null; co.m_EndOfFrame = false; co.m_Frame = Time.frameCount;
				Advance(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
				IEnumerator e = co.m_Stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.m_Done = true; return; }
				if (!moved) { co.m_Stack.Pop(); continue; }
				object y = e.Current;
				switch (y)
				{
					case null: return;
					case WaitForSeconds w: { float until = Time.time + w.m_Seconds; co.m_Wait = () => Time.time < until; return; }
					case WaitForEndOfFrame _: co.m_EndOfFrame = true; return;
					case Coroutine c: co.m_Wait = () => !c.m_Done; return;
					case AsyncOperation op: co.m_Wait = () => !op.isDone; return;
					case IEnumerator nested: co.m_Stack.Push(nested); continue;
					default: return;
				}
			}
		}

		// ---- Invoke
		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { b = b, name = name, next = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour b, string name) => s_Invokes.RemoveAll(i => i.b == (object)b && (name == null || i.name == name));
		internal static bool IsInvoking(MonoBehaviour b, string name) => s_Invokes.Any(i => i.b == (object)b && (name == null || i.name == name));
		static void RunInvokes()
		{
			foreach (InvokeEntry i in s_Invokes.ToArray())
			{
				if (i.b.m_Destroyed) { s_Invokes.Remove(i); continue; }
				if (Time.time < i.next || !s_Invokes.Contains(i)) continue;
				if (i.rate > 0) i.next += i.rate; else s_Invokes.Remove(i);
				MethodInfo m = Messages.Find(i.b.GetType(), i.name, 0);
				if (m == null) Debug.LogError($"Trying to Invoke method: {i.b.GetType().Name}.{i.name} couldn't be called.");
				else Messages.Invoke(i.b, m, null);
			}
		}
	}
}
