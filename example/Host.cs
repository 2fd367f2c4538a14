using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity: it registers the scenes, runs the frames and turns typed commands
/// into touches, keys and button presses.
/// </summary>
public class Host
{
	readonly TextWriter output;

	public Host(TextWriter output)
	{
		this.output = output;
		// Invariant culture on every thread, so numbers parse and vectors print with a dot
		// whatever the machine's locale.
		System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Engine.Out = output;
		Scenes.Register();
	}

	public void Start(string scene) => Engine.LoadScene(scene);

	/// <summary>Runs one command; false for "quit".</summary>
	public bool Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// The rest of the line after the command word, inner spaces kept: "press Start Button"
		// gives "Start Button".
		string name = line.Substring(line.IndexOf(w[0]) + w[0].Length).Trim();
		switch (w[0])
		{
			case "quit":
				return false;
			case "look":
				Look();
				break;
			case "where":
				foreach (GameObject go in Active().Where(o => o.name == name || o.tag == name))
					output.WriteLine(go.name + ": " + go.transform.position);
				break;
			case "press":
				Button button = Active().Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == name && b.enabled);
				if (button == null) output.WriteLine(name + " cannot be pressed");
				else button.onClick.Invoke();
				break;
			case "touch":
				// The finger stays at y, over at least two frames so Began and Ended never share
				// one; 0.1 s gives 5.
				Finger(Number(w[1]), Number(w[2]), Number(w[2]), Math.Max(2, Frames(Number(w[3]))));
				break;
			case "swipe":
				Finger(Number(w[1]), Number(w[2]), Number(w[3]), 5);
				break;
			case "key":
				Engine.Key(Enum.Parse<KeyCode>(w[1].ToUpperInvariant()));
				Engine.Step();
				break;
			case "wait":
				for (int i = Frames(Number(w[1])); i > 0; i--) Engine.Step();
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
		return true;
	}

	static float Number(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>
	/// One frame is 0.02 s, the stub's fixed step: 0.5 s gives 25 frames.
	/// </summary>
	static int Frames(float seconds) => (int)Math.Round(seconds / 0.02f);

	static GameObject[] Active() => Engine.Objects.Where(o => o.activeInHierarchy).ToArray();

	// One finger from (x, y1) to (x, y2) over the given frames: Began, then Moved or Stationary, then Ended.
	static void Finger(float x, float y1, float y2, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : y1 == y2 ? TouchPhase.Stationary : TouchPhase.Moved;
			// Needs at least two frames; with one, this step divides by zero.
			Engine.Touch(new Vector2(x, y1 + (y2 - y1) * i / (frames - 1)), phase);
			Engine.Step();
		}
	}

	void Look()
	{
		output.WriteLine("scene: " + Application.loadedLevelName);
		foreach (GameObject go in Active())
		{
			Text text = go.GetComponent<Text>();
			TextMesh mesh = go.GetComponent<TextMesh>();
			// A Text counts only while enabled, a TextMesh only while its MeshRenderer is;
			// newlines are escaped so each object stays on one line.
			string shown = text != null && text.enabled ? text.text
				: mesh != null && go.GetComponent<MeshRenderer>().enabled ? mesh.text : "";
			if (shown != "") output.WriteLine(go.name + ": " + shown.Replace("\n", "\\n"));
		}
		output.WriteLine("buttons: " + string.Join(", ", Active().Select(o => o.GetComponent<Button>()).Where(b => b != null && b.enabled).Select(b => b.name)));
	}
}
