/*
 * Switches a letter sprite between the user, friend and blank variants by rewriting its sprite
 * name, keeping the third underscore-separated part.
 */
using UnityEngine;

public class JackpotDisplayEvent : MonoBehaviour
{
	public enum LetterColor
	{
		User = 0,
		Friend = 1,
		Blank = 2,
	}
	
	void Start () 
	{
	}
	
	private void StealLetter()
	{
		UISprite letter = GameUtility.FindRecursively<UISprite>(this.transform, "Sprite (Letter)", false);
		ChangeLetterReverseColor(letter);
	}
	
	/// <summary>
	/// Expects names shaped like sign_color_suffix. For example, "sign_user_X" with Friend becomes
	/// "sign_friend_X". A name with fewer than three parts throws an index error.
	/// </summary>
	public static void ChanceLetterColor(UISprite letterSprite, LetterColor letterColor)
	{
		string[] splitedName = letterSprite.spriteName.Split('_');
		
		switch (letterColor) 
		{
		case LetterColor.Blank:
			letterSprite.spriteName = string.Format("sign_blank_{0}", splitedName[2]);
			break;
			
		case LetterColor.Friend:
			letterSprite.spriteName = string.Format("sign_friend_{0}", splitedName[2]);
			break;
			
		case LetterColor.User:
			letterSprite.spriteName = string.Format("sign_user_{0}", splitedName[2]);
			break;
		}
		letterSprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// Any second part other than "user", including "blank" or "friend", becomes User.
	/// </summary>
	public static void ChangeLetterReverseColor(UISprite letterSprite)
	{
		string[] splitedName = letterSprite.spriteName.Split('_');
		
		ChanceLetterColor(letterSprite, (splitedName[1].Equals("user") == true) ? LetterColor.Friend : LetterColor.User);
	}
}
