/*
 * Fits a 640 by 960 layout on screens taller than 2:3 by scaling both projection axes by one
 * factor, once in Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraRatio : MonoBehaviour 
{
	private float fixed_Width = 640;
	private float fixed_Height = 960;
		
	void Awake()
	{
		SetScreenRatio();
	}
	
	private void SetScreenRatio()
	{
		float currentWidth = (float)Screen.width;
		float currentHeight = (float)Screen.height;
		
		// This is the height the screen would need at 2:3. For 640x1136 it gives 960, so both axes
		// scale by 960/1136, about 0.85; wider screens return unchanged.
		float _proportion = (currentWidth / fixed_Width) * fixed_Height;
		if(_proportion > currentHeight)
		{
			return;
		}
		
		Camera _currentCam = gameObject.GetComponent<Camera>();

		Matrix4x4 _matrix4x4 = _currentCam.projectionMatrix;
		
		// 한쪽을 늘려준다.
		_matrix4x4.m00 *= (fixed_Height / currentHeight) * (currentWidth / fixed_Width);
		
		// 다른 한쪽을 비율에 맞게 조정한다.
		_matrix4x4.m11 *= _proportion / currentHeight;
		
		_currentCam.projectionMatrix = _matrix4x4;
	}
}
