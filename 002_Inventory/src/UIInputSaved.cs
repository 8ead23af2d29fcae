/*
 * Persists an input's text in PlayerPrefs under playerPrefsField, loading it on Awake and saving
 * on every text assignment, on submit and on quit.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Input (Saved)")]
public class UIInputSaved : UIInput
{
	public string playerPrefsField;
	
	public override string text
	{
		get
		{
			return base.text;
		}
		
		set
		{
			base.text = value;
			SaveToPlayerPrefs(value);
		}
	}
	
	void Awake ()
	{
		onSubmit = SaveToPlayerPrefs;
	
		// Assigning text here also writes the loaded value back through the setter.
		if (!string.IsNullOrEmpty(playerPrefsField) && PlayerPrefs.HasKey(playerPrefsField))
			text = PlayerPrefs.GetString(playerPrefsField);
	}

	void SaveToPlayerPrefs (string val)
	{
		// An empty field name turns saving off.
		if (!string.IsNullOrEmpty(playerPrefsField))
			PlayerPrefs.SetString(playerPrefsField, val);
	}

	void OnApplicationQuit ()
	{
		SaveToPlayerPrefs(text);
	}
}
