// Stand-in for the Unity engine: Vector3, Quaternion, Color, Mathf, Random, Ray, RaycastHit, LayerMask.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		/// <summary>
		/// Any index other than 0 or 1 reads z, and there is no setter; Unity's indexer also writes
		/// and throws on an index outside 0..2.
		/// </summary>
		public float this[int index] => index == 0 ? x : index == 1 ? y : z;
		public static Vector3 zero => new Vector3(0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1);
		public static Vector3 down => new Vector3(0, -1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public static Vector3 right => new Vector3(1, 0);
		public static Vector3 left => new Vector3(-1, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float scalar) => new Vector3(a.x * scalar, a.y * scalar, a.z * scalar);
		public static Vector3 operator *(float scalar, Vector3 a) => a * scalar;
		public static Vector3 operator /(Vector3 a, float scalar) => new Vector3(a.x / scalar, a.y / scalar, a.z / scalar);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 vector && (x, y, z) == (vector.x, vector.y, vector.z);
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Angle(Vector3 a, Vector3 b)
		{
			float magnitudes = (float)Math.Sqrt(a.sqrMagnitude * b.sqrMagnitude);
			return magnitudes < 1e-15f ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(a, b) / magnitudes, -1, 1)) * Mathf.Rad2Deg;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z, a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z), twiceCross = 2 * Vector3.Cross(axis, point);
			return point + rotation.w * twiceCross + Vector3.Cross(axis, twiceCross);
		}
		public static Quaternion Inverse(Quaternion rotation) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		static Quaternion AroundAxis(float degrees, int axis)
		{
			float halfSine = Mathf.Sin(degrees * Mathf.Deg2Rad / 2);
			return new Quaternion(axis == 0 ? halfSine : 0, axis == 1 ? halfSine : 0, axis == 2 ? halfSine : 0, Mathf.Cos(degrees * Mathf.Deg2Rad / 2));
		}
		public static Quaternion Euler(float x, float y, float z) => AroundAxis(y, 1) * AroundAxis(x, 0) * AroundAxis(z, 2);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public Vector3 eulerAngles
		{
			get
			{
				float pitchSine = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
				bool gimbalLock = Math.Abs(pitchSine) > 0.9999f;
				float yaw = gimbalLock ? Mathf.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z)) : Mathf.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				return new Vector3(ToDegrees((float)Math.Asin(pitchSine)), ToDegrees(yaw), gimbalLock ? 0 : ToDegrees(Mathf.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}
		static float ToDegrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 look = forward.normalized, wantedUp = Vector3.Cross(look, Vector3.Cross(up, look));
			Quaternion yawPitch = Euler(-(float)Math.Asin(Mathf.Clamp(look.y, -1, 1)) * Mathf.Rad2Deg, Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg, 0);
			Vector3 currentUp = yawPitch * Vector3.up;
			// A zero forward quietly gives identity; Unity also logs a message in that case.
			return look == Vector3.zero ? identity : wantedUp.sqrMagnitude < 1e-10f ? yawPitch : yawPitch * AroundAxis(Mathf.Atan2(Vector3.Dot(Vector3.Cross(currentUp, wantedUp), look), Vector3.Dot(currentUp, wantedUp)) * Mathf.Rad2Deg, 2);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color clear => new Color(0, 0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI, Infinity = float.PositiveInfinity;
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1e-44f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		/// <summary>
		/// Reseeds a System.Random, so a given seed yields a different sequence from the one
		/// Unity's own generator gives.
		/// </summary>
		public static void InitState(int seed) => generator = new System.Random(seed);
		public static float value => generator.Next(0, 16777217) / 16777216f;
		public static float Range(float min, float max) => min + value * (max - min);
		public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
	}

	public struct Ray
	{
		Vector3 unitDirection;
		public Vector3 origin;
		public Vector3 direction { get => unitDirection; set => unitDirection = value.normalized; }
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			unitDirection = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Always the collider's transform; Unity gives the attached rigidbody's transform when the
		/// collider has one.
		/// </summary>
		public Transform transform => collider == null ? null : collider.transform;
	}

	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table, while Unity reads them from the project's tag
		/// and layer settings, so any name not listed here resolves to -1.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "InHome", "Ground", "Animal" };
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
				if (NameToLayer(layerName) >= 0)
					mask |= 1 << NameToLayer(layerName);
			return mask;
		}
	}
}
