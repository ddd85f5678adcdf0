// Stand-in for the Unity engine's objects (UnityEngine.Object, GameObject, Component, Transform,
// RectTransform, MonoBehaviour and its coroutines): only the members that the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, null) || a.destroyed ? ReferenceEquals(b, null) || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Position and rotation are ignored, and the original must be a GameObject. Unity also
			// accepts a component, cloning its object, and places the copy.
			GameObject clone = ((GameObject)original).Clone();
			clone.name = original.name + "(Clone)";
			return clone;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only GameObjects can be destroyed here: a component throws InvalidCastException,
			// whereas Unity removes just that component.
			if (obj)
				PlayerLoop.destroying.Add((GameObject)obj);
		}

		/// <summary>
		/// This is a shallow copy, so a cloned component's fields still reference the original's
		/// objects. Unity remaps references inside the copied hierarchy to the copies.
		/// </summary>
		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<RectTransform>().SetParent(null);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>
		/// This searches inactive children too, unlike Unity's default, which skips them.
		/// </summary>
		public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		// Finds an object active in the hierarchy.
		public static GameObject Find(string name) => PlayerLoop.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		// Copies the object, its components and its children, as a new root.
		internal GameObject Clone()
		{
			var clone = new GameObject(name) { active = active };
			foreach (Component component in components.Skip(1))
				clone.Add((Component)component.Copy());
			foreach (Transform child in transform.children)
				child.gameObject.Clone().transform.SetParent(clone.transform);
			return clone;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			transform.children.ForEach(c => c.gameObject.MarkDestroyed());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position;
		public Quaternion rotation;

		List<Transform> Siblings => parent != null ? parent.children : PlayerLoop.roots;

		// Makes this the last child of parent, or a root of the scene.
		public void SetParent(Transform parent)
		{
			Siblings.Remove(this);
			this.parent = parent;
			Siblings.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			Siblings.Remove(this);
			Siblings.Insert(index, this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.Find(c => c.name == name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, pivot, offsetMin, offsetMax, anchoredPosition, sizeDelta;
		public Vector3 anchoredPosition3D;
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		// Runs the routine at once up to its first yield; the player loop goes on with it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			PlayerLoop.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal Func<bool> ready;

		internal void Step()
		{
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				done = true;
			}
			if (done)
			{
				PlayerLoop.coroutines.Remove(this);
				return;
			}
			int frame = Time.frameCount;
			float until = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			Coroutine other = routine.Current as Coroutine;
			ready = other != null ? () => other.done : until > 0 ? () => Time.time >= until : () => Time.frameCount > frame;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
