using UnityEngine;

/// <summary>
/// Clase que controla la pantalla splash.
/// </summary>
public class Splash : MonoBehaviour 
{
	private GameObject gameSetup;
	/// <summary>
	/// Variable que controla la duracion de la pantalla splash
	/// </summary>
	private float timerIntro = 5.0f;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() 
	{
		gameSetup = GameObject.Find("GameSetup");

		// The duration becomes an absolute deadline. For example, Start at 2.0s gives 7.0s.
		timerIntro = timerIntro + Time.time;

		// Saved settings must be loaded before MusicOn and SFXOn are read.
		gameSetup.GetComponent<SaveAndLoad>().Load();
		if (!gameSetup.GetComponent<GameSetup>().MusicOn)
		{
			AudioManager.SetAudioVolume(AudioManager.SoundType.Music, 0.0f);
		}
		
		if (!gameSetup.GetComponent<GameSetup>().SFXOn)
		{
			AudioManager.SetAudioVolume(AudioManager.SoundType.SFX, 0.0f);
		}
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
		if (timerIntro < Time.time)
		{
			Application.LoadLevel("Main");	
		}
	}
}
