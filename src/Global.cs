using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Play controller of the GamePlay scene, on the "Main Camera". Builds the level's grid of balls
/// on the Wall, hands each new ball to the cannon, sticks the shot ball in a cell, explodes matches
/// and frees cut-off balls, keeps score and time, and ends the level.
/// </summary>
public class Global : MonoBehaviour
{
	private const int _MatrixW = 10;
	private const int _MatrixH = 9;
	
	public bool showLevelGoals;
	public bool hasToKillBalls;
	public bool hasTouchedWall;
	public int levelBallCounter;
	
	/// <summary>
	/// Grid cells as [column, row]; row 0 lies on the floor. The balls are children of the Wall,
	/// so the grid drifts with it.
	/// </summary>
	private GameObject[,] _grid = new GameObject[_MatrixW, _MatrixH];
	
	/// <summary>
	/// As in LevelSelect: true when the first row does not hold exactly _MatrixH balls; then the
	/// odd rows are shifted by half a ball, else the even rows.
	/// </summary>
	private bool _pair;
	private float _ballSize;
	
	/// <summary>Balls that explode, float or fall, until they leave the screen.</summary>
	private List<GameObject> _freeBalls = new List<GameObject>();
	private bool _won, _finished, _paused;
	private float _time;
	private bool[] _goalsMet = new bool[3];
	
	private GameSetup gameSetup;
	private LangManager langManager;
	private Cannon cannon;
	private Wall wall;
	private BubbleCannon bubbleCannon;
	private Texture estrellaTex, estrella_dTex;
	
	void Start()
	{
		gameSetup = GameObject.Find("GameSetup").GetComponent<GameSetup>();
		langManager = GameObject.Find("GameSetup").GetComponent<LangManager>();
		cannon = GameObject.Find("Cannon").GetComponent<Cannon>();
		wall = GameObject.Find("Wall").GetComponent<Wall>();
		bubbleCannon = GameObject.Find("BubbleCannon").GetComponent<BubbleCannon>();
		// The ball prefab is scaled to one ball's diameter, and its collider's radius is 0.5.
		_ballSize = cannon.BallPrefab.transform.localScale.x;
		
		estrellaTex = Resources.Load("Textures/interface_logros/estrella", typeof(Texture)) as Texture;
		estrella_dTex = Resources.Load("Textures/interface_logros/estrella_d", typeof(Texture)) as Texture;
		
		gameSetup.CurrentScore = 0;
		gameSetup.CurrentTime = 0;
		for (int k = 0; k < gameSetup.NumLevelGoals; k++)
			_goalsMet[k] = gameSetup.LevelGoals[gameSetup.CurrentLevel, k];
		
		readLevel();
		showLevelGoals = true;
	}
	
	/// <summary>
	/// Reads Levels/level&lt;N&gt; as LevelSelect.readLevel does: CR ends a row, leading tabs set
	/// the first column (two a column), a third tab in a row after a ball skips a column, and the
	/// digits 0 to 9 are balls of that colour.
	/// </summary>
	private void readLevel()
	{
		TextAsset textFile = Resources.Load("Levels/level" + gameSetup.CurrentLevel, typeof(TextAsset)) as TextAsset;
		int[,] colors = new int[_MatrixW, _MatrixH];
		for (int i = 0; i < _MatrixW; i++)
			for (int j = 0; j < _MatrixH; j++)
				colors[i, j] = -1;
		
		int line = 0, column = 0, tabs = 0;
		bool onStart = true;
		foreach (char c in textFile.text)
		{
			if (c == 13)
			{
				if (line == 0)
					_pair = column != _MatrixH;
				tabs = 0;
				column = 0;
				line++;
				onStart = true;
			}
			else if (c == 9)
			{
				tabs++;
				if (tabs == 3 && !onStart)
				{
					column = (column + 1) % _MatrixW;
					tabs = 1;
				}
			}
			else if (c >= '0' && c <= '9')
			{
				if (onStart)
				{
					column = tabs / 2;
					onStart = false;
				}
				colors[column, line] = c - 48;
				column = (column + 1) % _MatrixW;
				tabs = 0;
			}
		}
		
		// Placed once the first row has told which rows are shifted.
		for (int i = 0; i < _MatrixW; i++)
			for (int j = 0; j < _MatrixH; j++)
				if (colors[i, j] >= 0)
				{
					GameObject ball = (GameObject)Instantiate(cannon.BallPrefab);
					ball.GetComponent<Ball>().SetColor(colors[i, j]);
					// A grid ball stays still: only a shot ball or a freed one has a Rigidbody.
					Destroy(ball.GetComponent<Rigidbody>());
					putInCell(ball, i, j);
				}
	}
	
