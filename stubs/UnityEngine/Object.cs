// Stand-in for the game engine's scene objects: not the engine, only what lets the project's code
// run in a console. Objects, components, activation, messages, frames, and coroutines (run to
// their end at once).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>Clones a GameObject and its components, each a shallow copy.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)", false);
			foreach (Component component in source.components)
			{
				Component copy = (Component)component.MemberwiseClone();
				copy.gameObject = clone;
				copy.awoken = false;
				clone.components.Add(copy);
			}
			clone.transform = clone.GetComponent<Transform>();
			clone.SetActive(source.activeSelf);
			return clone;
		}

		/// <summary>Deactivates a GameObject and calls its components' OnDestroy.</summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			gameObject.SetActive(false);
			gameObject.Send("OnDestroy", new object[0], false);
			Engine.gameObjects.Remove(gameObject);
		}
	}

	/// <summary>The host's part of the engine: it runs the frames.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();

		/// <summary>One frame: each active object's components are sent Update.</summary>
		public static void RunFrame()
		{
			foreach (GameObject gameObject in gameObjects.ToArray())
			{
				if (gameObject.activeSelf)
				{
					gameObject.Send("Update", new object[0], false);
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active;

		public Transform transform;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.gameObjects.Add(this);
			active = true;
			if (withTransform)
			{
				transform = AddComponent<Transform>();
			}
			else
			{
				active = false;
			}
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			active = value;
			foreach (Component component in components.ToArray())
			{
				if (value)
				{
					component.Activate();
				}
				else
				{
					component.Call("OnDisable", new object[0]);
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (active)
			{
				component.Activate();
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return component as T;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, new object[0], false);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, new object[] { value }, false);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			Send(methodName, new object[] { value }, true);
		}

		internal void Send(string methodName, object[] args, bool upwards)
		{
			foreach (Component component in components.ToArray())
			{
				component.Call(methodName, args);
			}
			if (upwards && transform.parent != null)
			{
				transform.parent.gameObject.Send(methodName, args, true);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake", new object[0]);
			}
			Call("OnEnable", new object[0]);
		}

		/// <summary>Calls each method of that name, public or not, that takes as many parameters as given.</summary>
		internal void Call(string methodName, object[] args)
		{
			for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.GetParameters().Length == args.Length)
					{
						method.Invoke(this, args);
						return;
					}
				}
			}
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>With no frames to wait for, the routine runs to its end at once.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
			}
			return new Coroutine();
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		public WaitForSeconds(float seconds)
		{
		}
	}

	public class Transform : Component
	{
		Transform _parent;

		public Vector3 localPosition { get; set; }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				_parent = value;
				position = world;
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
	}
}
