// Stand-in for the Unity engine's plain values and services: vectors, colours, time, the log, the
// application, PlayerPrefs (kept in a key=value file under ~/.config/unity3d/), audio and assets.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
	}

	public struct Vector3
	{
		public float x, y, z;
	}

	public struct Quaternion
	{
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time { get; internal set; }
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// This prints only the type name and message, whereas Unity also logs the stack trace.
		/// </summary>
		public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// This is always LinuxPlayer, whatever the host.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void Quit() => PlayerLoop.quit = true;
		// No browser here: the URL is printed.
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "prefs");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					foreach (string[] pair in (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Select(l => l.Split('=', 2)).Where(p => p.Length == 2))
						values[pair[0]] = pair[1];
				}
				return values;
			}
		}

		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// The whole file is rewritten on every change, whereas Unity writes on
			// PlayerPrefs.Save or on quit.
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioSource : Component
	{
		public float volume = 1;
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}
}