	/// <summary>A cell's centre relative to the Wall, whose origin is its inner face on the floor.</summary>
	private Vector3 cellPos(int i, int j)
	{
		bool shifted = _pair == (j % 2 == 1);
		return new Vector3(_ballSize * (i - _MatrixW + (shifted ? 0.5f : 0f)), _ballSize * (0.5f + j * 0.866f), 0);
	}
	
	private void putInCell(GameObject ball, int i, int j)
	{
		ball.transform.parent = wall.transform;
		ball.transform.localPosition = cellPos(i, j);
		_grid[i, j] = ball;
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape pauses; a second Escape leaves, and LevelSelect2 sets the time scale back.
			if (_paused)
				Application.LoadLevel("LevelSelect2");
			_paused = true;
			Time.timeScale = 0;
			return;
		}
		
		if (_paused)
		{
			if (Input.GetMouseButtonDown(0))
			{
				_paused = false;
				Time.timeScale = 1;
			}
			return;
		}
		
		if (showLevelGoals)
		{
			if (Input.GetMouseButtonDown(0))
				closeLevelGoals();
			return;
		}
		
		if (hasToKillBalls)
		{
			if (!_finished && _freeBalls.Count == 0)
				finishLevel();
			return;
		}
		
		_time += Time.deltaTime;
		gameSetup.CurrentTime = (int)_time;
		
