using UnityEngine;
using System.Collections.Generic;

//Clase de gestion de sonido.
public class AudioManager : MonoBehaviour {

	/// <summary>
	/// The number of sound sources made for each sound type.
	/// </summary>
	private const int NUM_MAX_AUDIOSOURCES = 10;
	
	//Listas de sonidos.
	public List<AudioClip> SFXSuccessList				= new List<AudioClip>();
	public List<AudioClip> SFXFailList					= new List<AudioClip>();
	public List<AudioClip> SFXDragList					= new List<AudioClip>();
	
	//Arrays de emisores de sonido.
	public GameObject[] dialoguesList					= new GameObject[NUM_MAX_AUDIOSOURCES];
	public GameObject[] musicList						= new GameObject[NUM_MAX_AUDIOSOURCES];
	public GameObject[] sfxList							= new GameObject[NUM_MAX_AUDIOSOURCES];

	/// <summary>
	/// Enumeracion de tipos de sonidos.
	/// </summary>
	public enum SoundType{SFX, Dialogues, Music};

	/// <summary>
	/// Instanciamos en la funcion start los gameobjects emisores de sonido.
	/// </summary>
	private void Start()
	{

		// Kept across scene loads, together with its child sources and the volumes set on them.
		DontDestroyOnLoad(gameObject);
		
		// Ten sources per channel, thirty in all. Each is parented here so it survives scene loads
		// with the manager.
		for (int i=0; i<NUM_MAX_AUDIOSOURCES; ++i)
		{
			dialoguesList[i]			= new GameObject("dialogues");
			dialoguesList[i].AddComponent<AudioSource>();
			dialoguesList[i].transform.parent = transform;

			musicList[i]				= new GameObject("music");
			musicList[i].AddComponent<AudioSource>();
			musicList[i].transform.parent = transform;
			
			sfxList[i]					= new GameObject("sfx");
			sfxList[i].AddComponent<AudioSource>();
			sfxList[i].transform.parent = transform;
		}

	}

	/// <summary>
	/// Esta funcion reproduce un sonido y controla gran parte de la logica de emision.
	/// </summary>
	/// <param name='clip'>
	/// Recibe el AudioClip con el sonido a reproducir
	/// </param>
	/// <param name='loop'>
	/// Recibe un booleano que determina si el sonido se ha de repetir en bucle o no
	/// </param>
	public static void SetAudioPlay(SoundType st, AudioClip clip, bool loop = false)
	{
		switch (st)
		{
		    case SoundType.SFX:
				playSFX (clip, loop);
		        break;
		    case SoundType.Dialogues:
				playDialogues(clip,loop);
				break;
		    case SoundType.Music:
				playMusic (clip, loop);
				break;
		}
	}

	/// <summary>
	/// Splash passes 0 here to mute a channel.
	/// </summary>
	public static void SetAudioVolume(SoundType st, float volume)
				{
					switch(st)
		{
					case SoundType.SFX:
						setSFXVolume(volume);
						break;			
					case SoundType.Dialogues:
						setDialoguesVolume(volume);
						break;
					case SoundType.Music:
						setMusicVolume(volume);
						break;
					}
	}
	
	private static void playSFX(AudioClip clip, bool loop=false)
	{
		// Every static member looks up the first AudioManager in the scene, so one must exist or
		// indexing [0] throws.
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
			// The first idle source takes the clip. When all ten are busy, nothing is played.
			for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			{
				if (!AM.sfxList[i].audio.isPlaying)
				{
					// The source object takes the clip name. The stop and query methods find
					// sources by this name, and it remains after playback ends.
					AM.sfxList[i].name				= clip.name;
					AM.sfxList[i].audio.loop		= loop;
					AM.sfxList[i].audio.clip		= clip;	
					AM.sfxList[i].audio.Play();
					break;
				}
			}
	}
	
