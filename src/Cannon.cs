using UnityEngine;

public class Cannon : MonoBehaviour
{
	/// <summary>
	/// The arm length factor below which releasing does not shoot.
	/// </summary>
	private const float _MinDist = 0.3f;	//Distancia cuando la caña es más pequeña(0)
	private const float _MaxDist = 30.0f;	//Distancia cuando la caña es más grande(2)
	private const float _MaxSpeed = 430.0f;	//No considero que sube mas que otros juegos, pero bueno asi puede que barra a alguna bola que encuentre
	
	public GameObject BallPrefab;
	public GameObject Arm;	
	
	private GameObject _currBall;
	private Vector3 _clickPos;
	private bool _touching;
	private float _armRadius;
	private bool _ready;
	private Vector3 _dir;
	
	public float nextBlinkTime = 0;
	
	void Awake ()
	{
		_currBall = null;
		_clickPos = new Vector3();
		_touching = false;
		_ready = true;
		_dir = new Vector3();
		nextBlinkTime= Time.time + Random.RandomRange(0.5f,10);
	}
	
	void Start ()
	{
		GetComponent<Sprite>().Play("Idle",false,true);
		
		Arm.GetComponent<MeshRenderer>().enabled = false;
			
		//Definir como seria un movimiento correcto de la caña
		_armRadius = (this.gameObject.transform.position.y) - (Arm.transform.position.y);
	
	}
	
	void Update ()
	{			
		if(Time.time>nextBlinkTime && GetComponent<Sprite>().Animation.animName!="Shoot"){
			nextBlinkTime= Time.time+Random.Range(2.5f,10);
			GetComponent<Sprite>().Play("Blink",false,true);	
		}
		
		if((Input.GetButtonDown("Fire1")) && !GameObject.Find("Main Camera").GetComponent<Global>().IsPaused() && !GameObject.Find("Main Camera").GetComponent<Global>().showLevelGoals && !GameObject.Find("Main Camera").GetComponent<Global>().hasToKillBalls && _ready && _currBall!=null)	
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitCannon;
			
			if (Physics.Raycast(ray, out hitCannon))
			{
				//Si el toque ha sido en el cañon entonces comenzamos a mover el mouseDown
				if (hitCannon.collider.gameObject == gameObject)
				{
					GameObject.Find("Main Camera").GetComponent<Global>().activateBubbleCannon(false);		//Desactiva el cañon de burbujas...
					_clickPos = Input.mousePosition;
			 
				 	Ray ray2 = Camera.main.ScreenPointToRay(_clickPos);
				   	_clickPos.x = ray2.GetPoint(0f).x;
					_clickPos.y = ray2.GetPoint(0f).y;
					
					// Drag only starts if the click is no more than 20 units right of the cannon.
					if(_clickPos.x <= this.gameObject.transform.position.x+20)
						_touching = true;
					
					Arm.GetComponent<MeshRenderer>().enabled = true;
				}
			}
		}
				
