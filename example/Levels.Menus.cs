/*
 * Builds the main menu level and the pause menu. Each is a camera, backgrounds, press-animated
 * buttons, and a settings panel of two option toggles held behind the settings button. The menu
 * components get every button and that button's Animation at build time; the Animation is read
 * back with GetComponent, since MenuButton always adds one. Each menu names the level it leads to
 * by its registered name: Horse for the game, and Main Menu (Portrait) for the way back.
 */
using UnityEngine;

// The main menu level and the pause menu resource: world units are screen pixels (orthographic size 480).
public static partial class Levels
{
	static void BuildMainMenu()
	{
		// At z -100 looking along +z, the camera sees the buttons at z 0 in front of the
		// backgrounds at z 50.
		MakeCamera("MenuCamera", null, new Vector3(0, 0, -100), 480, "MainCamera");
		GameObject root = Make("MainMenu", null, Vector3.zero);
		MainMenu menu = root.AddComponent<MainMenu>();
		Transform backgrounds = Make("MenuBackgrounds", null, new Vector3(0, 0, 50)).transform;
		// The 1 by 1.5 scale matches the 640 by 960 screen's ratio; the edge background is given
		// 720 by 1280 outright.
		menu.mainBG = MenuBackground("MainBG", backgrounds, new Vector3(1, 1.5f, 1));
		menu.mainBG.gameObject.AddComponent<BGResizer>();
		menu.edgeBG = MenuBackground("EdgeBG", backgrounds, new Vector3(720, 1280, 1));
		menu.edgeBG.gameObject.AddComponent<BGResizerCenterPivot>();
		menu.mainBGTex = new Texture2D("MainBG");
		menu.edgeBGTex = new Texture2D("EdgeBG");

		// Play and more games stack at y 80 and -80. The bottom row at y -380 is 100 above the
		// view's bottom edge (-480), with the side buttons 100 in from x ±320.
		menu.playButton = MenuButton("PlayButton", root.transform, new Vector3(0, 80, 0), new Vector3(280, 120, 10));
		menu.playButton.AddComponent<PackedSprite>();
		menu.moreGamesButton = MenuButton("MoreGamesButton", root.transform, new Vector3(0, -80, 0), new Vector3(280, 100, 10));
		menu.settingsButton = MenuButton("SettingsButton", root.transform, new Vector3(-220, -380, 0), new Vector3(100, 100, 10));
		menu.gameCenterButton = MenuButton("LeaderboardButton", root.transform, new Vector3(0, -380, 0), new Vector3(100, 100, 10));
		menu.newsButton = MenuButton("NewsButton", root.transform, new Vector3(220, -380, 0), new Vector3(100, 100, 10));
		menu.playAnim = menu.playButton.GetComponent<Animation>();
		menu.moreGamesAnim = menu.moreGamesButton.GetComponent<Animation>();
		menu.settingsAnim = menu.settingsButton.GetComponent<Animation>();
		menu.gameCenterAnim = menu.gameCenterButton.GetComponent<Animation>();
		menu.newsAnim = menu.newsButton.GetComponent<Animation>();
		// The gear sits 1 unit nearer the camera than its button.
		menu.settingsGear = Make("SettingsGear", menu.settingsButton.transform, new Vector3(0, 0, -1));

		// The panel rises from behind the settings button (local y -94) into view above it (138).
		Transform holder = Make("OptionHolder", root.transform, new Vector3(-220, -380, 5)).transform;
		// The holder's z of 5 puts the panel behind the buttons at z 0, and the two options are
		// 110 apart.
		menu.optionParent = Make("OptionPanel", holder, new Vector3(0, -94, 0));
		menu.option1 = MenuOption("SoundOption", menu.optionParent.transform, Vector3.zero);
		menu.option2 = MenuOption("MusicOption", menu.optionParent.transform, new Vector3(0, 110, 0));

		// This must match a name registered in Levels.Register.
		menu.mainGameLevel = "Horse";
		menu.newsURL = "www.example.com/news";
		menu.bgm = new AudioClip("bgm");
	}

