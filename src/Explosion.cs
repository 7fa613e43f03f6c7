/*
 * Plays the Explosion animation and destroys its object when any animation finishes.
 */
using UnityEngine;

public class Explosion : MonoBehaviour 
{
	void Start () {
		GetComponent<Sprite>().Play("Explosion",false,false);
	}
	
	void Update () {
	}

	public void OnFinishedAnimation (string animName) 
	{
		Destroy(gameObject);
	}
}
