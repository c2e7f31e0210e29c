using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour
{
	/// <summary>
	/// Length in seconds of each averaging window; the readout changes at most once per window.
	/// </summary>
	public float updateInterval = 0.5f;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public bool showGUI = false;
		
	public void Awake()
	{
	}
	
	public void Start()
	{
		Application.targetFrameRate = 60;
		if(typeof(TextMesh) == null)
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}
	
	public void Update()
	{
		timeleft -= Time.deltaTime;
		// Sums per-frame rates, so the shown value is a mean of rates, scaled by timeScale, and
		// a paused frame adds zero.
		accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			if(showGUI) (gameObject.GetComponent(typeof(TextMesh)) as TextMesh).text = "" + (accum/frames).ToString("f2");
			// Resets to the full interval instead of carrying over the overshoot, so windows drift
			// by up to one frame.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
	
	public void Main(){}
}
