// Stand-in for the Unity engine: not Unity, only the members that the radio's scripts call and the
// frame loop that a host needs to run them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine holds by name.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }
	}

	/// <summary>
	/// Part of a GameObject; its name is its GameObject's.
	/// </summary>
	public class Component: Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T: Component => gameObject.GetComponent<T>();
	}

	/// <summary>
	/// A script: the frame loop finds its Start, Update and LateUpdate by name.
	/// </summary>
	public class MonoBehaviour: Component
	{
	}

	/// <summary>
	/// An object of the running scene, made of components.
	/// </summary>
	public class GameObject: Object
	{
		private readonly List<Component> _components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.Objects.Add(this);
		}

		public Transform transform { get; }

		public T AddComponent<T>() where T: Component, new()
		{
			var component = new T { gameObject = this };
			_components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				PlayerLoop.Behaviours.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T: Component => _components.Find(c => c is T) as T;

		/// <summary>
		/// The first object of the running scene with this name, or null.
		/// </summary>
		public static GameObject Find(string name) => PlayerLoop.Objects.Find(o => o.name == name);
	}

	/// <summary>
	/// Where an object stands and how it is turned. The stand-in has no parents, so the local
	/// rotation is the rotation.
	/// </summary>
	public class Transform: Component
	{
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Quaternion localRotation { get => rotation; set => rotation = value; }

		/// <summary>
		/// Turns +Z toward the target, keeping +Y up.
		/// </summary>
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position.numerics - position.numerics);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField: Attribute
	{
	}

	/// <summary>
	/// What Unity's player does with a scene: each script's Start once before its first Update,
	/// then each frame every Update, then every LateUpdate. A host drives it.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		private static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();

		/// <summary>
		/// Set by Application.Quit: the host ends the run after this frame.
		/// </summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Begins an empty scene: no objects, no loaded assets, nothing quit, the cursor shown.
		/// </summary>
		public static void NewScene()
		{
			Objects.Clear();
			Behaviours.Clear();
			_started.Clear();
			Resources.Loaded.Clear();
			QuitRequested = false;
			Cursor.visible = true;
		}

		/// <summary>
		/// Calls Start on each script that has not started yet.
		/// </summary>
		public static void StartScripts()
		{
			foreach (var behaviour in Behaviours.ToArray())
			{
				if (_started.Add(behaviour))
				{
					Call(behaviour, "Start");
				}
			}
		}

		/// <summary>
		/// Runs one frame that lasts deltaTime seconds, on the input the host has set.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			StartScripts();
			foreach (var behaviour in Behaviours.ToArray())
			{
				Call(behaviour, "Update");
			}
			foreach (var behaviour in Behaviours.ToArray())
			{
				Call(behaviour, "LateUpdate");
			}
		}

		private static void Call(MonoBehaviour behaviour, string method)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			behaviour.GetType().GetMethod(method, flags, Type.EmptyTypes)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Seconds that the current frame lasts.
		/// </summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		public static void Quit() => PlayerLoop.QuitRequested = true;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

		/// <summary>
		/// The assets are not written: each path holds an AudioMixer of that name, the same one at
		/// every load within a scene.
		/// </summary>
		public static Object Load(string path)
		{
			if (!Loaded.TryGetValue(path, out var asset))
			{
				Loaded[path] = asset = new Audio.AudioMixer { name = path };
			}
			return asset;
		}
	}
}
