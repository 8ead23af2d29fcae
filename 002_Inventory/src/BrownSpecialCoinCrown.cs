/*
 * Handles the crown coin of the special stage, which carries a jackpot letter and a unique key.
 * The key is written by Save and restored by Loaded through SerializeCoin.uniqueKey, so a coin
 * restored from a save reports the same key. Falling off the side records the dropped letter in
 * GameSave. Landing in the centre plays a sound, hands key and letter to the
 * JackpotLetterGetController on GPBaseMain and logs the gain.
 */
using UnityEngine;

/// <summary>
/// 브라운 특별스테이지 왕관 코인
/// 중앙으로 떨어지면 잭팟 문자 획득 처리, 옆으로 떨어지면 드롭 정보 저장
/// </summary>
public class BrownSpecialCoinCrown : CoinBase
{
    public long key;
    public SolreVel.JackpotAlphabetType letterId = SolreVel.JackpotAlphabetType.Coin_JackpotLetter_Crown;
    
	protected override void Awake()
	{
		coinType = SolreVel.CoinType.O_Coin_BrownSpecialCrown;
	}

    public override void Loaded(SerializeCoin serialize)
    {
		base.Loaded(serialize);

        key = serialize.uniqueKey;
    }

    public override void Save(SerializeCoin serialize)
    {
        base.Save(serialize);

        serialize.uniqueKey = key;
    }

    public override void PostDropSideOut()
    {
		base.PostDropSideOut();
		
        GameSave.Instance.AddDropJackpotLetter(key, (int)letterId);
    }

	public override void PostDropInCenter(bool inBasket)
    {
		base.PostDropInCenter(inBasket);

        SoundDefine.Play(SoundDefine.SoundId.UI_Jewel);

        JackpotLetterGetController controller = GPBaseMain.Instance.GetComponent<JackpotLetterGetController>();
        if (controller != null)
        {
            controller.PushGetJackpot(key, letterId);
        }
        else
        {
			OcDebug.LogWarning("JackpotLetterGetController is not GetComponent!");
		}

        GlobalService.Instance.GameStateLog.AddGameStateObtainJackpotLetter(letterId);
    }

    /// <summary>
    /// Empty override, so no score effect is shown when this coin is collected.
    /// </summary>
    protected override void PlayGetScoreEffect(int coinGetScore)
    {
    }

    /// <summary>
    /// firstId is cast directly to JackpotAlphabetType, so callers must pass a valid enum value.
    /// </summary>
    public void SetLetter(long itemKey, int firstId, int secondId = -1)
    {
        key = itemKey;
        letterId = (SolreVel.JackpotAlphabetType)firstId;
    }
}
