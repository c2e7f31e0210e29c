/*
 * Plays the car runner and checks its rules: a tap starts the car, tilt steers it between three
 * lanes, stars fill a bar that raises the multiplier, a speed-up pickup boosts the car, and track
 * pieces are recycled ahead. A crash ends the run with a results panel that counts up and keeps
 * the high score. Each test loads the "Car" level fresh and drives it with Play commands. It then
 * reads positions, texts and script fields through objects found by name. Until polls a condition
 * in 0.1-second waits, so a check can wait for game time to pass without a fixed delay.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The car runner through the "Car" level; with seed 1 the groups Coins and Coins2 sit in lane -85,
// Coins3 in lane 0, the speed-up in lane 80 at z 8287.
public class CarTests : GameTest
{
	/// <summary>
	/// The car is looked up again on every access, so the reference stays current after a tap
	/// restarts the level.
	/// </summary>
	static CarController Car => Get<CarController>("Car");
	static Vector3 At(string name) => Host.FindAny(name).transform.position;
	static string TextOf(string name) => Get<TextMesh>(name).text;

	/// <summary>
	/// The loop waits at most seconds / 0.1 times, which is 600 waits by default. The final Assert
	/// checks the condition once more, so a condition that first holds after the last wait still
	/// passes.
	/// </summary>
	static void Until(Func<bool> done, float seconds = 60)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f)
			Play("wait 0.1");
		Assert.True(done());
	}

	/// <summary>
	/// Only the sign of x counts. A lane at -85 gives "tilt -0.5", 85 gives "tilt 0.5", and the
	/// centre lane levels the tilt.
	/// </summary>
	static void Steer(float x)
	{
		Play(x < 0 ? "tilt -0.5" : x > 0 ? "tilt 0.5" : "tilt 0");
	}

	[Fact]
	public void TapStartsTheCarAndHidesThePrompt()
	{
		Play("load Car", "wait 1");
		Assert.False(Car.started);
		Assert.Equal(0, At("Car").z);
		Assert.True(Host.FindAny("TapToStart").activeSelf);
		Play("tap");
		int speed = Car.currSpeed;
		Play("wait 0.1");
		// After the tap, speed is expected to climb by exactly 5 over one 0.1-second wait and to
		// reach maxSpeed within 3 more seconds, while x stays 0 because there was no tilt.
		Assert.Equal(speed + 5, Car.currSpeed);
		Play("wait 3");
		Assert.Equal(Car.maxSpeed, Car.currSpeed);
		Assert.True(At("Car").z > 2000);
		Assert.Equal(0, At("Car").x);
		Assert.False(Host.FindAny("TapToStart").activeSelf);
	}

	[Fact]
	public void TiltSteersToTheSideLanesAndBack()
	{
		Play("load Car", "tap", "tilt 0.5", "wait 1");
		Assert.Equal(85, At("Car").x, 1);
		Play("tilt -0.3", "wait 1");
		Assert.Equal(-85, At("Car").x, 1);
		// A tilt of 0.18 keeps the car in the left lane, while 0.1 brings it back to 0. The tilt
		// needed to leave a side lane therefore lies between those two values.
		Play("tilt 0.18", "wait 1");
		Assert.Equal(-85, At("Car").x, 1);
		Play("tilt 0.1", "wait 1");
		Assert.Equal(0, At("Car").x, 1);
	}

	[Fact]
	public void StarsAreCollectedAndGroupsMoveAhead()
	{
		Play("load Car", "tap");
		Steer(At("Coins").x);
		Until(() => Get<StarCollect>("Car").totalStars == 1);
		// One star of the group has been taken and hidden, so two of its three stay active. Once
		// the car is past z 3100, all three are active again and the group sits at z 13000, ahead
		// of the car.
		Assert.Equal(2, new[] { 1, 2, 3 }.Count(i => Host.FindAny("Coins Star" + i).activeSelf));
		Until(() => At("Car").z > 3100);
		for (int i = 1; i <= 3; i++)
			Assert.True(Host.FindAny("Coins Star" + i).activeSelf);
		Assert.Equal(3, Get<StarCollect>("Car").totalStars);
		Assert.Equal("3", TextOf("StarsText"));
		Assert.InRange(Host.FindAny("StarsBar").transform.localScale.y, 100, 300);
		Assert.Equal(13000, At("Coins").z);
		// With seed 1, no star group lies in lane 85, so the total stays at 3 while the other
		// groups are moved ahead past the car.
		Steer(85);
		Until(() => At("Destroyer").z > 10000);
		Assert.True(At("Coins2").z > At("Car").z && At("Coins3").z > At("Car").z);
		Assert.True(Host.FindAny("Coins2 Star1").activeSelf);
		Assert.Equal(3, Get<StarCollect>("Car").totalStars);
	}

	[Fact]
	public void SpeedUpStepsOutOfStarLanesAndBoostsForNineSeconds()
	{
		Play("load Car", "wait 0.1");
		Transform pickup = Host.FindAny("SpeedUp").transform;
		Assert.Equal(80, pickup.position.x);
		// Placing a star on the pickup moves it out of the star lane: from 80 to -80, then from
		// -80 to 0.
		Host.FindAny("Coins2 Star1").transform.position = pickup.position;
		Play("wait 0.1");
		Assert.Equal(-80, pickup.position.x);
		Host.FindAny("Coins2 Star2").transform.position = pickup.position;
		Play("wait 0.1");
		Assert.Equal(0, pickup.position.x);
		Play("tap");
		Until(() => Car.maxSpeed > 150);
		// The boost adds 60 to the base maxSpeed of 123. After 9 seconds, maxSpeed is 128, the
		// base plus 5, and the speed matches it.
		Assert.Equal(123 + 60, Car.maxSpeed);
		Assert.True(pickup.position.z > At("Car").z + 45000);
		Play("wait 9");
		Assert.Equal(123 + 5, Car.maxSpeed);
		Assert.Equal(128, Car.currSpeed);
	}

	[Fact]
	public void PassingTheTriggerMovesThePieceBehindToTheFront()
	{
		Play("load Car", "tap");
		Until(() => At("Car").z > 1100);
		Play("wait 0.6");
		// Passing the trigger near z 1100 moves TrackB and MapControl to z 10000. The next
		// trigger, past z 10100, moves TrackA to 20000 and raises maxSpeed from 123 to 126.
		Assert.Equal(10000, At("TrackB").z);
		Assert.Equal(10000, At("MapControl").z);
		Assert.Equal(123, Car.maxSpeed);
		Assert.Equal(10.5f, Get<Accelerometer>("Car").maxSpeed);
		Until(() => At("Car").z > 10100);
		Play("wait 0.6");
		Assert.Equal(20000, At("TrackA").z);
		Assert.Equal(126, Car.maxSpeed);
	}

	[Fact]
	public void EnemyStopsTheCarAndTheResultsCountUp()
	{
		Play("load Car", "tap");
		Until(() => Car.isHit);
		Play("wait 1");
		float z = At("Car").z;
		Assert.Equal(0, Car.currSpeed);
		Assert.Equal(new Vector3(532, 36, 0), Host.FindAny("Results").transform.localPosition);
		Assert.False(Host.FindAny("ScoreText").activeSelf);
		Assert.Equal(Get<StarCollect>("Car").totalStars.ToString(), TextOf("ResultStars"));
		int total = PlayerPrefs.GetInt("highScore");
		Assert.True(total > 800);
		Assert.True(Printed("ReportScore " + total));
		// One second into the results, the total is still counting up. After 1.2 more seconds it
		// shows the saved high score, and the car has not moved.
		Assert.InRange(int.Parse(TextOf("ResultTotal")), 1, total - 1);
		Play("wait 1.2");
		Assert.Equal(total.ToString(), TextOf("ResultTotal"));
		Assert.Equal(z, At("Car").z);
		// A tap on the results shows the interstitial and restarts the run, so the car is back at
		// z 0 and the new high score is displayed.
		Play("tap", "wait 0.1");
		Assert.True(Printed("showInterstitial onnewturn"));
		Assert.Equal(0, At("Car").z);
		Assert.Equal(total.ToString(), TextOf("HighScoreText"));
	}

	[Fact]
	public void ScoreFpsCameraCollisionAndStarLog()
	{
		PlayerPrefs.SetInt("highScore", 250);
		Play("load Car", "tap", "wait 3");
		// The score is z / 100 * 3, truncated. For example, z 5000 shows "150". The preset high
		// score of 250 is shown as it stands.
		Assert.Equal(((int)(At("Car").z / 100 * 3)).ToString(), TextOf("ScoreText"));
		Assert.Equal("250", TextOf("HighScoreText"));
		Assert.Equal("60.00", TextOf("FPS"));
		Assert.True(Printed("Coins Star3"));
		Assert.NotNull(Host.FindAny("Rock"));
		Play("tilt 0.5", "wait 1");
		Assert.Equal(85, At("Car").x, 1);
		Assert.Equal(0, At("Main Camera").x);
		Assert.Null(Host.FindAny("Rock"));
	}

	[Fact]
	public void TouchControllerTapsNeedBothEndsOnTheObject()
	{
		Play("load Car");
		// The first press starts off the button and moves onto it, and the second starts on it and
		// moves off. Neither counts as a tap, so timeScale stays 1. Only the third press, which
		// begins and ends on the button, pauses the game.
		Vector2 button = Program.ScreenPosition("PauseButton").Value;
		Play("press");
		Host.TouchMove(button);
		Play("wait 0.1", "release", "press PauseButton");
		Host.TouchMove(new Vector2(320, 480));
		Play("wait 0.1", "release");
		Assert.Equal(1, Time.timeScale);
		TouchController touch = TouchController.instance;
		Play("press PauseButton");
		// The phase goes Began, Stationary while held, Ended on release, then Canceled one frame
		// later.
		Assert.Equal(TouchPhase.Began, touch.phase);
		Play("wait 0.1");
		Assert.Equal(TouchPhase.Stationary, touch.phase);
		Play("release");
		Assert.Equal(TouchPhase.Ended, touch.phase);
		Play("wait 0.1");
		Assert.Equal(TouchPhase.Canceled, touch.phase);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void StarCollectFullBarRaisesTheMultiplier()
	{
		Play("load Car", "tap", "tilt -0.5");
		StarCollect collect = Get<StarCollect>("Car");
		// Four stars fill the first bar. The count then resets to 0, the bar empties, the target
		// becomes 6, and the burst emits once.
		Until(() => collect.multiplier == 2);
		Assert.Equal(4, collect.totalStars);
		Assert.Equal(0, collect.stars);
		Assert.Equal(6, collect.starsRequired);
		Assert.Equal(0, Host.FindAny("StarsBar").transform.localScale.y);
		Assert.Equal("x 2", TextOf("MultiplierText"));
		Assert.Equal(1, Get<ParticleEmitter>("StarBurst").emitted);
		Until(() => At("Car").z > 6600);
		Assert.Equal(2, collect.stars);
		Assert.InRange(Host.FindAny("StarsBar").transform.localScale.y, 50, 100);
	}

	[Fact]
	public void ResultsTotalHighScoreAndEarlyTaps()
	{
		PlayerPrefs.SetInt("highScore", 100000);
		Play("load Car", "tap", "tilt -0.5");
		Until(() => At("Car").z > 7000);
		Play("tilt 0");
		Until(() => Car.isHit);
		// The first tap, one second after the crash, is too early to restart: no interstitial is
		// shown and the car is still hit. A second tap one second later restarts.
		Play("wait 1", "tap");
		int stars = int.Parse(TextOf("ResultStars"));
		int distance = int.Parse(TextOf("ResultDistance").Replace("Distance : ", ""));
		Assert.Equal("Multiplier : 3", TextOf("ResultMultiplier"));
		// The reported total is the multiplier times stars plus distance. The preset high score of
		// 100000 is higher, so it is kept.
		Assert.True(Printed("ReportScore " + 3 * (stars + distance) + " "));
		Assert.Equal(100000, PlayerPrefs.GetInt("highScore"));
		Assert.False(Printed("showInterstitial onnewturn"));
		Assert.True(Car.isHit);
		Play("wait 1", "tap", "wait 0.1");
		Assert.True(Printed("showInterstitial onnewturn"));
		Assert.Equal("100000", TextOf("HighScoreText"));
	}
}
