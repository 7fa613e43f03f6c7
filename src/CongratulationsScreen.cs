/*
 * Runs after the game is won: Start swaps in the current language's textures, records the win and
 * saves it, and starts the victory music. After that, a left click returns to the Main scene.
 */
using UnityEngine;

public class CongratulationsScreen : MonoBehaviour {

	private GameSetup gameSetup;
	public Transform congrats;
	public Transform haveBeaten;
	public Transform tapToContinue;
	
	// Use this for initialization
	void Start () {
		gameSetup = GameObject.Find("GameSetup").GetComponent<GameSetup>();
		congrats.renderer.material.SetTexture("_MainTex", Resources.Load("Textures/GUI/congrats_"+gameSetup.language) as Texture);
		haveBeaten.renderer.material.SetTexture("_MainTex", Resources.Load("Textures/GUI/Controls/beaten_"+gameSetup.language) as Texture);
		tapToContinue.renderer.material.SetTexture("_MainTex",  Resources.Load("Textures/GUI/Controls/tap_"+gameSetup.language) as Texture);
		
		// The flag is set before Save so that the saved data includes the win.
		gameSetup.hasBeatenGame = true;
		gameSetup.GetComponent<SaveAndLoad>().Save();
		AudioManager.SetAudioPlay(AudioManager.SoundType.Music, 
		                          Resources.Load("Sounds/FX/victoria") as AudioClip, false);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Application.LoadLevel("Main");
		}
	}
}