	// The pause menu sits far from the game's world, seen only by its own camera.
	static GameObject BuildPauseMenu()
	{
		// The pause camera is a child at local z -100, so it stands at world (-10000, 10000,
		// -100).
		GameObject root = Make("PauseMenu", null, new Vector3(-10000, 10000, 0));
		PauseMenu menu = root.AddComponent<PauseMenu>();
		menu.renderCamera = MakeCamera("PauseCamera", root.transform, new Vector3(0, 0, -100), 480);
		// The background holder is 480 up, the view's half height.
		Transform background = Make("PauseBackground", root.transform, new Vector3(0, 480, 50)).transform;
		MenuBackground("PauseBG", background, new Vector3(1, 1.5f, 1)).gameObject.AddComponent<PauseMenuBGResizer>();

		GameObject buttons = Make("PauseButtons", root.transform, Vector3.zero);
		buttons.AddComponent<PauseMenuButtonResizer>();
		menu.playButton = MenuButton("ResumeButton", buttons.transform, new Vector3(0, 200, 0), new Vector3(280, 120, 10));
		menu.homeButton = MenuButton("HomeButton", buttons.transform, new Vector3(0, 60, 0), new Vector3(280, 100, 10));
		menu.moreGamesButton = MenuButton("PauseMoreGamesButton", buttons.transform, new Vector3(0, -80, 0), new Vector3(280, 100, 10));
		// Settings and news form a top row at y 380, mirroring the main menu's bottom row at -380.
		menu.settingsButton = MenuButton("PauseSettingsButton", buttons.transform, new Vector3(-220, 380, 0), new Vector3(100, 100, 10));
		menu.newsButton = MenuButton("PauseNewsButton", buttons.transform, new Vector3(220, 380, 0), new Vector3(100, 100, 10));
		menu.playAnim = menu.playButton.GetComponent<Animation>();
		menu.homeAnim = menu.homeButton.GetComponent<Animation>();
		menu.moreGamesAnim = menu.moreGamesButton.GetComponent<Animation>();
		menu.settingsAnim = menu.settingsButton.GetComponent<Animation>();
		menu.newsAnim = menu.newsButton.GetComponent<Animation>();
		menu.settingsGear = Make("PauseGear", menu.settingsButton.transform, new Vector3(0, 0, -1));

		// The panel drops from behind the settings button (local y 93) into view below it (-127).
		Transform holder = Make("PauseOptionHolder", buttons.transform, new Vector3(-220, 380, 5)).transform;
		menu.optionParent = Make("PauseOptionPanel", holder, new Vector3(0, 93, 0));
		menu.sound = MenuOption("SoundToggle", menu.optionParent.transform, Vector3.zero);
		menu.music = MenuOption("MusicToggle", menu.optionParent.transform, new Vector3(0, -110, 0));

		// This must match the name the main menu is registered under.
		menu.mainMenuLevel = "Main Menu (Portrait)";
		menu.newsURL = "www.example.com/news";
		return root;
	}

	static Renderer MenuBackground(string name, Transform parent, Vector3 scale)
	{
		GameObject go = Make(name, parent, Vector3.zero);
		// The material is named after the object, like every placeholder in these builders.
		go.transform.localScale = scale;
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		renderer.material = new Material(name);
		return renderer;
	}

	static GameObject MenuButton(string name, Transform parent, Vector3 localPosition, Vector3 size)
	{
		GameObject go = Box(name, parent, localPosition, size, false);
		// Every button gets an Animation whose clip is press, which the menu builders read back.
		go.AddComponent<Animation>().clip = "press";
		return go;
	}

	// Options take no touch until the panel is shown.
	static GameObject MenuOption(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Box(name, parent, localPosition, new Vector3(90, 90, 10), false);
		go.AddComponent<PackedSprite>();
		// Each option is a 90-unit box carrying a PackedSprite; only its collider is switched off
		// here.
		go.collider.enabled = false;
		return go;
	}
}
