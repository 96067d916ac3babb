// Stand-in for Unity's runtime services: Time (advanced by the host's frames), Debug (written to standard
// error), Resources (read from the Resources folder copied next to the program), PlayerPrefs (in memory),
// Application (Quit and OpenURL are recorded on Engine), Input (the key the host presses), and the things a
// coroutine can wait for. WWW never touches the network: it reports an error.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }

		public static float realtimeSinceStartup
		{
			// Returns the same frame-advanced value as time, unlike Unity, where this reads the
			// real clock and keeps running whatever the time scale.
			get { return time; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string extension in new[] { ".png", ".json", ".txt" })
			{
				if (File.Exists(file + extension))
				{
					return LoadFile(file + extension);
				}
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll<Object>(path);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (Directory.Exists(folder))
			{
				string[] files = Directory.GetFiles(folder);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					T asset = LoadFile(file) as T;
					if (asset != null)
					{
						found.Add(asset);
					}
				}
			}
			else if (Load(path) is T)
			{
				found.Add((T)Load(path));
			}
			return found.ToArray();
		}

		private static Object LoadFile(string file)
		{
			Object asset;
			if (!loaded.TryGetValue(file, out asset))
			{
				if (file.EndsWith(".png"))
				{
					asset = new Sprite();
				}
				else
				{
					TextAsset textAsset = new TextAsset();
					textAsset.text = File.ReadAllText(file);
					asset = textAsset;
				}
				asset.name = Path.GetFileNameWithoutExtension(file);
				loaded[file] = asset;
			}
			return asset;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return values.TryGetValue(key, out value) ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) ? (string)value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}

		/// <summary>
		/// Empty, so nothing is ever written to disk, unlike Unity, which stores the preferences
		/// persistently.
		/// </summary>
		public static void Save()
		{
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		LinuxPlayer,
		LinuxEditor,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		/// <summary>
		/// Settable and LinuxPlayer by default, unlike Unity, whose platform is read-only and
		/// reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Engine.OpenedURL = url;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.pressedKey == key;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class WWW
	{
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
		}

		public string error
		{
			get { return "No network in this engine stand-in: " + this.url; }
		}

		/// <summary>
		/// Leaves the texture untouched, unlike Unity, which replaces its contents with the
		/// downloaded image.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
		}
	}
}