		// Lost once any grid ball has drifted past the bubble cannon.
		foreach (GameObject ball in _grid)
			if (ball != null && ball.transform.position.x < bubbleCannon.transform.position.x)
			{
				endLevel(false);
				break;
			}
	}
	
	private void closeLevelGoals()
	{
		if (!_finished)
		{
			showLevelGoals = false;
			cannon.GenerateBall();
		}
		else if (_won && gameSetup.CurrentLevel == gameSetup.MaxLevels - 1)
		{
			Application.LoadLevel("CongratulationsScreen");
		}
		else
		{
			// LevelSelect2 opens on the goal panel of the next level, or of this one after a loss.
			if (_won)
				gameSetup.CurrentLevel++;
			gameSetup.isGoalMenuOpen = true;
			Application.LoadLevel("LevelSelect2");
		}
	}
	
	public bool IsPaused()
	{
		return _paused;
	}
	
	public void activateBubbleCannon(bool activate)
	{
		bubbleCannon.activateCannon(activate);
	}
	
	/// <summary>A new ball of a colour still left in the grid.</summary>
	public GameObject generateBall()
	{
		List<int> colors = new List<int>();
		foreach (GameObject ball in _grid)
			if (ball != null && !colors.Contains(ball.GetComponent<Ball>().color))
				colors.Add(ball.GetComponent<Ball>().color);
		
		GameObject newBall = (GameObject)Instantiate(cannon.BallPrefab);
		newBall.GetComponent<Ball>().SetColor(colors.Count > 0 ? colors[Random.Range(0, colors.Count)] : 0);
		return newBall;
	}
	
	/// <summary>Told of each shot; no rule here needs its colour.</summary>
	public void ShotBall(int color)
	{
	}
	
	/// <summary>The ball touched the floor: it takes the free bottom-row cell under it, if there is one.</summary>
	public bool calcTopPos(GameObject ball)
	{
		if (hasToKillBalls)
			return false;
		for (int i = 0; i < _MatrixW; i++)
		{
			if (_grid[i, 0] == null && Mathf.Abs(wall.transform.position.x + cellPos(i, 0).x - ball.transform.position.x) < _ballSize / 2)
			{
				stick(ball, i, 0);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>The ball touched a grid ball: it takes the free cell beside it nearest to the ball.</summary>
	public void calcEndPos(GameObject ball, GameObject other)
	{
		int bestI = -1, bestJ = -1;
		float bestDist = float.MaxValue;
		for (int i = 0; i < _MatrixW; i++)
			for (int j = 0; j < _MatrixH; j++)
			{
				if (_grid[i, j] != other)
					continue;
				foreach (int cell in neighbours(i, j))
				{
					int ni = cell % _MatrixW, nj = cell / _MatrixW;
					float dist = Vector3.Distance(wall.transform.position + cellPos(ni, nj), ball.transform.position);
					if (_grid[ni, nj] == null && dist < bestDist)
					{
						bestDist = dist;
						bestI = ni;
						bestJ = nj;
					}
				}
			}
		
		if (bestI < 0 || hasToKillBalls)
			BallOut(ball);
		else
			stick(ball, bestI, bestJ);
	}
	
	/// <summary>The cells that touch cell (i, j), as i + j * _MatrixW.</summary>
	private List<int> neighbours(int i, int j)
	{
		List<int> cells = new List<int>();
		for (int ni = 0; ni < _MatrixW; ni++)
			for (int nj = Mathf.Max(j - 1, 0); nj <= Mathf.Min(j + 1, _MatrixH - 1); nj++)
				if ((ni != i || nj != j) && Vector3.Distance(cellPos(ni, nj), cellPos(i, j)) < _ballSize * 1.1f)
					cells.Add(ni + nj * _MatrixW);
		return cells;
	}
	
	/// <summary>
	/// The balls reached from the seed cells through touching balls; with a colour of 0 or more,
	/// only balls of that colour.
	/// </summary>
	private List<int> reach(List<int> seeds, int color)
	{
		List<int> found = new List<int>();
		Queue<int> open = new Queue<int>(seeds);
		while (open.Count > 0)
		{
			int cell = open.Dequeue();
			GameObject ball = _grid[cell % _MatrixW, cell / _MatrixW];
			if (found.Contains(cell) || ball == null || (color >= 0 && ball.GetComponent<Ball>().color != color))
				continue;
			found.Add(cell);
			foreach (int next in neighbours(cell % _MatrixW, cell / _MatrixW))
				open.Enqueue(next);
		}
		return found;
	}
	
	/// <summary>
	/// Puts the ball in the cell, explodes its same-colour group of three or more, frees the balls
	/// no longer joined to the bottom row, then ends the level or hands over the next ball.
	/// </summary>
	private void stick(GameObject ball, int i, int j)
	{
		putInCell(ball, i, j);
		
		List<int> group = reach(new List<int> { i + j * _MatrixW }, ball.GetComponent<Ball>().color);
		if (group.Count >= 3)
		{
			Transform explosion = transform.FindChild("Explosion");
			((GameObject)Instantiate(explosion.gameObject, ball.transform.position, Quaternion.identity)).active = true;
			foreach (int cell in group)
				freeBall(cell).GetComponent<Ball>().Explode();
			gameSetup.CurrentScore += 10 * group.Count;
		}
		
		List<int> bottom = new List<int>();
		for (int k = 0; k < _MatrixW; k++)
			bottom.Add(k);
		List<int> joined = reach(bottom, -1);
		for (int cell = 0; cell < _MatrixW * _MatrixH; cell++)
		{
			if (_grid[cell % _MatrixW, cell / _MatrixW] != null && !joined.Contains(cell))
			{
				freeBall(cell).GetComponent<Ball>().Float();
				gameSetup.CurrentScore += 20;
			}
		}
		
		bool empty = true;
		foreach (GameObject b in _grid)
			empty &= b == null;
		if (empty)
			endLevel(true);
		else
			cannon.GenerateBall();
	}
	
	private GameObject freeBall(int cell)
	{
		GameObject ball = _grid[cell % _MatrixW, cell / _MatrixW];
		_grid[cell % _MatrixW, cell / _MatrixW] = null;
		_freeBalls.Add(ball);
		return ball;
	}
	
	/// <summary>Won when the grid is empty; on a loss the grid's balls fall.</summary>
	private void endLevel(bool won)
	{
		_won = won;
		hasToKillBalls = true;
		wall.isStopped = true;
		for (int cell = 0; cell < _MatrixW * _MatrixH; cell++)
			if (_grid[cell % _MatrixW, cell / _MatrixW] != null)
				freeBall(cell).GetComponent<Ball>().Fall();
	}
	
	/// <summary>Once no freed ball is left: a win checks the goals, stores the results and saves.</summary>
	private void finishLevel()
	{
		_finished = true;
		showLevelGoals = true;
		int level = gameSetup.CurrentLevel;
		for (int k = 0; k < gameSetup.NumLevelGoals; k++)
		{
			GoalInfo goal = gameSetup.LevelGoalInfo[level].goalInfo[k];
			_goalsMet[k] = _won && goal != null && goalMet(goal);
			if (_goalsMet[k])
				gameSetup.LevelGoals[level, k] = true;
		}
		if (!_won)
			return;
		
		gameSetup.LevelScore[level] = Mathf.Max(gameSetup.LevelScore[level], gameSetup.CurrentScore);
		if (gameSetup.LevelTime[level] == 0 || gameSetup.CurrentTime < gameSetup.LevelTime[level])
			gameSetup.LevelTime[level] = gameSetup.CurrentTime;
		gameSetup.LevelReached = Mathf.Max(gameSetup.LevelReached, Mathf.Min(level + 1, gameSetup.MaxLevels - 1));
		gameSetup.GetComponent<SaveAndLoad>().Save();
	}
	
	private bool goalMet(GoalInfo goal)
	{
		switch (goal.goalType)
		{
		case 0:
			return true;
		case 1:
			return gameSetup.CurrentTime <= goal.goalSeconds;
		case 2:
			return !hasTouchedWall;
		case 3:
			return gameSetup.CurrentScore >= goal.goalPoints;
		case 4:
			return -wall.wallOffset <= goal.goalMeters;
		case 9:
			return levelBallCounter <= goal.goalBalls;
		}
		return false;
	}
	
	/// <summary>The shot ball was lost: it goes, and the next one comes.</summary>
	public void BallOut(GameObject ball)
	{
		// The same ball may be reported twice in one step, by the fish and by a World zone.
		if (ball.GetComponent<Ball>().isDead)
			return;
		ball.GetComponent<Ball>().isDead = true;
		Destroy(ball);
		if (!hasToKillBalls)
			cannon.GenerateBall();
	}
	
	/// <summary>A freed ball left the screen, at the top or elsewhere.</summary>
	public void BallUp(GameObject ball, bool ceil)
	{
		_freeBalls.Remove(ball);
		Destroy(ball);
	}
	
	void OnGUI()
	{
		GUI.skin = gameSetup.GUITextSkin;
		GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.02f, Screen.width * 0.3f, Screen.height * 0.06f), langManager.GetText("SCORE") + ": " + gameSetup.CurrentScore, "MenuFont");
		GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.02f, Screen.width * 0.3f, Screen.height * 0.06f), langManager.GetText("TIME") + ": " + gameSetup.CurrentTime, "MenuFont");
		if (_paused)
			GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.45f, Screen.width * 0.3f, Screen.height * 0.1f), langManager.GetText("PAUSE"), "TextoLogrosTitle");
		if (showLevelGoals)
			GUIDrawGoalMenu();
	}
	
	/// <summary>The level's goals with a star each, worded as in LevelSelect2's goal panel.</summary>
	void GUIDrawGoalMenu()
	{
		GUI.skin = gameSetup.GUISkin;
		GUILayout.BeginArea(new Rect(Screen.width * 0.15f, Screen.height * 0.15f, Screen.width * 0.7f, Screen.height * 0.7f), "", "LogrosBox");
		GUI.skin = gameSetup.GUITextSkin;
		GUILayout.Label(langManager.GetText("LEVEL") + (gameSetup.CurrentLevel + 1), "TextoLogrosTitle");
		for (int k = 0; k < gameSetup.NumLevelGoals; k++)
		{
			GoalInfo goal = gameSetup.LevelGoalInfo[gameSetup.CurrentLevel].goalInfo[k];
			if (goal == null)
				continue;
			GUILayout.BeginHorizontal();
			GUILayout.Box(_goalsMet[k] ? estrellaTex : estrella_dTex, "EmptyBox", GUILayout.Width(Screen.width * 0.05f), GUILayout.Height(Screen.width * 0.05f));
			GUILayout.Label(langManager.GetText("GOAL_" + goal.goalType).Replace("#seconds", goal.goalSeconds.ToString()).Replace("#points", goal.goalPoints.ToString()).Replace("#meters", goal.goalMeters.ToString()).Replace("#balls", goal.goalBalls.ToString()), "TextoLogros", GUILayout.Width(Screen.width * 0.5f), GUILayout.Height(Screen.width * 0.05f));
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
	}
}
