using UnityEngine;
using System.Collections.Generic;

public class AlreadyShowPopup
{
	/// <summary>
	/// A const is static, so it is never an instance field to serialize.
	/// </summary>
	[System.NonSerialized]
	public const string FileName = "AlreadyShowPopup";
	
	/// <summary>
	/// The full popup.
	/// </summary>
	public List<GPBaseFullPopup.FullContentsType> FullPopup = new List<GPBaseFullPopup.FullContentsType>();
	
	/// <summary>
	/// The character open popup.
	/// </summary>
	public List<StageOpenPopup.CharacterOpenType> CharacterOpenPopup = new List<StageOpenPopup.CharacterOpenType>();
	
	/// <summary>
	/// The parcial popup.
	/// </summary>
	public List<GPBaseParcialPopup.ParcialContentsType> ParcialPopup = new List<GPBaseParcialPopup.ParcialContentsType>();
	
	public List<SolreVel.GameID> CollectionCompletePopup = new List<SolreVel.GameID>();
	
	/// <summary>
	/// The etc.
	/// </summary>
	public List<string> Etc = new List<string>();
	
	/// <summary>
	/// Starts from a new instance with empty lists; that is what returns if LoadFile leaves the
	/// reference as it is.
	/// </summary>
	public static AlreadyShowPopup Load()
	{
		AlreadyShowPopup alreadyShowPopUp = new AlreadyShowPopup();
		GameUtility.LoadFile(ref alreadyShowPopUp , FileName, false);
		return alreadyShowPopUp;
	}
	
	/// <summary>
	/// Adds to etc.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	public void AddToEtc(string key)
	{
		// Skips duplicates, so each key appears at most once.
		if(false == Etc.Contains(key))
		{
			Etc.Add(key);
		}
	}
	
	/// <summary>
	/// Save this instance.
	/// </summary>
	public void Save()
	{
		// Must use the same FileName and flag as Load, or saved data will not be read back.
		GameUtility.SaveFile(this, FileName, false);
	}
}
