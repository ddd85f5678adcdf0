// Stand-in for the Unity player's loop: the loaded scene, its frames, messages by name and coroutines.
// The host (the example, or a test) registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		// Builds the scene of each build index, as its scene file would.
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static Action<int> sceneLoaded;
		public static bool quit;

		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
		static int? sceneToLoad;

		public static IEnumerable<Transform> Roots => roots.ToList();

		// Every object of the scene, active or not.
		public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);
		static IEnumerable<GameObject> Tree(Transform t) => new[] { t.gameObject }.Concat(t.children.ToList().SelectMany(Tree));

		internal static void LoadScene(int index) => sceneToLoad = index;

		// One frame: Awake, then Start, of the behaviours newly active, Update of all, the coroutines
		// that are due, then the destroys and the scene load.
		public static void Frame()
		{
			Time.frameCount++;
			Time.time = Time.realtimeSinceStartup;
			var behaviours = Behaviours().ToList();
			foreach (var b in behaviours.Where(awoken.Add).ToList())
				Send(b, "Awake");
			foreach (var b in behaviours.Where(started.Add).ToList())
				if (Send(b, "Start") is IEnumerator routine)
					b.StartCoroutine(routine);
			foreach (var b in behaviours)
				Send(b, "Update");

			foreach (var c in coroutines.ToList())
				if (c.owner == null)
					coroutines.Remove(c);
				else if (!c.done && c.ready())
					c.Step();

			foreach (var g in destroying.Where(g => g))
			{
				g.MarkDestroyed();
				g.transform.SetParent(null);
				roots.Remove(g.transform);
			}
			destroying.Clear();

			Thread.Sleep(15);
			if (sceneToLoad is int index)
			{
				sceneToLoad = null;
				roots.ToList().ForEach(r => r.gameObject.MarkDestroyed());
				roots.Clear();
				coroutines.Clear();
				awoken.Clear();
				started.Clear();
				scenes[index]();
				sceneLoaded?.Invoke(index);
			}
		}

		// Runs frames until no scene is loading, no coroutine is pending and every active behaviour has started.
		public static void RunUntilIdle()
		{
			do
				Frame();
			while (!quit && (sceneToLoad != null || coroutines.Count > 0 || Behaviours().Any(b => !started.Contains(b))));
		}

		static IEnumerable<MonoBehaviour> Behaviours() => All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());

		// Calls a message by name, private or public; an exception is logged and the loop goes on.
		static object Send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				return method?.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
