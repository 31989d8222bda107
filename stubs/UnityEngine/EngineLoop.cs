// Stand-in for the Unity player loop (not Unity API): the scene's objects, one frame at a time
// (FixedUpdate, Start, Update, coroutines, OnGUI, end of frame, destroys, scene loads), coroutines
// and their yield instructions, and the scenes that the start program registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal string MethodName;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal int YieldFrame;
		internal float ResumeTime;
		internal bool Done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string Scene;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class EngineLoop
	{
		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<(Object obj, float time)> _destroys = new List<(Object, float)>();
		private static readonly List<AsyncOperation> _loads = new List<AsyncOperation>();
		private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();

		/// <summary>Registers the builder that fills the scene of that name when it is loaded.</summary>
		public static void RegisterScene(string name, Action builder) { _scenes[name] = builder; }

		/// <summary>Runs frames for the given seconds of stand-in time, at 60 frames a second.</summary>
		public static void RunSeconds(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) RunFrame();
		}

		/// <summary>Ends the run as quitting the player does, then forgets every object: the next
		/// frame starts a new run (PlayerPrefs are read again from their file).</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours(false)) b.Call("OnApplicationQuit", null);
			PlayerPrefs.Save();
			foreach (GameObject go in _objects.ToArray()) DestroyNow(go);
			_objects.Clear();
			_coroutines.Clear();
			_destroys.Clear();
			_loads.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			PlayerPrefs.Reload();
		}

		public static void RunFrame()
		{
			Time.frameCount++;
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			// FixedUpdate runs exactly once per frame here, on behaviours that have already
			// started, whereas Unity runs it on its own fixed timestep, zero or more times a
			// frame.
			foreach (MonoBehaviour b in Behaviours(true)) b.Call("FixedUpdate", null);
			foreach (MonoBehaviour b in Behaviours(false))
			{
				if (b._started || !b.isActiveAndEnabled || b._destroyed) continue;
				b._started = true;
				b.Call("Start", null);
			}
			foreach (MonoBehaviour b in Behaviours(true)) b.Call("Update", null);
			foreach (Coroutine c in _coroutines.ToArray()) if (Ready(c, false)) Step(c);
			foreach (MonoBehaviour b in Behaviours(true)) b.Call("OnGUI", null);
			foreach (Coroutine c in _coroutines.ToArray()) if (Ready(c, true)) Step(c);
			_coroutines.RemoveAll(c => c.Done);
			foreach (var d in _destroys.ToArray())
			{
				if (d.time > Time.time) continue;
				_destroys.Remove(d);
				DestroyNow(d.obj);
			}
			foreach (AsyncOperation op in _loads.ToArray())
			{
				op.progress = 0.9f;
				if (!op.allowSceneActivation) continue;
				_loads.Remove(op);
				LoadScene(op.Scene);
				op.progress = 1;
				op.isDone = true;
			}
			Input.mouseDown = false;
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects() { return _objects.Where(go => !go._destroyed).ToList(); }

		private static List<MonoBehaviour> Behaviours(bool started)
		{
			return _objects.Where(go => go.activeInHierarchy)
				.SelectMany(go => go._components.OfType<MonoBehaviour>())
				.Where(b => !b._destroyed && b._awoken && b.enabled && (!started || b._started)).ToList();
		}

		internal static void WakeComponent(Component c)
		{
			if (c._destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (!c._awoken)
			{
				c._awoken = true;
				if (b != null) b.Call("Awake", null);
			}
			if (b != null && b.enabled && !b._destroyed && b.gameObject.activeInHierarchy) b.Call("OnEnable", null);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (MonoBehaviour b in go._components.OfType<MonoBehaviour>().ToArray())
			{
				StopCoroutines(b, c => true);
				if (b._awoken && b.enabled) b.Call("OnDisable", null);
			}
			foreach (Transform child in go.transform.Children())
			{
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay) { _destroys.Add((obj, Time.time + delay)); }

		private static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour && c._awoken)
				{
					StopCoroutines((MonoBehaviour)c, x => true);
					if (((MonoBehaviour)c).enabled && c.gameObject.activeInHierarchy) ((MonoBehaviour)c).Call("OnDisable", null);
					((MonoBehaviour)c).Call("OnDestroy", null);
				}
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				return;
			}
			if (go.activeInHierarchy) Deactivate(go);
			foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour b in go._components.OfType<MonoBehaviour>().ToArray())
			{
				if (b._awoken) b.Call("OnDestroy", null);
			}
			foreach (Component c in go._components) c._destroyed = true;
			go._destroyed = true;
			if (go.transform.parent != null && !go.transform.parent._destroyed) go.transform.SetParent(null, false);
			_objects.Remove(go);
		}

		internal static AsyncOperation QueueLoad(string scene)
		{
			AsyncOperation op = new AsyncOperation { Scene = scene, allowSceneActivation = true };
			_loads.Add(op);
			return op;
		}

		private static void LoadScene(string name)
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (go.transform.parent == null && !go._keepOnLoad) DestroyNow(go);
			}
			Debug.Log("Scene loaded: " + name);
			if (_scenes.TryGetValue(name, out Action builder)) builder();
			else Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered.");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { Owner = owner, MethodName = methodName };
			c.Stack.Push(routine);
			// On an inactive object this stub returns a Coroutine that never runs and logs
			// nothing, whereas Unity logs an error that the coroutine couldn't be started.
			if (!owner.gameObject.activeInHierarchy) return c;
			_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in _coroutines.Where(c => c.Owner == (object)owner && match(c))) c.Done = true;
		}

		private static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.Done) return false;
			if (c.Owner._destroyed || !c.Owner.gameObject.activeInHierarchy)
			{
				c.Done = true;
				return false;
			}
			object w = c.Waiting;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.ResumeTime;
			if (w is Coroutine) return ((Coroutine)w).Done;
			if (w != null && w.GetType().GetProperty("isDone") != null) return (bool)w.GetType().GetProperty("isDone").GetValue(w);
			return Time.frameCount > c.YieldFrame;
		}

		private static void Step(Coroutine c)
		{
			while (!c.Done && c.Stack.Count > 0)
			{
				IEnumerator top = c.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + c.Owner.GetType().Name + "\n" + e.StackTrace);
					c.Done = true;
					return;
				}
				if (!more)
				{
					c.Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.Stack.Push((IEnumerator)y);
					continue;
				}
				c.Waiting = y;
				c.YieldFrame = Time.frameCount;
				if (y is WaitForSeconds) c.ResumeTime = Time.time + ((WaitForSeconds)y).Seconds;
				return;
			}
			c.Done = true;
		}
	}
}
