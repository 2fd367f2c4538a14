// Stand-in for the Unity engine: time, input, screen, application, JSON and coroutine waits.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime => 0.02f;
		/// <summary>
		/// Every frame lasts a fixed 0.02 s here, scaled by timeScale; Unity measures the real time
		/// between frames.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { A, C, U }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount => Engine.touch.HasValue ? 1 : 0;
		/// <summary>
		/// The index is ignored here; Unity returns the touch at that index.
		/// </summary>
		public static Touch GetTouch(int index) => Engine.touch.Value;
		public static bool GetKeyDown(KeyCode key) => Engine.key == key;
	}

	public static class Screen
	{
		public static int width => 1280;
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName => Engine.SceneName(loadedLevel);

		/// <summary>A folder in the user's local application data; a host or a test may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set => dataPath = value;
		}

		public static void LoadLevel(string name) => Engine.RequestLoad(Engine.SceneIndex(name));
		public static void LoadLevel(int index) => Engine.RequestLoad(index);
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
