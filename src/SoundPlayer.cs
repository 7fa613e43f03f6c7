using UnityEngine;
using System.Collections;

/// <summary>
/// Every sound plays through this object's single AudioSource, so starting one replaces the clip of
/// the previous one.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour {
	
	private Hashtable _soundTable;
	public string[] SoundListPath;
	private string _currSound;

	//Principal método que utilizaremos de este componente: Play
	
	// Use this for initialization
	void Awake() {
		_soundTable = new Hashtable();
		loadSounds();		
	}
	
	public void Play(string name) 
	{
		// A request for the sound already in progress is ignored until its clip length has
		// elapsed. GameSetup.Mute blocks all requests.
		if(name == _currSound || GameObject.Find("GameSetup").GetComponent<GameSetup>().Mute)
		{
			return;
		} else {
			_currSound = name;
			//Pasamos a reproducir el sonido que hallamos solicitado
			StopCoroutine("playSound");

			StartCoroutine("playSound", name);	
		}
	}
	
	private IEnumerator playSound(string name) 
	{
		//Asignamos al components AudioSource, el sonido alojado
		gameObject.GetComponent<AudioSource>().clip = (AudioClip) _soundTable[name];	
		// An unknown name yields null from the Hashtable, and nothing is played.
		if (gameObject.GetComponent<AudioSource>().clip == null) yield break;
		
		//Cuando el clip de carga, reproducimos el sonido
		gameObject.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(gameObject.audio.clip.length);	

		// Cleared so the same sound can be requested again.
		_currSound = string.Empty; //Limpiamos la ultima variable de sonido que ha sido invocada
		
	}
	
	/// <summary>
	/// Clip names must be unique across all SoundListPath folders, because Hashtable.Add throws on
	/// a duplicate key.
	/// </summary>
	private void loadSounds()
	{
		//Realizamos un recorrido por cada uno de los sonidos que hallamos refenciado en nuestro recurso SoundListPath
		foreach (string path in SoundListPath) 
		{
			//Una vez cargados todos los sonidos de la ruta, recorreremos cada uno de ellos
			foreach(Object o in Resources.LoadAll(path, typeof(AudioClip))) 
			{
				//Por último guardamos en nuestra variable __soundTable, los sonidos con su nombre corrspondiente
				_soundTable.Add(o.name,o as AudioClip);
			}
		}
	} 
}
