// The Host's scene builders: each makes the objects that Unity would load from that scene file,
// with the tags, colliders and Inspector values that the scripts look up. Scene files are not written.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	private static readonly List<GameObject> _made = new List<GameObject>();

	/// <summary>The boot objects, kept across scenes, then one frame; the scenes are registered.</summary>
	public static void Boot()
	{
		foreach (string scene in new[] { "Splash", "Main", "LevelSelect2", "LevelSelect", "Scores", "Options", "CreditsScreen", "CongratulationsScreen", "GamePlay" })
		{
			string name = scene;
			Engine.RegisterScene(name, () => Build(name));
		}

		GameObject setup = Make("GameSetup", 0, 0, typeof(GameSetup), typeof(LangManager), typeof(SaveAndLoad));
		setup.GetComponent<GameSetup>().XmlLevelData = Load<TextAsset>("Data/LevelGoals");
		setup.GetComponent<GameSetup>().GUISkin = Load<GUISkin>("GUI/MenuSkin");
		Make("AudioManager", 0, 0, typeof(AudioManager));
		GameObject sound = Make("SoundManager", 0, 0, typeof(SoundManager), typeof(AudioSource));
		sound.AddComponent<SoundPlayer>().SoundListPath = new[] { "Sounds/UI" };
		Activate();
		Engine.Frame();
	}

	private static void Build(string scene)
	{
		GameObject camera = Make(scene == "GamePlay" ? "Main Camera" : "Camera", 0, 0, typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		switch (scene)
		{
		case "Splash":
			Make("Splash", 0, 0, typeof(Splash));
			break;
		case "Main":
			BuildMain();
			break;
		case "LevelSelect2":
			LevelSelect2 select = Make("LevelSelect2", 0, 0, typeof(LevelSelect2)).GetComponent<LevelSelect2>();
			select._guiSkin = Load<GUISkin>("GUI/MenuSkin");
			select._levelBlocked = Load<Texture2D>("Textures/GUI/levelBlocked");
			break;
		case "LevelSelect":
			Make("LevelSelect", 0, 0, typeof(LevelSelect));
			break;
		case "Scores":
			Make("Scores", 0, 0, typeof(Scores));
			break;
		case "Options":
			Make("Options", 0, 0, typeof(Options));
			break;
		case "CreditsScreen":
			Make("CreditsScreen", 0, 0, typeof(CreditsScreen)).GetComponent<CreditsScreen>().guiSkin = Load<GUISkin>("GUI/MenuSkin");
			break;
		case "CongratulationsScreen":
			CongratulationsScreen congrats = Make("CongratulationsScreen", 0, 0, typeof(CongratulationsScreen)).GetComponent<CongratulationsScreen>();
			congrats.congrats = Quad("Congrats", 0, 2.5f, 8, 2).transform;
			congrats.haveBeaten = Quad("HaveBeaten", 0, 0, 8, 1).transform;
			congrats.tapToContinue = Quad("TapToContinue", 0, -3, 6, 1).transform;
			break;
		case "GamePlay":
			BuildGamePlay(camera);
			break;
		}
		Activate();
	}

	/// <summary>Camera of half-height 5: the background and five 3D buttons, each a quad with a box collider.</summary>
	private static void BuildMain()
	{
		Main main = Make("Main", 0, 0, typeof(Main)).GetComponent<Main>();
		main.guiSkin = Load<GUISkin>("GUI/MenuSkin");
		main.background = Quad("Background", 0, 0, 13.4f, 10).transform;
		main.background.position = new Vector3(0, 0, 1);
		main.btnCampaign = Button("Campaign", "campaign", 0, 1.5f);
		main.btnLevels = Button("Levels", "levels", 0, 0.5f);
		main.btnScores = Button("Scores", "scores", 0, -0.5f);
		main.btnOptions = Button("Options", "options", 0, -1.5f);
		main.btnCALRIRIA = Button("Studio", "studio", 5, -4);
	}

	private static Button3D Button(string name, string texture, float x, float y)
	{
		GameObject quad = Quad(name, x, y, 3, 0.8f);
		Button3D button = quad.AddComponent<Button3D>();
		button.off = Load<Texture2D>("Textures/GUI/Buttons/" + texture + "_off");
		button.on = Load<Texture2D>("Textures/GUI/Buttons/" + texture + "_on");
		quad.renderer.material.mainTexture = button.off;
		return button;
	}

	/// <summary>
	/// Camera of half-height 150 (x from -200 to 200). The floor's top is at y -100 and the
	/// ceiling's underside at 130; the cannon stands left at x -150, the bubble cannon at -60 (a
	/// shot ball switches it on past -40), and the Wall's inner face at 165 holds the grid.
	/// </summary>
	private static void BuildGamePlay(GameObject camera)
	{
		camera.GetComponent<Camera>().orthographicSize = 150;
		camera.AddComponent<Global>();
		camera.AddComponent<Control>();
		GameObject explosion = Make("Explosion", 0, 0, typeof(MeshRenderer));
		Animated(explosion, "Explosion", "explosion");
		explosion.AddComponent<Explosion>();
		explosion.transform.localScale = new Vector3(30, 30, 1);
		explosion.transform.parent = camera.transform;
		// A template that Global copies for each match, so it stays inactive.
		_made.Remove(explosion);

		GameObject dot = Make("TraceDot", 0, 0, typeof(MeshRenderer));
		Prefab(dot);

		GameObject ball = Make("Ball", 0, 0, typeof(SphereCollider), typeof(Ball));
		ball.tag = "Ball";
		ball.transform.localScale = new Vector3(12, 12, 12);
		ball.AddComponent<Rigidbody>().useGravity = false;
		Make("Content", 0, 0, typeof(MeshRenderer)).transform.parent = ball.transform;
		GameObject bubble = Make("Bubble", 0, 0, typeof(MeshRenderer));
		Animated(bubble, "Bubble", "bubble");
		bubble.AddComponent<Bubble>();
		bubble.transform.parent = ball.transform;
		Prefab(ball);

		GameObject cannon = Make("Cannon", -150, -60, typeof(MeshRenderer));
		Animated(cannon, "Cannon", "cannon");
		cannon.AddComponent<Trace>().trace = dot;
		cannon.AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
		Cannon cannonScript = cannon.AddComponent<Cannon>();
		cannonScript.BallPrefab = ball;
		cannonScript.Arm = Make("Arm", -150, -75, typeof(MeshRenderer));
		cannonScript.Arm.transform.parent = cannon.transform;

		GameObject wall = Make("Wall", 165, -100, typeof(Wall));
		wall.tag = "RightWall";
		Box(wall, 10, 125, 20, 250, false);
		GameObject bug = Make("bug_animation", 175, 60, typeof(MeshRenderer));
		Animated(bug, "bug_animation", "bug");
		bug.transform.parent = wall.transform;

		Box(Make("Floor", 0, -110), 0, 0, 500, 20, false).tag = "Platform";
		Box(Make("Ceiling", 0, 140), 0, 0, 500, 20, false).tag = "PlatformCeil";
		Box(Make("WorldLeft", -240, 0), 0, 0, 40, 600, true).tag = "World";
		Box(Make("WorldRight", 240, 0), 0, 0, 40, 600, true).tag = "World";
		Box(Make("WorldBottom", 0, -160), 0, 0, 600, 40, true).tag = "World";
		Box(Make("CeilZone", 0, 180), 0, 0, 600, 40, true).tag = "Ceil";

		GameObject bubbleCannon = Make("BubbleCannon", -60, 15, typeof(ParticleEmitter));
		bubbleCannon.tag = "BubbleWall";
		Box(bubbleCannon, 0, 0, 10, 230, false);
		bubbleCannon.AddComponent<BubbleCannon>().pEmitter = bubbleCannon.GetComponent<ParticleEmitter>();

		GameObject fish = Make("Fish", 225, 50, typeof(MeshRenderer));
		Animated(fish, "Fish", "fish");
		Box(fish, 0, 0, 30, 12, true);
		fish.AddComponent<Fish>();

		GameObject wale = Make("Wale", 250, 100, typeof(MeshRenderer));
		Animated(wale, "Wale", "wale");
		wale.AddComponent<Wale>();
		Make("Rays", 0, 60, typeof(MeshRenderer), typeof(Rays));
	}

	/// <summary>A quad: a mesh renderer at that place and size.</summary>
	private static GameObject Quad(string name, float x, float y, float width, float height)
	{
		GameObject quad = Make(name, x, y, typeof(MeshRenderer));
		quad.transform.localScale = new Vector3(width, height, 1);
		return quad;
	}

	private static GameObject Box(GameObject go, float x, float y, float width, float height, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(x, y, 0);
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
		return go;
	}

	private static void Animated(GameObject go, string clips, string sheet)
	{
		Sprite sprite = go.AddComponent<Sprite>();
		sprite.XmlAnimData = Load<TextAsset>("Animations/" + clips);
		sprite.texture = new[] { Load<Texture2D>("Textures/Sprites/" + sheet) };
		sprite.FPS = 15;
	}

	private static void Prefab(GameObject go)
	{
		_made.Remove(go);
		Engine.MakePrefab(go);
		// Its children are active, as in a prefab; they wake in each copy.
		foreach (Transform child in go.transform)
		{
			_made.Remove(child.gameObject);
			child.gameObject.active = true;
		}
	}

	/// <summary>Made inactive, so that its Inspector values are set before it wakes.</summary>
	private static GameObject Make(string name, float x, float y, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		go.transform.position = new Vector3(x, y, 0);
		foreach (Type type in components)
			go.AddComponent(type);
		_made.Add(go);
		return go;
	}

	/// <summary>Wakes what the builder made, in the order it was made, as a scene load does.</summary>
	private static void Activate()
	{
		foreach (GameObject go in _made)
			go.active = true;
		_made.Clear();
	}

	private static T Load<T>(string path) where T : UnityEngine.Object
	{
		return (T)Resources.Load(path, typeof(T));
	}
}
