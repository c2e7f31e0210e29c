using UnityEngine;

/// <summary>
/// On the rider: receives StartSound and StopSound, playing or stopping its looping gallop
/// AudioSource.
/// </summary>
public class GallopSound : MonoBehaviour
{
	void StartSound()
	{
		if (Sounds.ShouldPlaySFX())
			audio.Play();
	}

	void StopSound()
	{
		audio.Stop();
	}
}
