/*
 * Swaps a texture on click. In a frame where the left button goes down and a raycast hits this
 * object's collider, Pressed is set and the on texture is shown; any OnGUI call without that press
 * clears Pressed and restores the off texture.
 */
using UnityEngine;
[RequireComponent (typeof (BoxCollider))]

public class Button3D : MonoBehaviour
{
	public Texture2D off;
	public Texture2D on;
	public bool Pressed;
	
	private void OnGUI () {
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.gameObject == gameObject)
				{
					Pressed = true;
					renderer.material.mainTexture = on;
				}
			}
		}
		else
		{
			Pressed = false;
			if (renderer.material.mainTexture != off)
			{
				renderer.material.mainTexture = off;
			}
		}
	}
}
