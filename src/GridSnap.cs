/*
 * Tiles a texture across an object by setting its material's texture scale from the collider's
 * size. Each axis is scaled only when its image unit is positive. In the editor, objects without
 * an enabled renderer get a faint wire box.
 */
using UnityEngine;

public class GridSnap : MonoBehaviour {

	public const int InvisibleWallsLayer = 8;
	/// <summary>
	/// Only bit 8 is set, which makes this usable as a layer mask in physics queries.
	/// </summary>
	public static int InvisibleWallsLayerMask = 1 << InvisibleWallsLayer;

	public float imageUnitHeight = -1;

	public float imageUnitWidth = -1;
	
	// Use this for initialization
	void Start () {
	
		var boxCollider = GetComponent<Collider>();
		var w = boxCollider.bounds.size.x;
		var h = boxCollider.bounds.size.y;
		
		var renderer = GetComponent<Renderer>();
		
		if (imageUnitWidth > 0)
		{
			// A collider 6 units wide with imageUnitWidth 2 repeats the texture 3 times across.
			renderer.material.mainTextureScale = new Vector2(w / imageUnitWidth, renderer.material.mainTextureScale.y);

		}
		
		if(imageUnitHeight > 0)
		{
			renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x, h / imageUnitHeight);
		}
	}

	public bool IsInvisible()
	{
		return GetComponent<Renderer>() == null || !GetComponent<Renderer>().enabled;
	}
	
	void OnDrawGizmos()
	{
		if(IsInvisible())
		{
			Gizmos.color = new Color(1,1,1,.3f);
			Gizmos.DrawWireCube(
				GetComponent<Collider>().bounds.center,
				GetComponent<Collider>().bounds.size);
		}
	}
}
