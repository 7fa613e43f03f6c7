/*
 * Shows a paged grid of levels and a goal panel for one level, both drawn with Unity's
 * immediate-mode GUI from data on the shared GameSetup component. Awake counts every earned goal
 * star across all levels and caches localized strings and star textures. Start then picks the page
 * that holds GameSetup's current level. OnGUI draws either the grid, with its star counter and
 * paging buttons, or the goal panel, depending on isGoalMenuOpen. Picking an unlocked level stores
 * it in GameSetup.CurrentLevel and switches to the panel, whose Play button loads the gameplay
 * scene and whose Cancel button returns to the grid.
 */
using UnityEngine;
using System.Collections;

public class LevelSelect2 : MonoBehaviour {

    private GameObject gameSetup;

    public GUISkin _guiSkin;
    public Texture _levelBlocked;

    /// <summary>
    /// Horizontal shift of the grid area, kept at -Screen.width times the page index so that the
    /// page being drawn lands at the same spot on screen.
    /// </summary>
    private float _offset = 0f;
    /// <summary>
    /// Page index, 15 levels per page; the paging buttons keep it between 0 and 3.
    /// </summary>
    private int targetIndex = 0;
    private int currentIndex = 0;

    /// <summary>
    /// Number of goals marked achieved in GameSetup.LevelGoals over all levels. A level unlocks
    /// once this reaches its numStars requirement. It is counted only in Awake.
    /// </summary>
    private int numTotalStars = 0;

    /// <summary>
    /// When true the goal panel replaces the grid; it is seeded from GameSetup in Awake, so the
    /// main menu can open this scene straight on the panel.
    /// </summary>
    private bool isGoalMenuOpen;
	
	private GUISkin GUITextSkin;
	private LangManager langManager;
	
	private string labelLevel, labelPlay, labelCancel;
	/// <summary>
	/// Localized goal texts indexed directly by goal type, so goal types must lie between 0 and 9.
	/// </summary>
	private string[] goalLabels = new string[10];
	
	private Texture estrellaTex, estrella_dTex;

	//------------------------------------------------ 
	void Awake()
	{
		gameSetup = GameObject.Find("GameSetup");
		langManager = GameObject.Find("GameSetup").GetComponent<LangManager>();
		
		// Counts over MaxLevels by NumLevelGoals entries; e.g. two levels with goals
		// {true,false,true} and {true,false,false} give 3 stars.
		for(int i = 0; i < gameSetup.GetComponent<GameSetup>().MaxLevels; i++)
		{
			for(int j = 0; j < gameSetup.GetComponent<GameSetup>().NumLevelGoals; j++)
			{
				if(gameSetup.GetComponent<GameSetup>().LevelGoals[i,j])
					numTotalStars++;
			}
		}
		
		// WaitForSeconds in setActive runs on scaled time, so a timeScale of 0 left from another
		// scene would stall it.
		Time.timeScale = 1;
		
		// Starts the menu music only when it isn't already playing, so arriving from another menu
		// scene doesn't restart it.
		if(!AudioManager.isMusicPlaying("menu"))
			AudioManager.SetAudioPlay(AudioManager.SoundType.Music, Resources.Load("Sounds/Music/menu") as AudioClip, true);
			
		isGoalMenuOpen = GameObject.Find("GameSetup").GetComponent<GameSetup>().isGoalMenuOpen;	
		
		GUITextSkin = gameSetup.GetComponent<GameSetup>().GUITextSkin;
		
		// Keys GOAL_0 to GOAL_9 fill every slot; some texts carry placeholders that
		// GUIDrawGoalMenu replaces with goal values.
		goalLabels[0] = langManager.GetText("GOAL_0");
		goalLabels[1] = langManager.GetText("GOAL_1");
		goalLabels[2] = langManager.GetText("GOAL_2");
		goalLabels[3] = langManager.GetText("GOAL_3");
		goalLabels[4] = langManager.GetText("GOAL_4");
		goalLabels[5] = langManager.GetText("GOAL_5");
		goalLabels[6] = langManager.GetText("GOAL_6");
		goalLabels[7] = langManager.GetText("GOAL_7");
		goalLabels[8] = langManager.GetText("GOAL_8");
		goalLabels[9] = langManager.GetText("GOAL_9");
		
		labelLevel = langManager.GetText("LEVEL");
		labelPlay = langManager.GetText("PLAY");
		labelCancel = langManager.GetText("CANCEL");
		
		estrellaTex = Resources.Load("Textures/interface_logros/estrella", typeof(Texture)) as Texture;
		estrella_dTex = Resources.Load("Textures/interface_logros/estrella_d", typeof(Texture)) as Texture;
	}
	//----------------------------------------------
	void Start()
	{
		// Opens on the page holding the current level: level 37 gives 37/15 = 2, the third page.
		targetIndex = Mathf.FloorToInt(gameSetup.GetComponent<GameSetup>().CurrentLevel/15);
		
		_offset = -Screen.width * targetIndex;
	}
	//----------------------------------------------
	private bool isActive = true;
	
