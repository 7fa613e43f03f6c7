// The Host: does Unity's part here. It builds the boot objects and each scene's objects, runs
// frames, and passes the input typed on standard input, one command a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	private const string Usage = "commands: wait S | click X Y | down X Y | move X Y | up X Y | press LABEL | key NAME | show";

	public static int Main(string[] args)
	{
		Scenes.Boot();
		Engine.Load(args.Length > 0 ? args[0] : "Splash");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Run(line.Trim());
		return 0;
	}

	/// <summary>One command; pixels count from the bottom left of the 800 x 600 screen.</summary>
	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		Engine.Out.WriteLine("> " + line);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		float[] xy = Array.ConvertAll(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN);
		bool point = xy.Length == 2 && !float.IsNaN(xy[0]) && !float.IsNaN(xy[1]);
		switch (words[0])
		{
		case "wait":
			if (xy.Length == 1 && !float.IsNaN(xy[0]))
				Engine.Wait(xy[0]);
			else
				Engine.Out.WriteLine(Usage);
			return;
		case "click":
			if (!point)
				break;
			Engine.MouseDown(xy[0], xy[1]);
			Engine.Frame();
			Engine.MouseUp(xy[0], xy[1]);
			Engine.Frame();
			// A click and a press get one more frame, so that show tells what came of them.
			Engine.Frame();
			return;
		case "down":
		case "move":
		case "up":
			if (!point)
				break;
			if (words[0] == "down")
				Engine.MouseDown(xy[0], xy[1]);
			else if (words[0] == "up")
				Engine.MouseUp(xy[0], xy[1]);
			else
				Engine.MouseMove(xy[0], xy[1]);
			Engine.Frame();
			return;
		case "press":
			Engine.Press(rest);
			Engine.Frame();
			Engine.Frame();
			return;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(rest, true, out key))
				break;
			Engine.KeyDown(key);
			Engine.Frame();
			return;
		case "show":
			Show();
			return;
		}
		Engine.Out.WriteLine(Usage);
	}

	/// <summary>The scene's name, what the last GUI pass drew, and each object of the scene.</summary>
	public static void Show()
	{
		Engine.Out.WriteLine("scene " + Engine.SceneName);
		foreach (GUI.Record r in Engine.Drawn)
			Engine.Out.WriteLine("  gui " + r);
		Camera camera = Camera.main;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (!go.activeInHierarchy)
				continue;
			Vector3 p = go.transform.position;
			Vector3 px = camera == null ? Vector3.zero : camera.WorldToScreenPoint(p);
			Material m = go.renderer == null ? null : go.renderer.sharedMaterial;
			string look = m == null ? "" : m.mainTexture != null ? " " + m.mainTexture.name : " " + m.name;
			Engine.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} [{1}] at {2} pixel ({3:0}, {4:0}){5}", go.name, go.tag, p, px.x, px.y, look));
		}
	}
}
