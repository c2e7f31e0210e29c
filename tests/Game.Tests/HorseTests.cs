/*
 * Plays the horse runner and checks its rules. Swipes change lane or jump, and the tilt variant
 * steers by tilt alone. Stars fill a bar that raises the multiplier and then move ahead, and
 * obstacles take lanes and are recycled away from stars. A speed-up makes a ghost that rides
 * through obstacles. Start loads a level, taps and rides one second, and the helpers then place
 * objects ahead of the rider or send raw touches. Assertions read positions, animations,
 * materials, sounds and texts by object name. Loads counts the "Loaded level Horse" lines that
 * Engine.Load prints, so a restart shows up as a second load.
 */
using UnityEngine;
using Xunit;

// The horse runner and the rules of its swipes, jumps, stars, results and speed-up ghost.
public class HorseTests : GameTest
{
	static Transform Find(string name) => Host.FindAny(name).transform;
	static CarController1 Rider => Get<CarController1>("Rider");
	static CarCollider1 Armature => Get<CarCollider1>("Armature");
	static StarCollect1 Stars => Get<StarCollect1>("Armature");

	/// <summary>
	/// Every test that calls Start begins one second into a gallop that the tap has started.
	/// </summary>
	static void Start(string level = "Horse") => Play("load " + level, "tap", "wait 1");

	/// <summary>
	/// This polls in 0.05-second waits with no time limit, so it returns only once the rider
	/// reaches z.
	/// </summary>
	static void RideTo(float z)
	{
		while (Find("Rider").position.z < z)
			Play("wait 0.05");
	}

	/// <summary>
	/// A lane x beyond ±1 becomes a swipe toward it. The centre lane only runs "wait 0", leaving
	/// the rider where it is.
	/// </summary>
	static void Steer(float x) => Play(x < -1 ? "swipe left" : x > 1 ? "swipe right" : "wait 0");

	// Puts the object just ahead of the rider, in its lane, at height y.
	static void Ahead(string name, float y)
	{
		Vector3 at = Find("Armature").position;
		Find(name).position = new Vector3(at.x, y, at.z + 40);
	}

	static int Loads() => Host.Lines.FindAll(line => line == "Loaded level Horse").Count;

	/// <summary>
	/// The swipe starts at the centre of the default 640 by 960 screen, holds for the given
	/// seconds, moves by (x, y) in one step, then lifts in the next step.
	/// </summary>
	static void Swipe(float x, float y, float seconds)
	{
		Vector2 centre = new Vector2(320, 480);
		Host.TouchDown(centre);
		Host.Run(seconds);
		Host.TouchMove(centre + new Vector2(x, y));
		Host.Step();
		Host.TouchUp();
		Host.Step();
	}

	/// <summary>
	/// Allows up to 2 units either side of the expected value, for lanes and angles that are
	/// reached by easing.
	/// </summary>
	static void Near(float expected, float actual) => Assert.InRange(actual, expected - 2, expected + 2);

	[Fact]
	public void TapStartsTheGallop()
	{
		Play("load Horse", "wait 0.5");
		Assert.False(Get<AudioSource>("Rider").isPlaying);
		Assert.False(Host.FindAny("Smoke").activeSelf);
		Play("tap", "wait 1");
		// If the obstacle is in the centre lane, the rider swipes out of it so the gallop can go
		// on.
		if (Find("Obstacle").position.x == 0)
			Play("swipe left");
		Play("wait 3.5");
		Assert.Equal("gallop", Get<Animation>("Horse Body").playing);
		Assert.Equal("gallop", Get<Animation>("Jockey").playing);
		Assert.True(Get<AudioSource>("Rider").isPlaying);
		Assert.True(Host.FindAny("Smoke").activeSelf);
		Assert.Equal(Rider.maxSpeed, Rider.currSpeed);
		Assert.True(Find("Rider").position.z > 3000);
	}

