/*
 * Moves a whale sprite between a parking spot at x = 250 and two target points, using a small
 * timed state machine. In GOTO, FixedUpdate moves the whale toward _targetPoint; in SUSPENDED it
 * drifts the whale back to 250. Outside GOTO, FixedUpdate calls changeState once _nextTime has
 * passed, and changeState makes _nextState current and picks the state and time that follow.
 */
using UnityEngine;

public class Wale : MonoBehaviour {
	private Vector3 _position;
	private bool _running;
	private WaleState _curState;
	private WaleState _nextState;
	private float _nextTime;
	private float _targetPoint;
	public float Speed = 150;

	public enum WaleState {
		SUSPENDED = 0,
		GOTO = 1,
		WAITING = 2,
	}	// Use this for initialization
	
	void Start () {
		_running = false;
		_position = gameObject.transform.position;
		gameObject.GetComponent<Sprite>().Play("Idle",false, true, 0);
		_curState = WaleState.SUSPENDED;
		// The whale first sets off after 5 seconds, heading for -25.
		_nextTime = Time.time + 5.0f;
		_nextState = WaleState.GOTO;
		_targetPoint = -25;
	}
	
	void FixedUpdate () {
		if (_curState == WaleState.GOTO) {
			if (_targetPoint != transform.position.x) {
				float dir = (_targetPoint - transform.position.x);
				// Reduces the distance to +1 or -1, which gives both the step direction and the
				// sprite's facing.
				dir = dir/Mathf.Abs(dir);
				GetComponent<Sprite>().setFliped(dir < 0);
				transform.position += new Vector3 ((Speed * dir * Time.deltaTime), 0, 0);
				// The snap window reaches 2.5 on either side. At Speed 150 and a 0.02 s step, each
				// move is 3 units, which lands inside the 5-unit window instead of jumping over
				// it.
				if (Mathf.Abs(_targetPoint - transform.position.x) < 2.5) {
					transform.position = new Vector3(_targetPoint, transform.position.y, transform.position.z);
					targetReached();
				}
			}
		} else {
			if (_curState == WaleState.SUSPENDED) {
				if (transform.position.x != 250) {
					float dir = (250 - transform.position.x);
					dir = dir/Mathf.Abs(dir);
					GetComponent<Sprite>().setFliped(dir < 0);
					transform.position += new Vector3 ((Speed * dir * Time.deltaTime), 0, 0);
					if (Mathf.Abs(250 - transform.position.x) < 2.5) {
						transform.position = new Vector3(250, transform.position.y, transform.position.z);
					}
				}
			}
			if (Time.time > _nextTime) {
				changeState();
			}
		}
	}
	
	private void changeState() {
		_curState = _nextState;
		switch (_nextState) {
			case WaleState.SUSPENDED:
				_nextTime = Time.time + 20;
				_nextState = WaleState.GOTO;
				break;
			// GOTO sets no time; it ends only when the target is reached, through targetReached to
			// WAITING.
			case WaleState.GOTO:
				AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, 
			                              Resources.Load("Sounds/FX/ballena") as AudioClip, false);
				break;
			case WaleState.WAITING:
				float rnd = Random.Range(0.0f,1.0f);
				if (rnd > 0.5) {
					_nextTime = Time.time + 2.5f;
					// Alternates between -15 and 75, so the starting -25 is followed by -15.
					if (_targetPoint == -15) {
						_targetPoint = 75;
					} else {
						_targetPoint = -15;
					}
					_nextState = WaleState.GOTO;
				} else {
					_nextTime = Time.time + 2.5f;
					_nextState = WaleState.SUSPENDED;
				}
				break;
		}
	}
	
	private void targetReached() {
		_nextState = WaleState.WAITING;
		changeState();
	}
}
