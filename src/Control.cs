/*
 * Sets world gravity to -98 on y and draws a FIRE button that shoots the Cannon with a fixed
 * force.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
	void Awake()
	{
		Physics.gravity = new Vector3(0,-98,0);
	}
	
	void OnGUI()
	{	
		if (GUI.Button(new Rect(Screen.width * 0.8f, Screen.height * 0.9f, Screen.width * 0.2f, Screen.height * 0.1f), "FIRE"))
		{
			GameObject.Find("Cannon").GetComponent<Cannon>().Shot(new Vector3(1,1,0));
		}
	}
}
