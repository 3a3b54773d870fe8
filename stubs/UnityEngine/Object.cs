// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the frame loop
// that Unity runs for a scene. Only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object anObject)
		{
			return !ReferenceEquals(anObject, null) && !anObject.destroyed;
		}

		/// <summary>
		/// Destroys at once, unlike Unity, which defers destruction to the end of the frame; here
		/// the object is unlinked from its parent, its children and components go first, and
		/// OnDestroy runs before the call returns.
		/// </summary>
		public static void Destroy(Object anObject)
		{
			GameObject go = anObject as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Transform child in go.transform.Cast<Transform>().ToList()) Destroy(child.gameObject);
				foreach (Component component in go.components.ToList()) Destroy(component);
			}
			else if (anObject is MonoBehaviour)
			{
				MonoBehaviour.Call(anObject, "OnDestroy");
				MonoBehaviour.live.Remove((MonoBehaviour)anObject);
			}
			anObject.destroyed = true;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object anObject) { }

		/// <summary>
		/// Clones a game object (or a component's game object) with its children and components;
		/// references inside the clone that point at the original's parts point at the clone's.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(source, null, map);
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				foreach (FieldInfo field in Fields(pair.Key.GetType()))
				{
					// Every instance field is copied, private and unserialized ones included,
					// unlike Unity, which copies only serialized fields.
					object value = field.GetValue(pair.Key);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped)) value = mapped;
					field.SetValue(pair.Value, value);
				}
			foreach (var pair in map.Where(p => p.Key is MonoBehaviour)) MonoBehaviour.Call(pair.Value, "Awake");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return component != null ? map[component] : clone;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)Activator.CreateInstance(component.GetType(), true);
				go.Attach(copy);
				map[component] = copy;
			}
			foreach (Transform child in source.transform) CloneHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static IEnumerable<FieldInfo> Fields(Type aType)
		{
			for (; aType != typeof(MonoBehaviour) && aType != typeof(Component); aType = aType.BaseType)
				foreach (FieldInfo field in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return field;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object") { }

		public GameObject(string aName)
		{
			name = aName;
			activeSelf = true;
			Attach(new Transform());
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag; unlike Unity, no OnEnable or OnDisable is called.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) MonoBehaviour.live.Add((MonoBehaviour)component);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			MonoBehaviour.Call(component, "Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault(c => c);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// Awake, Start, FixedUpdate, Update and OnDestroy are found by name, as Unity does;
	/// RunFrame steps one frame for every live behaviour.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		readonly Dictionary<string, float> invokes = new Dictionary<string, float>();
		bool started;

		public void Invoke(string methodName, float time)
		{
			invokes[methodName] = Time.time + time;
		}

		public void CancelInvoke(string methodName)
		{
			invokes.Remove(methodName);
		}

		internal static void Call(object target, string methodName)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) { method.Invoke(target, null); return; }
			}
		}

		/// <summary>Steps one frame of aDeltaTime for every live, active and enabled behaviour.</summary>
		public static void RunFrame(float aDeltaTime)
		{
			Time.deltaTime = aDeltaTime;
			Time.time += aDeltaTime;
			List<MonoBehaviour> behaviours = live.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on a fixed
			// time step, zero or more times per frame.
			foreach (MonoBehaviour b in behaviours) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in behaviours) Call(b, "Update");
			foreach (MonoBehaviour b in behaviours)
				foreach (var invoke in b.invokes.Where(i => i.Value <= Time.time).ToList())
				{
					b.invokes.Remove(invoke.Key);
					Call(b, invoke.Key);
				}
		}
	}

	public class SerializeField : Attribute { }
}
