// Stand-in for the Unity engine: renderers, text, camera, animator and audio. Nothing is drawn
// or played; they keep the state that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, aspect = 16f / 9;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly List<(string parameter, bool value, string method)> events = new List<(string, bool, string)>();

		/// <summary>What an animation clip would hold: when the bool takes the value, the method is called at the end of the frame.</summary>
		public void AddEvent(string parameter, bool value, string method) => events.Add((parameter, value, method));

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			parameters[name] = value;
			if (was == value) return;
			foreach (var e in events.Where(e => e.parameter == name && e.value == value))
				Engine.endOfFrame.Add(() =>
				{
					foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, e.method);
				});
		}
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
		public void SetTrigger(string name) => parameters[name] = true;
	}

	public class AudioSource : Behaviour
	{
		int playingUntil = -1;
		// A sound lasts about a second (50 frames).
		public void Play() => playingUntil = Engine.frame + 50;
		public void Stop() => playingUntil = -1;
		public bool isPlaying => Engine.frame < playingUntil;
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}
}
