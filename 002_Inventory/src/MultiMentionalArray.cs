/*
 * Wraps a serializable GameObject array, passing indexing and both lengths straight to it; an
 * out-of-range index throws as with the array.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MultiMentionalArray  
{
	public GameObject[] gameObjectArray = new GameObject[0];

	public GameObject this[int index]
	{
		get { return gameObjectArray[index];}
		set { gameObjectArray[index] = value;}
	}

	public int Length
	{
		get { return gameObjectArray.Length; }
	}

	public long LongLength
	{
		get { return gameObjectArray.LongLength;}
	}
}
