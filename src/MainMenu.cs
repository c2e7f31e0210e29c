/*
 * Drives the main menu. While enabled, its buttons sit on a touch layer. A touch that begins on a
 * button plays that button's press animation, and any touch that ends stops and rescales every
 * button. Play loads the game level, and the other buttons forward to the plugin controller. The
 * settings gear rotates while an options panel slides in. Colliders switch so that only the
 * options or only the main buttons can be tapped, and cancelHideOptions keeps an option tap from
 * also closing the panel.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	public GameObject playButton;
	public GameObject moreGamesButton;
	public GameObject settingsButton;
	public GameObject gameCenterButton;
	public GameObject newsButton;

	public Animation playAnim;
	public Animation moreGamesAnim;
	public Animation settingsAnim;
	public Animation gameCenterAnim;
	public Animation newsAnim;
	
	public GameObject settingsGear;
	public GameObject optionParent;

	public GameObject option1;
	public GameObject option2;
	
	public Renderer mainBG;
	public Renderer edgeBG;
	public Texture mainBGTex;
	public Texture edgeBGTex;
	
	public string mainGameLevel = string.Empty;
	public string newsURL = string.Empty;

	/// <summary>
	/// Turns true only when the opening gear rotation completes, and false when the closing
	/// rotation completes.
	/// </summary>
	bool settingsUp = false;
	/// <summary>
	/// Set by option taps; the next Play or HideSettings call clears it instead of acting, so
	/// tapping an option does not close the panel.
	/// </summary>
	bool cancelHideOptions = false;
	
	public AudioClip bgm;
	
		
	// Use this for initialization
	void Start ()
	{
		// The settings tweens here run in scaled time, so a time scale left at zero would freeze
		// them.
		Time.timeScale = 1f;
		SetCorrectSettingsState();
		// Re-reads the sound settings every second so the option sprites match the stored state
		// even if it changes elsewhere.
		InvokeRepeating("SetCorrectSettingsState",1.0f,1.0f);
		
		Sounds.BGM(bgm);
	}
	
	void OnEnable()
	{
		NewTouchController.AddLayer(this.gameObject,31,Camera.main,false);

    	NewTouchController.AddLayerElement(option1,TCPhase.Tap,ToggleSound);
    	NewTouchController.AddLayerElement(option2,TCPhase.Tap,ToggleMusic);
    	NewTouchController.AddLayerElement(playButton,TCPhase.Tap,Play);
    	NewTouchController.AddLayerElement(moreGamesButton,TCPhase.Tap,ShowMoreGames);
    	NewTouchController.AddLayerElement(settingsButton,TCPhase.Tap,ShowSettings);
    	NewTouchController.AddLayerElement(gameCenterButton,TCPhase.Tap,ShowLeaderboards);
    	NewTouchController.AddLayerElement(newsButton,TCPhase.Tap,ShowNews);

    	// Began handlers only start the press animation; the action itself waits for the Tap on
    	// the same button.
    	NewTouchController.AddLayerElement(playButton,TCPhase.Began,PlayBegan);
    	NewTouchController.AddLayerElement(moreGamesButton,TCPhase.Began,MoreGamesBegan);
    	NewTouchController.AddLayerElement(settingsButton,TCPhase.Began,SettingsBegan);
    	NewTouchController.AddLayerElement(gameCenterButton,TCPhase.Began,GameCenterBegan);
    	NewTouchController.AddLayerElement(newsButton,TCPhase.Began,NewsBegan);
    	
    	NewTouchController.AddCallback(TouchPhase.Ended,ResetButtons);
	}
	
	void OnDisable()
	{
		NewTouchController.RemoveLayer(this.gameObject);
	}

    void Play(TouchData touchData)
    {
    	if (cancelHideOptions)
    	{
    		cancelHideOptions = false;
    	}
    	else
    	{
    		StartCoroutine(LoadMainGame());
    	}
    }
    
    IEnumerator LoadMainGame()
    {
    	// Switches the play button's sprite to its loading animation and waits for the end of the
    	// frame, so that frame is drawn before the level load starts.
    	playAnim.gameObject.GetComponent<PackedSprite>().PlayAnim("Loading");
    	yield return new WaitForEndOfFrame();
    	Application.LoadLevel(mainGameLevel);
    }

    void ShowMoreGames(TouchData touchData)
    {
    	PluginsController.ShowMoreGames();
    }

    void ShowSettings(TouchData touchData)
    {
    	if (!settingsUp)
    	{
    		// Turns the gear to 180 degrees over 0.3 seconds; on completion iTween sends
    		// SettingsUp(true) to this object.
    		Hashtable hash = iTween.Hash("time",0.3,"z",180,"islocal",true,"oncomplete","SettingsUp","oncompleteparams", true,"oncompletetarget",this.gameObject,"easetype","linear");
    		iTween.RotateTo(settingsGear,hash);

    		ShowSettingsOptions(1);
    	}
    }
    void HideSettings(TouchData touchData)
    {
    	if (cancelHideOptions)
    	{
    		cancelHideOptions = false;
    	}
    	else
    	{
    		// Turns the gear back to 0; on completion SettingsUp(false) unregisters this handler.
    		Hashtable hash = iTween.Hash("time",0.3,"z",0,"islocal",true,"oncomplete","SettingsUp","oncompleteparams", false,"oncompletetarget",this.gameObject,"easetype","linear");
    		iTween.RotateTo(settingsGear,hash);
    		HideSettingsOptions(2);
    	}
    }
    
    void SettingsUp(bool isSettingsUp)
    {
    	settingsUp = isSettingsUp;
    	if (settingsUp)
    	{
    		// Registering only after the opening rotation finishes keeps the Ended phase of the
    		// tap that opened the panel from closing it straight away.
    		NewTouchController.AddCallback(TouchPhase.Ended,HideSettings);
    	}
    	else
    	{
    		NewTouchController.RemoveCallback(TouchPhase.Ended,HideSettings);
    	}
    }

    void ShowSettingsOptions(int option)
    {
    	// Slides the panel to local y 138; the option colliders switch on only when it arrives.
    	Hashtable hash = iTween.Hash("time",0.3,"y",138,"islocal",true,"oncomplete","ToggleOptionColliders","oncompleteparams", true,"oncompletetarget",this.gameObject,"easetype","linear");
    	iTween.MoveTo(optionParent,hash);
    }
    void HideSettingsOptions(int option)
    {
    	// Colliders switch before the slide out, so the options cannot be tapped while moving and
    	// the main buttons respond at once.
    	ToggleOptionColliders(false);
    	Hashtable hash = iTween.Hash("time",0.3,"y",-94,"islocal",true,"easetype","linear");
    	iTween.MoveTo(optionParent,hash);
    }
    void ToggleOptionColliders(bool enable)
    {
    	option1.collider.enabled = enable;
    	option2.collider.enabled = enable;
    	//Colliders are enabled/disabled to signal if buttons are clickable
    	playButton.collider.enabled = !enable;
    	moreGamesButton.collider.enabled = !enable;
    	settingsButton.collider.enabled = !enable;
    	gameCenterButton.collider.enabled = !enable;
    	newsButton.collider.enabled = !enable; 
    }

    void ToggleSound(TouchData touchData)
    {
    	cancelHideOptions = true;
    	
    	// ToggleSFX returns the new state, which picks the sprite animation.
    	bool shouldPlaySFX = Sounds.ToggleSFX();
    	string anim = (shouldPlaySFX) ? "on" : "off";
    	option1.GetComponent<PackedSprite>().PlayAnim(anim);
    }
    void ToggleMusic(TouchData touchData)
    {
    	cancelHideOptions = true;
    	
    	bool shouldPlayBGM = Sounds.ToggleBGM();
    	string anim = (shouldPlayBGM) ? "on" : "off";
    	option2.GetComponent<PackedSprite>().PlayAnim(anim);
    }
    
    void SetCorrectSettingsState()
    {
    	bool shouldPlaySFX = Sounds.ShouldPlaySFX();
    	string anim = (shouldPlaySFX) ? "on" : "off";
    	option1.GetComponent<PackedSprite>().PlayAnim(anim);
    	
    	bool shouldPlayBGM = Sounds.ShouldPlayBGM();
    	anim = (shouldPlayBGM) ? "on" : "off";
    	option2.GetComponent<PackedSprite>().PlayAnim(anim);
    }

    void ShowLeaderboards(TouchData touchData)
    {
    	PluginsController.ShowLeaderboards();
    }
    
    void ShowNews(TouchData touchData)
    {
    	// newsURL is stored without a scheme, so one is prefixed here.
    	PluginsController.ShowWebPage("http://" + newsURL);
    }

    void PlayBegan(TouchData touchData)
    {
    	playAnim.Play();
    }
    void MoreGamesBegan(TouchData touchData)
    {
    	moreGamesAnim.Play();
    }
    void SettingsBegan(TouchData touchData)
    {
    	settingsAnim.Play();
    }
    void GameCenterBegan(TouchData touchData)
    {
    	gameCenterAnim.Play();
    }
    void NewsBegan(TouchData touchData)
    {
    	newsAnim.Play();
    }
    
    void ResetButtons(TouchData touchData)
    {
    	playAnim.Stop();
    	moreGamesAnim.Stop();
    	settingsAnim.Stop();
    	gameCenterAnim.Stop();
    	newsAnim.Stop();
    	
    	// Stopping leaves whatever pose the clip had reached, so each scale is set back to one.
    	playAnim.transform.localScale = Vector3.one;
    	moreGamesAnim.transform.localScale = Vector3.one;
    	settingsAnim.transform.localScale = Vector3.one;
    	gameCenterAnim.transform.localScale = Vector3.one;
    	newsAnim.transform.localScale = Vector3.one;
    }
}
