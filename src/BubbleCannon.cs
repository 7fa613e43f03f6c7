/*
 * Switches a particle emitter and a box collider on and off together; both start off in Start.
 */
using UnityEngine;

public class BubbleCannon : MonoBehaviour {

	private bool isOn;
	public ParticleEmitter pEmitter;
			
	void Start () {
		pEmitter.emit = false;
		GetComponent<BoxCollider>().enabled = false;
	}
	
	void Update () {
	}
	
	public void activateCannon(bool activate)
	{
		// A call that asks for the current state returns early, so the sound plays once per
		// switch-on.
		if(isOn == activate){
			return;
		}
		
		if(activate){
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX,Resources.Load("Sounds/FX/burbujasCanon") as AudioClip,false);	
		}
		
		pEmitter.emit = activate;
		GetComponent<BoxCollider>().enabled = activate;
		isOn = activate;
	}
}
