/*
 * Drives the jousting level through scripted input and checks the rider's lance, lane changes,
 * jumps, crash, ghost state and results screen. Each test loads the level with Play, then either
 * sends fixed commands or hands control to Ride, an autopilot that steers toward the pickup or the
 * next zombie and lowers the lance every 1.5 seconds. The instance fields lane, lancing and
 * lancedAt hold the autopilot's state. Steer keeps lane in step with the swipes it sends, so once
 * a test uses Steer it must change lanes only through Steer. Distances are measured along z from
 * the horse, named Armature, and lanes are read from x.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The jousting rider and the rules of its jumps, its crash and its results.
public class JoustingTests : GameTest
{
	/// <summary>
	/// Starts at the middle lane, which LaneOf reports for an x between -40 and 40. Only Steer
	/// changes it, so a swipe sent by hand with Play leaves it stale.
	/// </summary>
	int lane = 1;
	bool lancing = true;
	/// <summary>
	/// At -9, the first check of Time.time - lancedAt &gt; 1.5 is already true, so Ride lowers the
	/// lance on its first pass.
	/// </summary>
	float lancedAt = -9;

	static Transform Find(string name) => Host.FindAny(name).transform;
	/// <summary>
	/// Positive when the object is in front of the horse. Ride treats values below -100 as already
	/// passed.
	/// </summary>
	static float Ahead(string name) => Find(name).position.z - Find("Armature").position.z;
	/// <summary>
	/// Splits x at -40 and 40 into lanes 0, 1 and 2, so x = -70 gives lane 0 and x = 70 gives lane
	/// 2.
	/// </summary>
	static int LaneOf(string name) => Find(name).position.x < -40 ? 0 : Find(name).position.x > 40 ? 2 : 1;
	static CarControllerJousting Rider => Get<CarControllerJousting>("Jousting");
	static HorseCollider Horse => Get<HorseCollider>("Armature");
	static readonly string[] Zombies = { "Zombie1", "Zombie2", "Zombie3" }, Obstacles = { "Obstacle1", "Obstacle2" };

	void Steer(int to)
	{
		// Each swipe moves one lane, so going from lane 2 to lane 0 sends two left swipes. When
		// lane already equals to, nothing is sent.
		for (; lane > to; lane--)
			Play("swipe left");
		for (; lane < to; lane++)
			Play("swipe right");
	}

	// Plays as a rider would until done: the lance kept down, toward the pickup or the next zombie, around obstacles.
	void Ride(Func<bool> done, float seconds = 30)
	{
		// Stops when done returns true or after the given seconds of game time. done is checked
		// before each step, so a condition that is already true sends no input at all.
		for (float end = Time.time + seconds; Time.time < end && !done();)
		{
			// The pickup wins when it is between 0 and 5000 ahead. Otherwise the target is the
			// nearest zombie more than 400 ahead whose collider is still on, which skips fallen
			// zombies. The target is null when neither exists.
			string target = Ahead("SpeedUp") is > 0 and < 5000 ? "SpeedUp" : Zombies.Where(z => Ahead(z) > 400 && Get<Collider>(z).enabled).OrderBy(Ahead).FirstOrDefault();
			bool[] blocked = new bool[3];
			// An obstacle blocks its lane from 100 behind to 1500 ahead. A zombie within 400
			// blocks only when it is in another lane, since a zombie in the current lane is there
			// to be lanced.
			foreach (string name in Obstacles.Concat(Zombies))
				if (Ahead(name) > -100 && Ahead(name) < (name[0] == 'O' ? 1500 : 400) && (name[0] == 'O' || LaneOf(name) != lane))
					blocked[LaneOf(name)] = true;
			int goal = target == null ? lane : LaneOf(target);
			// Picks the free lane nearest the goal. First throws if all three lanes are blocked.
			Steer(Enumerable.Range(0, 3).Where(l => !blocked[l]).OrderBy(l => Math.Abs(l - goal)).First());
			// The lance stays down for about two seconds, so a new swipe down every 1.5 seconds
			// keeps it lowered.
			if (lancing && Time.time - lancedAt > 1.5f)
			{
				Play("swipe down");
				lancedAt = Time.time;
			}
			Play("wait 0.05");
		}
	}

	/// <summary>
	/// Unlike Ride, sends no input while it waits.
	/// </summary>
	static void Wait(Func<bool> done, float seconds = 10)
	{
		for (float end = Time.time + seconds; Time.time < end && !done();)
			Play("wait 0.05");
	}

	[Fact]
	public void SwipeDownLowersTheLanceForTwoSeconds()
	{
		Play("load Jousting", "tap", "swipe down", "wait 1");
		LanceController lance = Get<LanceController>("Lance");
		Assert.True(lance.lanceCollider.enabled && lance.lanceParticle.activeSelf);
		Assert.True((lance.transform.localPosition - lance.lanceJoustPos).magnitude < 1);
		// After 2.2 seconds the collider and particles are off. At 3.7 seconds the controller is
		// disabled and the lance is back at its rest position.
		Play("wait 1.2");
		Assert.False(lance.lanceCollider.enabled || lance.lanceParticle.activeSelf);
		Play("wait 1.5");
		Assert.False(lance.enabled);
		Assert.True((lance.transform.localPosition - new Vector3(-20, 60, 25)).magnitude < 1);
	}

	[Fact]
	public void ZombiesAttackFallToTheLanceAndComeBackAhead()
	{
		Play("load Jousting", "tap");
		Animation zombie = Get<Animation>("Zombie1");
		bool attacked = false;
		// attacked latches through |= once an attack clip plays with shamble queued. The ride ends
		// when that same zombie plays fallBack.
		Ride(() => (attacked |= zombie.playing?.StartsWith("attack") == true && zombie.queued == "shamble") && zombie.playing == "fallBack", 10);
		Assert.True(attacked);
		Assert.Equal("fallBack", zombie.playing);
		Assert.Equal("100", Get<TextMesh>("ScoreText").text);
		Assert.False(zombie.collider.enabled);
		// Between 0.4 and 0.7 seconds after the fall, the zombie's z does not change.
		Play("wait 0.4");
		float z = zombie.transform.position.z;
		Play("wait 0.3");
		Assert.Equal(z, zombie.transform.position.z);
		// Rides until Zombie1 is ahead again, then checks that it was moved more than 8000 forward
		// with its collider back on.
		Ride(() => Ahead("Zombie1") > 0, 5);
		Assert.True(Ahead("Zombie1") > 8000);
		Assert.Equal("shamble", zombie.playing);
		Assert.True(zombie.collider.enabled);
	}

	[Fact]
	public void TrackObstaclesAndPickupMoveAheadOncePassed()
	{
		Play("load Jousting", "wait 0.1");
		Transform pickup = Find("SpeedUp");
		float x = pickup.position.x;
		// A star-tagged collider placed on the pickup makes the pickup change x within 0.1
		// seconds, even before the ride starts.
		GameObject star = new GameObject("Star");
		star.tag = "star";
		star.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		star.transform.position = pickup.position;
		Play("wait 0.1");
		Assert.NotEqual(x, pickup.position.x);
		Play("tap", "wait 1.5");
		// maxSpeed rises by 3 each time a track is moved ahead: it is 203 once Track2 is at 6000
		// and 206 once Track1 is at 12000.
		Assert.Equal(6000, Find("Track2").position.z);
		Assert.Equal(203, Rider.maxSpeed);
		float obstacle = Find("Obstacle1").position.z;
		// Once the horse is 1250 past Obstacle1, that obstacle has been moved 8000 ahead.
		Ride(() => Find("Armature").position.z > obstacle + 1250);
		Assert.Equal(obstacle + 8000, Find("Obstacle1").position.z);
		Ride(() => Find("Armature").position.z > 6700);
		Assert.Equal(12000, Find("Track1").position.z);
		Assert.Equal(206, Rider.maxSpeed);
		// Rides until the pickup is taken, which sets both the horse and the jockey to the ghost
		// material and lifts maxSpeed above 400.
		Ride(() => Get<Renderer>("Armature").material.name == "ghost");
		Assert.Equal("ghost", Get<Renderer>("Jockey").material.name);
		Assert.True(Rider.maxSpeed > 400);
		Assert.True(Ahead("SpeedUp") > 45000);
	}

	// Lances a zombie for 100 points, then rides into the next obstacle.
	void ScoreAndCrash()
	{
		Play("load Jousting", "tap");
		Ride(() => Get<ScoreJousting>("Jousting").score > 0);
		lancing = false;
		// Distances of 1500 or less are replaced by 1e9, so the nearest obstacle more than 1500
		// ahead is chosen. Steer then moves into its lane, and Wait sends nothing until the hit.
		Steer(LaneOf(Obstacles.OrderBy(o => Ahead(o) > 1500 ? Ahead(o) : 1e9f).First()));
		Wait(() => Horse.isHit);
	}

	/// <summary>
	/// Counts level loads in the host log, so a restart shows up as a second matching line.
	/// </summary>
	static int Loads() => Host.Lines.Count(line => line == "Loaded level Jousting");

	[Fact]
	public void CrashShowsTheCountedUpScoreAndATapRestarts()
	{
		ScoreAndCrash();
		Assert.True(Printed("iTween ShakePosition Main Camera"));
		Assert.Equal("idle", Get<Animation>("Jockey").playing);
		Assert.False(Host.FindAny("ScoreText").activeSelf);
		// ScoreText is hidden at once on the crash. 2.1 seconds later the horse is idle, the speed
		// is 0 and the results are shown.
		Play("wait 2.1");
		Assert.Equal("idle", Get<Animation>("Armature").playing);
		Assert.Equal(0, Rider.currSpeed);
		Assert.Equal("100", Get<TextMesh>("TotalScore").text);
		Assert.Equal("100", Get<TextMesh>("ResultsHighScore").text);
		Assert.Equal("fade_Anim", Get<Animation>("FadingTap").playing);
		Play("tap", "wait 0.1");
		Assert.Equal(2, Loads());
		Assert.True(Printed("showInterstitial game"));
		Assert.Equal("100", Get<TextMesh>("HighScoreText").text);
	}

	[Fact]
	public void StartAndSwipes()
	{
		Play("load Jousting", "wait 0.5");
		Assert.False(Rider.started);
		Play("swipe left", "wait 2.5");
		Assert.Equal("gallop", Get<Animation>("Armature").playing);
		Assert.Equal("gallop", Get<Animation>("Jockey").playing);
		Assert.True(Get<AudioSource>("Jousting").isPlaying);
		Assert.True(Host.FindAny("GallopSmoke").activeSelf);
		Assert.Equal(-70, Find("Armature").position.x, 0);
		Play("swipe right", "swipe right", "wait 0.6");
		Assert.Equal(70, Find("Armature").position.x, 0);
		Play("swipe up", "wait 0.2");
		Assert.True(Find("Armature").position.y > 55);
		Assert.True(Find("Shadow").localScale.x < 50);
		Assert.False(Get<AudioSource>("Jousting").isPlaying);
		Play("wait 0.8");
		Assert.Equal(40, Find("Armature").position.y);
		Assert.Equal(60, Find("Shadow").localScale.x, 1);
		Assert.Equal("gallop", Get<Animation>("Armature").playing);
		Assert.True(Get<AudioSource>("Jousting").isPlaying);
		Assert.Equal(Rider.maxSpeed, Rider.currSpeed);
	}

	[Fact]
	public void NoLaneChangeOrSecondJumpMidAir()
	{
		// The left swipe and the second jump sent in mid-air are both ignored: x stays 0, and y is
		// back at 40 by the end.
		Play("load Jousting", "tap", "wait 2", "swipe up", "wait 0.1", "swipe left", "wait 0.15", "swipe up", "wait 0.5");
		Assert.Equal(40, Find("Armature").position.y);
		Assert.Equal(0, Find("Armature").position.x);
		Assert.Equal("gallop", Get<Animation>("Armature").playing);
	}

	[Fact]
	public void ResultsKeepTheHigherScoreAndIgnoreEarlyTaps()
	{
		PlayerPrefs.SetInt("highScore", 500);
		ScoreAndCrash();
		Play("wait 1");
		// One second in, the total is still counting up between 1 and 99, and a tap at this point
		// does not reload the level.
		Assert.InRange(int.Parse(Get<TextMesh>("TotalScore").text), 1, 99);
		Play("tap", "wait 0.5");
		Assert.Equal(1, Loads());
		Play("wait 0.6");
		Assert.Equal("100", Get<TextMesh>("TotalScore").text);
		Assert.Equal("500", Get<TextMesh>("ResultsHighScore").text);
		// The stored 500 is kept because this run scored only 100.
		Assert.Equal(500, PlayerPrefs.GetInt("highScore"));
	}

	[Fact]
	public void ACrashMidAirDoesNotRestartTheGallop()
	{
		Play("load Jousting", "tap");
		Steer(LaneOf("Zombie1"));
		// Jumps once the zombie is within 60 + 0.75 × (currSpeed × 10 + 50). With currSpeed 20
		// that is 60 + 0.75 × 250 = 247.5, so the hit comes while the horse is still above 45.
		Wait(() => Ahead("Zombie1") < 60 + 0.75f * (Rider.currSpeed * 10 + 50));
		Play("swipe up");
		Wait(() => Horse.isHit, 1);
		Assert.True(Find("Armature").position.y > 45);
		Play("wait 0.3");
		Assert.Equal("land", Get<Animation>("Armature").playing);
		Assert.False(Get<AudioSource>("Jousting").isPlaying);
		Assert.False(Host.FindAny("GallopSmoke").activeSelf);
		Play("wait 0.5");
		Assert.Equal("idle", Get<Animation>("Armature").playing);
	}

	[Fact]
	public void NoCrashWhileTheGhostLasts()
	{
		Play("load Jousting", "tap");
		Ride(() => !Horse.canBeHit);
		lancing = false;
		// Uses the same selection as ScoreAndCrash, but with a 2000 minimum so the obstacle is
		// reached while the ghost state lasts.
		string obstacle = Obstacles.OrderBy(o => Ahead(o) > 2000 ? Ahead(o) : 1e9f).First();
		Steer(LaneOf(obstacle));
		Wait(() => Ahead(obstacle) < -100, 3);
		// The obstacle ends between 100 and 1000 behind, which shows the horse passed through it
		// without a hit.
		Assert.InRange(Ahead(obstacle), -1000, -100);
		Assert.False(Horse.isHit);
	}
}
