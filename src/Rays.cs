/*
 * Sways the object along x around its starting position, as start + Amplitude × sin(time × Speed),
 * while y and z stay fixed.
 */
using UnityEngine;

public class Rays : MonoBehaviour {
	public float Amplitude = 1.2f;
	public float Speed = 1.0f;
	
	private Vector3 _initPosition;
	private Vector3 _actualPosition;
	
	void Awake() {
		_initPosition = transform.position;
		_actualPosition = _initPosition;
	}
	
	void FixedUpdate () {
		float uX = _initPosition.x + Amplitude * Mathf.Sin(Time.time * Speed);
		_actualPosition.x = uX;
		transform.position = _actualPosition;
	}
}
