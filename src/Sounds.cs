using UnityEngine;

/// <summary>
/// Music and sound effects, each with an on/off setting kept in PlayerPrefs (on unless turned off).
/// Plays through two AudioSources on an object of its own that survives level loads.
/// </summary>
public static class Sounds
{
	static AudioSource music;
	static AudioSource effects;

	static void Create()
	{
		if (music)
			return;
		GameObject soundsObj = new GameObject("Sounds");
		Object.DontDestroyOnLoad(soundsObj);
		music = soundsObj.AddComponent<AudioSource>();
		music.loop = true;
		effects = soundsObj.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Keeps the clip as the music, playing it if music is on; the same clip already playing goes on.
	/// </summary>
	public static void BGM(AudioClip clip)
	{
		Create();
		if (music.clip == clip && music.isPlaying)
			return;
		music.clip = clip;
		if (ShouldPlayBGM())
			music.Play();
	}

	public static void Play(AudioClip clip)
	{
		if (clip == null || !ShouldPlaySFX())
			return;
		Create();
		effects.PlayOneShot(clip);
	}

	/// <summary>
	/// Also forgets the music, so turning music on afterwards plays nothing until the next BGM.
	/// </summary>
	public static void StopAllBGM()
	{
		if (!music)
			return;
		music.Stop();
		music.clip = null;
	}

	public static bool ToggleSFX()
	{
		PlayerPrefs.SetInt("SFX", ShouldPlaySFX() ? 0 : 1);
		return ShouldPlaySFX();
	}

	public static bool ToggleBGM()
	{
		PlayerPrefs.SetInt("BGM", ShouldPlayBGM() ? 0 : 1);
		if (music && !ShouldPlayBGM())
			music.Stop();
		else if (music && music.clip != null)
			music.Play();
		return ShouldPlayBGM();
	}

	public static bool ShouldPlaySFX()
	{
		return PlayerPrefs.GetInt("SFX", 1) == 1;
	}

	public static bool ShouldPlayBGM()
	{
		return PlayerPrefs.GetInt("BGM", 1) == 1;
	}
}