	[Fact]
	public void SwipesChangeLaneAndJump()
	{
		Start();
		Play("swipe up", "wait 0.2");
		// In the air, the rider rises above y 50, the shadow shrinks below 50 and the gallop sound
		// stops. About 0.8 s later the rider is back at y 30, the shadow at 60, and the gallop
		// resumes.
		Assert.True(Find("Armature").position.y > 50);
		Assert.True(Find("Shadow").localScale.x < 50);
		Assert.False(Get<AudioSource>("Rider").isPlaying);
		Play("wait 0.6");
		Assert.Equal(30, Find("Armature").position.y);
		Assert.Equal(60, Find("Shadow").localScale.x, 1);
		Assert.Equal("gallop", Get<Animation>("Horse Body").playing);
		Assert.True(Get<AudioSource>("Rider").isPlaying);
		Play("swipe left", "wait 0.1");
		// While turning into the left lane, the rider faces between 70 and 85 degrees. It settles
		// at about 90 in lane -70.
		Assert.InRange(Find("Armature").eulerAngles.y, 70, 85);
		Play("wait 1");
		Near(-70, Find("Armature").position.x);
		Near(90, Find("Armature").eulerAngles.y);
		Play("swipe right", "wait 1");
		Near(0, Find("Armature").position.x);
	}

	[Fact]
	public void TiltSteersAndSwipesDoNot()
	{
		Start("Horse Tilt");
		// Turning off hits lets the tilt checks run without an obstacle ending the ride.
		Armature.canBeHit = false;
		Play("swipe left", "wait 0.5");
		Assert.Equal(0, Find("Armature").position.x, 0);
		Play("tilt -0.5", "wait 0.3");
		Assert.True(Find("Armature").eulerAngles.y < 85);
		Play("wait 1.2");
		Near(-70, Find("Armature").position.x);
		Play("tilt 0.5", "wait 0.3");
		Assert.True(Find("Armature").eulerAngles.y > 95);
		Play("wait 1.7");
		Near(70, Find("Armature").position.x);
		Play("tilt 0", "wait 1.5");
		Near(0, Find("Armature").position.x);
	}

	[Fact]
	public void StarsAreCollectedAndTheGroupMovesAhead()
	{
		Start();
		Transform group = Find("Stars 1");
		float z = group.position.z;
		Steer(group.position.x);
		// The rider is 250 short of the group, and some stars are already taken. The star pitch is
		// raised and the bar is not empty.
		RideTo(z - 250);
		Assert.False(Get<Renderer>("Star 1.1").enabled);
		Assert.Equal(Stars.totalStars.ToString(), Get<TextMesh>("Stars Text").text);
		Assert.True(Stars.totalStars > 0 && Find("Stars Bar").localScale.y > 0);
		Assert.True(Get<AudioSource>("Armature").pitch > 1);
		RideTo(z + 50);
		Play("wait 0.4");
		Assert.Equal("5", Get<TextMesh>("Stars Text").text);
		// After the group is passed, its five stars count, it moves 10000 ahead, its renderers are
		// on again, and the pitch is back to 1.
		Assert.Equal(z + 10000, group.position.z);
		Assert.True(Get<Renderer>("Star 1.1").enabled);
		Assert.Equal(1, Get<AudioSource>("Armature").pitch);
	}

	[Fact]
	public void SpeedUpMakesAGhostForEightSecondsThenFlickers()
	{
		Start();
		int before = Rider.currSpeed;
		Ahead("SpeedUp", 22);
		Play("wait 0.1");
		// The boost adds 200 to maxSpeed, and the current speed lies between the old maximum and
		// the boosted one. The ghost material is on the horse and the jockey, and the rider cannot
		// be hit.
		Assert.InRange(Rider.maxSpeed - 200, before, Rider.currSpeed);
		int old = Rider.maxSpeed - 200;
		Assert.False(Armature.canBeHit);
		Assert.Equal("ghost", Get<Renderer>("Horse Body").material.name);
		Assert.Equal("ghost", Get<Renderer>("Jockey").material.name);
		Play("wait 7.8");
		Assert.Equal("ghost", Get<Renderer>("Horse Body").material.name);
		Play("wait 0.2");
		// About 8 seconds later, maxSpeed is the old value plus 5. For the next 1.5 s the material
		// flickers between normal and ghost while the rider still cannot be hit. After 0.8 s more
		// the material is normal and the rider can be hit again.
		Assert.Equal(old + 5, Rider.maxSpeed);
		bool normal = false, ghost = false;
		for (int i = 0; i < 30; i++)
		{
			Play("wait 0.05");
			normal |= Get<Renderer>("Horse Body").material.name == "Horse Body";
			ghost |= Get<Renderer>("Horse Body").material.name == "ghost";
		}
		Assert.True(normal && ghost && !Armature.canBeHit);
		Play("wait 0.8");
		Assert.Equal("Horse Body", Get<Renderer>("Horse Body").material.name);
		Assert.True(Armature.canBeHit);
	}

