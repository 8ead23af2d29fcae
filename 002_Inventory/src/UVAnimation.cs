/*
 * Plays a sprite-sheet animation by stepping a material's texture offset through a gridX by gridY
 * grid at framesPerSecond, row after row, wrapping back to the first cell.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour
{
	public string textureName = "_MainTex";
	public int materialIndex = 0;
	public int framesPerSecond;

	public int gridX;
	public int gridY;
	
	Vector2 uvOffset = Vector2.zero;
	Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
	float  deltaTime = 0.0f;
	int frameX = 0;
	int frameY = 0;
	
	void Start()
	{
		// Each cell spans 1/gridX by 1/gridY of the texture; a 4 by 2 grid gives steps of 0.25 and
		// 0.5.
		uvAnimationRate = new Vector2(1.0f / gridX, 1.0f / gridY);
	}
	
	
	void LateUpdate()
	{
		deltaTime += Time.deltaTime;
		
		float seekTime;
		seekTime = 1.0f / (float)framesPerSecond;
		
		if(seekTime < deltaTime)
		{
			deltaTime = (seekTime > 0) ? deltaTime - seekTime : 0;
			
			frameX = ++frameX;

			if(frameX >= gridX)
			{
				frameX = 0;
				frameY = ++frameY;
				if(frameY >= gridY)
				{
					frameY = 0;
				}
			}
			
			uvOffset.x = uvAnimationRate.x * (float)frameX;
			uvOffset.y = uvAnimationRate.y * (float)frameY;

			if(renderer.enabled)
				renderer.materials[materialIndex].SetTextureOffset(textureName , uvOffset);
		}
	}
}
