/*
 * Builds the horse level in plain or tilt form from one method. The rider object carries the
 * controller, gallop sound and score. The armature beneath it carries the collider, crash handling
 * and star collection. Controller, collider, results, score and star collector are cross-wired by
 * field assignment so each can reach the others. One destroyer behind the rider is handed to the
 * stars, the speed-up and the obstacles. The tilt flag changes only the armature's parent chain,
 * the swipe threshold and whether an Accelerometer1 is added and wired.
 */
using UnityEngine;

// The horse runner: the rider gallops along +z in lanes x -70 / 0 / 70, seen by an orthographic camera
// behind and above it (size 480). Tilt: Accelerometer1 steers the armature, under a pivot of its own
// that CarController1 keeps in the middle lane; swipes only start the run.
public static partial class Levels
{
	static void BuildHorse(bool tilt)
	{
		GameObject rider = Make("Rider", null, Vector3.zero, "player");
		CarController1 cc = rider.AddComponent<CarController1>();
		rider.AddComponent<GallopSound>();
		AudioSource gallop = rider.AddComponent<AudioSource>();
		gallop.clip = new AudioClip("gallop");
		gallop.loop = true;
		Score score = rider.AddComponent<Score>();
		cc.myScore = score;
		cc.carTransform = rider.transform;
		cc.maxSpeed = 200;

		// With tilt the chain is rider, then Pivot (y 30, yaw 90), then Armature at the pivot's
		// origin; without it, the Armature sits directly under the rider at y 30 with yaw 90.
		// Either way the armature ends 30 up with the same yaw, and cc.armature gets whichever
		// object carries the rotation.
		Transform pivot = tilt ? Make("Pivot", rider.transform, new Vector3(0, 30, 0)).transform : rider.transform;
		GameObject armature = Make("Armature", pivot, tilt ? Vector3.zero : new Vector3(0, 30, 0));
		(tilt ? pivot : armature.transform).eulerAngles = new Vector3(0, 90, 0);
		// This is a solid 60 cube, since the box collider is not set as a trigger.
		armature.AddComponent<BoxCollider>().size = new Vector3(60, 60, 60);
		cc.armature = tilt ? pivot : armature.transform;
		GameObject body = Shape("Horse Body", armature.transform, Vector3.zero);
		cc.gallopAnim = body.AddComponent<Animation>();
		GameObject jockey = Shape("Jockey", armature.transform, new Vector3(0, 40, 0));
		cc.jockeyAnim = jockey.AddComponent<Animation>();
		// The gallop smoke sits 30 below the armature, at the rider's ground level, and starts
		// inactive.
		cc.smoke = Make("Smoke", armature.transform, new Vector3(0, -30, 0));
		cc.smoke.AddComponent<ParticleSystem>();
		cc.smoke.SetActive(false);

		// The shadow hangs from the rider rather than the armature, so it stays at y 1 while the
		// armature rises in a jump; Shadow1 is given the armature as its target.
		GameObject shadow = Shape("Shadow", rider.transform, new Vector3(0, 1, 0));
		shadow.transform.localScale = new Vector3(60, 1, 80);
		shadow.AddComponent<Shadow1>().target = armature.transform;
		cc.shadow = shadow.AddComponent<ShadowController>();

		Camera cam = MakeCamera("carCam", rider.transform, new Vector3(0, 150, -400), 480, "MainCamera");
		GameObject pause = Box("PauseButton", cam.transform, new Vector3(240, 400, 50), new Vector3(60, 60, 10), false);
		pause.AddComponent<PauseControl>();
		// Unlike the car's destroyer, this one is an empty object with no collider, 600 behind the
		// rider.
		Transform destroyer = Make("Destroyer", rider.transform, new Vector3(0, 0, -600)).transform;

		// InputController lives on its own root object and reaches the rider only through
		// carController and renderCam.
		InputController input = Make("InputController", null, Vector3.zero).AddComponent<InputController>();
		input.renderCam = cam;
		input.carController = cc;
		// Tilt: every swipe is over the time limit, so a touch only starts the run.
		if (tilt)
			input.swipeTimeThreshold = 0;

		Transform hud = Make("HUD", cam.transform, new Vector3(0, 0, 60)).transform;
		// The HUD offsets put the score text 32 in from the left edge (x -320) and 48 down from
		// the top edge (y 480) of the view.
		score.scoreGUI = Text("Score Text", hud, new Vector3(-288, 432, 0));
		score.highScoreGUI = Text("High Score Text", hud, new Vector3(-288, 384, 0));

		CarCollider1 carColl = armature.AddComponent<CarCollider1>();
		cc.carColl = carColl;
		// CarCollider1 and CarController1 hold each other through cc.carColl and carColl.cc.
		carColl.cc = cc;
		carColl.canBeHit = true;
		carColl.carCam = cam.gameObject;
		carColl.jockeyAnim = cc.jockeyAnim;
		// The collider shares the controller's jockey animation and gallop smoke; the crash smoke
		// is a separate particle system on the armature.
		carColl.smokeParticle = cc.smoke;
		carColl.smoke = Make("Crash Smoke", armature.transform, Vector3.zero).AddComponent<ParticleSystem>();
		carColl.clips = new[] { new AudioClip("star"), new AudioClip("crash") };
		carColl.thudSound = new AudioClip("thud");
		carColl.carLights = new Material("carLights");
		armature.AddComponent<AudioSource>();

		StarCollect1 sc = armature.AddComponent<StarCollect1>();
		sc.starsGUI = Text("Stars Text", hud, new Vector3(160, 432, 0), "0");
		sc.multiplierGUI = Text("Multiplier Text", hud, new Vector3(160, 384, 0), "x 1");
		sc.starsBar = Make("Stars Bar", hud, new Vector3(288, 160, 0)).transform;
		sc.starsBar.localScale = new Vector3(20, 200, 1);
		// Here the star burst sits on the armature, not on the HUD.
		sc.starBurst = Make("Star Burst", armature.transform, Vector3.zero).AddComponent<ParticleEmitter>();
		sc.clip = new AudioClip("multiplier");

		// The panel waits above the view and slides down to the camera's middle (local 532, 36).
		Transform holder = Make("Results Holder", cam.transform, new Vector3(-532, -36, 40)).transform;
		// The holder and panel offsets add to camera-local (0, 1244, 40), from -532 + 532 and -36
		// + 1280.
		Results1 results = Make("Results", holder, new Vector3(532, 1280, 0)).AddComponent<Results1>();
		carColl.result = results;
		results.myScore = score;
		results.sc = sc;
		results.starsGUI = Text("Results Stars", results.transform, new Vector3(0, 128, 0));
		results.distanceGUI = Text("Results Distance", results.transform, new Vector3(0, 64, 0));
		results.multiplier = Text("Results Multiplier", results.transform, Vector3.zero);
		results.totalScore = Text("Results Total", results.transform, new Vector3(0, -96, 0));
		results.fadingTap = Make("Fading Tap", results.transform, new Vector3(0, -224, 0));
		results.fadingTap.AddComponent<Animation>();
		// The whole HUD is listed, which covers the score, star and multiplier texts and the stars
		// bar parented under it.
		results.objectsToHide = new[] { hud, pause.transform };

		for (int group = 1; group <= 4; group++)
		{
			// Groups 1 to 4 sit at z 3000, 5500, 8000 and 10500; star i lies at local z -500 + 100
			// i, so group 1 spans 2500 to 2900.
			GameObject stars = Box("Stars " + group, null, new Vector3(0, 22, 500 + 2500 * group), new Vector3(60, 100, 40), true);
			starsControl1 control = stars.AddComponent<starsControl1>();
			control.destroyer = destroyer;
			control.starsRenderer = new Renderer[5];
			for (int i = 0; i < 5; i++)
				control.starsRenderer[i] = Box("Star " + group + "." + (i + 1), stars.transform, new Vector3(0, 0, -500 + 100 * i), new Vector3(40, 40, 50), true, "star").renderer;
			// start is the rearmost star (local z -500) and end is the foremost (-100).
			control.start = control.starsRenderer[0].transform;
			control.end = control.starsRenderer[4].transform;
		}

		// The speed-up starts at z 0, where the rider starts; its renderers are the horse body and
		// the jockey, for the ghost material.
		SpeedUp1 speedUp = Box("SpeedUp", null, new Vector3(0, 22, 0), new Vector3(40, 40, 40), true).AddComponent<SpeedUp1>();
		speedUp.cc = cc;
		speedUp.destroyer = destroyer;
		speedUp.clip = new AudioClip("speedup");
		speedUp.renderers = new[] { body.renderer, jockey.renderer };
		speedUp.ghostMaterial = new Material("ghost");

		// The obstacles are 150 tall and centred at 75, so they stand from the ground up to 150;
		// 2pos is 100 wide against the other's 60.
		HorseObstacle("Obstacle", new Vector3(0, 75, 4000), new Vector3(60, 150, 40), cc, destroyer);
		HorseObstacle("2pos", new Vector3(0, 75, 7400), new Vector3(100, 150, 40), cc, destroyer);
		// The hurdle, one lane wide and 30 high, is jumped (a jump lifts the armature to y 70) or steered round.
		HorseObstacle("hurdle", new Vector3(0, 15, 12000), new Vector3(60, 30, 30), cc, destroyer);

		MapControl1 map = Box("Map Control", null, new Vector3(0, 50, 300), new Vector3(400, 200, 40), true).AddComponent<MapControl1>();
		map.cc = cc;
		// The accelerometer exists only with tilt; otherwise map.accel is null, and the return
		// below keeps the last three lines from using it.
		map.accel = tilt ? armature.AddComponent<Accelerometer1>() : null;
		map.current = Track("Track A", Vector3.zero, 20000);
		map.next = Track("Track B", new Vector3(0, 0, -20000), 20000);

		if (!tilt)
			return;
		map.accel.cc = cc;
		map.accel.carColl = carColl;
		map.accel.speed = 6;
	}

	/// <summary>
	/// Makes a solid enemy-tagged box with an Obstacle wired to the controller and destroyer. The
	/// shadow's local y of 1 - position.y puts it at world y 1 whatever the obstacle's height: for
	/// the obstacle at y 75 it is local -74.
	/// </summary>
	static void HorseObstacle(string name, Vector3 position, Vector3 size, CarController1 cc, Transform destroyer)
	{
		Obstacle obstacle = Box(name, null, position, size, true, "enemy").AddComponent<Obstacle>();
		obstacle.cc = cc;
		obstacle.destroyer = destroyer;
		obstacle.shadow = Shape(name + " Shadow", obstacle.transform, new Vector3(0, 1 - position.y, 0));
	}
}
