/*
 * Exposes a render camera, set directly or through either SetCamera overload.
 */
using UnityEngine;

public interface IUseCamera
{
	void SetCamera();
	void SetCamera(Camera c);

	Camera RenderCamera { get; set; }
}
