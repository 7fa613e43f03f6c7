/*
 * Runs one ball's flight and collisions. Update stores the rigidbody velocity each frame, and the
 * first time a shot ball passes x -40 it asks the Global component on "Main Camera" to turn on the
 * bubble cannon. OnCollisionEnter builds bounces from that stored velocity. Landing on a platform
 * or another ball hands the ball to Global and removes its Rigidbody. Float, Right and Fall send
 * the ball off at a fixed velocity. Explode starts the Bubble child's animation, and the Bubble
 * calls EndExplosion when it ends.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	/// <summary>
	/// Holds the velocity from the last Update, so the bounce handlers reflect the motion from
	/// before contact rather than what the physics step left after it.
	/// </summary>
	private Vector3 _lastVelocity = Vector3.zero;
	private bool isMoving;
	private bool hasActivated;
	
	public int color;
	public bool _enabled,hasExploded,isDead;
	
	void Awake()
	{
		_enabled = false;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		// hasActivated is never reset, so each ball triggers the cannon at most once, on the first
		// frame after Shot that it is right of x -40.
		if(isMoving && !hasActivated){
			if(gameObject.transform.position.x > -40){
				hasActivated = true;
				GameObject.Find("Main Camera").GetComponent<Global>().activateBubbleCannon(true);	
			}	
		}
		
		// The check is needed because a landed ball has its Rigidbody destroyed and only gets a
		// new one from Float, Right or Fall.
		if(gameObject.GetComponent<Rigidbody>())
			_lastVelocity = gameObject.GetComponent<Rigidbody>().velocity;
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.gameObject.tag == "Platform" && _enabled)
		{
			// A true result from calcTopPos makes the ball stay where it is; otherwise it bounces
			// off the platform.
			if(GameObject.Find("Main Camera").GetComponent<Global>().calcTopPos(gameObject)){
				_enabled = false;	
				Destroy(gameObject.GetComponent<Rigidbody>());
			}else{
				AudioManager.SetAudioPlay(AudioManager.SoundType.SFX,Resources.Load("Sounds/FX/rebotarBola") as AudioClip,false);	
			 	// Slow horizontal motion is pushed to 50 in the same direction: x = 3 gives
			 	// ceil(3/3) = 1, so 50; x = -2 gives ceil(-1) = -1, so -50.
			 	if(Mathf.Abs(_lastVelocity.x) < 5){
					int dir = Mathf.CeilToInt(_lastVelocity.x / Mathf.Abs(_lastVelocity.x));
					if(dir>0)_lastVelocity.x = 50;
					else _lastVelocity.x = -50;
				}
				// A weak vertical speed becomes -150, which the line below flips and scales to 120
				// upward; y = -200 is kept and becomes 160.
				if(Mathf.Abs(_lastVelocity.y) < 150){
					_lastVelocity.y = -150;
				}
			 	gameObject.GetComponent<Rigidbody>().velocity = new Vector3(_lastVelocity.x,-(_lastVelocity.y*0.8f),_lastVelocity.z);
			}
		}
		else if(collision.collider.gameObject.tag == "Ball" && _enabled)
		{
			_enabled = false;
			// Global receives both balls to place this one; dropping the Rigidbody then freezes
			// it.
			GameObject.Find("Main Camera").GetComponent<Global>().calcEndPos(gameObject,collision.collider.gameObject);
			
			Destroy(gameObject.GetComponent<Rigidbody>());
		}
		else if(collision.collider.gameObject.tag == "PlatformCeil" && !hasExploded)
		{	
			gameObject.GetComponent<Rigidbody>().velocity = new Vector3(_lastVelocity.x,-_lastVelocity.y,_lastVelocity.z);
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX,Resources.Load("Sounds/FX/rebotarBola") as AudioClip,false);
		}
		else if(collision.collider.gameObject.tag == "RightWall" && !hasExploded)
		{
			// The wall gets a fifth of a hundredth of the speed, e.g. x = 400 passes 2.
			collision.collider.gameObject.GetComponent<Wall>().hitWall(_lastVelocity.x/200);
			gameObject.GetComponent<Rigidbody>().velocity = new Vector3(-_lastVelocity.x,_lastVelocity.y,_lastVelocity.z);
			GameObject.Find("Main Camera").GetComponent<Global>().hasTouchedWall = true;
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX,Resources.Load("Sounds/FX/rebotarBola") as AudioClip,false);
		}
		else if(collision.collider.gameObject.tag == "BubbleWall" && !hasExploded)
		{
			gameObject.GetComponent<Rigidbody>().velocity = new Vector3(-_lastVelocity.x,_lastVelocity.y,_lastVelocity.z);
		}
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		if (collider.gameObject.tag == "World")
		{
			// A ball that leaves the world while still enabled never landed, so it goes to
			// BallOut; a disabled one goes to BallUp with false.
			if(_enabled)GameObject.Find("Main Camera").GetComponent<Global>().BallOut(this.gameObject);
			else GameObject.Find("Main Camera").GetComponent<Global>().BallUp(this.gameObject,false);
		}else if(collider.gameObject.tag == "Ceil"){
			GameObject.Find("Main Camera").GetComponent<Global>().BallUp(this.gameObject,true);
		}
	}
		
	public void SetColor(int c)
	{
		color = c;
		// The material path appends the index, e.g. color 3 loads "Materials/ball/ball3".
		gameObject.transform.FindChild("Content").renderer.material = (Material)Resources.Load("Materials/ball/ball"+color);
		gameObject.transform.FindChild("Bubble").renderer.enabled = (c == 9) ? false : true;
	}
	
	public void Shot(Vector3 speed)
	{
		// Gravity is off until a ball is shot.
		gameObject.GetComponent<Rigidbody>().useGravity = true;
		gameObject.GetComponent<Rigidbody>().velocity = speed;
		isMoving = true;
	}
	
	/// <summary>
	/// Moves the ball to z -1 and floats it up at 200 with no gravity. The trigger collider lets it
	/// pass through other bodies.
	/// </summary>
	public void Float()
	{
		Vector3 vec = gameObject.transform.position;
		vec.z = -1;
		gameObject.transform.position = vec;
		gameObject.AddComponent<Rigidbody>();
		gameObject.GetComponent<Rigidbody>().useGravity = false;
		gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0,200,0);
		
		hasExploded = true;
		GetComponent<SphereCollider>().isTrigger = true;
	}
	
	/// <summary>
	/// Same as Float but moves right at 200 and keeps a solid collider; hasExploded alone stops the
	/// bounce handlers.
	/// </summary>
	public void Right()
	{
		Vector3 vec = gameObject.transform.position;
		vec.z = -1;
		gameObject.transform.position = vec;
		gameObject.AddComponent<Rigidbody>();
		gameObject.GetComponent<Rigidbody>().useGravity = false;
		gameObject.GetComponent<Rigidbody>().velocity = new Vector3(200,0,0);
		
		hasExploded = true;
	}
	
	public void Fall()
	{
		gameObject.AddComponent<Rigidbody>();
		gameObject.GetComponent<Rigidbody>().useGravity = false;
		gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0,-150,0);
		
		hasExploded = true;
		GetComponent<SphereCollider>().isTrigger = true;
	}
	
	public void Enable()
	{
		_enabled = true;
	}
	
	public void Explode()
	{
		// The trigger and the hasExploded flag set below stop later collisions from reaching the
		// landing and bounce cases.
		gameObject.layer = LayerMask.NameToLayer("BallInvalid");		//No debe interactuar con otros objetos
		gameObject.transform.FindChild("Bubble").GetComponent<Sprite>().Play("Explosion",false,true);
		
		hasExploded = true;
		GetComponent<SphereCollider>().isTrigger = true;
	}
	
	public void EndExplosion()
	{
		// Hides the burst bubble before sending the ball right.
		gameObject.transform.FindChild("Bubble").gameObject.active = false;
		Right();
	}
}
