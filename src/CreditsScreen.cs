/*
 * Draws a credits list that scrolls by itself and can also be dragged. Start caches the GameSetup
 * object, its text skin and every localized heading from LangManager once. Update moves the shared
 * _scrollPos. OnGUI draws the background, the title image for the current language and a back
 * button to Options, then the list inside a GUILayout scroll view that reads and writes that same
 * _scrollPos.
 */
using UnityEngine;

public class CreditsScreen : MonoBehaviour {
	
	private GameObject gameSetup;
	public GUISkin guiSkin;
	private GUISkin guiTextSkin;
	
	/// <summary>
	/// A square back button whose sides are 10% of screen height, placed near the lower left
	/// corner.
	/// </summary>
	private Rect _backRect;
	
	/// <summary>
	/// _initY and _initScroll hold the mouse y and the scroll offset captured when a drag starts;
	/// the drag distance is measured from them.
	/// </summary>
	private float _initY;
	private float _initScroll;
	private bool _scrolling;
	
	private Vector2 _scrollPos;
	
	private string productionLabel;
	private string artLabel;
	private string programmingLabel;
	private string audioLabel;
	private string qualityLabel;
	private string marketingLabel;
	private string testingLabel;
	private string G4M3Label;
	private string ceoLabel;
	private string directorLabel;
	private string itDirectorLabel;
	private string legalLabel;
	
	private string thanksG4M3Label;
	private string checkLabel;
	private string thanksLabel;
	
	private LangManager langManager;
	
	// Use this for initialization
	void Start () {
		gameSetup = GameObject.Find ("GameSetup");
		langManager = GameObject.Find ("GameSetup").GetComponent<LangManager>();
		guiTextSkin = gameSetup.GetComponent<GameSetup>().GUITextSkin;
		
		_backRect = new Rect(Screen.width * 0.05f, Screen.height * 0.85f, Screen.height * 0.1f, Screen.height * 0.1f);
		
		_scrollPos = Vector2.zero;
		
		productionLabel = langManager.GetText("PRODUCTION");
		artLabel = langManager.GetText("ART");
		programmingLabel = langManager.GetText("PROGRAMMING_AND_DESIGN");
		audioLabel = langManager.GetText("AUDIO");
		qualityLabel = langManager.GetText("QUALITY_ASSURANCE");
		marketingLabel = langManager.GetText("MARKETING");
		testingLabel = langManager.GetText("BLIND_TESTING");
		G4M3Label = langManager.GetText("CALRIRIA_STUDIOS");
		ceoLabel = langManager.GetText("CEO");
		directorLabel = langManager.GetText("TECHNICAL_DIRECTOR");
		itDirectorLabel = langManager.GetText("IT_DIRECTOR");
		legalLabel = langManager.GetText("LEGAL_AND_HR");
		
		thanksG4M3Label = langManager.GetText("THANKS_CALRIRIA");
		checkLabel = langManager.GetText("CHECK_WEBSITE");
		thanksLabel = langManager.GetText("THANKS_PLAYING");
	}
	
	// Update is called once per frame
	void Update () {
		// Auto-scroll of 25 pixels per second. While a drag is active, the assignment below
		// overwrites it, so the list follows the pointer instead of drifting.
		_scrollPos.y += Time.deltaTime * (25);
		
		if (Input.GetButtonDown("Fire1")) {
			// Recording the press point makes the scroll follow the pointer relative to where the
			// drag began, rather than jumping to its absolute position.
			_initY = Input.mousePosition.y;
			_initScroll = _scrollPos.y;
			_scrolling = true;
		}
		
		if (_scrolling) {
			// Mouse y grows upward, so dragging up raises the offset. For example, a press at y
			// 300 with scroll 40, then moving to y 350, gives scroll 90.
			float _distance = Input.mousePosition.y - _initY;
			
			_scrollPos.y = _initScroll + _distance;
		}
		if (Input.GetButtonUp("Fire1")) {
			_scrolling = false;
		}
	}
	
	private void OnGUI () {
		GUI.skin = guiSkin;
		
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), Resources.Load("Textures/GUI/bg") as Texture, ScaleMode.StretchToFill);
		
		GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.1f, 
			Screen.width * 0.2f, Screen.height * 0.09f),
			(Resources.Load("Textures/GUI/Controls/credits_"+gameSetup.GetComponent<GameSetup>().language) as Texture2D));
		
		if (CustomGUIButton.GUIButton(_backRect, "clickBoton", string.Empty , new GUIStyle("ButtonBack"))) {
			Application.LoadLevel("Options");
		}
		
		// The text skin is set only after the back button, so the button keeps its guiSkin style.
		GUI.skin = guiTextSkin;
		
		GUIDrawCredits();
	}
	
	private void GUIDrawCredits () {
		// The area spans the middle 80% of the width and from 25% to 80% of the height. The
		// flexible spaces above and below the vertical block centre it when the content is shorter
		// than the area.
		GUILayout.BeginArea(new Rect(Screen.width * 0.1f, Screen.height * 0.25f, Screen.width * 0.8f, Screen.height * 0.55f), string.Empty);
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		_scrollPos = GUILayout.BeginScrollView(_scrollPos);
			// A leading gap of 10% of screen height comes before the first heading; the sections
			// below are separated by 5%.
			GUILayout.Space(Screen.height * 0.1f);
			
			GUILayout.Label(productionLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Jordan 'Falcon' Reed", new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.05f);
			
			GUILayout.Label(artLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Taylor 'Brush' Moss", new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.05f);
			
			GUILayout.Label(programmingLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Casey 'Byte' Lane", new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.05f);
			
			GUILayout.Label(audioLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Morgan Blake", new GUIStyle("LabelCredits"));
			GUILayout.Label("Riley Stone", new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.05f);
			
			GUILayout.Label(qualityLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Jamie North", new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.05f);
			
			GUILayout.Label(marketingLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Avery West", new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.05f);
			
			GUILayout.Label(testingLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Quinn Harper", new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.05f);
			
			// The G4M3Label heading and the four role headings after it have no gaps between them,
			// so they read as one block.
			GUILayout.Label(G4M3Label, new GUIStyle("LabelCreditsTitle"));
			
			GUILayout.Label(ceoLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Drew Ellis", new GUIStyle("LabelCredits"));
			
			GUILayout.Label(directorLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Parker Gray", new GUIStyle("LabelCredits"));
			
			GUILayout.Label(itDirectorLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Sam Fields", new GUIStyle("LabelCredits"));
			
			GUILayout.Label(legalLabel, new GUIStyle("LabelCreditsTitle"));
			GUILayout.Label("Robin Hale", new GUIStyle("LabelCredits"));
			
			// The 20% gaps set the closing lines apart and leave blank space after the last one.
			GUILayout.Space(Screen.height * 0.2f);
			
			GUILayout.Label(thanksG4M3Label, new GUIStyle("LabelCredits"));
			GUILayout.Label(checkLabel, new GUIStyle("LabelCredits"));
			GUILayout.Label("http://studio.example", new GUIStyle("LabelCredits"));
			GUILayout.Label(thanksLabel, new GUIStyle("LabelCredits"));
			
			GUILayout.Space(Screen.height * 0.2f);
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		
		GUILayout.EndArea();
	}
}
