// Stands in for the Unity engine: objects, components, the scene and the frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// False for null and for what is no longer in the scene, as for Unity's destroyed objects.
		public static implicit operator bool(Object o) => o is Component c ? c.gameObject : o is GameObject g ? GameObject.all.Contains(g) : o != null;

		public static Object FindObjectOfType(Type type) => GameObject.activeComponents.FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		// The scene; the host clears it to load another.
		public static List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public bool activeSelf = true;
		internal static IEnumerable<Component> activeComponents => all.Where(g => g.activeSelf).SelectMany(g => g.components);

		public GameObject(string name) { this.name = name; all.Add(this); }

		public static GameObject Find(string name) => all.Find(g => g.activeSelf && g.name == name);

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			SetActive(activeSelf);
			return c;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

		// Awake runs when a script's object is first active.
		public void SetActive(bool value)
		{
			activeSelf = value;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				if (value && !b.awoken)
				{
					b.awoken = true;
					b.Call("Awake");
				}
		}

		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				if (b.Call(methodName) is IEnumerator routine)
					b.StartCoroutine(routine);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		static List<IEnumerator> routines = new List<IEnumerator>();
		internal bool awoken, started;

		internal object Call(string methodName) =>
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

		// Runs to the first yield, then a step a frame.
		public void StartCoroutine(IEnumerator routine)
		{
			if (Step(routine))
				routines.Add(routine);
		}

		// One frame: Start on the active scripts that have not started, then a step of each coroutine. False when none is left.
		public static bool RunFrame()
		{
			foreach (MonoBehaviour b in GameObject.activeComponents.OfType<MonoBehaviour>().ToArray())
				if (!b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			foreach (IEnumerator routine in routines.ToArray())
				if (!Step(routine))
					routines.Remove(routine);
			return routines.Count > 0;
		}

		// An exception ends the coroutine and is logged.
		static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); return false; }
		}
	}
}
