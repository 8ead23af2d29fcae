/*
 * Scrolls a material's texture offset each frame by SpeedX and SpeedY per second, pulling a
 * coordinate back by 1 once it passes 1.
 */
using UnityEngine;

public class UVScrolling : MonoBehaviour 
{
	public string TexName = "_MainTex";
	public float  SpeedX;
	public float  SpeedY;
	
	void Start()
	{
		if(string.IsNullOrEmpty(TexName))
			TexName = "_MainTex";
	}
	
	void Update()
	{
		Vector2 uvShift = this.gameObject.renderer.material.GetTextureOffset(TexName);
		uvShift.x += (Time.deltaTime * SpeedX);
		uvShift.y += (Time.deltaTime * SpeedY);
		if(uvShift.x > 1.0f)
			uvShift.x -= 1.0f;
		if(uvShift.y > 1.0f)
			uvShift.y -= 1.0f;
		this.gameObject.renderer.material.SetTextureOffset(TexName, uvShift);
	}
}
