// Stand-in for Unity's engine (UnityEngine): value types, math, Random, Debug, Application, Screen, Resources and
// small component types. Stand-in written for this project, not Unity's code.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		internal Color32 To32() { return new Color32(Byte(r), Byte(g), Byte(b), Byte(a)); }

		static byte Byte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		internal Color ToColor() { return new Color(r / 255f, g / 255f, b / 255f, a / 255f); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI * 2f / 360f;

		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = (b - a) % 360f;
			if (delta < 0) delta += 360f;
			if (delta > 180f) delta -= 360f;
			return a + delta * Clamp(t, 0f, 1f);
		}
	}

	public static class Random
	{
		/// <summary>
		/// Fixed seed, set again by Engine.Reset, so every run gives the same sequence. Unity seeds
		/// its generator differently on each start.
		/// </summary>
		static System.Random source = new System.Random(12345);

		internal static void Reseed() { source = new System.Random(12345); }

		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time));
		}

		/// <summary>
		/// Straight lines between neighbouring keys here, while Unity's curve follows each key's
		/// tangents, so values between keys differ from Unity's.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe p = keys[i - 1], q = keys[i];
					return q.time == p.time ? q.value : p.value + (q.value - p.value) * (time - p.time) / (q.time - p.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RuntimePlatform { OSXEditor = 0, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum KeyCode { None = 0, Escape = 27 }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false in this stub; in Unity's editor it is true.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		static string dataPath;
		static NetworkReachability? reachability;

		internal static void ReadSettings() { dataPath = null; reachability = null; }

		/// <summary>
		/// Always Android in this stub, whatever the host is.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					dataPath = string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : p;
				}
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				if (reachability == null)
				{
					NetworkReachability r;
					string p = Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABILITY");
					reachability = Enum.TryParse(p, true, out r) ? r : NetworkReachability.ReachableViaLocalAreaNetwork;
				}
				return reachability.Value;
			}
		}

		public static void OpenURL(string url) { Engine.reports.Add("open-url " + url); }

		public static void Quit() { Engine.reports.Add("quit"); }
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// Fixed at 720 by 1280 here, while Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			foreach (string ext in new[] { ".txt", ".json" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string content) { this.content = content; }

		public string text { get { return content; } }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		/// <summary>
		/// Plays nothing in this stub.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class BoxCollider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Camera : Behaviour
	{
	}
}
