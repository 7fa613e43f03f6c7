/*
 * Keeps settings and progress across scene loads, plus per-level goal data read from XML. Awake
 * sets the name, version and 50 levels, then picks the language from the system language and a
 * text skin from the screen height. It zeroes the score, time and goal arrays (levels × 3 goals)
 * and calls initLevelGoalInfo to parse XmlLevelData. Other components read and write these public
 * fields directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A level's ID, star count and up to three goals.
/// </summary>
public class LevelInfo : UnityEngine.Object
{
	public int ID = 0;
	public int numStars = 0;
	public GoalInfo[] goalInfo = new GoalInfo[3];
}

public class GoalInfo : UnityEngine.Object
{
	public string goalText;
	public int goalType;
	public int goalPoints;
	public int goalSeconds;
	public float goalMeters;
	public int goalBalls;
}


public class GameSetup : MonoBehaviour
{
	public string Name;
	public string Version;
	public int MaxLevels;
	public GUISkin GUISkin;
	
	public bool Mute;
	
	public int LevelReached;
	public int ScoreGlobal;
	public int[] LevelScore;
	public int[] LevelTime;
	
	public int CurrentLevel;
	public int CurrentScore;
	public int CurrentTime;
	public bool[,] LevelGoals;
	public int NumLevelGoals;
	
	public LevelInfo[] LevelGoalInfo;
	
	public TextAsset XmlLevelData;
	
	public GUISkin GUITextSkin;
	
	public string language = "spanish";
	
	public bool SFXOn;
	public bool MusicOn;
	
	public bool isGoalMenuOpen;
	public bool hasBeatenGame;
	
	void Awake()
	{
		// Passing the component keeps its whole GameObject alive between scenes.
		DontDestroyOnLoad(this);
		
		Name = "Sea Bubble";
		Version = "v0.5";
		MaxLevels = 50;
		
		if(Application.systemLanguage.ToString() == "Spanish") { language = "spanish"; }
		else { language = "english"; }
		
		isGoalMenuOpen = false;
		
		NumLevelGoals = 3;
		
		// Heights of 500 and over get the large skin, 350 to 499 the medium one, and anything
		// lower the small one.
		if (Screen.height >= 500) { GUITextSkin = Resources.Load("GUI/GUITextSkinL") as GUISkin; }
		else if (Screen.height >= 350) { GUITextSkin = Resources.Load("GUI/GUITextSkinM") as GUISkin; }
		else { GUITextSkin = Resources.Load("GUI/GUITextSkinS") as GUISkin; }
		
		Mute = false;
		
		SFXOn = true;
		MusicOn = true;
		
		LevelReached = 0;
		ScoreGlobal = 0;
		hasBeatenGame = false;
		
		LevelScore = new int[MaxLevels];
		LevelTime = new int[MaxLevels];
		// One row per level, one column per goal.
		LevelGoals = new bool[MaxLevels, NumLevelGoals];
		
		for (int i = 0; i < MaxLevels; i++)
		{
			LevelScore[i] = 0;
			LevelTime[i] = 0;
			for (int j = 0; j < NumLevelGoals; j++)
			{
				LevelGoals[i, j] = false;
			}	
		}
		
		CurrentLevel = 0;
		CurrentScore = 0;
		CurrentTime = 0;
		
		LevelGoalInfo = new LevelInfo[MaxLevels];
		initLevelGoalInfo();
	}
	
	/// <summary>
	/// Row 0 column 0 holds the level count. Each level has a header row (ID, stars and goal count
	/// in columns 1 to 3) followed by one row per goal (type, text, points, seconds, meters,
	/// balls). With two levels of 2 and 3 goals, the headers sit at rows 1 and 4, and i steps 1,
	/// then 4, then 8.
	/// </summary>
	void initLevelGoalInfo()
	{
		XMLdata xml = new XMLdata();
		List<string[]> rowdata = xml.ReadXMLLevelInfoData(XmlLevelData.text);
		
		int levelsCount = int.Parse (rowdata[0][0]);
		int numGoals = 0;
		int i = 1;
		// levelsCount must not exceed MaxLevels, the length of LevelGoalInfo, and numGoals must
		// not exceed 3, the length of goalInfo.
		for(int j=1; j<=levelsCount; j++)
		{
			LevelGoalInfo[j-1] = new LevelInfo();
			
			LevelGoalInfo[j-1].ID = int.Parse(rowdata[i][1]);
			LevelGoalInfo[j-1].numStars = int.Parse(rowdata[i][2]);
			numGoals = int.Parse(rowdata[i][3]);
		
			for(int k=1;k<=numGoals;k++)
			{
				LevelGoalInfo[j-1].goalInfo[k-1] = new GoalInfo();
				
				LevelGoalInfo[j-1].goalInfo[k-1].goalType = int.Parse(rowdata[i+k][0]);
				LevelGoalInfo[j-1].goalInfo[k-1].goalText = rowdata[i+k][1];
				LevelGoalInfo[j-1].goalInfo[k-1].goalPoints = int.Parse(rowdata[i+k][2]);
				LevelGoalInfo[j-1].goalInfo[k-1].goalSeconds = int.Parse(rowdata[i+k][3]);
				LevelGoalInfo[j-1].goalInfo[k-1].goalMeters = float.Parse(rowdata[i+k][4]);
				LevelGoalInfo[j-1].goalInfo[k-1].goalBalls = int.Parse(rowdata[i+k][5]);
			}
			i += numGoals + 1;
		}
	}
}
