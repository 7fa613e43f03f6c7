/*
 * Lets the player pick any level from 0 up to GameSetup.LevelReached and preview its balls before
 * playing. OnGUI draws one numbered button per reached level in a list that can be scrolled by
 * dragging. Clicking a button sets _level and calls readLevel, which parses that level's text
 * resource into _levelMatrix and sets _pair. The preview then draws each non-negative cell as a
 * ball on a staggered grid. PLAY stores the level in GameSetup.CurrentLevel and loads GamePlay.
 */
using UnityEngine;
using System.IO;

public class LevelSelect : MonoBehaviour {

	private const int _MatrixW = 10;
	private const int _MatrixH = 9;
	
	/// <summary>
	/// Indexed as [column,row], 10 by 9. A value of -1 marks an empty cell; any other value is an
	/// index into _textures.
	/// </summary>
	private int[,] _levelMatrix = new int[_MatrixW,_MatrixH];
	
	private GameObject gameSetup;
	
	private Object[] _textures;
	
	private float _initY;
	private float _initScroll;
	private bool _scrolling;
	
	private int _level;
	
	//loading level
	private StringReader _reader;
	
	/// <summary>
	/// Set from the first line of the level file: false when that line holds exactly 9 balls,
	/// otherwise true.
	/// </summary>
	private bool _pair; //variable to check if it has 10 or 9 columns
	
	// Gui parameters
	private GUISkin _guiSkin;
	
	private Rect _titleRect;
	private Rect _scrollRect;
	private Rect _scrollArea;
	
	private Vector2 _scrollPos;
	
	private Rect _lvlRect;
	
	private Rect _scrRect;
	private Rect _playRect;
	
	private Rect _backRect;
	
	private Rect _ballRect;


