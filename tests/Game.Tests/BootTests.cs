/*
 * Drives the game from boot through Splash and the main menu, and checks saving, languages, sound
 * and the XML reader. Each test starts from the booted state the base constructor leaves, acts
 * through Load, Click, Key and Press, and reads results from Setup, Engine.SceneName, the drawn
 * records and the captured log. Save tests call Boot again before Load, so the values they check
 * come back through the file in the test's own save folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>Boot, Splash, the main menu, saves, languages, sound and XML.</summary>
public class BootTests : GameTest
{
	[Fact]
	public void BootReadsGoalsSkinLanguageAndSoundsThenSplashLeadsToMainAfterFiveSeconds()
	{
		// All 50 level entries must be present with no null goal, so a gap anywhere in the goal
		// data fails this first check.
		Assert.Equal(50, Setup.LevelGoalInfo.Count(l => l != null && l.goalInfo.All(g => g != null)));
		Assert.Equal("GUITextSkinL", Setup.GUITextSkin.name);
		Assert.Equal("english", Setup.language);
		Assert.Equal(30, GameObject.Find("AudioManager").transform.childCount);
		Assert.Equal("Play", Find<LangManager>("GameSetup").GetText("PLAY"));

		Load("Splash");
		// Splash must still show at 4.9 seconds and be gone at 5.1.
		Engine.Wait(4.9f);
		Assert.Equal("Splash", Engine.SceneName);
		Engine.Wait(0.2f);
		Assert.Equal("Main", Engine.SceneName);
		Assert.NotNull(GameObject.Find("AudioManager"));
	}

	[Fact]
	public void SplashMutesOnlyTheChannelsThatTheSaveTurnedOff()
	{
		// Only music is switched off and saved, then set back in memory; Splash must take the
		// saved value and mute just the music sources, leaving each effect source at volume 1.
		Setup.MusicOn = false;
		Find<SaveAndLoad>("GameSetup").Save();
		Setup.MusicOn = true;

		Load("Splash");
		AudioManager audio = Find<AudioManager>("AudioManager");
		Assert.False(Setup.MusicOn);
		Assert.All(audio.musicList, s => Assert.Equal(0, s.audio.volume));
		Assert.All(audio.sfxList, s => Assert.Equal(1, s.audio.volume));
	}

	[Fact]
	public void MainStartsTheMenuMusicOnceAndCampaignOpensTheReachedLevelsGoals()
	{
		// Main is entered twice, yet exactly one music source may be playing, so entering again
		// must not start a second copy of the menu music.
		Load("Main");
		Load("Main");
		Assert.Equal("bgMain_english", Texture("Background"));
		Assert.Equal(1, Find<AudioManager>("AudioManager").musicList.Count(s => s.audio.isPlaying));

		Click(GameObject.Find("Studio"));
		Assert.Contains("OpenURL: http://studio.example/es/", Log.ToString());
		Setup.LevelReached = 4;
		Click(GameObject.Find("Campaign"));
		Assert.Equal("LevelSelect2", Engine.SceneName);
		Assert.Equal(4, Setup.CurrentLevel);
		Assert.True(Setup.isGoalMenuOpen);
	}

	[Theory]
	[InlineData("Levels", "LevelSelect2")]
	[InlineData("Scores", "Scores")]
	[InlineData("Options", "Options")]
	public void MainButtonsLoadTheirScenes(string button, string scene)
	{
		Setup.isGoalMenuOpen = true;
		Load("Main");
		Click(GameObject.Find(button));
		Assert.Equal(scene, Engine.SceneName);
		Assert.False(Setup.isGoalMenuOpen && button == "Levels");
	}

	[Fact]
	public void EscapeAsksToQuitWhereNoClosesTheDialogAndYesQuits()
	{
		Load("Main");
		Key(KeyCode.Escape);
		Assert.True(Drew("Exit the game?"));
		Click(GameObject.Find("Scores"));
		Assert.Equal("Main", Engine.SceneName);

		Press("No");
		Engine.Frame();
		Assert.False(Drew("Exit the game?"));
		Assert.False(Engine.QuitRequested);
		Key(KeyCode.Escape);
		Press("Yes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SaveKeepsProgressAndSettingsAcrossARestart()
	{
		Setup.LevelReached = 7;
		Setup.LevelScore[3] = 120;
		Setup.LevelTime[3] = 42;
		Setup.LevelGoals[3, 2] = true;
		Setup.SFXOn = false;
		Setup.hasBeatenGame = true;
		Find<SaveAndLoad>("GameSetup").Save();

		// Boot between Save and Load makes the values come back from the file; goal [3, 1] was
		// never set and MusicOn was never changed, so both keep their defaults.
		Boot();
		Find<SaveAndLoad>("GameSetup").Load();
		Assert.Equal(7, Setup.LevelReached);
		Assert.Equal(120, Setup.LevelScore[3]);
		Assert.Equal(42, Setup.LevelTime[3]);
		Assert.True(Setup.LevelGoals[3, 2]);
		Assert.False(Setup.LevelGoals[3, 1]);
		Assert.False(Setup.SFXOn);
		Assert.True(Setup.MusicOn);
		Assert.True(Setup.hasBeatenGame);
	}

	[Fact]
	public void LoadKeepsTheDefaultsWithoutAFileAndRefusesAFileOfAnotherType()
	{
		string path = Application.persistentDataPath + SaveAndLoad.currentFilePath;
		Find<SaveAndLoad>("GameSetup").Load();
		Assert.Equal(0, Setup.LevelReached);
		Assert.True(Setup.SFXOn);

		// A serialized Version is not the save's type, so Load must throw SerializationException
		// and leave LevelReached at its default of 0.
		using (Stream stream = File.Create(path))
			new BinaryFormatter().Serialize(stream, new Version(1, 2));
		Assert.Throws<SerializationException>(() => Find<SaveAndLoad>("GameSetup").Load());
		Assert.Equal(0, Setup.LevelReached);
	}

	[Fact]
	public void LanguageFollowsTheSystemAndTheLanguageMenuSwitchesTheTexts()
	{
		// es_ES.UTF-8 starts with "es", so Application.systemLanguage gives Spanish when Boot
		// runs; the base constructor sets English again for the next test.
		Environment.SetEnvironmentVariable("LC_ALL", "es_ES.UTF-8");
		Boot();
		LangManager lang = Find<LangManager>("GameSetup");
		Assert.Equal("spanish", Setup.language);
		Assert.Equal("Sí", lang.GetText("YES"));
		Assert.Equal(string.Empty, lang.GetText("NO_SUCH_TEXT"));
		Load("Main");
		Assert.Equal("bgMain_spanish", Texture("Background"));

		lang.ShowMenu = true;
		Engine.Frame();
		Assert.True(Drew("Spanish"));
		Press("English");
		Assert.Equal("Yes", lang.GetText("YES"));
	}

	[Fact]
	public void AudioManagerPlaysOnIdleSourcesStopsByNameAndClampsVolume()
	{
		AudioClip clip = (AudioClip)Resources.Load("Sounds/FX/victoria");
		AudioManager audio = Find<AudioManager>("AudioManager");
		// Eleven requests start only ten sources and log ten sounds, so a request that finds no
		// idle effect source plays nothing.
		for (int i = 0; i < 11; i++)
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, clip);
		Assert.Equal(10, audio.sfxList.Count(s => s.audio.isPlaying));
		Assert.Equal(10, Log.ToString().Split('\n').Count(l => l.StartsWith("Sound: victoria")));

		// Stopping by clip name silences one of the ten; three seconds on, no effect still plays,
		// while the music started with the extra true argument does.
		AudioManager.stopSFX("victoria");
		Assert.Equal(9, audio.sfxList.Count(s => s.audio.isPlaying));
		AudioManager.SetAudioPlay(AudioManager.SoundType.Music, (AudioClip)Resources.Load("Sounds/Music/menu"), true);
		Engine.Wait(3);
		Assert.True(AudioManager.isMusicPlaying("menu"));
		Assert.Equal(0, audio.sfxList.Count(s => s.audio.isPlaying));
		AudioManager.stopMusic("menu");
		Assert.False(AudioManager.isMusicPlaying("menu"));

		AudioManager.SetAudioVolume(AudioManager.SoundType.Dialogues, 100);
		Assert.All(audio.dialoguesList, s => Assert.Equal(1, s.audio.volume));
	}

	[Fact]
	public void SoundPlayerPlaysNamedSoundsButNotWhenMutedOrUnknown()
	{
		SoundPlayer player = Find<SoundPlayer>("SoundManager");
		AudioSource source = Find<AudioSource>("SoundManager");
		player.Play("NoSuchSound");
		Assert.False(source.isPlaying);
		Setup.Mute = true;
		player.Play("Click");
		Assert.False(source.isPlaying);

		Setup.Mute = false;
		player.Play("Back");
		Assert.True(source.isPlaying);
		Assert.Equal("Back", source.clip.name);
	}

	[Fact]
	public void XmlDataReadsAnimationsAndLevelInfoAndWriteXmlEmptiesAFile()
	{
		XMLdata xml = new XMLdata();
		var anim = xml.ReadXMLAnimData(((TextAsset)Resources.Load("Animations/Cannon")).text);
		Assert.Equal("4", anim[0][0]);
		Assert.Equal(new[] { "Idle", "0", "4", "4", "0", "10", "1" }, anim[1]);
		Assert.Equal(new[] { "0", "10" }, anim[2]);

		// Attributes absent from the XML come back as empty strings in fixed slots: the Level ID
		// fills slots 1 and 3 of row 1, and Type and Points fill slots 0 and 2 of row 2.
		var info = xml.ReadXMLLevelInfoData("<Levels><Level ID=\"1\"><Goal Type=\"3\" Points=\"5\"/></Level></Levels>");
		Assert.Equal(new[] { "", "1", "", "1" }, info[1]);
		Assert.Equal(new[] { "3", "", "5", "", "", "" }, info[2]);

		string folder = Path.Combine(Application.dataPath, "TestData");
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "anim.xml"), "<Animations><Animation Name=\"Idle\"/></Animations>");
		// The name is given without .xml and the folder under Application.dataPath; the existing
		// file loses its Animation elements and no file is made for the missing name.
		xml.WriteXml("anim", "/TestData/");
		xml.WriteXml("missing", "/TestData/");
		Assert.DoesNotContain("Animation ", File.ReadAllText(Path.Combine(folder, "anim.xml")));
		Assert.False(File.Exists(Path.Combine(folder, "missing.xml")));
		Directory.Delete(folder, true);
	}
}
