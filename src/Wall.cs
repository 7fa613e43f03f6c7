/*
 * Scrolls the wall left at up to wallSpeed units per second and tracks the total shift in
 * wallOffset. hitWall sets a negative speed that pushes the wall right, and Update then raises the
 * speed by 1 per second back to the cap. For example, with wallSpeed 1, hitWall(3) restores full
 * speed after 4 seconds.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	public float wallSpeed = 1.0f;
	public float wallOffset;
	public bool isStopped;
	
	private float curSpeed;
	
	// Use this for initialization
	void Start () {
		wallOffset = 0;
		Transform bugAnimation = transform.FindChild("bug_animation");
		bugAnimation.GetComponent<Sprite>().Play("Idle", false, false, 0);
		curSpeed = wallSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		if(isStopped)
			return;
		curSpeed += Time.deltaTime;
		if (curSpeed > wallSpeed) {
			curSpeed = wallSpeed;
		}
		wallOffset -= curSpeed * Time.deltaTime;
		transform.position -= new Vector3 (curSpeed * Time.deltaTime, 0, 0);
	}
	
	public void hitWall(float speed) {
		curSpeed = -speed;
	}
}