	void Update()
	{
	}
	//----------------------------------------------
	void OnGUI()
	{
		// Named styles are looked up in the active GUI.skin, so each draw method switches between
		// _guiSkin and GUITextSkin before using a style from that skin.
		GUI.skin = _guiSkin;
		
		if(!isGoalMenuOpen)
		{
			GUIDrawMenu(targetIndex);
			GUIDrawStars();
		}
		else
		{
			GUIDrawGoalMenu();
		}
	}
	//----------------------------------------------
	
	void GUIDrawStars()
	{
		GUI.skin = GUITextSkin;

		// Both sides are taken from screen width so the star icon stays square.
		GUI.DrawTexture(new Rect(Screen.width * 0.85f, Screen.height * 0.025f, Screen.width * 0.05f, Screen.width * 0.05f), estrellaTex) ;
		GUI.Label(new Rect(Screen.width * 0.91f, Screen.height * 0.03f, Screen.width * 0.05f, Screen.width * 0.05f), "x "+numTotalStars, "MenuFont");
		
		GUI.skin = _guiSkin;
		
		// Back clears CurrentLevel to 0 before returning to the Main scene.
		if(CustomGUIButton.GUIButton(new Rect(Screen.width * 0.035f, Screen.height * 0.85f, Screen.height * 0.1f, Screen.height * 0.1f), "clickBoton", string.Empty, "ButtonBack"))
		{		
			gameSetup.GetComponent<GameSetup>().CurrentLevel = 0;
			Application.LoadLevel("Main");
		}	
	
		if(CustomGUIButton.GUIButton(new Rect(Screen.width * 0.05f, Screen.height * 0.41f, Screen.height * 0.05f, Screen.height * 0.1f), "clickBoton", string.Empty, "ButtonLeft"))
		{
			targetIndex--;
			// Clamps to pages 0 to 3, so pressing left on the first page leaves it there.
			if(targetIndex < 0)
				targetIndex = 0;
			else if(targetIndex > 3)
				targetIndex = 3;
			
			_offset = -Screen.width * targetIndex;
		}	
		if(CustomGUIButton.GUIButton(new Rect(Screen.width * 0.91f, Screen.height * 0.41f, Screen.height * 0.05f, Screen.height * 0.1f), "clickBoton", string.Empty, "ButtonRight"))
		{
			// The upper clamp at 3 means paging reaches at most four pages, levels 1 to 60.
			targetIndex++;
			if(targetIndex < 0)
				targetIndex = 0;
			else if(targetIndex > 3)
				targetIndex = 3;
				
			_offset = -Screen.width * targetIndex;
		}
	}
	//----------------------------------------------
	void GUIDrawMenu(int index)
	{
		GUI.skin = _guiSkin;
		
		// Left edge is _offset + width * (index + 0.1). With width 800 and index 2 that is -1600 +
		// 1680 = 80, i.e. 10% in from the left on every page.
		GUILayout.BeginArea(new Rect(_offset + Screen.width * (index + .1f), Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.8f));
		
		GUILayout.BeginVertical ();
		
		GUILayout.FlexibleSpace();
		
		// Three rows of five slots; each row draws a line of level buttons and then a line of star
		// strips beneath it.
		for (int i = 0; i < 3; i++)
		{
			GUI.skin = _guiSkin;
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal ();
			
			GUILayout.FlexibleSpace();
			
			for (int j = 0; j < 5; j++)
			{
				GUILayout.FlexibleSpace();
				// Page 1, row 2, column 3 gives 15 + 13 = 28, which the button shows as 29.
				int currentLevel = index*15 + (i*5+j);
				// Slots past MaxLevels are drawn as EmptyBox so the last page keeps the full grid
				// shape.
				if(currentLevel < gameSetup.GetComponent<GameSetup>().MaxLevels)
				{
					if(numTotalStars >= gameSetup.GetComponent<GameSetup>().LevelGoalInfo[currentLevel].numStars)
					{
						GUI.skin = GUITextSkin;
						if(CustomGUIButton.GUILayoutButton("clickBoton", (currentLevel+1).ToString(), "LevelButton", GUILayout.Width(Screen.width * 0.1f), GUILayout.Height(Screen.width * 0.1f)))
						{
							// Stores the choice and swaps to the goal panel on the next OnGUI
							// pass.
							gameSetup.GetComponent<GameSetup>().CurrentLevel = currentLevel;
							isGoalMenuOpen = true;
							isActive = false;
						}
					}
					else
					{
						GUI.skin = _guiSkin;
						GUILayout.Box(string.Empty, "LevelBox", GUILayout.Width(Screen.width * 0.1f), GUILayout.Height(Screen.width * 0.1f));
					}
				}
				else
					GUILayout.Box(string.Empty, "EmptyBox", GUILayout.Width(Screen.width * 0.1f), GUILayout.Height(Screen.width * 0.1f));
				
				GUILayout.FlexibleSpace();
			}
			
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal ();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal ();
				
			GUILayout.FlexibleSpace();
				
			for (int j = 0; j < 5; j++)
			{
				GUI.skin = _guiSkin;
				// A fixed-size cell per slot keeps each star strip under its level button.
				GUILayout.BeginHorizontal(GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.05f));
				
				int currentLevel = index*15 + (i*5+j);
				
				if(currentLevel < gameSetup.GetComponent<GameSetup>().MaxLevels)
				{
					// Unlocked levels show one star per goal, filled or dimmed from LevelGoals.
					// Locked ones show the total stars they need instead.
					if(numTotalStars >= gameSetup.GetComponent<GameSetup>().LevelGoalInfo[currentLevel].numStars)
					{		
						for(int k = 0; k < gameSetup.GetComponent<GameSetup>().NumLevelGoals; k++)
						{
							GUILayout.FlexibleSpace();
							
							if(currentLevel < gameSetup.GetComponent<GameSetup>().MaxLevels)
							{					
								if(gameSetup.GetComponent<GameSetup>().LevelGoals[currentLevel, k] == true)
								{		
									GUILayout.Box(string.Empty, "StarBox", GUILayout.Width(Screen.width * 0.025f), GUILayout.Height(Screen.width * 0.025f));
								}
								else
								{
									GUILayout.Box(string.Empty, "DStarBox", GUILayout.Width(Screen.width * 0.025f), GUILayout.Height(Screen.width * 0.025f));
								}
							}
						}
					}
					else
					{
						GUILayout.FlexibleSpace();
						GUILayout.FlexibleSpace();
						
						GUILayout.Box(string.Empty, "StarBox", GUILayout.Width(Screen.width * 0.025f), GUILayout.Height(Screen.width * 0.025f));
					
						GUI.skin = GUITextSkin;
						
						GUILayout.Label(" x " + gameSetup.GetComponent<GameSetup>().LevelGoalInfo[currentLevel].numStars, "MenuFont", GUILayout.Width(Screen.width * 0.05f), GUILayout.Height(Screen.width * 0.05f));

						GUILayout.FlexibleSpace();
					}
				}
				else
				{
					GUI.skin = _guiSkin;
					GUILayout.Box(string.Empty, "EmptyBox", GUILayout.Width(Screen.width * 0.025f), GUILayout.Height(Screen.width * 0.025f));
				}
				
				GUILayout.FlexibleSpace();
				
				GUILayout.EndHorizontal();
			}
				
			GUILayout.FlexibleSpace();
				
			GUILayout.EndHorizontal ();
			
			GUILayout.FlexibleSpace();
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical ();
		
		GUILayout.EndArea();
	}
	
