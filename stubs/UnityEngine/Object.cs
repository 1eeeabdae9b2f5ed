// Stand-in for the engine's object model (Object, Component, Behaviour, MonoBehaviour, GameObject): plain,
// only what the game's scripts call and the host needs to build levels; no engine runs on these machines.
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661 // == is the engine's "alive" test; Equals stays reference equality

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object counts as null, as in the engine.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj) { Engine.Root(obj).kept = true; }
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, default); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.Find(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(typeof(T)).Cast<T>().ToArray(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)(Object)Engine.Find(typeof(T)).FirstOrDefault(); }
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In Unity, enabled is a property whose change calls OnEnable or OnDisable; here it is a
		/// plain field, and setting it runs no callback.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Unity's print logs through Debug.Log; this stub writes the message to standard error
		/// instead.
		/// </summary>
		public static void print(object message) { Console.Error.WriteLine(message); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, kept;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.objects.Add(this);
			foreach (var t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public bool activeSelf { get { return active; } }
		// Prefabs are assets: never active in the scene.
		public bool activeInHierarchy { get { return active && !asset && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			if (!value)
				Engine.Disable(this);
			active = value;
			Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Engine.Tree(this, false).SelectMany(g => g.components.OfType<T>()).ToArray(); }
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