	[Fact]
	public void ObstaclesTakeLanesRecycleAndAvoidStars()
	{
		Play("load Horse", "wait 0.1");
		// At the start, the obstacle takes one of the lanes -90, 0 or 90, and 2pos takes -40 or
		// 40.
		Assert.Contains(Find("Obstacle").position.x, new[] { -90f, 0, 90 });
		Assert.Contains(Find("2pos").position.x, new[] { -40f, 40 });
		Vector3 star = Find("Star 2.3").position;
		Find("Obstacle").position = star;
		Find("2pos").position = Find("Star 3.3").position;
		Play("wait 0.1");
		// Placed on a star, the obstacle moves at least 50 away from the star's lane, while 2pos
		// hides its renderer, collider and shadow.
		Assert.True(Mathf.Abs(Find("Obstacle").position.x - star.x) > 50);
		Assert.False(Get<Renderer>("2pos").enabled || Get<Collider>("2pos").enabled || Host.FindAny("2pos Shadow").activeSelf);
		Play("load Horse", "tap");
		Armature.canBeHit = false;
		Find("Star 4.3").position = Find("hurdle").position;
		Play("wait 0.1");
		Assert.Equal(0, Find("hurdle").position.x);
		Assert.False(Get<Renderer>("hurdle").enabled || Get<Collider>("hurdle").enabled || Host.FindAny("hurdle Shadow").activeSelf);
		RideTo(13000);
		// After riding to z 13000, each piece has been moved ahead by its own step: the obstacle
		// twice by 6800 from 4000, 2pos once by 6800 from 7400, and the hurdle by 33000 from
		// 12000. The hurdle is shown again.
		Assert.Equal(4000 + 2 * 6800, Find("Obstacle").position.z);
		Assert.Equal(7400 + 6800, Find("2pos").position.z);
		Assert.Equal(12000 + 33000, Find("hurdle").position.z);
		Assert.True(Get<Renderer>("hurdle").enabled && Get<Collider>("hurdle").enabled && Host.FindAny("hurdle Shadow").activeSelf);
	}

	[Fact]
	public void CrashShowsTheResultsAndATapRestarts()
	{
		Start();
		Vector3 camera = Find("carCam").localPosition;
		Ahead("Obstacle", 75);
		Play("wait 0.1");
		// The crash moves the camera and saves and reports the high score in the same 0.1 s,
		// before the results appear.
		Assert.NotEqual(camera, Find("carCam").localPosition);
		int total = PlayerPrefs.GetInt("highScore");
		Assert.True(total > 0 && Printed("ReportScore " + total));
		Play("wait 2.5");
		Assert.Equal(0, Rider.currSpeed);
		Assert.Equal("idle", Get<Animation>("Horse Body").playing);
		Assert.Equal("idle", Get<Animation>("Jockey").playing);
		Assert.False(Get<AudioSource>("Rider").isPlaying);
		Assert.Equal(new Vector3(532, 36, 0), Find("Results").localPosition);
		Assert.Equal("0", Get<TextMesh>("Results Stars").text);
		// With no stars and a multiplier of 1, the total equals the distance.
		Assert.Equal("Distance : " + total, Get<TextMesh>("Results Distance").text);
		Assert.Equal("Multiplier : 1", Get<TextMesh>("Results Multiplier").text);
		Assert.Equal(total.ToString(), Get<TextMesh>("Results Total").text);
		Play("tap");
		// A tap on the results reloads the level, so it has loaded twice and the rider is back at
		// z 0.
		Assert.Equal(2, Loads());
		Assert.Equal(0, Find("Rider").position.z);
	}

	[Fact]
	public void ShadowFollowsTheRidersX()
	{
		Start();
		Play("swipe right", "wait 0.05");
		// Mid-move, the rider is between lanes, with x from 1 to 69, and the shadow's x matches it
		// exactly.
		Assert.InRange(Find("Armature").position.x, 1, 69);
		Assert.Equal(Find("Armature").position.x, Find("Shadow").position.x);
		Play("wait 1");
		Near(70, Find("Shadow").position.x);
	}

