/*
 * Opens each menu scene with Load and checks what its frames drew: texts, images, styles and
 * rectangles from Engine.Drawn, plus the single ScrollView record whose text reports position and
 * length. Level pickers are set up through Setup's goals and reached level, because earned stars
 * decide which levels open, and buttons are worked by their drawn labels with Press.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level pickers, scores, options, credits and congratulations screens.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Single throws unless exactly one ScrollView was drawn; its text reads like "y 150 of 2000".
	/// </summary>
	private static string Scroll() { return Engine.Drawn.Single(r => r.Kind == "ScrollView").Text; }

	private static void Drag(float fromY, float toY)
	{
		Engine.MouseDown(400, fromY);
		Engine.Frame();
		Engine.MouseMove(400, toY);
		Engine.Frame();
		Engine.MouseUp(400, toY);
		Engine.Frame();
	}

	[Fact]
	public void LevelSelect2CountsStarsLocksLevelsByCostAndPlaysAChosenLevel()
	{
		// Two goals of level 1 give 2 stars: levels up to 3 show their numbers and level 4 shows
		// its cost, 3, instead; a third star, earned on level 6, opens it.
		Setup.LevelGoals[0, 0] = Setup.LevelGoals[0, 1] = true;
		Load("LevelSelect2");
		Assert.True(Drew("x 2"));
		Assert.True(Drew("3"));
		Assert.False(Drew("4"));
		Assert.True(Drew(" x 3"));
		// A star box for each earned goal, and one beside each locked level's cost.
		Assert.Equal(2, Engine.Drawn.Count(r => r.Style == "StarBox") - Engine.Drawn.Count(r => r.Text.StartsWith(" x ")));

		Setup.LevelGoals[5, 2] = true;
		Load("LevelSelect2");
		Assert.True(Drew("4"));
		Press("2");
		Engine.Frame();
		Assert.True(Drew("Level 2"));
		Press("Cancel");
		Engine.Frame();
		Assert.True(Drew("x 3"));
		// Button 3 stands for the third level, kept zero-based as CurrentLevel 2, and starting
		// play stops the menu music.
		Press("3");
		Press("Play");
		Assert.Equal("GamePlay", Engine.SceneName);
		Assert.Equal(2, Setup.CurrentLevel);
		Assert.False(AudioManager.isMusicPlaying("menu"));
	}

	[Fact]
	public void LevelSelect2PagesAreClampedAndBackGoesToMain()
	{
		Load("LevelSelect2");
		// Left on the first page still shows level 1; four presses right and one back show pages
		// whose locked costs read 45 and 30.
		Press("ButtonLeft");
		Engine.Frame();
		Assert.True(Drew("1"));
		for (int i = 0; i < 4; i++)
			Press("ButtonRight");
		Engine.Frame();
		Assert.True(Drew(" x 45"));
		Press("ButtonLeft");
		Engine.Frame();
		Assert.True(Drew(" x 30"));
		Press("ButtonBack");
		Assert.Equal("Main", Engine.SceneName);
	}

	[Theory]
	[InlineData(0, "Clear it in 40 seconds", "Score 40 points")]
	[InlineData(1, "Clear the level", "Use no more than 12 balls")]
	[InlineData(2, "Clear it in 50 seconds", "Never touch the wall")]
	[InlineData(3, "Clear it in 50 seconds", "Let the wall move no more than 6 meters")]
	public void GoalPanelFillsEachGoalTypesNumber(int level, string goal, string otherGoal)
	{
		Setup.CurrentLevel = level;
		Setup.isGoalMenuOpen = true;
		Load("LevelSelect2");
		Assert.True(Drew("Level " + (level + 1)));
		Assert.True(Drew(goal));
		Assert.True(Drew(otherGoal));
	}

	[Fact]
	public void LevelSelectPreviewsAReachedLevelAndPlaysIt()
	{
		Setup.LevelReached = 1;
		Load("LevelSelect");
		Assert.True(Drew("1"));
		Assert.False(Drew("2"));
		Press("0");
		Assert.Equal(new[] { 113, 143, 173, 203 }, Engine.Drawn.Where(r => r.Style == "BoxBallPreview").Select(r => (int)r.Rect.Value.x));
		Assert.True(Drew("ball1"));

		// Escape asks for a scene named SinglePlayer, which the engine logs as not loadable; the
		// scene stays, so PLAY still starts level 0.
		Key(KeyCode.Escape);
		Assert.Contains("Scene 'SinglePlayer' couldn't be loaded", Log.ToString());
		Assert.Contains("Sound: Back on SoundManager", Log.ToString());
		Press("PLAY");
		Assert.Contains("Sound: Click on SoundManager", Log.ToString());
		Assert.Equal("GamePlay", Engine.SceneName);
		Assert.Equal(0, Setup.CurrentLevel);
	}

	[Fact]
	public void LevelSelectShiftsRowsByTheFirstRowsLengthAndSkipsAColumnAtThreeTabs()
	{
		Setup.LevelReached = 1;
		Load("LevelSelect");
		Press("1");
		var balls = Engine.Drawn.Where(r => r.Style == "BoxBallPreview").Select(r => r.Rect.Value).ToList();
		// The first row holds nine balls, so the even rows are shifted by half a ball (15 pixels).
		Assert.Equal(new[] { 128, 158, 188 }, balls.Where(r => r.y == 270).Take(3).Select(r => (int)r.x));
		// At y 240 the fourth ball sits at 233, 60 after 173, so one cell is skipped.
		Assert.Equal(new[] { 113, 143, 173, 233 }, balls.Where(r => r.y == 240).Take(4).Select(r => (int)r.x));
		Assert.Equal(9, balls.Count(r => r.y == 240));

		// A gap after the eighth ball of a row moves on to the ninth cell.
		string level = Path.Combine(Application.dataPath, "Resources", "Levels", "level50.txt");
		// Seven 1s, two empty fields and a 2; the file goes right after the press that read it and
		// before the checks.
		File.WriteAllText(level, "1\t1\t1\t1\t1\t1\t1\t\t\t2\r\n");
		Setup.LevelReached = 50;
		Load("LevelSelect");
		Press("50");
		File.Delete(level);
		var row = Engine.Drawn.Where(r => r.Style == "BoxBallPreview").ToList();
		Assert.Equal(new[] { "ball1", "ball1", "ball1", "ball1", "ball1", "ball1", "ball1", "ball2" }, row.Select(r => r.Image));
		Assert.Equal(60, row[7].Rect.Value.x - row[6].Rect.Value.x);
	}

	[Fact]
	public void ScoresListEveryLevelScrollByDragAndGoBack()
	{
		Setup.LevelScore[2] = 340;
		Setup.LevelTime[2] = 25;
		Load("Scores");
		string[] texts = Engine.Drawn.Select(r => r.Text).ToArray();
		// Score index 2 belongs to level 3, so its row reads 3, 340, 25, and level 50's number is
		// the fifth text from the end.
		int row = System.Array.IndexOf(texts, "3");
		Assert.Equal(new[] { "3", "340", "25" }, texts.Skip(row).Take(3));
		Assert.Equal("50", texts[texts.Length - 5]);

		// Dragging down 150 pixels moves the view to 150; dragging up 200 from there would give
		// -50, which is held at 0.
		Drag(300, 450);
		Assert.Equal("y 150 of 2000", Scroll());
		Drag(300, 100);
		Assert.Equal("y 0 of 2000", Scroll());
		Press("ButtonBack");
		Assert.Equal("Main", Engine.SceneName);
	}

	[Fact]
	public void OptionsToggleChannelsAtOnceAndSaveOnlyThroughBack()
	{
		string save = Application.persistentDataPath + SaveAndLoad.currentFilePath;
		Load("Options");
		// Volumes change at once, but leaving by Credits keeps MusicOn true and writes no save;
		// only Back saves, as the reboot and Load show.
		Press("Music on");
		Engine.Frame();
		Assert.True(Drew("Music off"));
		Assert.All(Find<AudioManager>("AudioManager").musicList, s => Assert.Equal(0, s.audio.volume));
		Press("SFX ON");
		Assert.All(Find<AudioManager>("AudioManager").sfxList, s => Assert.Equal(0, s.audio.volume));
		Press("Credits");
		Assert.Equal("CreditsScreen", Engine.SceneName);
		Assert.True(Setup.MusicOn);
		Assert.False(File.Exists(save));

		Load("Options");
		Press("SFX ON");
		Press("ButtonBack");
		Assert.Equal("Main", Engine.SceneName);
		Boot();
		Find<SaveAndLoad>("GameSetup").Load();
		Assert.False(Setup.SFXOn);
		Assert.True(Setup.MusicOn);
	}

	[Fact]
	public void CreditsRollUpToTheEndOfTheListFollowADragAndGoBackToOptions()
	{
		Load("CreditsScreen");
		Assert.True(Drew("Production"));
		Assert.True(Drew("Jordan 'Falcon' Reed"));
		Assert.True(Drew("Thanks for playing!"));
		// Two seconds roll the list 50 pixels, 25 a second; sixty more would reach 1550, but the
		// roll stops at 740.
		Engine.Wait(2);
		Assert.Equal("y 50 of 1070", Scroll());
		Engine.Wait(60);
		Assert.Equal("y 740 of 1070", Scroll());
		// The drag starts from the held end plus one frame of roll.
		Drag(300, 200);
		Assert.Equal("y 641 of 1070", Scroll());
		Press("ButtonBack");
		Assert.Equal("Options", Engine.SceneName);
	}

	[Fact]
	public void CongratulationsShowsItsTexturesSavesTheWinAndATapGoesToMain()
	{
		// The screen saves the win itself, since a reboot and Load find hasBeatenGame set; a tap
		// anywhere then goes to Main.
		Load("CongratulationsScreen");
		Assert.Equal("congrats_english", Texture("Congrats"));
		Assert.Equal("beaten_english", Texture("HaveBeaten"));
		Assert.Equal("tap_english", Texture("TapToContinue"));
		Assert.Contains("Sound: victoria", Log.ToString());
		Boot();
		Find<SaveAndLoad>("GameSetup").Load();
		Assert.True(Setup.hasBeatenGame);

		Load("CongratulationsScreen");
		Click(new Vector3(400, 300, 0));
		Assert.Equal("Main", Engine.SceneName);
	}
}
