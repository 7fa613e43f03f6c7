/*
 * Drives a hazard that sweeps left across the screen. While idle it rolls a random number each
 * frame and starts a run on rolls above 90, at a random height. A run moves left until x passes
 * -225, then resets to 225 and idles. A ball it touches is passed to Global.BallOut, the bubble
 * cannon is turned off, and hurt stops the fish. It then speeds back up and blinks during 5
 * seconds of invulnerability.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
	public float Speed=75;
	private Vector3 _position;  
	
	private bool _running;
	
	//INVULNERABLE-----------
    private bool	_isInvulnerable;
       
    private float 	_invulnerableCounter;
    public float 	_parpadeoTime = 0.25f;
	
    private float 	_parpadeoCounter;
	//INVULNERABLE-----------
	
	private float curSpeed;
	
	void Start ()
	{
		_running = false;
		_position = gameObject.transform.position;
		gameObject.GetComponent<Sprite>().Play("Idle",false,true);
		curSpeed = Speed;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Regains 25 units per second after hurt zeroes the speed; with Speed 75 that takes 3
		// seconds and may overshoot slightly.
		if(curSpeed < Speed){
			curSpeed += Time.deltaTime*25;	
		}
			 
		 if(_running)
		{
			//Mueve el pez hasta el único punto donde se puede destruir.
			_position.x -= Time.deltaTime * curSpeed;
			
			//Si nunca llega a ese punto(por si en algún momento le han disparado que vuelva a empezar
		 	if (_position.x < -225) 
			{
				// The next run starts again from the right at 225.
				_position.x = 225;
				_running = false;
		 	}
		 	gameObject.transform.position = _position;
		}
		else
		{					
			// The seed is the whole second of Time.time, so every frame within one second draws
			// the same first roll: either the first frame launches a run or none in that second
			// does.
			Random.seed = (int)Time.time;
			int random = Random.Range(0,100);
		
			if (random > 90)
			 { 
			    AudioManager.SetAudioPlay(AudioManager.SoundType.SFX,Resources.Load("Sounds/FX/pezEspada") as AudioClip,false);	
				// The height falls between 11 and 85.
				_position.y = 85-(Random.Range(0,75)); 
				_running = true;
			 }
		}
		
		//PARPADEO
        if (_isInvulnerable)
        {
            _parpadeoCounter += Time.deltaTime;
                   
			// Visibility flips every _parpadeoTime seconds, so 5 seconds at 0.25 gives about 20
			// flips.
			if (_parpadeoCounter > _parpadeoTime)
            {
                renderer.enabled = !renderer.enabled;
                _parpadeoCounter = 0;
            }
	
            _invulnerableCounter -= Time.deltaTime;
            if (_invulnerableCounter < 0)
            {
                _isInvulnerable = false;
                renderer.enabled = true;
            }
        }
	}
	
	// CHOCA BOLA-------------------------------------------------
	void OnTriggerEnter(Collider collider) 
	{
		// Balls are ignored while the fish is invulnerable or once the ball has exploded.
		if (collider.tag == "Ball" && !_isInvulnerable && !collider.GetComponent<Ball>().hasExploded)
		{
			GameObject.Find("Main Camera").GetComponent<Global>().BallOut(collider.gameObject);
			GameObject.Find("Main Camera").GetComponent<Global>().activateBubbleCannon(false);		
			
			hurt();
		}
	}
	
	void hurt()
	{
		AudioManager.SetAudioPlay(AudioManager.SoundType.SFX,Resources.Load("Sounds/FX/golpearPezEspada") as AudioClip,false);	
		
		_isInvulnerable = true;
		_invulnerableCounter = 5;
		
		curSpeed = 0;
	}
}
