/*
 * Serializable copy of a Quaternion's four components. SetQuaternion stores them, and
 * GetQuaternion builds a new Quaternion from them.
 */
using UnityEngine;

[System.Serializable]
public class SerializeQuaternion
{
	public float x;
	public float y;
	public float z;
	public float w;

	public SerializeQuaternion()
	{
	}

	public Quaternion GetQuaternion()
	{
		return new Quaternion(x, y, z, w);
	}

	public void SetQuaternion(Quaternion q)
	{
		x = q.x;
		y = q.y;
		z = q.z;
		w = q.w;
	}
}
