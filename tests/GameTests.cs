using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene, from the statics a fresh program has.</summary>
public class GameTests {
	readonly ScoreManager game;
	BallBehaviour ball { get { return game.ball; } }
	PaddleControl p1 { get { return game.Controls[0]; } }
	PaddleControl p2 { get { return game.Controls[1]; } }

	public GameTests() {
		// Discards the sound and log lines that the stubs write to standard error.
		Console.SetError(TextWriter.Null);
		// Sets each public static of ScoreManager to its type's default, zero for value types and
		// null otherwise, since statics outlive the previous test's scene.
		foreach(FieldInfo field in typeof(ScoreManager).GetFields(BindingFlags.Public | BindingFlags.Static))
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		ScoreManager.scores = new List<int>(); // its initializer; the others start at their defaults
		game = Scene.Build();
	}

	/// <summary>Plays frames, the axes at rest, until the condition holds; false if it never does.</summary>
	static bool Until(Func<bool> done) {
		// Gives up after 3000 frames, 50 seconds at 60 frames a second; the check after the loop
		// still counts a condition met on the final frame.
		for(int i = 0; i < 3000 && !done(); i++)
			Scene.Play(1, 0, 0);
		return done();
	}

	void Pick(int frames, float axis1) {
		// Paddle two stays at rest; Accept is released on one more frame, so the button under
		// paddle one's angle is chosen, and Pick(0, 0) accepts at the current angle.
		Scene.Play(frames, axis1, 0);
		Scene.Accept();
	}

	bool Lit(int button) {
		// Compares red exactly with 1; the stubs' Renderer starts white, whose red is also 1.
		return game.buttonList[button].renderer.material.color.r == 1;
	}

	[Fact]
	public void TitleMenuPicksByPaddleOnesAngle() {
		Scene.Play(6, -1, 0); // 270 - 24
		Assert.Equal(buttons.One, ScoreManager.activeButton);
		Assert.True(Lit(0) && !Lit(1));
		Scene.Play(25, -1, 0); // 146
		Assert.Equal(buttons.Two, ScoreManager.activeButton);
		Assert.True(Lit(1) && !Lit(0));
		Scene.Play(40, -1, 0); // 346, the bottom
		Assert.Equal(buttons.None, ScoreManager.activeButton);
	}

	[Fact]
	public void OnePlayerMenuOffersSoloAndAIThenBackReturnsToTitle() {
		Pick(6, -1);
		Assert.Equal(menus.One, ScoreManager.currentMenu);
		// Resources.LoadAll names each asset after its file, so these names come from files under
		// the Resources folder beside the test binary.
		Assert.Equal(new[] { "0_Solo", "1_AI", "2_Back" }, Array.ConvertAll(game.buttonList.GetRange(0, 3).ToArray(), b => b.GetComponent<SpriteRenderer>().sprite.name));
		Pick(30, 1);
		Assert.Equal(menus.Main, ScoreManager.currentMenu);
		Assert.True(game.titlePage && game.title.gameObject.activeInHierarchy);
	}

	[Fact]
	public void SoloPlayCountsHitsEndsOnAMissAndKeepsTheHighScore() {
		Pick(6, -1);
		Pick(0, 0);
		Assert.Equal(gameMode.One, ScoreManager.mode);
		Assert.True(Until(() => ScoreManager.scores[1] == 1)); // paddle one, reset to the bottom, returns the serve
		Assert.True(Until(() => game.titlePage)); // the return leaves the top: a miss
		Assert.Equal(menus.Redo, ScoreManager.currentMenu);
		Assert.Equal(buttons.Redo, ScoreManager.activeButton);
		Assert.Equal(1, ScoreManager.highScore);

		Until(() => !p1.resetting);
		Scene.Accept(); // Redo
		Until(() => !p1.resetting);
		// At 4 degrees a frame at full axis, 20 frames turn paddle one 80 degrees.
		Scene.Play(20, 1, 0); // paddle one turns away: a miss with no hit
		Assert.True(Until(() => game.titlePage));
		Assert.Equal(1, ScoreManager.highScore);
		Assert.Equal(new[] { 1, 0 }, ScoreManager.scores);
	}

	[Fact]
	public void TwoPlayerMatchPassesTheTurnScoresMissesAndEndsAt11() {
		Pick(30, -1);
		Assert.Equal(gameMode.Two, ScoreManager.mode);
		Assert.True(Until(() => ball.gameObject.layer == 10)); // paddle one returned it through the centre
		Assert.True(p2.activeTurn && !p1.activeTurn);
		Assert.True(Until(() => ball.gameObject.layer == 8));
		Assert.True(p1.activeTurn && !p2.activeTurn);
		Scene.Play(20, 1, 0); // paddle one turns away and misses
		Assert.True(Until(() => ScoreManager.scores[1] == 1));
		Assert.Equal(0, ScoreManager.scores[0]);

		// Set directly, so that the next miss makes 11 without ten more rallies.
		ScoreManager.scores[1] = 10;
		Until(() => !p1.resetting);
		Scene.Play(20, 1, 0);
		Assert.True(Until(() => ScoreManager.scores[1] == 11));
		Assert.True(Until(() => game.titlePage));
		Assert.Equal(menus.Redo, ScoreManager.currentMenu);
		Until(() => !p1.resetting);
		Scene.Accept(); // Redo
		Assert.False(game.titlePage);
		Assert.Equal(gameMode.Two, ScoreManager.mode);
		Assert.Equal(new[] { 0, 0 }, ScoreManager.scores);
	}

