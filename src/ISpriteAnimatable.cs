using UnityEngine;

public interface ISpriteAnimatable
{
	/// <summary>
	/// The bool result is returned by each animation step.
	/// </summary>
	bool StepAnim(float time);
	
	//for access to a linked list
	ISpriteAnimatable prev { get; set; }
	ISpriteAnimatable next { get; set; }
}