	void Awake() {
		gameSetup = GameObject.Find ("GameSetup");
		
		//clearing the level
		for (int i = 0; i < _MatrixW; i++) {
			for (int j = 0; j < _MatrixH; j++) {
				_levelMatrix[i,j] = -1;
			}
		}
		
		_textures = Resources.LoadAll("Textures/ball", typeof(Texture));
		
		// Gui parameters init
		
		_titleRect = new Rect((Screen.width - (Screen.height*0.1f*4.55f))/2.0f, Screen.height * 0.05f,
			Screen.height*0.1f*4.55f, Screen.height * 0.1f);
		
		_scrollRect = new Rect(Screen.width * 0.1f, Screen.height * 0.2f, Screen.width * 0.1f, Screen.height * 0.65f);
		// The content height allows one button of 10% screen height per level from 0 to
		// LevelReached, matching the loop in OnGUI. For example, LevelReached 4 gives five
		// buttons.
		_scrollArea = new Rect(0, 0, Screen.width * 0.075f, Screen.height * 0.1f * (gameSetup.GetComponent<GameSetup>().LevelReached + 1));
		_scrollPos = Vector2.zero;
		
		_lvlRect = new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.2f, Screen.height * 0.075f);
		//Show level
		_scrRect = new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.7f, Screen.height * 0.5f);
		_playRect = new Rect(Screen.width * 0.475f, Screen.height * 0.75f, Screen.width * 0.2f, Screen.height * 0.1f);
		
		_backRect = new Rect(Screen.width * 0.03f, Screen.height * 0.85f, Screen.height * 0.1f, Screen.height * 0.1f);
	}

	// Use this for initialization
	void Start () {
		_level = -1;
		
		_initY = 0.0f;
		_scrolling = false;
		
		_guiSkin = GameObject.Find("GameSetup").GetComponent<GameSetup>().GUISkin;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetButtonDown("Fire1")) {
			_initY = Input.mousePosition.y;
			
			_initScroll = _scrollPos.y;
			
			_scrolling = true;
		}
		
		
		if (_scrolling) {
			float _distance = Input.mousePosition.y - _initY;
			
			_scrollPos.y = _initScroll + _distance;
		}
		if (Input.GetButtonUp("Fire1")) {
			_scrolling = false;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GameObject.Find("SoundManager").GetComponent<SoundPlayer>().Play("Back");
			Application.LoadLevel("SinglePlayer");
		}
	}
	
	private void OnGUI() {
		
		GUI.skin = _guiSkin;
		
		GUI.Box (_titleRect, string.Empty, new GUIStyle("BoxLevel"));
		
		_scrollPos = GUI.BeginScrollView(_scrollRect, _scrollPos, _scrollArea, false, false);
		for (int i = 0; i <= gameSetup.GetComponent<GameSetup>().LevelReached; i++) {
			if (GUI.Button(new Rect(0,Screen.height*0.1f * i, Screen.height*0.1f, Screen.height * 0.1f), i.ToString(), 
			               new GUIStyle("ButtonLevelN"))) {
				_level = i;
				
				readLevel();
			}
		}
		GUI.EndScrollView();
		
		if (_level >= 0) {
			float _boxY = _scrRect.height;
			// Centres a grid whose width is 10/9 of the box height. For example, a 700 by 250 box
			// gives an offset of (700 - 277.8) / 2 = 211.1.
			float _boxX = (_scrRect.width - (_scrRect.height/_MatrixH*_MatrixW))/2.0f;
			float _ballX = 0;
			float _ballY = 0;
			
			GUI.Box(_lvlRect, "LEVEL "+_level, new GUIStyle("BoxTitle"));
			
			GUI.Box (_scrRect, string.Empty);
			
			GUI.BeginGroup(_scrRect);
			for (int i = 0; i < _MatrixW; i++) {
				for (int j = 0; j < _MatrixH; j++) {
				
					if (_levelMatrix[i,j] >=0) {
						//painting here:
						_ballY = _boxY - _boxY * (0.1f) * (j + 1);
						// Rows are staggered by half a ball: the odd rows are shifted when _pair
						// is true, and the even rows otherwise.
						if (_pair) {
							if ((j%2) == 0) {
								_ballX = _boxX + _boxY * (0.1f) * i ;
							} else {
								_ballX = _boxX + _boxY * (0.1f) / 2.0f + _boxY * (0.1f) * i;
							}
						} else {
							if ((j%2) == 0) {
								_ballX = _boxX + _boxY * (0.1f) / 2.0f + _boxY * (0.1f) * i ;
							} else {
								_ballX = _boxX + _boxY * (0.1f) * i;
							}
						}
						_ballRect = new Rect(_ballX, _ballY, _boxY * (0.1f), _boxY * (0.1f));
						GUI.Box(_ballRect, _textures[_levelMatrix[i,j]] as Texture, new GUIStyle("BoxBallPreview"));
					}
				}
			}
			GUI.EndGroup();
			
			if (GUI.Button(_playRect, "PLAY")) {
				GameObject.Find("SoundManager").GetComponent<SoundPlayer>().Play("Click");
				gameSetup.GetComponent<GameSetup>().CurrentLevel = _level;
				Application.LoadLevel("GamePlay");
			}
		}
		
		if (GUI.Button(_backRect, string.Empty,
		               new GUIStyle("ButtonBack"))) {
			GameObject.Find("SoundManager").GetComponent<SoundPlayer>().Play("Back");
			Application.LoadLevel("Main");
		}
		
	}
	
	/// <summary>
	/// Parses the file one character at a time. A carriage return ends a row, tabs position balls
	/// in columns, and the digits 0 to 9 are ball values. Any other character, such as a line feed
	/// or a space, falls outside 0..9 and is ignored.
	/// </summary>
	private void readLevel() {
		
		//clear level
		for (int i = 0; i < _MatrixW; i++) {
			for (int j = 0; j < _MatrixH; j++) {
				_levelMatrix[i,j] = -1;
			}
		}
		
		TextAsset textFile =
			Resources.Load("Levels/level"+_level, typeof(TextAsset)) as TextAsset;
		_reader = new StringReader (textFile.text);
		
		if (_reader == null) {
			Debug.Log("level not accesible");
		} else {
			int c = -1;
			int _line = 0;
			int _column = 0;
			int _intBall = -1;
			int _tabs = 0;
			bool _onStart = true;
			
			
			c = _reader.Read();
			while (c!= -1 && _line >= 0) {
				if (c == 13) {
					//end of a line test
					if (_line == 0) {
						// At the end of the first row, _column holds the number of balls read. A
						// count of 9 means not pair; a count of 10 wraps to 0 through the modulo
						// and counts as pair.
						if (_column == _MatrixH) {
							_pair = false;
						} else {
							_pair = true;
						}
					}
					_tabs = 0;
					_column = 0;
					_line++;
					_onStart = true;
				}else if (c == 9) {
					//tabulator, two for pair, others for non pair lines
					_tabs++;
					// Between balls, one tab is the normal separator, and each further pair of
					// tabs skips a cell. For example, '5', three tabs, then '3' places the 3 two
					// columns after the 5. Leading tabs are only counted here and are used when
					// the first digit arrives.
					if (_tabs == 3) {
						if (_onStart) {
						} else {
							_column = (_column+1)%(_MatrixW);
							_tabs = 1;
						}
					}
				} else {
					//normal number, a ball
					//convert to integer
					_intBall = c - 48;
					
					if (_intBall>=0 && _intBall <=9) {
						
						if (_onStart) {
							// Leading tabs count two per cell, so four tabs put the first ball in
							// column 2.
							_column = Mathf.FloorToInt(_tabs/2);
							
							_onStart = false;
						}
						_levelMatrix[_column, _line] = _intBall;
						_column = (_column+1)%(_MatrixW);
					
						_tabs = 0;
					}
					
				}
				c = _reader.Read();
			}
		}
	}
}
