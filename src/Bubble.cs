/*
 * Forwards the end of any animation to the parent Ball's EndExplosion.
 */
using UnityEngine;

public class Bubble : MonoBehaviour {
	
	public void OnFinishedAnimation (string animName) 
	{
		gameObject.transform.parent.GetComponent<Ball>().EndExplosion();
	}
}
