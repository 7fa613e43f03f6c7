/*
 * Saves and restores GameSetup progress in a binary file under the persistent data path. Save
 * copies GameSetup's fields into a SaveData, which writes itself as flat named entries through
 * ISerializable. Load reads that file back into a SaveData and copies each value into GameSetup.
 * On load, the binder accepts only the SaveData type name and resolves it in the running assembly.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// The serializing constructor and GetObjectData must use the same keys; GetValue throws a
/// SerializationException for a key that is missing.
/// </summary>
[System.Serializable]
public class SaveData  : System.Runtime.Serialization.ISerializable{
	
    public bool mute;
    public int levelReached;
    public int[] levelScore;
	public int[] levelTime;
	public bool[,] levelGoals;
	public bool hasBeatenGame;
	
	/// <summary>
	/// These defaults only matter for objects built through the size constructor.
	/// </summary>
	public int maxLevels = 1;
	public bool sfxOn = true;
	public bool musicOn = true;
	
	//Constructor para setear el tamanyo de los arrays
	public SaveData(int size)
	{
		maxLevels = size;
		levelScore = new int[maxLevels];
		levelTime = new int[maxLevels];
		levelGoals = new bool[maxLevels, 3];
	}	
	
	//Deserializacion manual	
	public SaveData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
    {
		// maxLevels is read first because it sizes the arrays and bounds the indexed keys.
		maxLevels = (int)info .GetValue("maxLevels", typeof(int));
        mute = (bool)info.GetValue("mute",typeof(bool));
		hasBeatenGame = (bool)info.GetValue("hasBeatenGame",typeof(bool));
		sfxOn = (bool)info.GetValue("sfxOn",typeof(bool));
		musicOn = (bool)info.GetValue("musicOn",typeof(bool));
		
        levelReached = (int)info.GetValue("levelReached",typeof(int));
		levelScore = new int[maxLevels];
		levelTime = new int[maxLevels];
		levelGoals = new bool[maxLevels,3];
		
		for (int i=0; i<maxLevels; i++)
		{
			levelScore[i] = (int)info.GetValue("levelScore"+i, typeof(int));
			levelTime[i] = (int)info.GetValue("levelTime"+i, typeof(int));
			for (int j=0; j<3; j++)
			{
				// Keys join the two indices as text, e.g. i = 4, j = 2 gives "levelGoals42".
				// Because j is always a single digit, no two pairs share a key.
				levelGoals[i,j] = (bool)info.GetValue("levelGoals"+i+j, typeof(bool));
			}
		}
    }
	
	//Serializacion manual	
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
    {
		info.AddValue("maxLevels", maxLevels);
        info.AddValue("mute", mute);
		info.AddValue("hasBeatenGame", hasBeatenGame);
		info.AddValue("sfxOn", sfxOn);
		info.AddValue("musicOn", musicOn);
		info.AddValue("levelReached", levelReached);
		// levelScore.Length equals maxLevels, so each level is written with the same indices the
		// reader expects.
		for (int i=0; i<levelScore.Length; i++)
		{
			info.AddValue("levelScore"+i, levelScore[i]);
			info.AddValue("levelTime"+i,levelTime[i]);
			for (int j=0; j<3; j++)
			{
				info.AddValue("levelGoals"+i+j, levelGoals[i,j]);
			}
		}
    }
}

public class SaveAndLoad : MonoBehaviour
{
	private GameObject gameSetup;
	
	/// <summary>
	/// Static, so every instance appends the same file name to the persistent data path.
	/// </summary>
	public static string currentFilePath="/scores.sav";
	
	// Use this for initialization
	void Awake ()
	{
		// A GameObject named "GameSetup" must exist when this Awake runs; Save and Load both
		// depend on it.
		gameSetup = GameObject.Find("GameSetup");
	}
	
	public void Save()
	{
		Save(Application.persistentDataPath + currentFilePath);
	}
	
	public void Save(string filePath)
	{	
		// The save is sized from the current MaxLevels, and every level's score, time and three
		// goal flags are copied.
		SaveData sData = new SaveData(gameSetup.GetComponent<GameSetup>().MaxLevels);
		sData.mute = gameSetup.GetComponent<GameSetup>().Mute;
		
		sData.hasBeatenGame = gameSetup.GetComponent<GameSetup>().hasBeatenGame;
		sData.sfxOn = gameSetup.GetComponent<GameSetup>().SFXOn;
		sData.musicOn = gameSetup.GetComponent<GameSetup>().MusicOn;
		sData.levelReached = gameSetup.GetComponent<GameSetup>().LevelReached;
		
		for (int i=0; i<gameSetup.GetComponent<GameSetup>().MaxLevels; i++)
		{
			sData.levelScore[i] = gameSetup.GetComponent<GameSetup>().LevelScore[i];
			sData.levelTime[i] = gameSetup.GetComponent<GameSetup>().LevelTime[i];
			for(int j=0; j<3; j++)
			{
				sData.levelGoals[i,j] = gameSetup.GetComponent<GameSetup>().LevelGoals[i,j];
			}
		}
		
	    using Stream stream = File.Open(filePath, FileMode.Create);
    	// FileMode.Create replaces any earlier save, and the using declaration closes the stream
    	// when Save returns.
    	BinaryFormatter bformatter = new BinaryFormatter();
    
		bformatter.Binder = new VersionDeserializationBinder();
    	bformatter.Serialize(stream, sData);
	}
		
	public void Load()
	{ 
		Load(Application.persistentDataPath + currentFilePath);
	}	
	
	public void Load(string filePath)
	{
		// With no file, Load returns without touching GameSetup, so the values set in its Awake
		// remain.
		SaveData sData = new SaveData(gameSetup.GetComponent<GameSetup>().MaxLevels);
		
		if (System.IO.File.Exists(filePath))
		{
			using Stream stream = File.Open(filePath, FileMode.Open);
    		BinaryFormatter bformatter = new BinaryFormatter();
			
			bformatter.Binder = new VersionDeserializationBinder();
			sData = (SaveData)bformatter.Deserialize(stream);

			gameSetup.GetComponent<GameSetup>().Mute = sData.mute;
			gameSetup.GetComponent<GameSetup>().hasBeatenGame = sData.hasBeatenGame;
			gameSetup.GetComponent<GameSetup>().SFXOn = sData.sfxOn;
			gameSetup.GetComponent<GameSetup>().MusicOn = sData.musicOn;
			gameSetup.GetComponent<GameSetup>().LevelReached = sData.levelReached;

			// The loop runs over the saved length, so a file's level count must not exceed
			// GameSetup's array sizes; a smaller count leaves the later levels as they were.
			for (int i=0; i<sData.levelScore.Length; i++)
			{
				gameSetup.GetComponent<GameSetup>().LevelScore[i] = sData.levelScore[i];
				gameSetup.GetComponent<GameSetup>().LevelTime[i] = sData.levelTime[i];
				for (int j=0; j<3; j++)
				{
					gameSetup.GetComponent<GameSetup>().LevelGoals[i,j] = sData.levelGoals[i,j];
				}
			}
		}
	}
}

public sealed class VersionDeserializationBinder : System.Runtime.Serialization.SerializationBinder 
{
	public VersionDeserializationBinder()
	{}

	/// <summary>
	/// Any non-empty type name other than SaveData throws. For SaveData, the stored assembly name
	/// is replaced with the running assembly's full name, so the type resolves there. Empty names
	/// return null, which leaves resolution to the formatter's default.
	/// </summary>
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		if(!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
		{
			if(typeName != typeof(SaveData).FullName)
				throw new System.Runtime.Serialization.SerializationException("Unexpected type in save file: " + typeName);
			
			assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			return System.Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
		}
		
		return null;
	}
}
