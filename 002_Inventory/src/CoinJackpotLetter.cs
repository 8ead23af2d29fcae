/*
 * A jackpot letter coin with a main and a sub letter; its mesh, material and collider follow the
 * main letter. Change swaps the two letters and replays a grow-in. Side-outs record the dropped
 * letter, and center landings hand it to the letter controller and the game-state log.
 */
using UnityEngine;

public class CoinJackpotLetter : CoinBase
{
	public long key;

	public SolreVel.JackpotAlphabetType mainLetterId = SolreVel.JackpotAlphabetType.Coin_JackpotLetter_A;

	public SolreVel.JackpotAlphabetType subLetterId = SolreVel.JackpotAlphabetType.Coin_JackpotLetter_Null;

	protected override void Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_JackpotLetter;
		mainLetterId = SolreVel.JackpotAlphabetType.Coin_JackpotLetter_A;
	}

	public override void Loaded(SerializeCoin serialize)
	{
		base.Loaded(serialize);
		SetLetter(serialize.uniqueKey, serialize.stampId, serialize.stampGrade);
	}

	/// <summary>
	/// Shared serialized fields are reused: stampId holds the main letter, stampGrade the sub
	/// letter and uniqueKey the item key, which is exactly what Loaded reads back.
	/// </summary>
	public override void Save(SerializeCoin serialize)
	{
		base.Save(serialize);
		serialize.stampId = (int)mainLetterId;
		serialize.stampGrade = (int)subLetterId;
		serialize.uniqueKey = key;
	}

	public void Change()
	{
		SolreVel.JackpotAlphabetType jackpotAlphabetType = mainLetterId;
		mainLetterId = subLetterId;
		subLetterId = jackpotAlphabetType;
		Make();
		ScaleUp();
	}

	public void SetLetter(long itemKey, int firstId, int secondId = -1)
	{
		key = itemKey;
		mainLetterId = (SolreVel.JackpotAlphabetType)firstId;
		subLetterId = (SolreVel.JackpotAlphabetType)secondId;
		Make();
	}

	/// <summary>
	/// Loads mesh and material from the resource path named after the main letter's enum name. It
	/// destroys the current mesh and material before replacing them, then sizes the box collider to
	/// the new mesh bounds.
	/// </summary>
	public void Make()
	{
		Mesh mesh = GameUtility.LoadResources<Mesh>(string.Format("AssetBundle/Coin/_Low/{0}", mainLetterId));
		MeshFilter component = GetComponent<MeshFilter>();
		Object.DestroyObject(component.mesh);
		component.mesh = mesh;
		Object.DestroyObject(base.renderer.material);
		base.renderer.material = GameUtility.LoadResources<Material>(string.Format("AssetBundle/Coin/_Low/{0}", mainLetterId));
		BoxCollider component2 = GetComponent<BoxCollider>();
		component2.size = mesh.bounds.size;
	}

	public override void PostDropSideOut()
	{
		base.PostDropSideOut();
		GameSave.Instance.AddDropJackpotLetter(key, (int)mainLetterId);
	}

	public override void PostDropInCenter(bool inBasket)
	{
		base.PostDropInCenter(inBasket);
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel);
		JackpotLetterGetController component = GPBaseMain.Instance.GetComponent<JackpotLetterGetController>();
		// A missing controller only logs a warning, and the game-state log is still updated.
		if (component != null)
		{
			component.PushGetJackpot(key, mainLetterId);
		}
		else
		{
			OcDebug.LogWarning("JackpotLetterGetController is not GetComponent!");
		}
		GlobalService.Instance.GameStateLog.AddGameStateObtainJackpotLetter(mainLetterId);
	}

	protected override void PlayGetScoreEffect(int coinGetScore)
	{
	}

	/// <summary>
	/// Shrinks the coin to a tenth of its size, then tweens it back to full scale linearly over one
	/// second.
	/// </summary>
	public void ScaleUp()
	{
		PlayShineEffect();
		base.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 1f, "easetype", iTween.EaseType.linear));
	}
}