	void GUIDrawGoalMenu()
	{
		// Panel at 70% of the screen listing the goals of GameSetup.CurrentLevel.
		GUILayout.BeginArea(new Rect(Screen.width * 0.15f, Screen.height * 0.15f, Screen.width * 0.7f, Screen.height * 0.7f), "", "LogrosBox");
		
		GUILayout.BeginVertical ();
		
		GUILayout.FlexibleSpace();
		
		GUI.skin = GUITextSkin;
	
		// Localized level word followed by the one-based level number.
		GUILayout.Label(labelLevel+(gameSetup.GetComponent<GameSetup>().CurrentLevel+1), "TextoLogrosTitle");
	
		GUILayout.FlexibleSpace();
		
		for (int i = 0; i < gameSetup.GetComponent<GameSetup>().NumLevelGoals; i++)
		{
			GUI.skin = _guiSkin;
			
			GUILayout.BeginHorizontal ();
			
			GUILayout.FlexibleSpace();
			
			if(gameSetup.GetComponent<GameSetup>().LevelGoals[gameSetup.GetComponent<GameSetup>().CurrentLevel, i])
			{
				GUILayout.Box(estrellaTex, "EmptyBox", GUILayout.Width(Screen.width * 0.05f), GUILayout.Height(Screen.width * 0.05f));
			}
			else
			{
				GUILayout.Box(estrella_dTex, "EmptyBox", GUILayout.Width(Screen.width * 0.05f), GUILayout.Height(Screen.width * 0.05f));
			}
			
			int goalType = gameSetup.GetComponent<GameSetup>().LevelGoalInfo[gameSetup.GetComponent<GameSetup>().CurrentLevel].goalInfo[i].goalType;
			int goalSeconds = gameSetup.GetComponent<GameSetup>().LevelGoalInfo[gameSetup.GetComponent<GameSetup>().CurrentLevel].goalInfo[i].goalSeconds;
			int goalPoints = gameSetup.GetComponent<GameSetup>().LevelGoalInfo[gameSetup.GetComponent<GameSetup>().CurrentLevel].goalInfo[i].goalPoints;
			float goalMeters = gameSetup.GetComponent<GameSetup>().LevelGoalInfo[gameSetup.GetComponent<GameSetup>().CurrentLevel].goalInfo[i].goalMeters;
			int goalBalls = gameSetup.GetComponent<GameSetup>().LevelGoalInfo[gameSetup.GetComponent<GameSetup>().CurrentLevel].goalInfo[i].goalBalls;
			
			// For goal types 1, 3, 4 and 9 a placeholder is replaced by the goal's value; other
			// types show their text as written. E.g. type 3 with goalPoints 500 turns "#points"
			// into "500".
			string labelGoal = goalLabels[goalType];
		
			if(goalType == 1)// GOAL IS SECONDS
				labelGoal = labelGoal.Replace("#seconds", goalSeconds.ToString());
			else if(goalType == 3)// GOAL IS POINTS
				labelGoal = labelGoal.Replace("#points", goalPoints.ToString());
			else if(goalType == 4)// GOAL IS METERS
				labelGoal = labelGoal.Replace("#meters", goalMeters.ToString());
			else if(goalType == 9)// GOAL IS BALLS
				labelGoal = labelGoal.Replace("#balls", goalBalls.ToString());
			
			GUILayout.FlexibleSpace();
			
			GUI.skin = GUITextSkin;
			
			GUILayout.Label(labelGoal, "TextoLogros", GUILayout.Width(Screen.width * 0.5f), GUILayout.Height(Screen.width * 0.05f));
			
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal ();
			
			GUILayout.FlexibleSpace();
		}

		GUILayout.FlexibleSpace();

		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal ();
		
		GUILayout.FlexibleSpace();
		
		// CurrentLevel was already set when the level was picked, so Play only stops the menu
		// music and loads GamePlay.
		if(CustomGUIButton.GUILayoutButton("clickBoton", labelPlay, "BotonLogros", GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.075f)))
		{	
			AudioManager.stopMusic("menu");
			Application.LoadLevel("GamePlay");
		}
		
		GUILayout.FlexibleSpace();
		
		if(CustomGUIButton.GUILayoutButton("clickBoton", labelCancel, "BotonLogros", GUILayout.Width(Screen.width * 0.15f), GUILayout.Height(Screen.width * 0.075f)))
		{
			// Returns to the grid at once; isActive comes back half a second later through
			// setActive.
			isGoalMenuOpen = false;
			
			StartCoroutine("setActive");
		}
			
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal ();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical ();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Started by name from the Cancel button, so the method name must stay as written.
	/// </summary>
	IEnumerator setActive()
	{
		yield return new WaitForSeconds(0.5f);

		isActive = true;
	}
}