	[Fact]
	public void ComputerTurnsPaddleTwoToTheBallAndReturnsIt() {
		Pick(6, -1);
		Pick(15, -1);
		Assert.True(p2.AI);
		Assert.True(Until(() => ball.nextLayer == 10)); // paddle one returned the serve
		float turnedTo = p2.transform.eulerAngles.z;
		Assert.True(Until(() => ball.nextLayer == 8)); // paddle two hit it
		Assert.NotEqual(turnedTo, p2.transform.eulerAngles.z);
		Assert.True(Until(() => ball.gameObject.layer == 8 && p1.activeTurn)); // back through the centre to paddle one
	}

	[Fact]
	public void ScoreDisplaysShowOneCentredDigitBelow10AndTwoFrom10() {
		Pick(30, -1);
		ScoreManager.scores[0] = 7;
		ScoreManager.scores[1] = 12;
		Scene.Play(2, 0, 0);
		Transform one = game.scoreDisplays[0], two = game.scoreDisplays[1];
		Assert.False(one.FindChild("Digit2").gameObject.activeInHierarchy);
		Assert.Equal("7", one.FindChild("Digit1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0, one.FindChild("Digit1").localPosition.x);
		Assert.Equal("1", two.FindChild("Digit1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("2", two.FindChild("Digit2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(two.FindChild("Digit1").localPosition.x < 0 && two.FindChild("Digit2").localPosition.x > 0);
	}

	[Fact]
	public void SpeedRisesByOneEveryHitsToSpeedHits() {
		Pick(6, -1);
		Pick(0, 0);
		Scene.Play(10, 0, 0);
		// Each count is set straight on the ball; integer division makes the expected speeds 2 +
		// 4/5 = 2, 2 + 5/5 = 3 and 2 + 10/5 = 4, checked to three decimals.
		foreach(int hits in new[] { 4, 5, 10 }){
			ball.hitCount = hits;
			Scene.Play(2, 0, 0);
			Assert.Equal(2 + hits / 5, ball.rigidbody2D.velocity.magnitude, 3);
		}
	}

	[Fact]
	public void EdgeHitTurnsTheBall45DegreesOntoLayer9() {
		Pick(6, -1);
		Pick(0, 0);
		Until(() => !p1.resetting);
		// Axis .25 gives a quarter of the 4 degrees a frame, so 6 frames make 6 degrees.
		Scene.Play(6, .25f, 0); // paddle one 6 degrees round: the ball meets its left end
		Assert.True(Until(() => ball.shootLeft));
		Vector2 before = ball.rigidbody2D.velocity;
		Scene.Play(1, 0, 0);
		Vector2 after = ball.rigidbody2D.velocity;
		Assert.Equal(9, ball.gameObject.layer);
		// Signed angle from before to after, from the atan2 of their cross and dot products; -45
		// means turned 45 degrees clockwise.
		double turn = Math.Atan2(before.x * after.y - before.y * after.x, before.x * after.x + before.y * after.y);
		Assert.Equal(-45, turn * 180 / Math.PI, 3);
	}

	[Fact]
	public void FadedBallIsServedFromTheCentreTowardTheWinner() {
		Pick(30, -1);
		ball.winner = 2; // the ball is parked outside the fade radius
		Scene.Play(1, 0, 0);
		Assert.Equal(0, Vector2.Distance(ball.transform.position, Vector2.zero));
		Assert.Equal(10, ball.nextLayer);
		Assert.Equal(2, ball.rigidbody2D.velocity.y, 3);
	}

	[Fact]
	public void PaddleAngleStaysIn0To360() {
		Scene.Play(30, 1, 0); // 270 + 120
		Assert.Equal(30, p1.anglePos, 3);
		Scene.Play(30, -1, 0); // 30 - 120
		Assert.Equal(270, p1.anglePos, 3);
	}

	[Fact]
	public void BallToggleIgnoresTriggersInTheFirst0Point3Seconds() {
		ball.nextLayer = 10;
		ball.gameObject.SetActive(true);
		// The ball's radius .1 plus the toggle's 2.5 means contact below 2.6 from the centre, so
		// at 2.65 the ball starts outside and must move in to set off the trigger.
		ball.transform.position = new Vector3(0, 2.65f, 0);
		Scene.Play(10, 0, 0); // entered the centre circle before 0.3 s
		Assert.Equal(8, ball.gameObject.layer);
		// These 20 frames take the clock from about 0.17 s to 0.5 s, past 0.3 s.
		Scene.Play(20, 0, 0);
		ball.transform.position = new Vector3(0, 2.65f, 0); // out, and in again after 0.3 s
		Scene.Play(5, 0, 0);
		Assert.Equal(10, ball.gameObject.layer);
	}
}
