/*
 * Lets the player switch music and sound effects on or off and open the credits, drawn with
 * Unity's immediate-mode GUI. Awake copies the MusicOn and SFXOn flags from GameSetup into local
 * fields. Each toggle flips its local flag and at once sets that channel's volume to 100 or 0. The
 * flags go back to GameSetup and are saved through SaveAndLoad only when the back button is used.
 * Leaving through Credits keeps the volume change but leaves GameSetup's flags as they were.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
	// GameObjects
    private GameObject gameSetup;
	
	// Texts
	private string 	_muteString;
	
	// GUISkins
	private GUISkin _guiSkin;
	
	// Buttons
	private Rect _titleRect;
	private Rect _soundRect;
	private Rect _muteRect;
	private Rect _versRect;
	private Rect _versTxtRect;
	private Rect _backRect;

	bool musicOn = false;
	bool sfxOn = false;
	
	private GUISkin	GUITextSkin;
	private LangManager langManager;
	
	private string musicOnLabel, musicOffLabel, creditsLabel;

	private bool activated = true;

	//------------------------------------------------ 
	void Awake()
	{
		gameSetup = GameObject.Find("GameSetup");
		langManager = GameObject.Find("GameSetup").GetComponent<LangManager>();
		
		activated = !gameSetup.GetComponent<GameSetup>().Mute;

		_titleRect = new Rect((Screen.width - (Screen.height * 0.1f * 2.7f)) / 2, Screen.height * 0.05f, Screen.height * 0.1f * 2.7f, Screen.height * 0.1f);
		_soundRect = new Rect(Screen.width * 0.10f, Screen.height * 0.30f, Screen.width * 0.3f, Screen.height * 0.1f);
		_muteRect = new Rect(Screen.width * 0.40f, Screen.height * 0.30f, Screen.width * 0.1f, Screen.height * 0.1f);
		_versRect = new Rect(Screen.width * 0.10f, Screen.height * 0.50f, Screen.width * 0.3f, Screen.height * 0.1f);
		_versTxtRect = new Rect(Screen.width * 0.40f, Screen.height * 0.50f, Screen.width * 0.3f, Screen.height * 0.1f);
		// Botones
		_backRect = new Rect(Screen.width * 0.05f, Screen.height * 0.85f, Screen.height * 0.1f, Screen.height * 0.1f);
		
		// Local working copies; the toggles change these, and only the back button writes them to
		// GameSetup.
		sfxOn = gameSetup.GetComponent<GameSetup>().SFXOn;
		musicOn = gameSetup.GetComponent<GameSetup>().MusicOn;
		
		GUITextSkin = gameSetup.GetComponent<GameSetup>().GUITextSkin;
		
		musicOnLabel = langManager.GetText("MUSIC_ON");
		musicOffLabel = langManager.GetText("MUSIC_OFF");
		creditsLabel = langManager.GetText("CREDITS");
	}
	// Use this for initialization
	void Start ()
	{
		if (activated)
		{
			_muteString = "ON";
		}
		else
		{
			_muteString = "OFF";
		}
	    // Skin
		_guiSkin = GameObject.Find("GameSetup").GetComponent<GameSetup>().GUISkin;
	}

	//----------------------------------------------
	void OnGUI()
	{
		// Titulo
		GUI.skin = GUITextSkin;

		// The title texture is picked by GameSetup.language and loaded on every GUI pass.
		GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.1f, Screen.width * 0.2f, Screen.height * 0.1f), Resources.Load("Textures/GUI/Controls/options_"+gameSetup.GetComponent<GameSetup>().language) as Texture2D) ;
		
		// The music caption is localized and shows the current state; the SFX caption below uses
		// fixed English text.
		string aux = musicOnLabel;
		if(!musicOn)
			aux = musicOffLabel;
		
		if(CustomGUIButton.GUIButton(new Rect(Screen.width * 0.425f, Screen.height * 0.35f, Screen.width * 0.15f, Screen.height * 0.1f), "clickBoton", aux, "BotonLogros"))
		{
			// Volume changes take effect immediately: 100 when on, 0 when off.
			musicOn = !musicOn;
			
			if(musicOn)
			{
				AudioManager.SetAudioVolume(AudioManager.SoundType.Music, 100f);
			}
			else
			{
				AudioManager.SetAudioVolume(AudioManager.SoundType.Music, 0f);
			}
			
		}
		
		aux = "SFX ON";
		if(!sfxOn)
			aux = "SFX OFF";
		
		if(CustomGUIButton.GUIButton(new Rect(Screen.width * 0.425f, Screen.height * 0.5f, Screen.width * 0.15f, Screen.height * 0.1f), "clickBoton", aux, "BotonLogros"))
		{	
			sfxOn = !sfxOn;
			
			if(sfxOn)
			{
				AudioManager.SetAudioVolume(AudioManager.SoundType.SFX, 100f);
			}
			else
			{
				AudioManager.SetAudioVolume(AudioManager.SoundType.SFX, 0f);
			}
			
		}
		
		if(CustomGUIButton.GUIButton(new Rect(Screen.width * 0.425f, Screen.height * 0.65f, Screen.width * 0.15f, Screen.height * 0.1f), "clickBoton", creditsLabel, "BotonLogros"))
		{	
			// Credits loads without copying the flags back to GameSetup.
			Application.LoadLevel("CreditsScreen");
		}
		
		// Back button GUI
		GUI.skin = _guiSkin;
		// Uses the rectangle built in Awake. The flags are written to GameSetup before Save so the
		// saved data includes them, then Main is loaded.
		if(CustomGUIButton.GUIButton(_backRect, "clickBoton", string.Empty, "ButtonBack"))
		{		
			gameSetup.GetComponent<GameSetup>().SFXOn = sfxOn;
			gameSetup.GetComponent<GameSetup>().MusicOn = musicOn;
			gameSetup.GetComponent<SaveAndLoad>().Save();
			Application.LoadLevel("Main");
		}
	}
}
