// Stand-in for Unity's value types, random numbers, saved preferences and log.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 zero = new Vector3 (0, 0, 0);

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		static Vector3 Scale (Vector3 a, float k) {
			return new Vector3 (a.x * k, a.y * k, a.z * k);
		}

		float Length () {
			return (float)System.Math.Sqrt (x * x + y * y + z * z);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 delta = target - current;
			float distance = delta.Length ();
			if (distance <= maxDistanceDelta || distance == 0) {
				return target;
			}
			return current + Scale (delta, maxDistanceDelta / distance);
		}

		/// <summary>
		/// A critically damped spring that reaches the target in about smoothTime.
		/// </summary>
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			float omega = 2f / smoothTime;
			float k = omega * Time.deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			Vector3 temp = Scale (currentVelocity + Scale (change, omega), Time.deltaTime);
			currentVelocity = Scale (currentVelocity - Scale (temp, omega), decay);
			// Unity's SmoothDamp also caps speed by maxSpeed and stops at the target instead of
			// passing it; this stub does neither.
			return target + Scale (change + temp, decay);
		}

		public override string ToString () {
			// Only x and y are printed in this stub; Unity's Vector3 text also shows z.
			return string.Format ("({0:0.##}, {1:0.##})", x, y);
		}
	}

	public struct Quaternion {
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public static readonly Color white = new Color (1, 1, 1, 1);

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp (Color from, Color to, float t) {
			// t is not clamped here, so values outside 0 to 1 extrapolate; Unity clamps t to that
			// range.
			return new Color (from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public override string ToString () {
			return string.Format ("({0:0.##}, {1:0.##}, {2:0.##})", r, g, b);
		}
	}

	public struct LayerMask {
		public int value;
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	/// <summary>
	/// Saved values, kept while the process runs.
	/// </summary>
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, string> stored = new SortedDictionary<string, string> ();

		public static string GetString (string key) {
			string value;
			return stored.TryGetValue (key, out value) ? value : "";
		}

		public static void SetString (string key, string value) {
			stored [key] = value;
		}

		public static int GetInt (string key) {
			int value;
			return int.TryParse (GetString (key), out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			stored [key] = value.ToString ();
		}
	}

	public static class Debug {
		public static void Log (object message) {
			System.Console.WriteLine (message);
		}

		public static void LogError (object message) {
			System.Console.WriteLine ("error: " + message);
		}
	}
}