	[Fact]
	public void ShortSlowSwipesDoNothingAndTheLargerAxisDecides()
	{
		Start();
		// A 150-unit swipe in 0.1 s and a 300-unit swipe over 0.8 s both change nothing, so a
		// swipe needs both enough length and enough speed.
		Swipe(-150, 0, 0.1f);
		Swipe(-300, 0, 0.8f);
		Play("wait 0.5");
		Assert.Equal(0, Find("Armature").position.x);
		// The vertical 200 outweighs the horizontal 170, so this swipe jumps instead of turning.
		Swipe(170, 200, 0.1f);
		Play("wait 0.2");
		Assert.Equal(0, Find("Armature").position.x);
		Assert.True(Find("Armature").position.y > 30);
		Play("wait 0.6");
		Swipe(-200, 100, 0.1f);
		Play("wait 1");
		Near(-70, Find("Armature").position.x);
	}

	[Fact]
	public void NoTurnOrSecondJumpMidAirAndACrashMidAirEndsTheGallop()
	{
		Start();
		// The turn and the second jump sent mid-air are ignored: x stays 0, and only one shadow
		// scaling is logged.
		Play("swipe up", "swipe left", "swipe up", "wait 0.7");
		Assert.Equal(0, Find("Armature").position.x);
		Assert.Single(Host.Lines.FindAll(line => line.Contains("ScaleTo Shadow over 0.4")));
		Play("swipe up", "wait 0.1");
		Ahead("Obstacle", 75);
		Play("wait 1.2");
		Assert.Equal("idle", Get<Animation>("Jockey").playing);
		Assert.False(Host.FindAny("Smoke").activeSelf || Get<AudioSource>("Rider").isPlaying);
		Start();
		Play("swipe up", "wait 0.4");
		Ahead("Obstacle", 75);
		Play("wait 0.3");
		// A crash 0.4 s into a jump plays "land" on the horse, while the earlier crash just after
		// a jump ends in idle with no smoke or sound.
		Assert.Equal("land", Get<Animation>("Horse Body").playing);
	}

	[Fact]
	public void FullBarRaisesTheMultiplier()
	{
		Start();
		// Starting from 30 stars and an almost full bar, the group is expected to raise the
		// multiplier to 2, leave 4 stars in the bar and set the next target to 33.
		Stars.stars = 30;
		Find("Stars Bar").localScale = new Vector3(20, 200, 1);
		Transform group = Find("Stars 1");
		Steer(group.position.x);
		RideTo(group.position.z + 200);
		Assert.Equal(2, Stars.multiplier);
		Assert.Equal(33, Stars.starsRequired);
		Assert.Equal(4, Stars.stars);
		Assert.Equal("x 2", Get<TextMesh>("Multiplier Text").text);
		Assert.Equal(1, Get<ParticleEmitter>("Star Burst").emitted);
	}

	[Fact]
	public void TotalIsMultipliedAndKeptOnlyWhenHigherAndEarlyTapsWait()
	{
		PlayerPrefs.SetInt("highScore", 100000);
		Start();
		Stars.multiplier = 3;
		Stars.totalStars = 20;
		Ahead("Obstacle", 75);
		Play("wait 1", "tap");
		// The tap one second after the crash is too early, so the level has loaded only once.
		Assert.Equal(1, Loads());
		Play("wait 1.5");
		// Substring(11) skips the 11 characters of "Distance : ". For example, with a distance of
		// 400 the total is 3 * (20 + 400) = 1260.
		int distance = int.Parse(Get<TextMesh>("Results Distance").text.Substring(11));
		Assert.Equal((3 * (20 + distance)).ToString(), Get<TextMesh>("Results Total").text);
		Assert.Equal(100000, PlayerPrefs.GetInt("highScore"));
	}

	[Fact]
	public void GhostRidesThroughObstaclesUntilItEnds()
	{
		Start();
		Ahead("SpeedUp", 22);
		Play("wait 0.1");
		Ahead("Obstacle", 75);
		Play("wait 0.5");
		// During the boost, an obstacle ahead neither hits the rider nor stops it.
		Assert.False(Armature.isHit);
		Assert.True(Rider.currSpeed > 0);
		Play("wait 10");
		Assert.False(Armature.isHit);
		Ahead("Obstacle", 75);
		Play("wait 0.1");
		// Once the boost and its flicker are over, the same obstacle hits the rider.
		Assert.True(Armature.isHit);
	}
}
