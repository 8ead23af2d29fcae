// Stand-in for NGUI's UIAtlas: the texture atlas that sprites are cut from. The atlas art is not
// here, so a sprite looked up by name is a blank one.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public Rect outer;
	}

	// Without the atlas art, a blank material.
	public Material spriteMaterial = new Material();
}
