/*
 * Draws a scrollable score screen listing each level's number, score and time from the GameSetup
 * object, with a title image and a back button to the Main scene. Awake caches layout rects and
 * translated headings, Update turns a held Fire1 drag into the vertical scroll offset, and OnGUI
 * passes that offset to the scroll view each frame.
 */
using UnityEngine;

/// <summary>
/// Clase que controla la pantalla de puntuaciones.
/// </summary>
public class Scores : MonoBehaviour 
{
	private GameObject gameSetup;

	/// <summary>
	/// Drag state: the pointer height and scroll offset captured when Fire1 goes down, and whether
	/// the button is still held.
	/// </summary>
	private float _initY;
	private float _initScroll;
	private bool _scrolling;
	private GUISkin _guiSkin;
	private Rect _titleRect;
	private Rect _scrollRect;
	private Rect _scrollArea;
	private Vector2 _scrollPos;
	private Rect _backRect;
	private GUISkin GUITextSkin;
	private  LangManager langManager;
	private string levelLabel;
	private string scoreLabel;
	private string timeLabel;

	private void Awake()
	{
		gameSetup = GameObject.Find("GameSetup");
		langManager 	= GameObject.Find ("GameSetup").GetComponent<LangManager>();
		// Posiciones del menú en función de la resolución
		_titleRect		= new Rect ((Screen.width - Screen.height*0.1f*3.38f)/2f, Screen.height*0.05f, Screen.height*0.1f*3.38f, Screen.height*0.1f);
		_scrollRect = new Rect(Screen.width * 0.2f,
			                   Screen.height * 0.25f,
			                   Screen.width * 0.62f,
			                   Screen.height * 0.6f);
		_scrollArea = new Rect(0f, 0f, Screen.width * 0.6f, Screen.height * 0.05f * gameSetup.GetComponent<GameSetup>().MaxLevels);
		_scrollPos = Vector2.zero;
		_backRect = new Rect(Screen.width*0.03f, Screen.height * 0.85f, Screen.height * 0.1f, Screen.height * 0.1f);
		GUITextSkin 	= gameSetup.GetComponent<GameSetup>().GUITextSkin;

		// Headings are looked up once here, so a language change after Awake doesn't reach them;
		// GetText gives an empty string for an unknown ID.
		levelLabel 		= langManager.GetText("LEVEL");
		scoreLabel 		= langManager.GetText("SCORE");
		timeLabel 		= langManager.GetText("TIME");
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		_initY = 0.0f;
		_scrolling = false;
		_guiSkin = (GUISkin)Resources.Load("GUI/MenuSkin", typeof(GUISkin));
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	/// 
	private void Update()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			_initY = Input.mousePosition.y;
			_initScroll = _scrollPos.y;
			_scrolling = true;
		}

		if (_scrolling)
		{
			// The offset follows the pointer one to one from the anchor: pressed at y 300 with
			// offset 50, a pointer at 380 gives 130.
			float _diff = Input.mousePosition.y - _initY;
			_scrollPos.y = _initScroll + _diff;
		}

		if (Input.GetButtonUp("Fire1"))
		{
			_scrolling = false;
		}

	}


	/// <summary>
	/// Draws the score table, the title and the back button.
	/// </summary>
	private void OnGUI() 
	{		
		// The table is drawn first so the title image and back button render on top of it.
		GUIDrawScoreTable();
		GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.05f, Screen.width * 0.30f, Screen.height * 0.15f),
		                Resources.Load("Textures/GUI/Controls/scores_" + gameSetup.GetComponent<GameSetup>().language, typeof(Texture)) as Texture,
		                ScaleMode.StretchToFill);

		// Cargamos el skin para los botones
		GUI.skin = _guiSkin;
		// The string "ButtonBack" becomes a style looked up in the active skin, which is why
		// _guiSkin is restored just above, since the table leaves GUITextSkin active.
		if (CustomGUIButton.GUIButton(_backRect, "clickBoton", string.Empty, "ButtonBack"))
		{
			// Saltamos a la pantalla principal del juego
			Application.LoadLevel("Main");	
		}
	}
	
	private void GUIDrawScoreTable()
	{
		// The area's background style comes from the menu skin; GUITextSkin then supplies every
		// label and row style below.
		GUI.skin = _guiSkin;
		GUILayout.BeginArea(new Rect(Screen.width * 0.15f, Screen.height * 0.2f, Screen.width * 0.7f, Screen.height * 0.65f), 
		                  string.Empty, "HighScoresTable");

		GUI.skin = GUITextSkin;
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(levelLabel, "TextoLogrosTitle", GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.05f));
		GUILayout.FlexibleSpace();

		GUILayout.FlexibleSpace();
		GUILayout.Label(scoreLabel, "TextoLogrosTitle", GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.05f));
		GUILayout.FlexibleSpace();
		
		GUILayout.FlexibleSpace();
		GUILayout.Label(timeLabel, "TextoLogrosTitle", GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.05f));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		// BeginScrollView returns the offset after its own input, so _scrollPos stays in step;
		// while a drag is held, Update rewrites it from the anchor.
		_scrollPos = GUILayout.BeginScrollView(_scrollPos);
		
		// Reads LevelScore and LevelTime at every index below MaxLevels, so both must hold at
		// least MaxLevels entries.
		for (int i = 0; i < gameSetup.GetComponent<GameSetup>().MaxLevels; i++)
		{

			string _style;
			// Rows alternate TextoScorePar and TextoScoreImpar; index 0 uses Par yet shows level
			// 1.
			if (i % 2 == 0) _style= "Par";
			else _style = "Impar";
			
			GUILayout.BeginHorizontal(string.Empty, "TextoScore" + _style);
			GUILayout.FlexibleSpace();
			GUILayout.Label( (i+1).ToString(), "TextoLogrosTitle", GUILayout.Width(Screen.width * 0.2f), GUILayout.Height(Screen.width * 0.05f));
			GUILayout.FlexibleSpace();
			
			GUILayout.FlexibleSpace();
			GUILayout.Label( gameSetup.GetComponent<GameSetup>().LevelScore [i].ToString(), "TextoLogrosTitle", GUILayout.Width(Screen.width * 0.2f), GUILayout.Height(Screen.width * 0.05f));
			GUILayout.FlexibleSpace();
			
			GUILayout.FlexibleSpace();
			GUILayout.Label( gameSetup.GetComponent<GameSetup>().LevelTime[i].ToString(), "TextoLogrosTitle", GUILayout.Width(Screen.width * 0.2f), GUILayout.Height(Screen.width * 0.05f));
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndScrollView();
		
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndArea();
	}

}
