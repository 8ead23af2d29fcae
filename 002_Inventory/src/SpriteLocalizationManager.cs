/*
 * Swaps NGUI sprites onto language-specific atlases loaded on demand from the Localization asset
 * bundle. ArrayAtlasName lists base atlas names, and arrayAtlas caches one loaded atlas per base
 * name at the same index. GetAtlas picks the Jp or Eng suffix from the player's language, and
 * LoadLazy reloads an entry whose cached name no longer matches. The SetLocalizationAtlas
 * overloads find a sprite's base name by substring and assign the atlas for the current language.
 * Instance finds or creates the single manager under DontDestroy_Set.
 */
using UnityEngine;

public class SpriteLocalizationManager : MonoBehaviour {

	private static SpriteLocalizationManager instance;

	private UIAtlas[ ] arrayAtlas;

	/// <summary>
	/// Matching stops at the first base name contained in the atlas name, so a name that contains
	/// another must come before it: Atlas_messagesGray_Jp contains both Atlas_messagesGray and
	/// Atlas_messages and resolves to index 0 only because the Gray entry is listed first. Indexes
	/// are also arrayAtlas slots, so inserting a name shifts them for callers of GetAtlas.
	/// </summary>
	private string[] ArrayAtlasName = new string[] 
	{
		"Atlas_messagesGray",
		"Atlas_messages",
		"Atlas_titleGray",
		"Atlas_title",
		"AtlasFriend",
		"AtlasSaleEvent",
		"AtlasRubySaleEvent",
		"AtlasStoryAlbum_TextGray",
		"AtlasStoryAlbum_Text",
		"Atlas_ButtonCaption",
		"Atlas_Label01",
		"Atlas_Label02",
		"AtlasMachineEvent",
		"Atlas_TutorialPopup",
		"Atlas_LineStampTitle",
		"Atlas_NoBillingCouponType01Text",
		"Atlas_HowToGetCoin",
		"Atlas_QuestTypeTutorial",
		"Atlas_Invite",
		"Atlas_Title02",
		"Atlas_DailyMissionText",
		"Atlas_Comeback",
		"Atlas_WinSallyEventText",
		"Atlas_IngameText",
		"Atlas_DetectiveSallyText",	// Stamp font is different
		"Atlas_StoryAlbumText",
		"Atlas_SallyGiftExchangeText",
		"Atlas_NoBillingCouponType02Text",
		"Atlas_NoBillingCouponType03Text",
		"Atlas_ItemShopText",
		"Atlas_RareItemText_BrownSpecial",
		"Atlas_BrownContestText" ,
        "Atlas_SpecialStage_GameGateText",
        "Atlas_SpecialGacha_Text",
	};
	
	public static SpriteLocalizationManager Instance {
		
		get {
			
			// The search runs only until instance is set; after that the cached reference is
			// returned without a lookup.
			if (instance == null) {
				
				GameObject target = GameObject.Find("SpriteLocalizationManager");
				
				if (target == null) {
					
					GameObject parent = GameObject.Find("DontDestroy_Set");
					target = NGUITools.AddChild(parent);
					
					target.name = "SpriteLocalizationManager";
					instance = target.AddComponent<SpriteLocalizationManager>();
				}
				else {
					instance = target.GetComponent<SpriteLocalizationManager>();
				}
			}
			
			return instance;
		}
	}

	void Awake() {
		// One cache slot per base name, each null until first use.
		arrayAtlas = new UIAtlas[ArrayAtlasName.Length];
	}

	/// <summary>
	/// load atlas ojbect and get component of UIAtlas in the game object.
	/// </summary>
	/// <param name="lang">atlas name. it means language.</param>
	/// <param name="indexOfAtlas">Index of atlas. it is index of window in total window.</param>
	private void LoadLazy(string lang, int indexOfAtlas) {

		// The base name comes first: index 1 with lang Jp gives Atlas_messages_Jp.
		string atlasName = string.Format("{1}_{0}", lang, ArrayAtlasName[indexOfAtlas]);

		if (arrayAtlas[indexOfAtlas] != null &&	!arrayAtlas[indexOfAtlas].name.Equals(atlasName)) {
			// if loaded atlas is not matched with new atlas,
			// it means language is changed.
			arrayAtlas[indexOfAtlas] = null;
		}

		if (arrayAtlas[indexOfAtlas] == null) {

			// The atlas is loaded from the Localization bundle, and its sprite material is passed
			// to ApplyShaderToAssetBundleMaterial before later calls reuse it.
			GameObject atlasObject = AssetBundlePatchManager.Instance.Load<GameObject>("Localization", atlasName);
			arrayAtlas[indexOfAtlas] = atlasObject.GetComponent<UIAtlas>();
			GameUtility.ApplyShaderToAssetBundleMaterial(arrayAtlas[indexOfAtlas].spriteMaterial);
		}
	}

	/// <summary>
	/// Return current of atlas object.
	/// </summary>
	/// <returns>The atlas.</returns>
	/// <param name="indexOfAtlas">Index of atlas.</param>
	public UIAtlas GetAtlas(int indexOfAtlas) {
		
		OCLocalization.Language language = AppEnvironment.Instance.PlayerPref.Language;
		
		// Only Jp has its own atlases; every other language falls back to Eng.
		switch(language) {
			
			case OCLocalization.Language.Jp:
				LoadLazy("Jp", indexOfAtlas);
				break;
				
			default:
				LoadLazy("Eng", indexOfAtlas);
				break;
		}
		
		return arrayAtlas[indexOfAtlas];
	}
	
	public void SetLocalizationAtlas(UISprite targetSprite) {
		
		if (null == targetSprite) {
			return;
		}
		
		for (int count = 0; count < ArrayAtlasName.Length; count++) {
			
			// Matches against the sprite's current atlas name, which may already carry a suffix,
			// so Atlas_title_Eng still maps to base Atlas_title and switches to Atlas_title_Jp.
			// With no match the atlas is kept, and MakePixelPerfect still resizes the sprite.
			if (targetSprite.atlas.name.Contains(ArrayAtlasName[count])) {
				
				targetSprite.atlas = GetAtlas(count);
				break;
			}
		}
		
		targetSprite.MakePixelPerfect();
	}
	
	public void SetLocalizationAtlas(UILocalizeSprite targetSprite, string atlasName) {
		
		if (null == targetSprite) {
			return;
		}
		
		for (int count = 0; count < ArrayAtlasName.Length; count++) {
			
			// Matches against the given atlasName instead of the sprite's current atlas; otherwise
			// the same as the UISprite overload.
			if (atlasName.Contains(ArrayAtlasName[count])) {
				
				targetSprite.atlas = GetAtlas(count);
				break;
			}
		}
		
		targetSprite.MakePixelPerfect();
	}
}
