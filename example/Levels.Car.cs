/*
 * Builds the car level in one call. The car box at the origin carries its controller, sound, tilt
 * input, score and star components. A camera child holds the pause button, the texts and the
 * results panel, all placed in camera space. World-fixed track pieces, star groups, a speed-up, a
 * rock and enemies follow. Each component gets its references by field assignment as soon as its
 * targets exist, and one destroyer transform trailing the car is handed to every star group and to
 * the speed-up.
 */
using UnityEngine;

public static partial class Levels
{
	// The car runner: lanes at x -85/0/85 (stars), -80/0/80 (speed-up); the car runs about 1200 units a second.
	static void BuildCar()
	{
		GameObject car = Box("Car", null, Vector3.zero, new Vector3(50, 60, 100), false, "player");
		car.AddComponent<Animation>().enabled = false;
		car.AddComponent<AudioSource>();
		CarController controller = car.AddComponent<CarController>();
		controller.canBeHit = true;
		controller.maxSpeed = 120;
		controller.clips = new[] { new AudioClip("star"), new AudioClip("crash") };
		controller.bgm = new AudioClip("bgm");
		// The smoke sits 60 behind the car's centre, and the car is 100 long, so it is 10 past the
		// rear face at z -50.
		controller.smoke = Make("Smoke", car.transform, new Vector3(0, 0, -60)).AddComponent<ParticleEmitter>();
		car.AddComponent<Accelerometer>().maxSpeed = 10;
		Transform destroyer = Box("Destroyer", car.transform, new Vector3(0, 0, -1500), new Vector3(600, 200, 20), true, "Destroy").transform;
		// The sensor's width of 300 spans x -150 to 150, which covers the outer star lanes at ±85
		// with room for a star's width of 30.
		Box("StarSensor", car.transform, new Vector3(0, 0, 300), new Vector3(300, 60, 60), true).AddComponent<StarObstaclePositioner>();

		Camera camera = MakeCamera("Main Camera", car.transform, new Vector3(0, 300, -600), 480, "MainCamera");
		camera.gameObject.AddComponent<CameraFollow>().target = car.transform;
		Transform view = camera.transform;
		// On the 640 by 960 screen, an orthographic size of 480 makes one unit a pixel, so the
		// half view is 320 by 480 and this button sits 50 in from the right and top edges.
		GameObject pause = Box("PauseButton", view, new Vector3(270, 430, 50), new Vector3(60, 60, 10), false);
		pause.AddComponent<PauseControl>();
		controller.TapToStart = Text("TapToStart", view, new Vector3(0, -100, 50), "Tap to start").gameObject;
		Score score = car.AddComponent<Score>();
		score.scoreGUI = Text("ScoreText", view, new Vector3(-250, 430, 50));
		score.highScoreGUI = Text("HighScoreText", view, new Vector3(-250, 390, 50));

		StarCollect collect = car.AddComponent<StarCollect>();
		collect.multiplier = 1;
		collect.starsRequired = 3;
		collect.starsBar = Make("StarsBar", view, new Vector3(-300, 0, 50)).transform;
		collect.starsBar.localScale = new Vector3(10, 300, 1);
		collect.starsGUI = Text("StarsText", view, new Vector3(-250, 350, 50), "0");
		collect.multiplierGUI = Text("MultiplierText", view, new Vector3(-250, 310, 50), "x 1");
		collect.starBurst = Make("StarBurst", view, new Vector3(-300, 0, 50)).AddComponent<ParticleEmitter>();
		collect.clip = new AudioClip("multiplier");

		GameObject fps = Text("FPS", view, new Vector3(250, -430, 50)).gameObject;
		fps.AddComponent<FPS>().showGUI = true;

		Transform panel = Make("ResultsHolder", view, new Vector3(-532, 0, 50)).transform;
		// The holder and panel offsets add to camera-local x 668 (-532 + 1200), beyond the half
		// width of 320, so the results start out of view.
		Results results = Make("Results", panel, new Vector3(1200, 36, 0)).AddComponent<Results>();
		results.starsGUI = Text("ResultStars", results.transform, new Vector3(0, 100, 0));
		results.multiplier = Text("ResultMultiplier", results.transform, new Vector3(0, 50, 0));
		results.distanceGUI = Text("ResultDistance", results.transform, new Vector3(0, 0, 0));
		results.totalScore = Text("ResultTotal", results.transform, new Vector3(0, -50, 0));
		results.fadingTap = Text("FadingTap", results.transform, new Vector3(0, -150, 0), "Tap to play again").gameObject;
		results.fadingTap.AddComponent<Animation>();
		// Only these four are listed; the star, multiplier, TapToStart and FPS texts are not.
		results.objectsToHide = new[] { score.scoreGUI.transform, score.highScoreGUI.transform, collect.starsBar, pause.transform };

		MapControl map = Box("MapControl", null, new Vector3(0, 0, 1000), new Vector3(400, 200, 20), true).AddComponent<MapControl>();
		// Each track's end child lies 10000 past its start, so TrackB, starting at z -10000, ends
		// where TrackA starts.
		map.current = Track("TrackA", new Vector3(0, -40, 0), 10000);
		map.next = Track("TrackB", new Vector3(0, -40, -10000), 10000);

		for (int group = 0; group < 3; group++)
		{
			string name = group == 0 ? "Coins" : "Coins" + (group + 1);
			// The groups are Coins, Coins2 and Coins3 at z 3000, 6500 and 10000, with stars 300,
			// 600 and 900 behind each group, so Coins2 puts stars at 6200, 5900 and 5600, all at x
			// 0.
			GameObject coins = Box(name, null, new Vector3(0, 22, 3000 + group * 3500), new Vector3(60, 60, 20), true);
			coins.AddComponent<starsControl>().destroyer = destroyer;
			for (int i = 1; i <= 3; i++)
				Box(name + " Star" + i, coins.transform, new Vector3(0, 0, -300 * i), new Vector3(30, 30, 30), true, "star").layer = 13;
		}

		// The speed-up starts 20000 behind the car, not ahead of it.
		SpeedUp speedUp = Box("SpeedUp", null, new Vector3(0, 22, -20000), new Vector3(40, 40, 40), true).AddComponent<SpeedUp>();
		speedUp.destroyer = destroyer;
		speedUp.clip = new AudioClip("speedup");

		Box("Rock", null, new Vector3(200, 0, 1000), new Vector3(60, 60, 60), true).AddComponent<Collision>();
		// The enemies are solid boxes at z 30000 (x 0), 18000 (x -85) and 24000 (x 85), all past
		// TrackA's end at 10000, and unlike the stars they get no destroyer.
		Box("Enemy", null, new Vector3(0, 0, 30000), new Vector3(60, 60, 100), true, "enemy");
		Box("Enemy2", null, new Vector3(-85, 0, 18000), new Vector3(60, 60, 100), true, "enemy");
		Box("Enemy3", null, new Vector3(85, 0, 24000), new Vector3(60, 60, 100), true, "enemy");
	}
}
