/*
 * Loads every sprite under a Resources path and looks one up by name through a parallel name
 * array.
 */
using UnityEngine;
using System;

public class Unity2dSpriteCollection
{
	Sprite[] sprites;
	string[] names;
	
	public Unity2dSpriteCollection(string spritesheet)
	{
		sprites = Resources.LoadAll<Sprite>(spritesheet);
		
		names = new string[sprites.Length];
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = sprites[i].name;
		}
	}
	
	public Sprite GetSprite(string name)
	{
		return sprites[Array.IndexOf(names, name)];
	}
}
