/*
 * Runs the main menu. Update polls the 3D buttons each frame and loads the matching scene, while
 * OnGUI draws only a quit confirmation opened with Escape. wantToQuit ties the two: while it is
 * set Update ignores all buttons, and the dialog's No clears it again. Awake takes localized
 * labels and a language-specific background from the shared GameSetup object.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	// GUISkins
	public GUISkin guiSkin;
	
	// Buttons
	private Rect _btnRectCampaign;
	private Rect _btnRectLevels;
	private Rect _btnRectScores;
	private Rect _btnRectOptions;

	public Transform background;
	
	public Button3D btnCampaign;
	public Button3D btnLevels;
	public Button3D btnScores;
	public Button3D btnOptions;
	public Button3D btnCALRIRIA;
	
	private GameSetup gameSetup;
	
	private GUISkin	GUITextSkin;
	private LangManager langManager;
	
	private string exitLabel, yesLabel, noLabel;
	
	//------------------------------------------------ 
	void Awake()
	{
		gameSetup = GameObject.Find("GameSetup").GetComponent<GameSetup>();
		langManager = GameObject.Find("GameSetup").GetComponent<LangManager>();
		// The texture name is bgMain_ followed by GameSetup.language, so each language needs its
		// own background resource.
		background.renderer.material.SetTexture("_MainTex", Resources.Load("Textures/GUI/bgMain_"+gameSetup.language) as Texture);
		
		exitLabel = langManager.GetText("EXIT_GAME");
		
		yesLabel = langManager.GetText("YES");
		noLabel = langManager.GetText("NO");
		
		GUITextSkin = gameSetup.GUITextSkin;
		
		if(!AudioManager.isMusicPlaying("menu"))
			AudioManager.SetAudioPlay(AudioManager.SoundType.Music, Resources.Load("Sounds/Music/menu") as AudioClip, true);
	}
	//----------------------------------------------
	private bool wantToQuit = false;

	void Update ()
	{
		// While the quit dialog is open, every button press and Escape is ignored.
		if(wantToQuit)
			return;
		
		// Campaign
		if(btnCampaign.Pressed)
		{
			// Campaign resumes at LevelReached and makes LevelSelect2 open straight on that
			// level's goal panel.
			GameObject.Find("GameSetup").GetComponent<GameSetup>().CurrentLevel = GameObject.Find("GameSetup").GetComponent<GameSetup>().LevelReached;
			GameObject.Find("GameSetup").GetComponent<GameSetup>().isGoalMenuOpen = true;
			Application.LoadLevel("LevelSelect2");
		}
		// Levels
		if(btnLevels.Pressed)
		{
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, Resources.Load("Sounds/FX/clickBoton") as AudioClip, false);
			
			// Clearing the flag makes LevelSelect2 open on the level grid instead.
			GameObject.Find("GameSetup").GetComponent<GameSetup>().isGoalMenuOpen = false;
			Application.LoadLevel("LevelSelect2");
		}
		// Scores
		if (btnScores.Pressed)
		{
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, Resources.Load("Sounds/FX/clickBoton") as AudioClip, false);
			Application.LoadLevel("Scores");
		}
		// Options
		if(btnOptions.Pressed)
		{
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, Resources.Load("Sounds/FX/clickBoton") as AudioClip, false);
			Application.LoadLevel("Options");
		}
		// Studio website
		if(btnCALRIRIA.Pressed)
		{
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, Resources.Load("Sounds/FX/clickBoton") as AudioClip, false);
			Application.OpenURL("http://studio.example/es/");
		}
		
		// Escape only raises the dialog; quitting still needs Yes.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			wantToQuit = true;
		}
	}
	//----------------------------------------------
	void OnGUI()
	{
		if(wantToQuit)
			GUIDrawWantToQuit();
	}
	//----------------------------------------------
	
	void GUIDrawWantToQuit()
	{
		GUI.skin = guiSkin;
		
		// Dialog centered at half the screen width and height.
		GUILayout.BeginArea(new Rect(Screen.width * 0.25f, Screen.height * 0.25f, Screen.width * 0.5f, Screen.height * 0.5f), "", "LogrosBox");
		
		GUILayout.BeginVertical ();
		
		GUILayout.FlexibleSpace();
		
		GUI.skin = GUITextSkin;
		
		GUILayout.Label(exitLabel, "TextoLogrosTitle");
	
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal ();
		
		GUILayout.FlexibleSpace();
		
		// Yes quits the application; No closes the dialog, and Update handles buttons again.
		if(CustomGUIButton.GUILayoutButton("clickBoton", yesLabel, "BotonLogros", GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.075f)))
		{
			Application.Quit();
		}
		
		GUILayout.FlexibleSpace();
		
		if(CustomGUIButton.GUILayoutButton("clickBoton", noLabel, "BotonLogros", GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.075f)))
		{
			wantToQuit = false;
		}
			
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal ();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical ();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndArea();
	}
}
