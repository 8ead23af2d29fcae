/*
 * Serializable x, y, z copy of a Vector3, stored by SetVector3 and rebuilt by GetVector3.
 */
using UnityEngine;

[System.Serializable]
public class SerializeVector3
{
	public float x;
	public float y;
	public float z;

	public SerializeVector3()
	{
	}

	public Vector3 GetVector3()
	{
		return new Vector3(x, y, z);
	}

	public void SetVector3(Vector3 pos)
	{
		x = pos.x;
		y = pos.y;
		z = pos.z;
	}
}
