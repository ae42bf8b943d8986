// Stand-in for the Unity engine: not Unity, only the input, camera, physics, rendering and sound
// members that the radio's scripts call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	/// <summary>
	/// The input of the current frame, set by the host.
	/// </summary>
	public static class Input
	{
		/// <summary>
		/// The mouse in pixels, origin bottom-left.
		/// </summary>
		public static Vector3 mousePosition { get; set; }
		public static bool leftButtonHeld { get; set; }
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static bool GetMouseButton(int button) => button == 0 && leftButtonHeld;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}

		public Vector3 origin { get; }
		public Vector3 direction { get; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	/// <summary>
	/// A pinhole camera at its transform, looking along its +Z.
	/// </summary>
	public class Camera: Component
	{
		/// <summary>
		/// Vertical field of view, in degrees.
		/// </summary>
		public float fieldOfView { get; set; } = 60;
		public int pixelWidth { get; set; } = 800;
		public int pixelHeight { get; set; } = 600;

		/// <summary>
		/// The first camera of the running scene.
		/// </summary>
		public static Camera main => PlayerLoop.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Ray ScreenPointToRay(Vector3 position)
		{
			var tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			var x = (2 * position.x / pixelWidth - 1) * tan * pixelWidth / pixelHeight;
			var y = (2 * position.y / pixelHeight - 1) * tan;
			var direction = new Vector3(System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(x, y, 1)));
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	/// <summary>
	/// A ball around its object's position that rays can hit.
	/// </summary>
	public class SphereCollider: Component
	{
		public float radius { get; set; } = 0.5f;
	}

	public static class Physics
	{
		/// <summary>
		/// Finds the nearest collider along the ray within maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			var nearest = maxDistance;
			foreach (var o in PlayerLoop.Objects)
			{
				var collider = o.GetComponent<SphereCollider>();
				if (collider == null)
				{
					continue;
				}
				var offset = ray.origin.numerics - o.transform.position.numerics;
				var along = System.Numerics.Vector3.Dot(offset, ray.direction.numerics);
				var disc = along * along - offset.LengthSquared() + collider.radius * collider.radius;
				if (disc < 0)
				{
					continue;
				}
				var distance = -along - MathF.Sqrt(disc);
				if (distance < 0)
				{
					distance = -along + MathF.Sqrt(disc); //The ray starts inside the ball
				}
				if (distance >= 0 && distance <= nearest)
				{
					nearest = distance;
					hitInfo.transform = o.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class Material: Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	public class MeshRenderer: Component
	{
		public Material material { get; set; }
	}

	/// <summary>
	/// Plays nothing: a played sound is one line on the standard output naming its object.
	/// </summary>
	public class AudioSource: Component
	{
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		public void Play() => Console.WriteLine($"{name}: sound played");
	}
}

namespace UnityEngine.Audio
{
	/// <summary>
	/// Named levels in dB; a level never set reads 0.
	/// </summary>
	public class AudioMixer: Object
	{
		private readonly Dictionary<string, float> _levels = new Dictionary<string, float>();

		public bool GetFloat(string name, out float value)
		{
			_levels.TryGetValue(name, out value);
			return true;
		}

		public bool SetFloat(string name, float value)
		{
			_levels[name] = value;
			return true;
		}
	}

	public class AudioMixerGroup: Object
	{
		public AudioMixerGroup(AudioMixer audioMixer)
		{
			this.audioMixer = audioMixer;
		}

		public AudioMixer audioMixer { get; }
	}
}
