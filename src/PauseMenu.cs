/*
 * Runs a single in-game pause overlay. Show stores a message name and a receiver, then either
 * reactivates the existing menu or loads the portrait prefab from Resources. Hide deactivates the
 * menu and sends that message to the receiver, which is how play resumes. While enabled, the
 * buttons live on a touch layer drawn by renderCamera. Every tween sets ignoretimescale so it
 * still moves when the time scale is zero, and a pressed button grows through an iTween scale
 * until any touch ends.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// Set by Show or by Start; it is static so Show and Hide can reach the menu without a
	/// reference.
	/// </summary>
	public static PauseMenu instance;

	public GameObject playButton;
	public GameObject moreGamesButton;
	public GameObject homeButton;
	public GameObject settingsButton;
	public GameObject newsButton;
	
	public Camera renderCamera;

	public Animation playAnim;
	public Animation moreGamesAnim;
	public Animation settingsAnim;
	public Animation homeAnim;
	public Animation newsAnim;
	
	public GameObject settingsGear;
	public GameObject optionParent;
	
	public GameObject sound;
	public GameObject music;
	
	public string mainMenuLevel = string.Empty;
	public string newsURL = string.Empty;

	bool settingsUp = false;
	bool cancelHideOptions = false;

	/// <summary>
	/// Written by Show and read by Hide, so Hide needs Show to have stored a receiver first.
	/// </summary>
	static string callback = string.Empty;
	static GameObject callbackHolder;
	
	public static void Show(UnityEngine.ScreenOrientation orientation,string cb,GameObject cbHolder)
	{
		callback = cb;
		callbackHolder = cbHolder;
		
		if (instance)
		{
			instance.gameObject.SetActive(true);
		}
		else
		{
			// With no instance yet, instantiates the portrait menu prefab at its stored position
			// and rotation and keeps its PauseMenu component.
			if (orientation == UnityEngine.ScreenOrientation.Portrait || orientation == UnityEngine.ScreenOrientation.PortraitUpsideDown)
			{
				Transform pauseMenu = Resources.Load("Pause Menu (Portrait)",typeof(Transform)) as Transform;
				instance = (Instantiate(pauseMenu,pauseMenu.position,pauseMenu.rotation) as Transform).GetComponent<PauseMenu>();
			}
		}
	}
	
	public static void Hide()
	{
		instance.gameObject.SetActive(false);
		
		// SendMessage calls the named method on the receiver's components after the menu is
		// hidden.
		callbackHolder.SendMessage(callback);
	}

	void Start()
	{
		// A menu already in the level starts hidden until Show; the one Show made stays shown.
		if (instance != this)
		{
			instance = this;
			this.gameObject.SetActive(false);
		}
		// Syncs the option sprites now and every second after.
		SetCorrectSettingsState();
		InvokeRepeating("SetCorrectSettingsState",1.0f,1.0f);
	}
	
	void OnEnable()
	{
		NewTouchController.AddLayer(this.gameObject,31,renderCamera,false);

    	NewTouchController.AddLayerElement(sound,TCPhase.Tap,ToggleSound);
    	NewTouchController.AddLayerElement(music,TCPhase.Tap,ToggleMusic);
    	NewTouchController.AddLayerElement(playButton,TCPhase.Tap,Play);
    	NewTouchController.AddLayerElement(moreGamesButton,TCPhase.Tap,ShowMoreGames);
    	NewTouchController.AddLayerElement(settingsButton,TCPhase.Tap,ShowSettings);
    	NewTouchController.AddLayerElement(homeButton,TCPhase.Tap,LoadMainMenu);
    	NewTouchController.AddLayerElement(newsButton,TCPhase.Tap,ShowNews);

    	NewTouchController.AddLayerElement(playButton,TCPhase.Began,PlayBegan);
    	NewTouchController.AddLayerElement(moreGamesButton,TCPhase.Began,MoreGamesBegan);
    	NewTouchController.AddLayerElement(settingsButton,TCPhase.Began,SettingsBegan);
    	NewTouchController.AddLayerElement(homeButton,TCPhase.Began,HomeBegan);
    	NewTouchController.AddLayerElement(newsButton,TCPhase.Began,NewsBegan);
    	
    	NewTouchController.AddCallback(TouchPhase.Ended,ResetButtons);
		
		// Each activation starts with unscaled buttons and the current sound state; ResetButtons
		// does not read its argument, so null is acceptable.
		ResetButtons(null);
		SetCorrectSettingsState();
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
    		// Resumes through Hide, which deactivates the menu and sends the stored callback.
    		Hide();
    	}
    }

    void ShowMoreGames(TouchData touchData)
    {
    	PluginsController.ShowMoreGames();
    }

    void ShowSettings(TouchData touchData)
    {
    	if (!settingsUp)
    	{
    		// Turns the gear to 180 degrees over 0.3 seconds in unscaled time; on completion
    		// SettingsUp(true) is sent.
    		Hashtable hash = iTween.Hash("time",0.3,"z",180,"islocal",true,"oncomplete","SettingsUp","oncompleteparams", true,"oncompletetarget",this.gameObject,"easetype","linear","ignoretimescale",true);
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
    		// Turns the gear back to 0; on completion SettingsUp(false) removes this handler.
    		Hashtable hash = iTween.Hash("time",0.3,"z",0,"islocal",true,"oncomplete","SettingsUp","oncompleteparams", false,"oncompletetarget",this.gameObject,"easetype","linear","ignoretimescale",true);
    		iTween.RotateTo(settingsGear,hash);
    		HideSettingsOptions(2);
    	}
    }
    
    void SettingsUp(bool isSettingsUp)
    {
    	settingsUp = isSettingsUp;
    	if (settingsUp)
    	{
    		// Registered only once the opening rotation ends, so the Ended phase of the tap that
    		// opened the panel does not close it.
    		NewTouchController.AddCallback(TouchPhase.Ended,HideSettings);
    	}
    	else
    	{
    		NewTouchController.RemoveCallback(TouchPhase.Ended,HideSettings);
    	}
    }

    void ShowSettingsOptions(int option)
    {
    	// Slides the panel to local y -127; the option colliders turn on only when it arrives.
    	Hashtable hash = iTween.Hash("time",0.3,"y",-127,"islocal",true,"oncomplete","ToggleOptionColliders","oncompleteparams",true,"oncompletetarget",this.gameObject,"easetype","linear","ignoretimescale",true);
    	iTween.MoveTo(optionParent,hash);
    }
    void HideSettingsOptions(int option)
    {
    	// Colliders switch before the slide back to y 93, so the options are dead while moving and
    	// the main buttons work at once.
    	ToggleOptionColliders(false);
    	Hashtable hash = iTween.Hash("time",0.3,"y",93,"islocal",true,"easetype","linear","ignoretimescale",true);
    	iTween.MoveTo(optionParent,hash);
    }
    void ToggleOptionColliders(bool enable)
    {
    	sound.collider.enabled = enable;
    	music.collider.enabled = enable;
    	//Colliders are enabled/disabled to signal if buttons are clickable
    	playButton.collider.enabled = !enable;
    	moreGamesButton.collider.enabled = !enable;
    	settingsButton.collider.enabled = !enable;
    	homeButton.collider.enabled = !enable;
    	newsButton.collider.enabled = !enable; 
    }

    void ToggleSound(TouchData touchData)
    {
    	// Marks this tap so the next HideSettings or Play call skips once instead of closing the
    	// panel.
    	cancelHideOptions = true;
    	
    	Sounds.ToggleSFX();
    	// The new state is read back from Sounds rather than taken from the toggle's result.
    	SetCorrectSettingsState();
    }
    void ToggleMusic(TouchData touchData)
    {
    	cancelHideOptions = true;
    	
    	Sounds.ToggleBGM();
    	SetCorrectSettingsState();
    }
    
    void SetCorrectSettingsState()
    {
    	bool shouldPlaySFX = Sounds.ShouldPlaySFX();
    	string anim = (shouldPlaySFX) ? "on" : "off";
    	sound.GetComponent<PackedSprite>().PlayAnim(anim);
    	
    	bool shouldPlayBGM = Sounds.ShouldPlayBGM();
    	anim = (shouldPlayBGM) ? "on" : "off";
    	music.GetComponent<PackedSprite>().PlayAnim(anim);
    }

    void LoadMainMenu(TouchData touchData)
    {
    	// Loads the menu level directly without calling Hide, so the stored callback is not sent.
    	Application.LoadLevel(mainMenuLevel);
    }
    void ShowLeaderboards(TouchData touchData)
    {
    	PluginsController.ShowLeaderboards();
    }
    void ShowNews(TouchData touchData)
    {
    	PluginsController.ShowWebPage("http://" + newsURL);
    }

    void PlayBegan(TouchData touchData)
    {
    	Animate(playAnim.gameObject);
    }
    void MoreGamesBegan(TouchData touchData)
    {
    	Animate(moreGamesAnim.gameObject);
    }
    void SettingsBegan(TouchData touchData)
    {
    	Animate(settingsAnim.gameObject);
    }
    void HomeBegan(TouchData touchData)
    {
    	Animate(homeAnim.gameObject);
    }
    void NewsBegan(TouchData touchData)
    {
    	Animate(newsAnim.gameObject);
    }
    
    void ResetButtons(TouchData touchData)
    {
    	// Stops only scale tweens, then snaps each button back to unit scale.
    	iTween.Stop(playAnim.gameObject,"scale");
    	iTween.Stop(moreGamesAnim.gameObject,"scale");
    	iTween.Stop(settingsAnim.gameObject,"scale");
    	iTween.Stop(newsAnim.gameObject,"scale");
    	iTween.Stop(homeAnim.gameObject,"scale");
    	
    	playAnim.transform.localScale = Vector3.one;
    	moreGamesAnim.transform.localScale = Vector3.one;
    	settingsAnim.transform.localScale = Vector3.one;
    	homeAnim.transform.localScale = Vector3.one;
    	newsAnim.transform.localScale = Vector3.one;
    }
    
    void Animate(GameObject button)
    {
    	// Grows the button toward 1.3 on each axis over 0.3 seconds in unscaled time; ResetButtons
    	// cancels this when a touch ends.
    	Hashtable tween_props = iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),
    	                                                      "time",0.3,
    	                                                      "ignoretimescale",true);
        iTween.ScaleTo(button,tween_props);
    }
}
