// Stand-in for the Unity engine: time, input, screen, application, debug log, layers and enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Every frame is one fixed step of 0.02 s, scaled by timeScale.</summary>
	public static class Time
	{
		internal const float Step = 0.02f;
		internal static float unscaledTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;

		internal static void Advance()
		{
			unscaledTime += Step;
			deltaTime = Step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			unscaledTime = time = deltaTime = 0;
			timeScale = 1;
		}
	}

	/// <summary>Mouse button 0 is also "Fire1"; downs, ups and key downs hold for one frame.</summary>
	public static class Input
	{
		internal static bool down, up;
		internal static KeyCode keyDown = KeyCode.None;

		public static Vector3 mousePosition { get; private set; }

		internal static void Set(float x, float y, bool isDown, bool isUp)
		{
			mousePosition = new Vector3(x, y, 0);
			down = isDown;
			up = isUp;
		}

		internal static void EndFrame()
		{
			down = up = false;
			keyDown = KeyCode.None;
		}

		internal static void Reset()
		{
			EndFrame();
			mousePosition = Vector3.zero;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetButtonDown(string button) { return button == "Fire1" && down; }
		public static bool GetButtonUp(string button) { return button == "Fire1" && up; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public enum SystemLanguage { English = 10, Spanish = 34 }

	public static class Application
	{
		private static string _persistentDataPath;

		/// <summary>The folder that holds Resources: the program's own folder.</summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		/// <summary>
		/// UNITY_PERSISTENT_DATA_PATH when it is set, else a folder under this user's local data;
		/// tests set it to a folder of their own.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					_persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(_persistentDataPath))
						_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "bubble-game");
				}
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		/// <summary>Spanish where the environment's language is Spanish, else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang))
					lang = Environment.GetEnvironmentVariable("LANG");
				return lang != null && lang.StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English;
			}
		}

		/// <summary>The scene changes at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url) { Engine.Out.WriteLine("OpenURL: " + url); }

		public static void Quit()
		{
			Engine.Out.WriteLine("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
		public static void LogError(object message) { Engine.Out.WriteLine("Error: " + message); }
	}

	public static class LayerMask
	{
		private static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		/// <summary>Built-in layers by their index; any other name gets the next user layer.</summary>
		public static int NameToLayer(string layerName)
		{
			if (!_layers.Contains(layerName))
				_layers.Add(layerName);
			return _layers.IndexOf(layerName);
		}
	}

	public enum ScaleMode { StretchToFill }
}
