/*
 * Base for every game test: the constructor picks English and a new temporary save folder before
 * booting, and Dispose resets the engine before deleting that folder. Each helper ends with
 * Engine.Frame, and Click spends two frames, press then release, so a test sees the state after
 * the input was handled.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test boots the game as the Host does, with a save folder of its own and the log kept.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter();

	protected GameTest()
	{
		// LC_ALL is process-wide and read by Application.systemLanguage, so a test that changes it
		// cannot leak its language into the next.
		Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
		Boot();
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(Application.persistentDataPath, true);
	}

	protected void Boot()
	{
		Engine.Reset();
		Engine.Out = Log;
		Scenes.Boot();
	}

	protected static GameSetup Setup { get { return GameObject.Find("GameSetup").GetComponent<GameSetup>(); } }

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static void Load(string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	protected static void Click(GameObject go) { Click(Camera.main.WorldToScreenPoint(go.transform.position)); }

	protected static void Click(Vector3 pixel)
	{
		Engine.MouseDown(pixel.x, pixel.y);
		Engine.Frame();
		Engine.MouseUp(pixel.x, pixel.y);
		Engine.Frame();
	}

	protected static void Key(KeyCode key)
	{
		Engine.KeyDown(key);
		Engine.Frame();
	}

	protected static void Press(string label)
	{
		Engine.Press(label);
		Engine.Frame();
	}

	protected static bool Drew(string text) { return Engine.Drawn.Any(r => r.Text == text || r.Image == text); }

	protected static string Texture(string name) { return GameObject.Find(name).renderer.material.mainTexture.name; }
}
