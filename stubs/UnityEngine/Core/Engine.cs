// Stand-in for Unity's player loop: the scene's objects, lifecycle messages, the frame, coroutines, Destroy and LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
		internal static GameObject constructing;

		static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static void Clear()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			constructing = null;
		}

		internal static Component Create(Type type, GameObject go)
		{
			GameObject outer = constructing;
			constructing = go;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.go = go;
				return c;
			}
			finally { constructing = outer; }
		}

		// Messages: found by name on the real type, most-derived first, private included. Lifecycle and frame
		// messages take no parameter; a message sent with an argument prefers a one-parameter method.
		static MethodInfo FindMessage(Type type, string name, bool withArg)
		{
			if (messages.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] methods = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (withArg) found = Array.Find(methods, m => m.Name == name && m.GetParameters().Length == 1);
				found ??= Array.Find(methods, m => m.Name == name && m.GetParameters().Length == 0);
			}
			messages[(type, name, withArg)] = found;
			return found;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			// An exception from a message is not caught here and leaves the engine's loop, while
			// Unity logs it and goes on with the next script.
			if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) mb.StartCoroutine(routine);
		}

		internal static void Call(MonoBehaviour mb, string message) { Invoke(mb, FindMessage(mb.GetType(), message, false), null); }

		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Invoke(mb, FindMessage(mb.GetType(), message, true), arg);
		}

		static void Each(string message, bool startedOnly)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.destroyed && (mb.started || !startedOnly)) Call(mb, message);
		}

		// Lifecycle: Awake once when the object is active, OnEnable/OnDisable as it goes live or not, Start before the first update.
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.go.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.isEnabled && !mb.live && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.live = true;
				Call(mb, "OnEnable");
				if (!mb.started) pendingStart.Add(mb);
			}
		}

		internal static void Sleep(MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Call(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) WakeTree(go);
			else SleepTree(go);
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Wake(mb);
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.active) WakeTree(child.go);
		}

		static void SleepTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					Sleep(mb);
				}
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.active) SleepTree(child.go);
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] list = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in list)
					if (mb.live && !mb.started && !mb.destroyed)
					{
						mb.started = true;
						Call(mb, "Start");
					}
			}
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		// Coroutines: a step runs to the next yield; null waits a frame, WaitForSeconds scaled time, a Coroutine its end.
		internal static void Step(Coroutine co)
		{
			co.waitFor = null;
			co.resumeAt = 0;
			co.frame = Time.frameCount;
			if (!co.routine.MoveNext()) { co.done = true; return; }
			object y = co.routine.Current;
			// Any other yielded value, an IEnumerator included, only waits one frame here, while
			// Unity runs a yielded IEnumerator as a nested coroutine and waits for it to end.
			if (y is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
			else if (y is Coroutine c) co.waitFor = c;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.frame >= Time.frameCount || Time.now < co.resumeAt || (co.waitFor != null && !co.waitFor.done)) continue;
				Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		// Destroy: OnDisable for live behaviours, then OnDestroy for awoken ones, then the objects count as null.
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g) DestroyObject(g);
			else if (obj is Component c)
			{
				// Destroying a Transform is silently ignored here, while Unity refuses it and logs
				// an error.
				if (c is Transform || c.go is null) return;
				if (c is MonoBehaviour mb)
				{
					Retire(mb);
					Farewell(mb);
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void Farewell(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
		}

		static void Retire(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			Sleep(mb);
		}

		static void DestroyObject(GameObject g)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(g, tree);
			foreach (GameObject t in tree)
				foreach (Component c in t.components.ToArray())
					if (c is MonoBehaviour mb) Retire(mb);
			foreach (GameObject t in tree)
				foreach (Component c in t.components.ToArray())
					Farewell(c);
			g.tr.parentT?.children.Remove(g.tr);
			foreach (GameObject t in tree)
			{
				t.destroyed = true;
				foreach (Component c in t.components) c.destroyed = true;
			}
		}

		static void Collect(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform child in g.tr.children) Collect(child.go, tree);
		}

		static void RunDestroyQueue()
		{
			while (true)
			{
				List<(Object obj, double time)> due = destroyQueue.FindAll(d => d.time <= Time.now);
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(d => d.time <= Time.now);
				foreach ((Object obj, double time) d in due) DestroyNow(d.obj);
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		static void RunLoadLevel()
		{
			string level = Application.pendingLevel;
			if (level == null) return;
			Application.pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.tr.parentT is null && !g.prefab && !g.keepOnLoad) DestroyObject(g);
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
			Application.levelName = level;
			// The index is the level name read as a number, else -1, while Unity takes it from the
			// build settings list.
			Application.levelIndex = int.TryParse(level, out int index) ? index : -1;
			Host.LoadedLevels.Add(level);
			Host.SceneLoader?.Invoke(level);
			RunDestroyQueue(); // as in Unity, what the new scene's Awakes destroy is gone before its first frame
		}

		static void Render()
		{
			List<Camera> cameras = new List<Camera>();
			foreach (Object o in FindAll(typeof(Camera)))
				if (((Camera)o).enabled) cameras.Add((Camera)o);
			cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
			foreach (Camera cam in cameras)
			{
				foreach (Component c in cam.go.components.ToArray())
					if (c is MonoBehaviour mb && mb.live && !mb.destroyed) Call(mb, "OnPreRender");
				foreach (Component c in cam.go.components.ToArray())
					if (c is MonoBehaviour mb && mb.live && !mb.destroyed) Call(mb, "OnPostRender");
			}
			// OnRenderObject goes to each live behaviour once a frame, after all cameras, while
			// Unity sends it after each camera renders.
			Each("OnRenderObject", false);
		}

		internal static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			RunStarts();
			double step = Time.fixedDeltaTime;
			while (step > 0 && Time.fixedNow + step <= Time.now + 1e-7)
			{
				Time.fixedNow += step;
				Time.inFixed = true;
				Each("FixedUpdate", true);
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			RunStarts();
			Each("Update", true);
			RunCoroutines();
			Each("LateUpdate", true);
			Host.MediaTick(Time.deltaTime);
			Render();
			Host.BeginGUI();
			// OnGUI runs once a frame here, while Unity calls it once per GUI event, at least for
			// layout and repaint.
			Each("OnGUI", false);
			Host.EndGUI();
			// Objects passed to Destroy go only after rendering and OnGUI here, while Unity
			// removes them after the Update loop, before rendering.
			RunDestroyQueue();
			RunLoadLevel();
			Input.EndFrame();
		}
	}
}
