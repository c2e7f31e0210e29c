// Stands in for the sprite library (SpriteManager 2 / EZ GUI): its types the scripts name, and PlayAnim.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { }
}

public class PackedSprite : SpriteRoot
{
	public string playing;

	// Prints when the animation playing changes.
	public void PlayAnim(string name)
	{
		if (name != playing)
			Host.Print("PackedSprite " + gameObject.name + " plays " + name);
		playing = name;
	}
}

public class CSpriteFrame
{
}

public class TextureAnim
{
}