		//Si estamos moviendo el raton y hemos pulsado sobre el cañon no estamos en pausa ni se esta mostrando el menu de objetivos
		if(_touching && !GameObject.Find("Main Camera").GetComponent<Global>().IsPaused() && !GameObject.Find("Main Camera").GetComponent<Global>().showLevelGoals && !GameObject.Find("Main Camera").GetComponent<Global>().hasToKillBalls)
		{
			//posición del ratón
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			_clickPos = ray.GetPoint(0f);
			_clickPos.z = 0;
			
			//si la posiciñon del ratón es mayor que la del cañon cambiamos el valor de la posición del ratón
			if(_clickPos.x > this.gameObject.transform.position.x)
				_clickPos.x = this.gameObject.transform.position.x;
			
			if(_clickPos.y > this.gameObject.transform.position.y)
				_clickPos.y = this.gameObject.transform.position.y;
		 
			//Cálculo de la distancia del vector del cañon al cursor (resultado puede ser negativo mostrando que esta en sentido opuesto su valor)
			Vector3 dir = gameObject.transform.position - _clickPos;
			_dir = dir;
			
			_dir.z = 0;
		
			float distance = dir.magnitude;
			// Pull length is held between 17.5 and 32.5 units.
			if(distance > 32.5){
				distance = 32.5f;
			}else if(distance < 17.5){
				distance = 17.5f;	
			}

			//Magnitud del el punto al que direcciono el cañon
			_dir.Normalize();

			// Converts to degrees and clamps the aim to 25-75 degrees above horizontal.
			float anglein = Mathf.Asin(_dir.y) * Mathf.Rad2Deg;
			if(anglein < 25){
				_dir = new Vector3(Mathf.Cos(25 * Mathf.PI / 180),Mathf.Sin(25 * Mathf.PI / 180), 0);
			}else if(anglein > 75){
				_dir = new Vector3(Mathf.Cos(75 * Mathf.PI / 180),Mathf.Sin(75 * Mathf.PI / 180), 0);
			}
		 
		 	//Calculamos desde que punto se dispara la bola la cual tendremos coordenadas
			_dir *= distance;
			_clickPos = gameObject.transform.position - _dir;
			_clickPos.z = 0;
		 	_currBall.transform.position = _clickPos;
			
			//Cálculo del ángulo de rotación de la caña con el vector perpendicular que la mueve
			distance /= _MaxDist;
			_dir.Normalize();
			Vector3 v = _dir;
		 	Vector3 s = new Vector3(1.0f, 1.0f, 2.5f * distance);	//Calculo para poner la palanca para los objetivos
		 	Arm.transform.localScale = s;
		 	float angle = 180 - Mathf.Asin(_dir.y) * Mathf.Rad2Deg;
		
		 	v *= _armRadius;
		 	v = gameObject.transform.position - v * distance;
		 	v.z = 0;
		 	Arm.transform.position = v;
			Arm.transform.localEulerAngles = new Vector3(angle,90,90);
		
		 	if (distance > _MinDist)
			{	
				//Avanza la dirección
				_dir *= distance * _MaxSpeed * 1.15f;
			   	gameObject.GetComponent<Trace>().DrawTrace(_clickPos, _dir);
		   
				//Si se ha dejado de mover el mouse y hemos pulsado en el cañon
		  	 	if (_ready && Input.GetButtonUp("Fire1"))
				{
					gameObject.GetComponent<Trace>().DeleteTrace();
					_touching = false;
				 	
					//Disparamos la bola
					if (_dir.x > 0 && _currBall != null)
					{		
						Shot(_dir);
					}
					Arm.GetComponent<MeshRenderer>().enabled = false;
				}
		  	}
			else
			{
			   	gameObject.GetComponent<Trace>().DeleteTrace();
			   	//Si se ha dejado de mover el mouse
			   	if (Input.GetButtonUp("Fire1"))
				{
					_touching = false;
				}
		  	}
			
			if (_ready) GetComponent<Sprite>().Play("Aim",false,true);	//Tiene dos animaciones: Aim (en movimiento) y Shoot (cuando se lanza)
		}	
	}
	
	public void GenerateBall()
	{
		// The bubble cannon is switched off while a new ball sits ready.
		GameObject.Find("Main Camera").GetComponent<Global>().activateBubbleCannon(false);		//Desactiva el cañon de burbujas...
			
		_currBall = GameObject.Find("Main Camera").GetComponent<Global>().generateBall();
		_currBall.GetComponent<Ball>().Enable();
	 	Vector3 pos = gameObject.transform.position - new Vector3(0, 10, 0);
		pos.z = -1;
		_currBall.transform.position = pos;
		// Re-arms the cannon; Shot clears this so only one ball is fired per GenerateBall.
		_ready = true;
	}

	public void Shot(Vector3 force)
	{
		if (!_ready || _currBall == null) return;
		_ready = false;
		
		GameObject.Find("Main Camera").GetComponent<Global>().ShotBall(_currBall.GetComponent<Ball>().color);
	 	_currBall.GetComponent<Ball>().Shot(force * 0.85f);
	 	GetComponent<Sprite>().Play("Shoot",false,true);
		
		GameObject.Find("Main Camera").GetComponent<Global>().levelBallCounter++;
	}
}
