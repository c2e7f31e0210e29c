/*
 * Wraps the mesh behind a sprite: its vertex, UV and second-UV arrays, its material, colour
 * updates and hiding.
 */
using UnityEngine;

public interface ISpriteMesh
{	
	SpriteRoot sprite { get; set; }
	
	Texture texture { get;}
	
	Material material { get; } //material contains texture
	
    Vector3[] vertices { get; }
    
    Vector2[] uvs { get; }
    
    Vector2[] uvs2 { get; }
    
    bool UseUV2 { get; set; }

	void Init();
	void UpdateVerts();
	void UpdateUVs();
	void UpdateColors(Color color);
	void Hide(bool tf);
	bool IsHidden();
}
