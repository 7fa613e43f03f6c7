using UnityEngine;

public class SoundManager : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		// Survives scene loads so sound objects persist across levels.
		DontDestroyOnLoad(gameObject);
	}
}
