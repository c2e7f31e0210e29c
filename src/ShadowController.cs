using UnityEngine;

/// <summary>
/// On the rider's shadow: shrinks to half its size for a jump and grows back to the size it had at
/// the start.
/// </summary>
public class ShadowController : MonoBehaviour
{
	Vector3 originalScale;

	void Awake()
	{
		originalScale = transform.localScale;
	}

	public void ScaleDown(float time)
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", originalScale * 0.5f, "time", time));
	}

	public void ScaleOrig(float time)
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", originalScale, "time", time));
	}
}
