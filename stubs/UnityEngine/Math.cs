// Stand-in for the Unity engine: not Unity, only the vector and number members that the radio's
// scripts call. System.Numerics does the arithmetic.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);

		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override bool Equals(object other) => other is Vector2 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z)
		{
		}

		internal Num.Vector3 numerics => new Num.Vector3(x, y, z);

		/// <summary>
		/// The point a fraction t of the way from a to b, t held to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Num.Vector3.Lerp(a.numerics, b.numerics, Mathf.Clamp(t, 0, 1)));
	}

	public struct Quaternion
	{
		private readonly Num.Quaternion _q;

		private Quaternion(Num.Quaternion q)
		{
			_q = q;
		}

		internal static Quaternion identity => new Quaternion(Num.Quaternion.Identity);

		/// <summary>
		/// Turns z degrees about Z, then x about X, then y about Y.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) => new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(euler.y * Mathf.Deg2Rad, euler.x * Mathf.Deg2Rad, euler.z * Mathf.Deg2Rad));

		/// <summary>
		/// The angles that Euler turns back into this rotation, each in 0..360.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				float x = _q.X, y = _q.Y, z = _q.Z, w = _q.W;
				var sinX = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
				var euler = MathF.Abs(sinX) < 0.99999f
					? new Vector3(MathF.Asin(sinX), MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)))
					: new Vector3(MathF.Asin(sinX), MathF.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z)), 0); //Straight up or down the turn about Z is folded into Y
				return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
			}
		}

		private static float Wrap(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;

		/// <summary>
		/// The rotation a fraction t of the way from a to b, t held to 0..1.
		/// </summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(Num.Quaternion.Slerp(a._q, b._q, Mathf.Clamp(t, 0, 1)));

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(Num.Vector3.Transform(point.numerics, rotation._q));

		/// <summary>
		/// The rotation that turns +Z toward forward, keeping +Y up.
		/// </summary>
		internal static Quaternion LookRotation(Num.Vector3 forward)
		{
			forward = Num.Vector3.Normalize(forward);
			var right = Num.Vector3.Normalize(Num.Vector3.Cross(Num.Vector3.UnitY, forward));
			var up = Num.Vector3.Cross(forward, right);
			var turn = new Num.Matrix4x4(right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1);
			return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(turn));
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Abs(float f) => MathF.Abs(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
		public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
	}
}
