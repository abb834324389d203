// Stand-in for the Unity engine: the player loop. Engine.Frame and Engine.Reset are host-only: they
// do what the Unity player does around the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static HashSet<Object> pendingDestroy = new HashSet<Object>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		static MethodInfo Find(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		// Script exceptions are logged and the frame goes on, as in Unity.
		internal static object Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		static List<Component> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
		}
		static bool Runs(Component c) { var b = c as Behaviour; return !c.destroyed && b != null && b.enabled && c.gameObject.activeInHierarchy; }

		static void Step(MonoBehaviour owner, IEnumerator e)
		{
			try { if (e.MoveNext()) { coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, e)); } }
			catch (Exception ex) { Debug.LogError(ex); }
		}

		/// <summary>Host-only: runs one frame of the player loop.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Component c in Live())
				if (c is MonoBehaviour && Runs(c) && !c.started)
				{
					c.started = true;
					var e = Call(c, "Start") as IEnumerator;
					if (e != null) Step((MonoBehaviour)c, e);
				}
			Physics.UpdateTriggers();
			// No FixedUpdate pass exists in this loop, while Unity also calls FixedUpdate on its
			// fixed timestep.
			foreach (Component c in Live()) if (c.started && Runs(c)) Call(c, "Update");
			foreach (Animation a in Live().OfType<Animation>()) if (Runs(a)) a.Advance(deltaTime);
			var running = coroutines.ToList();
			coroutines.Clear();
			foreach (var co in running)
			{
				var www = co.Value.Current as WWW;
				if (!co.Key || !co.Key.gameObject.activeInHierarchy) continue;
				// Only a WWW yield makes the coroutine wait; any other yielded value,
				// WaitForSeconds included, resumes it the next frame, whereas Unity waits out the
				// seconds.
				if (www != null && !www.isDone) coroutines.Add(co);
				else Step(co.Key, co.Value);
			}
			foreach (Component c in Live()) if (c.started && Runs(c)) Call(c, "LateUpdate");
			foreach (Camera cam in Live().OfType<Camera>().Where(Runs).OrderBy(x => x.depth).ToList())
			{
				RenderTexture.active = cam.targetTexture;
				foreach (Component c in cam.gameObject.components.ToArray()) if (Runs(c)) Call(c, "OnPostRender");
			}
			RenderTexture.active = null;
			// OnGUI runs once a frame here; Unity calls it once per GUI event, often several times
			// a frame.
			foreach (Component c in Live()) if (c.started && Runs(c)) Call(c, "OnGUI");
			DestroyPending();
			Input.EndFrame();
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy.First();
				pendingDestroy.Remove(o);
				if (o.destroyed) continue;
				var go = o as GameObject;
				if (go == null) { DestroyComponent((Component)o); continue; }
				var subtree = go.Subtree().ToList();
				foreach (Component c in subtree.SelectMany(g => g.components).ToList()) Disable(c);
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.SetParentLocal(null);
			}
		}

		static void Disable(Component c)
		{
			if (c.awoken && Runs(c)) Call(c, "OnDisable");
			c.awoken = false;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Disable(c);
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		/// <summary>Host-only: empties the scene, as closing the player does, and resets time and input.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.Where(x => x.transform.parent == null).ToList()) Object.Destroy(g);
			DestroyPending();
			objects.Clear();
			coroutines.Clear();
			Time.time = 0;
			Input.Reset();
			RenderTexture.active = null;
		}
	}
}
