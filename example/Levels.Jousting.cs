/*
 * Builds the jousting level. A rider carries the controller, input, score and gallop sound. An
 * armature trigger holds the horse collider, the star collector and a lance. Three zombies, two
 * barrels, a speed-up and two short tracks make up the world. The rider's children (camera,
 * destroyer, attack activator) move with it, while the enemies stay where placed. The results
 * panel is created early so the horse collider can hold it, but its score, star collector and
 * texts are wired only at the end, once those exist.
 */
using UnityEngine;

public static partial class Levels
{
	static void BuildJousting()
	{
		// Only zombies (layer 12) reach the attack activator (layer 11).
		for (int layer = 0; layer < 32; layer++)
			Physics.IgnoreLayerCollision(11, layer, layer != 12);
		// The loop passes true for every layer except 12, including layer 11 itself, so the only
		// pair left colliding is 11 with 12.
		GameObject rider = Make("Jousting", null, Vector3.zero, "player");
		Transform riderTransform = rider.transform;
		CarControllerJousting cc = rider.AddComponent<CarControllerJousting>();
		AudioSource gallop = rider.AddComponent<AudioSource>();
		gallop.clip = new AudioClip("gallop");
		gallop.loop = true;
		rider.AddComponent<GallopSound>();
		cc.carTransform = riderTransform;
		cc.maxSpeed = 200;

		// The horse model faces its local -x: yaw 90 is straight ahead.
		GameObject armature = Box("Armature", riderTransform, new Vector3(0, 40, 0), new Vector3(80, 80, 50), true);
		// After the yaw, the box's local x of 80 runs along the track and its local z of 50 runs
		// across it. It is a trigger, unlike the horse level's solid cube.
		armature.transform.localEulerAngles = new Vector3(0, 90, 0);
		cc.armature = armature.transform;
		cc.gallopAnim = armature.AddComponent<Animation>();
		GameObject jockey = Shape("Jockey", armature.transform, new Vector3(0, 50, 0));
		cc.jockeyAnim = jockey.AddComponent<Animation>();
		// Local +x points backward, so the smoke sits 50 behind the armature and 35 below it,
		// which is 5 above the ground.
		cc.smoke = Make("GallopSmoke", armature.transform, new Vector3(50, -35, 0));
		cc.smoke.AddComponent<ParticleSystem>();
		cc.smoke.SetActive(false);
		armature.AddComponent<AudioSource>();

		Camera camera = MakeCamera("Main Camera", riderTransform, new Vector3(0, 300, -600), 480, "MainCamera");
		GameObject pause = Box("PauseButton", camera.transform, new Vector3(250, 420, 100), new Vector3(60, 60, 10), false);
		pause.AddComponent<PauseControl>();

		// The holder and panel offsets add to camera-local (0, 964, 100), above the view's half
		// height of 480.
		ResultsJousting results = Make("Results", Make("ResultsHolder", camera.transform, new Vector3(-532, -36, 100)).transform, new Vector3(532, 1000, 0)).AddComponent<ResultsJousting>();
		HorseCollider horse = armature.AddComponent<HorseCollider>();
		horse.canBeHit = true;
		horse.cc = cc;
		horse.jockeyAnim = cc.jockeyAnim;
		horse.smokeParticle = cc.smoke;
		horse.carCam = camera.gameObject;
		horse.smoke = Make("CrashSmoke", armature.transform, Vector3.zero).AddComponent<ParticleSystem>();
		horse.clips = new[] { new AudioClip("star"), new AudioClip("crash") };
		horse.thudSound = new AudioClip("thud");
		horse.clip = new AudioClip("neigh");
		horse.carLights = new Material("lights");
		// The controller and HorseCollider reference each other through cc.carColl and horse.cc.
		cc.carColl = horse;
		horse.result = results;

		// The shadow hangs from the rider at y 1, so it stays on the ground beneath the armature.
		GameObject shadow = Shape("Shadow", riderTransform, new Vector3(0, 1, 0));
		shadow.transform.localScale = new Vector3(60, 1, 90);
		cc.shadow = shadow.AddComponent<ShadowController>();
		shadow.AddComponent<Shadow1>().target = armature.transform;

		// The lance is a trigger tagged lance. Its local position (-20, 60, 25) puts it 20 ahead
		// of the armature, 100 above the ground and 25 to the right, and the z roll of 300 tilts
		// the 200-long shaft.
		GameObject lance = Box("Lance", armature.transform, new Vector3(-20, 60, 25), new Vector3(200, 10, 10), true, "lance");
		lance.transform.localEulerAngles = new Vector3(0, 0, 300);
		LanceController lanceController = lance.AddComponent<LanceController>();
		lanceController.lanceCollider = lance.collider;
		lanceController.lanceJoustPos = new Vector3(-150, 10, 0);
		lanceController.lanceParticle = Make("LanceParticle", lance.transform, Vector3.zero);
		lanceController.lanceParticle.AddComponent<ParticleSystem>();
		lanceController.lanceParticle.SetActive(false);

		// Here the input sits on the rider itself, and it also reaches the lance.
		InputControllerJousting input = rider.AddComponent<InputControllerJousting>();
		input.renderCam = camera;
		input.carController = cc;
		input.lance = lanceController;

		ScoreJousting score = rider.AddComponent<ScoreJousting>();
		score.scoreGUI = Text("ScoreText", camera.transform, new Vector3(150, 440, 100), "0");
		score.highScoreGUI = Text("HighScoreText", camera.transform, new Vector3(150, 400, 100));

		StarCollect1 stars = armature.AddComponent<StarCollect1>();
		stars.starsBar = Make("StarsBar", camera.transform, new Vector3(-300, 0, 100)).transform;
		stars.starsBar.localScale = new Vector3(20, 400, 1);
		stars.starsGUI = Text("StarsText", camera.transform, new Vector3(-280, 440, 100), "0");
		stars.multiplierGUI = Text("MultiplierText", camera.transform, new Vector3(-280, 400, 100), "x 1");
		// The star burst is a child of the stars bar, so it appears on screen at the bar.
		stars.starBurst = Make("StarBurst", stars.starsBar, Vector3.zero).AddComponent<ParticleEmitter>();
		stars.clip = new AudioClip("multiplier");

		Transform destroyer = Make("Destroyer", riderTransform, new Vector3(0, 0, -1000)).transform;

		// The zombies stand at z 4000, 8000 and 12000, 120 tall from the ground, on layer 12 and
		// turned 180 about y. The transferDistance of 12000 equals the row length of three 4000
		// steps.
		for (int i = 1; i <= 3; i++)
		{
			GameObject body = Box("Zombie" + i, null, new Vector3(0, 60, 4000 * i), new Vector3(40, 120, 40), true, "enemy");
			body.layer = 12;
			body.transform.eulerAngles = new Vector3(0, 180, 0);
			ZombieObstacle zombie = body.AddComponent<ZombieObstacle>();
			zombie.cc = cc;
			zombie.destroyer = destroyer;
			zombie.transferDistance = 12000;
			zombie.transferRandomRange = 1500;
			zombie.anim = body.AddComponent<Animation>();
			zombie.deathParticle = Make("ZombieDeath" + i, body.transform, Vector3.zero).AddComponent<ParticleSystem>();
			zombie.cam = camera.gameObject;
			zombie.deathSound = new AudioClip("zombie death");
			zombie.hitSound = new AudioClip("lance hit");
			zombie.score = score;
			zombie.hitScore = 100;
		}

		// The activator rides 1200 ahead of the rider on layer 11, with its renderer off.
		GameObject activator = Box("ZombieAttackActivator", riderTransform, new Vector3(0, 50, 1200), new Vector3(400, 200, 100), true);
		activator.layer = 11;
		activator.GetComponent<MeshRenderer>().enabled = false;
		activator.AddComponent<ZombieAttackActivator>();

		for (int i = 1; i <= 2; i++)
		{
			// The barrels lie at z 6000 and 10000, midway between zombies; each shadow object sits
			// 14 below the barrel's centre, at world y 1.
			GameObject barrel = Box("Obstacle" + i, null, new Vector3(0, 15, 2000 + 4000 * i), new Vector3(60, 30, 40), true, "enemy");
			ObstacleJousting obstacle = barrel.AddComponent<ObstacleJousting>();
			obstacle.cc = cc;
			obstacle.destroyer = destroyer;
			obstacle.transferDistance = 8000;
			obstacle.shadow = Make("ObstacleShadow" + i, barrel.transform, new Vector3(0, -14, 0));
		}

		SpeedUpJousting speedUp = Box("SpeedUp", null, new Vector3(0, 22, 0), new Vector3(40, 40, 40), true).AddComponent<SpeedUpJousting>();
		speedUp.cc = cc;
		speedUp.destroyer = destroyer;
		speedUp.clip = new AudioClip("speed up");
		speedUp.renderers = new Renderer[] { armature.renderer, jockey.renderer };
		speedUp.ghostMaterial = new Material("ghost");

		// The map trigger is hidden, and its tracks are 6000 long, with Track2 ending where Track1
		// starts.
		MapControlJousting map = Box("MapControl", null, new Vector3(0, 50, 300), new Vector3(600, 300, 100), true).AddComponent<MapControlJousting>();
		map.renderer.enabled = false;
		map.cc = cc;
		map.current = Track("Track1", Vector3.zero, 6000);
		map.next = Track("Track2", new Vector3(0, 0, -6000), 6000);

		// The results are wired last, after the score and star collector they read.
		results.myScore = score;
		results.sc = stars;
		results.totalScore = Text("TotalScore", results.transform, new Vector3(0, 100, 0));
		results.highScore = Text("ResultsHighScore", results.transform, new Vector3(0, 0, 0));
		results.fadingTap = Make("FadingTap", results.transform, new Vector3(0, -200, 0));
		results.fadingTap.AddComponent<Animation>();
		// The stars text, the multiplier text and the stars bar are not in this list.
		results.objectsToHide = new[] { score.scoreGUI.transform, score.highScoreGUI.transform, pause.transform };
	}
}
