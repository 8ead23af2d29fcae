/*
 * Capsule coin that keeps a stamp id and key in itemId and itemKey, persisted as stampId and
 * uniqueKey. SetItem looks the stamp up in CapsuleRate to skin the ribbon and bottom by grade and
 * character, and logs the drop. Collecting it opens the capsule collection, while a side drop
 * records the item as dropped.
 */
using UnityEngine;

public class CoinCapsule : CoinBase
{
	protected override void Awake()
	{
		base.Awake();

		coinType = SolreVel.CoinType.O_Coin_Capsule;
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		// Replaces the normal material set by base.OnInitialize.
		collider.material = GamePhysics.Instance.GetPhysic().Capsule;

		Texture2D tex = GPBaseMain.Instance.gamePlay_CoinQueue.CapsuleBottomTexture;
		
		if( ! transform.Find("Capsule_Bottom").renderer.material.mainTexture.name.Equals(tex.name))
			transform.Find("Capsule_Bottom").renderer.material.mainTexture = tex;
		
		transform.Find("Capsule_Bottom/Sphere").rigidbody.mass = 0.5f;
	}

	public override void Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		
		SetItem(serialize.stampId, serialize.uniqueKey);
	}
	
	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		
		serialize.stampId = itemId;
		serialize.uniqueKey = itemKey;
	}

	public override void PostDropSideOut()
	{
		base.PostDropSideOut();
		GameSave.Instance.AddDropItem(itemKey, itemId);
	}

	protected override void PlayGetCoinEffect()
	{
		base.PlayGetCoinEffect();
		
		// A negative id only logs a warning and skips opening and logging the capsule.
		if(itemId < 0)
		{
			string log = string.Format("Out Of Range StampId : {0}", itemId);
			OcDebug.LogWarning(log);
			return;
		}
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel);
		
		NormalStageController.ChildInstance.gamePlay_CapsuleCollect.OpenManual(itemId, itemKey);
		GlobalService.Instance.GameStateLog.AddObtainCapsule(GlobalService.Instance.Player.Level, itemId);
	}

	public override void SetItem(int id, long key)
	{
		base.SetItem(id, key);

		int capsuleStampId = this.itemId;
		// Rows are 1-based up to and including the table length. Every matching row applies its
		// textures, so the last match wins, and with no match the textures stay unchanged.
		for (int i = 1; i <= DontDestroy_Set.GetDataMap().GetDataLength("CapsuleRate"); i++)
		{
			if (DontDestroy_Set.GetDataMap().GetIntData("CapsuleRate", "Special_Stamp_ID", i) == capsuleStampId)
			{
				int characterId = DontDestroy_Set.GetDataMap().GetIntData("CapsuleRate", "Character_ID", i);
				string grade = DontDestroy_Set.GetDataMap().GetStrData("CapsuleRate", "Grade", i).ToLower();
				string ribbonAssetName = "Capsule_Ribon_" + grade;
				string gameRes = "M_capsule_" + ((SolreVel.GameID) characterId).ToString();

				transform.Find("Capsule_Line").renderer.material.mainTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Capsule", ribbonAssetName);
				transform.Find("Capsule_Bottom").renderer.material.mainTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Capsule", gameRes);
			}
		}
		GlobalService.Instance.GameStateLog.AddDropCapsule(GlobalService.Instance.Player.Level, itemId);
	}

	/// <summary>
	/// Returns the lower-cased grade of the last matching CapsuleRate row, or null when none
	/// matches.
	/// </summary>
	public string GetCapsuleGrade()
	{
		int capsuleStampId = this.itemId;
		string item = null;
		for (int i = 1; i <= DontDestroy_Set.GetDataMap().GetDataLength("CapsuleRate"); i++)
		{
			if (DontDestroy_Set.GetDataMap().GetIntData("CapsuleRate", "Special_Stamp_ID", i) == capsuleStampId)
			{
				item = DontDestroy_Set.GetDataMap().GetStrData("CapsuleRate", "Grade", i).ToLower();
			}
		}
		return item;
	}

	protected override void PlayGetScoreEffect(int coinGetScore)
	{
	}
}
