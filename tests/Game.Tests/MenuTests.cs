/*
 * Checks the boot scene, main menu and pause menu through the test host: plugin setup, button
 * taps, option panels, sound toggles, screen scaling and touch layers. Most tests load Boot or
 * pause a game level with Pause, then tap elements by name through Play. Results are read from the
 * host's printed log lines, from transforms and from whether colliders are enabled. PrintedAfter
 * checks the order of lines in that log, and TapAt sends a raw touch down and up at a world point
 * projected through the main camera. Sound settings persist through PlayerPrefs, so a later load
 * sees earlier toggles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Loads a level, lets it start, then taps the pause button. The default level is Car.
	/// </summary>
	static void Pause(string level = "Car")
	{
		Play("load " + level, "wait 0.5", "tap PauseButton", "wait 0.1");
	}

	// A touch that begins and ends on a world point, seen through the main camera.
	static void TapAt(Vector3 world)
	{
		// WorldToScreenPoint returns pixels with depth in z, and only x and y are passed on as the
		// touch position.
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Host.TouchDown(new Vector2(screen.x, screen.y));
		// One Step after the touch down and one after the touch up, so the press and the release
		// land in separate frames.
		Host.Step();
		Host.TouchUp();
		Host.Step();
	}

	static bool PrintedAfter(string first, string then)
	{
		// Only the first line containing first counts. then must appear on a later line, so a
		// single line containing both strings does not pass.
		int index = Host.Lines.FindIndex(line => line.Contains(first));
		return index >= 0 && Host.Lines.Skip(index + 1).Any(line => line.Contains(then));
	}

	static float Y(string name)
	{
		return Host.FindAny(name).transform.localPosition.y;
	}

	static float Turn(string name)
	{
		return Host.FindAny(name).transform.localEulerAngles.z;
	}

	static bool On(string name)
	{
		// The tests read whether an element takes taps from its collider being enabled.
		return Host.FindAny(name).collider.enabled;
	}

	static string Sprite(string name)
	{
		return Get<PackedSprite>(name).playing;
	}

	[Fact]
	public void BootSetsUpThePluginsOnceAndAddsTheMainMenu()
	{
		Play("load Boot", "wait 0.5");
		// Init comes before the first more-apps cache, and the boot interstitial is shown before
		// it is cached again.
		Assert.True(PrintedAfter("Chartboost init sample-android-app-id", "Chartboost cacheMoreApps"));
		Assert.True(PrintedAfter("Chartboost showInterstitial onboot", "Chartboost cacheInterstitial onboot"));
		Assert.True(Printed("Loaded level Main Menu (Portrait) (additive)"));
		Assert.NotNull(GameObject.Find("MainMenu"));
		PluginsController first = PluginsController.instance;
		// Leaving Boot and loading it again must keep the first plugins controller and must not
		// initialise the plugins a second time.
		Play("load Car", "load Boot", "wait 0.5");
		// Assert.True on a Unity object uses its bool conversion, which is false once the object
		// is destroyed.
		Assert.True(first);
		Assert.Same(first, PluginsController.instance);
		Assert.Single(Host.AllObjects(), go => go.GetComponent<PluginsController>() != null);
		Assert.Single(Host.Lines, line => line.StartsWith("Chartboost init"));
	}

	[Fact]
	public void PlayShowsLoadingThenLoadsTheGame()
	{
		Play("load Boot", "wait 0.5", "tap SettingsButton", "wait 0.5", "tap SoundOption");
		// While the options panel is open the play button's collider is off, so this touch only
		// closes the panel and no level loads.
		TapAt(Host.FindAny("PlayButton").transform.position);
		Play("wait 0.5");
		Assert.False(Printed("Loaded level Horse"));
		Play("tap PlayButton");
		// The button first switches to its loading sprite, and only after that does the Horse
		// level load.
		Assert.True(PrintedAfter("PackedSprite PlayButton plays Loading", "Loaded level Horse"));
	}

	[Fact]
	public void TheGearSlidesTheOptionsInAndTheNextReleaseClosesThem()
	{
		Play("load Boot", "wait 0.5", "tap SettingsButton", "wait 0.5");
		Assert.Equal(180, Turn("SettingsGear"), 1);
		Assert.Equal(138, Y("OptionPanel"));
		Assert.True(On("SoundOption") && On("MusicOption"));
		Assert.False(On("PlayButton") || On("NewsButton"));
		// Any tap while the panel is open closes it, turns the gear back to 0 and re-enables the
		// main buttons.
		Play("tap", "wait 0.5");
		Assert.Equal(0, Turn("SettingsGear"), 1);
		Assert.Equal(-94, Y("OptionPanel"));
		Assert.False(On("SoundOption"));
		Assert.True(On("PlayButton"));

		// The pause menu repeats the same behaviour with its own gear, panel positions and
		// buttons.
		Pause();
		Play("tap PauseSettingsButton", "wait 0.5");
		Assert.Equal(180, Turn("PauseGear"), 1);
		Assert.Equal(-127, Y("PauseOptionPanel"));
		Assert.True(On("SoundToggle") && On("MusicToggle"));
		Assert.False(On("ResumeButton") || On("HomeButton"));
		Play("tap", "wait 0.5");
		Assert.Equal(93, Y("PauseOptionPanel"));
		Assert.True(On("ResumeButton"));
	}

	[Fact]
	public void TogglesFlipTheSettingsAndTheirSpritesInBothMenus()
	{
		Play("load Boot", "wait 0.5", "tap SettingsButton", "wait 0.5", "tap SoundOption", "tap MusicOption");
		Assert.False(Sounds.ShouldPlaySFX() || Sounds.ShouldPlayBGM());
		Assert.Equal("off", Sprite("SoundOption"));
		Assert.Equal("off", Sprite("MusicOption"));
		Play("tap MusicOption");
		Assert.True(Sounds.ShouldPlayBGM());
		Assert.Equal("on", Sprite("MusicOption"));
		// Toggled directly rather than by a tap. The sprite is read only after a 1.1 second wait.
		Sounds.ToggleSFX();
		Play("wait 1.1");
		Assert.Equal("on", Sprite("SoundOption"));

		Pause();
		// The pause toggles show the shared settings, so the music left on in the main menu shows
		// as on here.
		Play("tap PauseSettingsButton", "wait 0.5", "tap SoundToggle");
		Assert.False(Sounds.ShouldPlaySFX());
		Assert.Equal("off", Sprite("SoundToggle"));
		Assert.Equal("on", Sprite("MusicToggle"));
	}

	[Fact]
	public void MoreGamesShowsAppsAndCachesThemAgainInBothMenus()
	{
		Play("load Boot", "wait 0.5", "tap MoreGamesButton", "wait 0.1");
		Assert.True(PrintedAfter("Chartboost showMoreApps", "Chartboost cacheMoreApps"));
		Pause();
		// Clearing the log makes PrintedAfter see only the pause menu's calls, not the ones from
		// the main menu.
		Host.Lines.Clear();
		Play("tap PauseMoreGamesButton", "wait 0.1");
		Assert.True(PrintedAfter("Chartboost showMoreApps", "Chartboost cacheMoreApps"));
	}

	[Fact]
	public void TheLeaderboardShowsTheScoresTheGamesReported()
	{
		// Plays a Car run for 30 seconds and a Horse run for 10 seconds, so that both report
		// scores, each to its own leaderboard id.
		Play("load Car", "wait 0.5", "tap", "wait 30", "load Horse", "wait 0.5", "tap", "wait 10");
		Assert.True(Printed("ReportScore") && Printed("to com.elvomex.score") && Printed("to YOUR_LEADERBOARD_ID"));
		Play("load Main Menu (Portrait)", "wait 0.5", "tap LeaderboardButton");
		string board = Host.Lines.Last(line => line.StartsWith("GameCenter ShowLeaderboards"));
		foreach (string report in Host.Lines.Where(line => line.StartsWith("GameCenter ReportScore")))
			Assert.Contains(report.Split(' ')[4] + " " + report.Split(' ')[6].TrimEnd(')'), board);
		PluginsController.ShowAchievements();
		Assert.True(Printed("GameCenter ShowAchievements"));
	}

	[Fact]
	public void NewsOpensTheWebPageInBothMenus()
	{
		Play("load Boot", "wait 0.5", "tap NewsButton");
		// Each menu opens the same page once, so the count goes from one to two.
		Assert.Single(Host.Lines, line => line == "EtceteraAndroid showWebView http://www.example.com/news");
		Pause();
		Play("tap PauseNewsButton");
		Assert.Equal(2, Host.Lines.Count(line => line == "EtceteraAndroid showWebView http://www.example.com/news"));
	}

	[Fact]
	public void PressingAButtonAnimatesItUntilRelease()
	{
		Play("load Boot", "wait 0.5", "press MoreGamesButton");
		Animation press = Get<Animation>("MoreGamesButton");
		Assert.Equal("press", press.playing);
		// The scale is set by hand so that the release can be seen resetting it to one.
		press.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		Play("release");
		Assert.Null(press.playing);
		Assert.Equal(Vector3.one, press.transform.localScale);

		Pause();
		Play("press PauseMoreGamesButton", "wait 0.5");
		Transform button = Host.FindAny("PauseMoreGamesButton").transform;
		// After half a second held, the pause-menu button has grown to 1.3, and half a second
		// after release it is back to one.
		Assert.Equal(1.3f, button.localScale.x, 3);
		Play("release", "wait 0.5");
		Assert.Equal(Vector3.one, button.localScale);
	}

	[Fact]
	public void PauseStopsTimeUntilPlayIsTapped()
	{
		Pause();
		Assert.Equal(0, Time.timeScale);
		PauseMenu menu = PauseMenu.instance;
		Assert.True(menu.gameObject.activeSelf);
		Assert.False(On("PauseButton"));
		// This z is taken while paused, and the car must move ahead of it only after resume.
		float z = Host.FindAny("Car").transform.position.z;
		Play("wait 1", "tap ResumeButton", "wait 0.5");
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Host.FindAny("Car").transform.position.z > z);
		Play("tap PauseButton", "wait 0.1");
		// Pausing again reuses the same menu instance rather than creating a new one.
		Assert.Same(menu, PauseMenu.instance);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void HomeLoadsTheMainMenuAtNormalTime()
	{
		Pause();
		Play("tap HomeButton");
		Assert.True(Printed("Loaded level Main Menu (Portrait)"));
		Play("wait 0.1", "tap SettingsButton", "wait 0.5");
		// Home leaves the paused timeScale of 0 behind, and the panel finishing its slide to 138
		// shows that time runs again.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(138, Y("OptionPanel"));
	}

	[Fact]
	public void AnAlertPassesThePressedLabelToItsCallback()
	{
		Play("load Boot", "wait 0.5");
		string pressed = null;
		PluginsController.ShowAlert("Rate", "Rate the game?", "Yes", "Later", label => pressed = label);
		Assert.True(Printed("showAlert \"Rate\" \"Rate the game?\" [Yes] [Later]"));
		EtceteraAndroidManager.PressAlertButton("Later");
		Assert.Equal("Later", pressed);
		// With the single-button form, the callback still receives the pressed label.
		PluginsController.ShowAlert("News", "A new level is out", "OK", label => pressed = "one button: " + label);
		EtceteraAndroidManager.PressAlertButton("OK");
		Assert.Equal("one button: OK", pressed);
	}

	[Fact]
	public void BackgroundsAndButtonsFitTheScreen()
	{
		Play("load Boot", "wait 0.5");
		Transform main = Host.FindAny("MainBG").transform, edge = Host.FindAny("EdgeBG").transform;
		// At the default screen size the main background is 640 by 960 and is shifted -320 in x,
		// half its width.
		Assert.Equal(new Vector3(640, 960, 1), main.localScale);
		Assert.Equal(new Vector3(-320, 0, 0), main.localPosition);
		Assert.Equal(640, edge.localScale.x);
		Assert.Equal(new Vector3(-320, -edge.localScale.y / 2, 0), edge.localPosition);
		Pause("Horse");
		Transform pause = Host.FindAny("PauseBG").transform;
		Assert.Equal(new Vector3(640, 960, 1), pause.localScale);
		Assert.Equal(new Vector3(-320, -960, 0), pause.localPosition);
		Assert.Equal(Vector3.one, Host.FindAny("PauseButtons").transform.localScale);

		// On a 540 by 960 screen the main background scales to 540 by 810, the edge background to
		// 720 by 1280, and the pause buttons to 0.85.
		Host.SetScreen(540, 960, 0);
		Play("load Main Menu (Portrait)", "wait 0.1");
		Assert.Equal(new Vector3(540, 810, 1), Host.FindAny("MainBG").transform.localScale);
		Assert.Equal(new Vector3(720, 1280, 1), Host.FindAny("EdgeBG").transform.localScale);
		Pause();
		Assert.Equal(0.85f, Host.FindAny("PauseButtons").transform.localScale.x, 3);
	}

	[Fact]
	public void ATapMustBeginAndEndOnAnEnabledElement()
	{
		Play("load Boot", "wait 0.5", "press MoreGamesButton");
		// The touch slides off the button before release, so no tap fires. The next touch begins
		// elsewhere and ends on the button, which does not fire either.
		Host.TouchMove(new Vector2(320, 480));
		Play("release");
		Host.TouchDown(new Vector2(320, 480));
		Host.Step();
		Host.TouchMove((Vector2)Program.ScreenPosition("MoreGamesButton"));
		Play("release");
		Assert.False(Printed("showMoreApps"));
		// A touch that begins and ends on the same element still works, and afterwards sound
		// effects are on.
		TapAt(Host.FindAny("SoundOption").transform.position);
		Assert.True(Sounds.ShouldPlaySFX());
		Assert.Equal("on", Sprite("SoundOption"));
	}

	[Fact]
	public void ElementsFireBeforeCallbacksAndRemoveLayerDropsBoth()
	{
		Play("load Boot", "wait 0.5", "tap SettingsButton", "wait 0.5", "tap SoundOption", "wait 0.5");
		Assert.Equal(138, Y("OptionPanel"));
		Play("tap", "wait 0.5");
		Assert.Equal(-94, Y("OptionPanel"));

		// A callback belongs to its method's layer, not to the layer added last.
		NewTouchController.AddLayer(new GameObject("OtherLayer"), 0, Camera.main, false);
		Play("tap SettingsButton", "wait 0.5");
		// Removing the main menu's layer drops both its elements and its tap callback. The
		// SoundOption tap and the closing tap then do nothing, so effects stay off, the panel
		// stays at 138 and no release resets the news button's scale.
		NewTouchController.RemoveLayer(GameObject.Find("MainMenu"));
		Transform news = Host.FindAny("NewsButton").transform;
		news.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		Play("tap SoundOption", "tap", "wait 0.5");
		Assert.False(Sounds.ShouldPlaySFX());
		Assert.Equal(138, Y("OptionPanel"));
		Assert.Equal(1.2f, news.localScale.x);
	}

	[Fact]
	public void SoundSettingsLastAndRuleTheMusicAndEffects()
	{
		Play("load Boot", "wait 0.5", "tap SettingsButton", "wait 0.5", "tap SoundOption", "tap MusicOption");
		// sources[0] plays the music, while sources[1] records the effects that were played.
		AudioSource[] sources = Host.FindAny("Sounds").GetComponents<AudioSource>();
		Assert.False(sources[0].isPlaying);
		Play("tap MusicOption");
		Assert.True(sources[0].isPlaying);
		Assert.Equal("bgm", sources[0].clip.name);

		Play("load Main Menu (Portrait)", "wait 0.1");
		// The off setting is stored as 0 and survives the menu reload.
		Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
		Assert.Equal("off", Sprite("SoundOption"));
		Sounds.Play(new AudioClip("chime"));
		// With effects off, Sounds.Play plays nothing. After ToggleSFX the same call plays the
		// clip exactly once.
		Assert.Empty(sources[1].played);
		Sounds.ToggleSFX();
		Sounds.Play(new AudioClip("chime"));
		Assert.Equal(new[] { "chime" }, sources[1].played);
	}
}