	private static void playDialogues(AudioClip clip, bool loop=false)
	{
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
			for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			{
				if (!AM.dialoguesList[i].audio.isPlaying)
				{		
					AM.dialoguesList[i].name			= clip.name;
					AM.dialoguesList[i].audio.loop		= loop;
					AM.dialoguesList[i].audio.clip		= clip;	
					AM.dialoguesList[i].audio.Play();
					break;
				}
			}
	}
	
	private static void playMusic(AudioClip clip, bool loop=false)
	{
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
			for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			{
				if (!AM.musicList[i].audio.isPlaying)
				{	
					AM.musicList[i].name				= clip.name;
					AM.musicList[i].audio.loop			= loop;
					AM.musicList[i].audio.clip			= clip;	
					AM.musicList[i].audio.Play();
					break;
				}
			}
	}

	/// <summary>
	/// Para un sonido reproducido previamente.
	/// </summary>
	/// <param name='name'>
	/// Recibe el nombre del AudioClip que es el nombre de la agrupacion de sonidos de los gameobjects emisores.
	/// </param>
	public static void stopMusic(string name)
	{				
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
		
		for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
		{
			// Only the first source with a matching name is stopped, playing or not.
			if(AM.musicList[i].name == name)
			{
				AM.musicList[i].audio.Stop();
				break;
			}
		}
	}

	/// <summary>
	/// Para un sonido reproducido previamente.
	/// </summary>
	/// <param name='name'>
	/// Recibe el nombre del AudioClip que es el nombre de la agrupacion de sonidos de los gameobjects emisores.
	/// </param>
	public static void stopSFX(string name)
	{				
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
		
		for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
		{
			Debug.Log("Name: " + AM.sfxList[i].name + " - Name: " +name);
			// Unlike stopMusic, this also requires the source to be playing, so finished sources
			// with the same name are skipped.
			if(AM.sfxList[i].name == name && AM.sfxList[i].audio.isPlaying)
			{
				AM.sfxList[i].audio.Stop();
				break;
			}
		}
	}
	/// <summary>
	/// Para todos los sonidos SFX reproducidos.
	/// </summary>
	public static void stopAllSFX()
	{		
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
		
		// Stops all ten sources, whatever they play.
		for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			AM.sfxList[i].audio.Stop();
		
	}

	/// <summary>
	/// Funcion que info si el sonido recibido por parametro esta reproduciendose o no.
	/// </summary>
	/// <returns>
	/// Devuelve un valor booleano si está reproduciendose (true) o no (false).
	/// </returns>
	/// <param name='name'>
	/// Recibe el nombre del AudioClip que es el nombre de la agrupacion de sonidos de los gameobjects emisores.
	/// </param>
	public static bool isMusicPlaying(string name)
	{
		
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
		
		// Reports the state of the first source whose name matches, and false if none does.
		for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			if(AM.musicList[i].name == name)
				return AM.musicList[i].audio.isPlaying;
		
		return false;
	}
	/// <summary>
	/// Set Volume
	/// </summary>
	/// <param name='volume'>
	/// Number 0 - 1 
	/// </param> 
	public static void setSFXVolume(float volume)
	{
		
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
		
		// Volume belongs to the pooled source, not the clip, so it carries over to every clip
		// later played on that source. AudioSource clamps it to 0–1.
		for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			AM.sfxList[i].audio.volume = volume;

		
	}
	/// <summary>
	/// Set Volume
	/// </summary>
	/// <param name='volume'>
	/// Number 0 - 1 
	/// </param> 
	public static void setDialoguesVolume(float volume)
	{
		
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
		
		for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			AM.dialoguesList[i].audio.volume = volume;
		
		
	}
	/// <summary>
	/// Set Volume
	/// </summary>
	/// <param name='volume'>
	/// Number 0 - 1 
	/// </param> 
	public static void setMusicVolume(float volume)
	{
		AudioManager AM = FindSceneObjectsOfType(typeof(AudioManager))[0] as AudioManager;
		
		for(int i = 0; i < NUM_MAX_AUDIOSOURCES; i++)
			AM.musicList[i].audio.volume = volume;
		
		
	}
}
