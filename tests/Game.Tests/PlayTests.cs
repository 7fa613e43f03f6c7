/*
 * Plays level 1 of the GamePlay scene, mostly after StartLevel has tapped the goal panel away.
 * Shots come from a mouse drag or from placing the waiting ball and calling Cannon.Shot directly;
 * Engine.Wait then lets time run, and results are read from the balls under the Wall, Setup's
 * score and goals, Global's flags and the log. Positions are measured from the Wall, since grid
 * balls are its children and the Wall moves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level in the GamePlay scene: aiming, flight, sticking, matches, the end, sprites and movers.</summary>
public class PlayTests : GameTest
{
	private static Global Global { get { return Find<Global>("Main Camera"); } }
	private static Transform Wall { get { return GameObject.Find("Wall").transform; } }
	private static List<Ball> Balls { get { return UnityEngine.Object.FindSceneObjectsOfType(typeof(Ball)).Cast<Ball>().ToList(); } }
	private static List<Ball> Grid { get { return Balls.Where(b => b.transform.parent == Wall && !b.hasExploded).ToList(); } }
	/// <summary>
	/// Single throws unless exactly one ball is flagged as waiting, so every use also checks that
	/// no second ball is ready.
	/// </summary>
	private static Ball Waiting { get { return Balls.Single(b => b._enabled); } }

	/// <summary>Opens the level; a tap closes its goals and the cannon gets a ball.</summary>
	private static void StartLevel(int level)
	{
		Setup.CurrentLevel = level;
		Load("GamePlay");
		Click(new Vector3(400, 300, 0));
	}

	/// <summary>The waiting ball, in that colour, shot straight down from above a place beside the Wall.</summary>
	private static Ball Drop(float fromWall, float height, int color)
	{
		Ball ball = Waiting;
		ball.SetColor(color);
		ball.transform.position = Wall.position + new Vector3(fromWall, height, 0);
		Find<Cannon>("Cannon").Shot(new Vector3(0, -50, 0));
		return ball;
	}

	/// <summary>Clears level 1's row of four with a fifth ball of its colour in the free floor cell beside it.</summary>
	private static void WinLevel1()
	{
		Drop(-72, 40, 1);
		Engine.Wait(3);
	}

	[Fact]
	public void ADragAimsWithATraceAndTheReleasedBallClearsLevel1()
	{
		Setup.CurrentLevel = 0;
		Load("GamePlay");
		Assert.True(Drew("Clear it in 40 seconds"));
		// Level 1 starts with four balls 12 apart, from 120 to 84 left of the Wall, all at y -94.
		Assert.Equal(new[] { -120f, -108f, -96f, -84f }, Grid.Select(b => b.transform.position.x - Wall.position.x).Select(x => (float)System.Math.Round(x)));
		Assert.All(Grid, b => Assert.Equal(-94, b.transform.position.y, 3));
		Click(new Vector3(400, 300, 0));
		Assert.False(Global.showLevelGoals);

		Engine.MouseDown(100, 180);
		Engine.Frame();
		Engine.MouseMove(60, 150);
		Engine.Frame();
		// Dragging from (100, 180) to (60, 150) draws ten trace dots; release removes them and
		// sends the ball right faster than 200.
		Assert.Equal(10, Engine.SceneObjects().Count(o => o.name == "TraceDot"));
		Ball shot = Waiting;
		Engine.MouseUp(60, 150);
		Engine.Frame();
		Assert.Equal(0, Engine.SceneObjects().Count(o => o.name == "TraceDot"));
		Assert.True(shot.GetComponent<Rigidbody>().velocity.x > 200);

		Engine.Wait(8);
		Assert.Equal(50, Setup.CurrentScore);
		Assert.Empty(Balls);
		Assert.True(Global.hasToKillBalls);
		Assert.True(Global.showLevelGoals);
		Assert.Contains("Sound: burbujasCanon", Log.ToString());
	}

	[Theory]
	[InlineData(20, 180, 25, 32.5)]
	[InlineData(99, 100, 75, 32.5)]
	[InlineData(95, 170, 63.43, 17.5)]
	public void TheAimIsClampedInPullAndAngleAndSetsTheShotsSpeed(float x, float y, double angle, double pull)
	{
		StartLevel(0);
		Engine.MouseDown(100, 180);
		Engine.Frame();
		Engine.MouseMove(x, y);
		Engine.Frame();
		Ball ball = Waiting;
		// back runs from the ball to (-150, -60): its length is the pull and its angle from the
		// horizontal the aim.
		Vector3 back = new Vector3(-150, -60, 0) - ball.transform.position;
		Assert.Equal(pull, back.magnitude, 2);
		Assert.Equal(angle, System.Math.Asin(back.y / back.magnitude) * 180 / System.Math.PI, 1);

		Engine.MouseUp(x, y);
		Engine.Frame();
		// Speed is pull / 30 × 430 × 1.15 × 0.85, so a pull of 32.5 gives about 455.4 and 17.5
		// about 245.2; each shot adds one to levelBallCounter.
		Assert.Equal(pull / 30 * 430 * 1.15 * 0.85, ball.GetComponent<Rigidbody>().velocity.magnitude, 1);
		Assert.Equal(1, Global.levelBallCounter);
	}

	[Fact]
	public void ABallBouncesOnTheFloorOutsideTheGridAndLandsInAFreeFloorCell()
	{
		StartLevel(0);
		// Dropped at -48, the ball sticks to the Wall at local (-48, 6), loses its Rigidbody and
		// makes a fifth grid ball.
		Ball dropped = Drop(-48, 40, 2);
		Engine.Wait(1);
		Assert.Equal(Wall, dropped.transform.parent);
		Assert.Null(dropped.GetComponent<Rigidbody>());
		Assert.Equal(new Vector3(-48, 6, 0), dropped.transform.localPosition);
		Assert.Equal(5, Grid.Count);

		Ball ball = Waiting;
		Find<Cannon>("Cannon").Shot(new Vector3(100, -100, 0));
		// Frames run until the ball turns upward off the floor; Shot's (100, -100) leaves a
		// sideways speed of 85, the same 0.85 factor as in the aim test's speed.
		while (ball.GetComponent<Rigidbody>().velocity.y < 0)
			Engine.Frame();
		// Below 150 upward, the rebound is raised to 120; the sideways speed stays.
		Assert.Equal(120, ball.GetComponent<Rigidbody>().velocity.y, 3);
		Assert.Equal(85, ball.GetComponent<Rigidbody>().velocity.x, 3);
		Assert.Contains("Sound: rebotarBola", Log.ToString());
	}

	[Fact]
	public void TwoOfAColourStayThreeExplodeWithOneEffectThatRemovesItself()
	{
		StartLevel(0);
		Drop(-48, 40, 2);
		Engine.Wait(1);
		Drop(-60, 40, 2);
		Engine.Wait(1);
		Assert.Equal(6, Grid.Count);
		Assert.Equal(0, Setup.CurrentScore);

		// Two of colour 2 stick without scoring; the third, at -72, joins them and all three
		// explode for 30, leaving the original four plus the waiting ball.
		Drop(-72, 40, 2);
		Engine.Wait(0.7f);
		Assert.Equal(30, Setup.CurrentScore);
		Assert.Equal(4, Grid.Count);
		Assert.Single(Engine.SceneObjects(), o => o.name == "Explosion" && o.activeInHierarchy);
		Engine.Wait(2);
		Assert.DoesNotContain(Engine.SceneObjects(), o => o.name == "Explosion" && o.activeInHierarchy);
		Assert.Equal(5, Balls.Count);
	}

	[Fact]
	public void ABallCutOffFromTheFloorFloatsAwayAndAnEmptyGridWins()
	{
		StartLevel(0);
		Ball top = Drop(-108, 60, 2);
		Engine.Wait(1);
		Assert.True(top.transform.localPosition.y > 12);

		Drop(-72, 40, 1);
		Engine.Wait(0.7f);
		// Clearing five balls gave 50 in the first test, so the ball left hanging adds 20; it
		// rises at 200 as a trigger and is gone three seconds later.
		Assert.Equal(70, Setup.CurrentScore);
		Assert.Equal(new Vector3(0, 200, 0), top.GetComponent<Rigidbody>().velocity);
		Assert.True(top.GetComponent<SphereCollider>().isTrigger);
		Assert.True(Global.hasToKillBalls);
		Engine.Wait(3);
		Assert.True(top == null);
		Assert.True(Setup.LevelGoals[0, 0]);
	}

	[Theory]
	[InlineData("WorldLeft")]
	[InlineData("Fish")]
	public void ALostBallGoesAndTheNextComes(string catcher)
	{
		StartLevel(0);
		Ball ball = Waiting;
		// The catcher is moved under the ball, which is shot down into it; the ball is destroyed,
		// a new one waits and the grid keeps its four.
		GameObject.Find(catcher).transform.position = new Vector3(-100, 0, 0);
		ball.transform.position = new Vector3(-100, 20, 0);
		Find<Cannon>("Cannon").Shot(new Vector3(0, -100, 0));
		Engine.Wait(0.5f);
		Assert.True(ball == null);
		Assert.NotEqual(ball, Waiting);
		Assert.Equal(4, Grid.Count);
	}

	[Theory]
	[InlineData(0, 0, false, true)]
	[InlineData(1, 30, false, true)]
	[InlineData(1, 1, false, false)]
	[InlineData(2, 0, false, true)]
	[InlineData(2, 0, true, false)]
	[InlineData(3, 50, false, true)]
	[InlineData(3, 60, false, false)]
	[InlineData(4, 10, false, true)]
	[InlineData(4, 1, false, false)]
	[InlineData(9, 1, false, true)]
	[InlineData(9, 0, false, false)]
	[InlineData(5, 0, false, false)]
	public void EachGoalTypeIsMetOnlyByItsRule(int type, int amount, bool touchWall, bool met)
	{
		StartLevel(0);
		// Every amount field gets the same number, so whichever one a goal type reads sees it; the
		// clearing goal [0, 0] must be met in every case.
		Setup.LevelGoalInfo[0].goalInfo[2] = new GoalInfo { goalType = type, goalPoints = amount, goalSeconds = amount, goalMeters = amount, goalBalls = amount };
		Global.hasTouchedWall = touchWall;
		Engine.Wait(2);
		WinLevel1();
		Assert.True(Setup.LevelGoals[0, 0]);
		Assert.Equal(met, Setup.LevelGoals[0, 2]);
	}

	[Fact]
	public void AWinKeepsTheBestScoreAndTimeSavesAndOpensTheNextLevelsGoals()
	{
		Setup.LevelScore[0] = 100;
		Setup.LevelTime[0] = 1;
		StartLevel(0);
		Engine.Wait(2);
		WinLevel1();
		// The win's 50 is below the kept 100, and the kept time of 1 also stays; LevelReached
		// moves on to 1, and the Boot and Load below show this was saved.
		Assert.Equal(100, Setup.LevelScore[0]);
		Assert.Equal(1, Setup.LevelTime[0]);
		Assert.Equal(1, Setup.LevelReached);
		Click(new Vector3(400, 300, 0));
		Assert.Equal("LevelSelect2", Engine.SceneName);
		Assert.Equal(1, Setup.CurrentLevel);
		Assert.True(Drew("Level 2"));

		Boot();
		Find<SaveAndLoad>("GameSetup").Load();
		Assert.Equal(1, Setup.LevelReached);
		Assert.Equal(100, Setup.LevelScore[0]);
		Assert.True(Setup.LevelGoals[0, 0]);
	}

	[Fact]
	public void WinningTheLastLevelLeadsToTheCongratulations()
	{
		Setup.MaxLevels = 1;
		StartLevel(0);
		WinLevel1();
		Assert.Equal(50, Setup.LevelScore[0]);
		Click(new Vector3(400, 300, 0));
		Assert.Equal("CongratulationsScreen", Engine.SceneName);
	}

	[Fact]
	public void TheGridPassingTheBubbleCannonLosesAndItsBallsFall()
	{
		StartLevel(0);
		// The grid has not yet caused the loss after 104 seconds and has by 105; its balls fall at
		// 150, and two seconds later one ball remains.
		Engine.Wait(104);
		Assert.False(Global.hasToKillBalls);
		Engine.Wait(1);
		Assert.True(Global.hasToKillBalls);
		Assert.All(Balls.Where(b => b.hasExploded), b => Assert.Equal(-150, b.GetComponent<Rigidbody>().velocity.y));
		Engine.Wait(2);
		Assert.Single(Balls);
		Assert.False(Setup.LevelGoals[0, 0]);
		Assert.Equal(0, Setup.LevelReached);
		Click(new Vector3(400, 300, 0));
		Assert.Equal("LevelSelect2", Engine.SceneName);
		Assert.Equal(0, Setup.CurrentLevel);
		// A loss sends the player back to the same level, zero-based 0, with its goals open.
		Assert.True(Setup.isGoalMenuOpen);
	}

	[Fact]
	public void EscapePausesATapResumesEscapeTwiceLeavesAndFireShoots()
	{
		Setup.CurrentLevel = 0;
		Load("GamePlay");
		Press("FIRE");
		Click(new Vector3(400, 300, 0));
		Press("FIRE");
		Assert.Equal(new Vector3(0.85f, 0.85f, 0), Balls.Single(b => b.GetComponent<Rigidbody>() != null).GetComponent<Rigidbody>().velocity);
		// Before a ball is ready, and again after the shot, FIRE does nothing.
		Press("FIRE");
		Assert.Equal(1, Global.levelBallCounter);
		Assert.DoesNotContain("Exception", Log.ToString());
		Key(KeyCode.Escape);
		Assert.True(Global.IsPaused());
		// The Wall stands still while paused, so time is stopped; after a tap it moves left again.
		float x = Wall.position.x;
		Engine.Wait(1);
		Assert.Equal(x, Wall.position.x);
		Click(new Vector3(400, 300, 0));
		Assert.False(Global.IsPaused());
		Engine.Wait(1);
		Assert.True(Wall.position.x < x);

		Key(KeyCode.Escape);
		Key(KeyCode.Escape);
		Assert.Equal("LevelSelect2", Engine.SceneName);
		// Time.timeScale is static and Time.Advance scales each frame's step by it, so leaving a
		// paused level must set it back to 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SpriteClipsStepThroughTheirCellsAndSpritesPlayQueueFlipAndReportTheEnd()
	{
		SpriteClip clip = new SpriteClip(new Texture2D(), "Test", 0, 4, 4, 1, 5, 10, new[] { new KeyValuePair<int, int>(1, 2), new KeyValuePair<int, int>(6, 3) });
		Assert.Equal(new Vector2(0.25f, 0.75f), clip.SetFrame(1).Value);
		Assert.Equal(new Vector2(0.5f, 0.5f), clip.SetFrame(2).Value);
		Assert.Equal(new Vector2(0.25f, 0.25f), clip.SetFrame(4).Key);
		Assert.Equal(0.5f, clip.Length);

		StartLevel(0);
		Sprite sprite = Find<Sprite>("Cannon");
		sprite.setFliped(true);
		sprite.Play("Shoot", false, true);
		Engine.Frame();
		Assert.Equal(new Vector2(-0.25f, 0.25f), sprite.renderer.material.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.5f), sprite.renderer.material.GetTextureOffset("_MainTex"));
		// Put out of reach so no timed blink begins while the test runs.
		Find<Cannon>("Cannon").nextBlinkTime = float.MaxValue;
		// A seed whose first pick of a start frame is not 0.
		UnityEngine.Random.seed = 1;
		// Blink waits for Shoot: Shoot is still current at once and Blink after 0.5 seconds, and a
		// second later nothing plays.
		sprite.Enqueue("Blink", true);
		Assert.Equal("Shoot", sprite.Animation.animName);
		Engine.Wait(0.5f);
		Assert.Equal("Blink", sprite.Animation.animName);
		Engine.Wait(1);
		Assert.False(sprite.IsPlaying());
		// Played again plainly, Blink shows its second cell from frame 2.
		sprite.Play("Blink");
		Engine.Wait(0.16f);
		Assert.Equal(new Vector2(0.5f, 0.75f), sprite.renderer.material.GetTextureOffset("_MainTex"));

		// Played plainly to its end, the sprite reports it with SendMessage OnFinished, which
		// nothing on the Cannon receives, so the stub's SendMessage logs this error.
		sprite.Play();
		Engine.Wait(2);
		Assert.Contains("SendMessage OnFinished has no receiver!", Log.ToString());
	}

	[Fact]
	public void TheWaleRestsThenSwimsToItsTargetFlippedWhileTheWallIsKnockedBackByABall()
	{
		StartLevel(0);
		Transform wale = GameObject.Find("Wale").transform;
		Engine.Wait(4.5f);
		// The Wale rests at x 250 through 4.5 seconds, then swims left with its texture flipped
		// and its sound logged, reaching -25 by 7.1 seconds.
		Assert.Equal(250, wale.position.x);
		Engine.Wait(1);
		Assert.True(wale.position.x < 250);
		Assert.True(wale.renderer.material.GetTextureScale("_MainTex").x < 0);
		Assert.Contains("Sound: ballena", Log.ToString());
		Engine.Wait(1.6f);
		Assert.Equal(-25, wale.position.x);

		Ball ball = Waiting;
		// Shot right from 30 left of the Wall, the ball touches it and rebounds; once the ball is
		// destroyed, the Wall moves right, then later passes its old place going left.
		ball.transform.position = new Vector3(Wall.position.x - 30, 60, 0);
		float x = Wall.position.x;
		Find<Cannon>("Cannon").Shot(new Vector3(400, 0, 0));
		Engine.Wait(0.1f);
		Assert.True(Global.hasTouchedWall);
		Assert.True(ball.GetComponent<Rigidbody>().velocity.x < 0);
		UnityEngine.Object.Destroy(ball.gameObject);
		Engine.Wait(0.5f);
		Assert.True(Wall.position.x > x);
		Engine.Wait(5);
		Assert.True(Wall.position.x < x);
	}
}
