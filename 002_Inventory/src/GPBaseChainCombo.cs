/*
 * Drives a three-slot chain combo strip from a 1-based entry table built from the ChainChipReward
 * sheet. Each combo number from 1 to 50 gets a coin entry, followed by a reward entry when the
 * sheet lists it. SwapChainCombo moves the next index past non-coin entries and tweens the slots.
 * SwapComplete is the iTween callback: it moves the current index forward by one, resets and
 * redraws the slots, then either spawns a new chain coin or grants the reward entry. After a
 * reward it schedules AfterItemTerm to swap again. Both indices wrap to 1 after the last entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SolreVel;

public class GPBaseChainCombo : MonoBehaviour
{
    private const float mSwapTime = 0.3f;
	private const int mMaxChainComboCount = 50;
	/// <summary>
	/// SetChainComboSetPos and the reset methods index slots 0 to 2, so both arrays need three
	/// assigned objects.
	/// </summary>
	public GameObject[] mChainComboPosSet = new GameObject[ 3 ];
	public GameObject[] mChainComboScaleSet = new GameObject[ 3 ];
	
	private Vector3[] mChainComboSetPos = new Vector3[ 3 ];
    /// <summary>
    /// 1-based key into mChainItemDictionary for the entry shown in the front slot.
    /// </summary>
    protected int mCurChainComboCount;   
	
	/// <summary>
	/// Maps a combo number listed in the sheet to that row's Value, used as the reward count.
	/// </summary>
	private Dictionary<int,int> mChainItemPosList;
	/// <summary>
	/// Keys run 1 to Count without gaps; coin entries come first, each followed by its reward entry
	/// when one exists.
	/// </summary>
	protected Dictionary<int, ChainIdNamePair> mChainItemDictionary;

	private GameObject mChainComboGetEffect;
	private UILabel mChainComboGetLabel;
    private UILabel mChainComboDistrictionMent;
    
    private int nextChainComboCount;

	protected struct ChainIdNamePair
    {
        public int id;
		// chainComboItemRewardSheet のキー "value" の値
		public int rewardCount;
        public string name;
    };
	
	/// <summary>
	/// Passed to ProcessReward as the clear count for every reward type.
	/// </summary>
	protected static int ClearBonusCount = 5;
	/// <summary>
	/// チェインコンボの最大数を返す
	/// </summary>
	/// <returns>The max chain coin count.</returns>
	public static int GetMaxChainCoinCount()
	{
		return mMaxChainComboCount;
	}

	public int NextChainCombo
	{
        get { return nextChainComboCount; }
    }

	public void GetChainRewardObject(long historyId, ChainComboFeverRewardId chainComboRewardId)
	{
		DORTERIOReceiveChainFeverReward.Request(historyId, chainComboRewardId, (res) =>
        {
			if (res.dozerResult.IsError()) {
				return;
			}
			
			// MasterData is Updated.
			GlobalService.Instance.Goods.SetItemList(res.userItemList);
		});
	}
	
	void Awake()
	{
        // Tables are built in this order because FillChainItemDictionary reads mChainItemPosList.
        nextChainComboCount = mCurChainComboCount = 1;
		FillCahinItemPosList();
		FillChainItemDictionary();
		
		SetChainComboSetPos();
		
		mChainComboGetEffect = GameObject.Find("U_mainChainComboGet");
		// These lookups assume both objects exist in the scene when Awake runs.
		mChainComboGetLabel = mChainComboGetEffect.transform.FindChild("label_comboPoint").gameObject.GetComponent<UILabel>();
        mChainComboDistrictionMent = GameObject.Find("chainCoinPanelLock").transform.FindChild("Label").gameObject.GetComponent<UILabel>();
		mChainComboGetEffect.SetActive(false);
	}
	
	void Start()
	{
        SetChainComboLevelDistriction();
	}

    public void SetChainComboLevelDistriction()
    {
        SetChainComboActive(true);
        mChainComboDistrictionMent.gameObject.SetActive(false);
		SetChainCombo();
    }
	
	public void SetChainComboActive(bool isEnable)
    {
		for(int i = 0; i < mChainComboScaleSet.Length; ++i)
        {
            mChainComboScaleSet[i].SetActive(isEnable);
        }
    }

    /// <summary>
    /// For a reward entry the id is the combo number it follows, not a separate number.
    /// </summary>
    public int GetChainCoinID()
    {
        return mChainItemDictionary[mCurChainComboCount].id;
    }

    public int GetNextChainCoinID()
    {
        return mChainItemDictionary[nextChainComboCount].id;
    }
	
	/// <summary>
	/// Only chain_coinN entries count as coins; the three reward names return false.
	/// </summary>
	protected bool IsCoin(ChainIdNamePair pair)
    {
		if(pair.name == "chain_combo_chip" ||	
		   pair.name == "chain_combo_coin" ||
		   pair.name == "chain_combo_clear")
        {
            return false;
        }
        return true;
    }

	protected RewardType GetRewardType(ChainIdNamePair pair)
	{
		if(pair.name == "chain_combo_chip"){ 
            return RewardType.ChainComboChip; 
		}
		else if( pair.name == "chain_combo_coin"){ 
			return RewardType.ChainComboCoin; 
		}
		else if( pair.name == "chain_combo_clear"){
			return RewardType.ChainComboClear; 
        }

        return RewardType.Null;
	}
	
	private void FillCahinItemPosList()
	{
		mChainItemPosList = new Dictionary<int, int>();
		
		int dataMapLength = DontDestroy_Set.GetDataMap().GetDataLength("ChainChipReward");	//シートデータの行をかく
        int chainChip = 0;
        int val = 0;
		// Reads sheet rows 1 to length; a repeated ChainChip value would make Add throw.
		for( int i = 1; i < dataMapLength + 1; i++ )
		{
			chainChip = DontDestroy_Set.GetDataMap().GetIntData("ChainChipReward", "ChainChip", i);
			val =  DontDestroy_Set.GetDataMap().GetIntData("ChainChipReward", "Value", i);
			mChainItemPosList.Add(chainChip, val);
		}
	}
	
	private void FillChainItemDictionary()
	{
		mChainItemDictionary = new Dictionary<int, ChainIdNamePair>();
		ChainIdNamePair dPair = new ChainIdNamePair();
		int i = 0;
		// Example: if the sheet lists combos 10 and 20, keys 1 to 10 are coins 1 to 10, key 11 is
		// the chip for 10, keys 12 to 21 are coins 11 to 20, and key 22 is the chip for 20.
		for(int j = 0; j < mMaxChainComboCount; j++)
        {
			i++;
			dPair.id = j + 1;
			// dPair is reused across coin entries, so a coin entry keeps the rewardCount of the
			// last reward entry; SwapComplete reads rewardCount only for reward entries.
			dPair.name = "chain_coin" + (j + 1);
			mChainItemDictionary.Add(i, dPair);
			if (mChainItemPosList.ContainsKey(j + 1))
            {
				i++;
				dPair = new ChainIdNamePair();
				dPair.id = j + 1;
                // True for multiples of ten, which get the chip reward; other listed combos get
                // the coin reward, and combo 50 gets the clear reward.
                bool isEven = ((j + 1) % 10 == 0);
                // 最終コンボ時の処理
				if(dPair.id == mMaxChainComboCount)
                {
					dPair.name = "chain_combo_clear";
				}
                else
                {
                    if (isEven)
                    {
                        dPair.name = "chain_combo_chip";
                    }
                    else
                    {
                        dPair.name = "chain_combo_coin";
                    }
                }
				dPair.rewardCount = mChainItemPosList[j + 1];
				mChainItemDictionary.Add(i, dPair);
			}
		}
	}
	
	private void SetChainComboSetPos()
	{
		for(int i = 0; i < 3; i++)
        {
			mChainComboSetPos[i] = mChainComboPosSet[i].transform.localPosition;
		}
	}
	
	private void SetChainCombo()
	{
		for(int i = 0; i < mChainComboPosSet.Length; i++)
		{
			// The slots show the current entry and the next two, wrapping; for example, with 55
			// entries and current 54, the slots show keys 54, 55 and 1.
			int index = mCurChainComboCount + i;
			if(index > mChainItemDictionary.Count)
            {
                index -= mChainItemDictionary.Count;
            }
			
			ChainIdNamePair pair = mChainItemDictionary[index];
			
			UISprite spr = GameUtility.FindRecursively<UISprite>(mChainComboScaleSet[i].transform, "Sprite (ChainComboCoin)");
			UISprite sprd = GameUtility.FindRecursively<UISprite>(mChainComboScaleSet[i].transform, "Sprite (chain_shadow)");
			UILabel labelComboCount = GameUtility.FindRecursively<UILabel>(mChainComboScaleSet[i].transform, "Label (ChainComboCount)");
			
			// Slot 0 gets depths 8 and 7, slot 1 gets 6 and 5, and slot 2 gets 4 and 3, so the
			// front slot draws on top.
			spr.depth = 8 - (i*2);
			sprd.depth = 8 - (i*2+1);
			
			if(IsCoin(pair))
			{
				
				//必ずラベルを持つ場合
				labelComboCount.gameObject.SetActive(true);
				labelComboCount.text = pair.id.ToString();
				labelComboCount.depth = spr.depth + 1;
                spr.spriteName = string.Format("chaincombo_{0:00}", ((pair.id - 1) / 10) + 1);
				spr.MakePixelPerfect();
			}
			else
            {
				//必ず持たない場合
				labelComboCount.gameObject.SetActive(false);
				spr.spriteName = pair.name;
				// The clear entry reuses the chip sprite; every reward sprite is then enlarged 1.7
				// times after MakePixelPerfect.
				if(pair.name == "chain_combo_clear")
                {
					spr.spriteName = "chain_combo_chip";
				}
				spr.MakePixelPerfect();
				spr.transform.localScale = spr.transform.localScale * 1.7f;
			}			
		}
	}
	
	IEnumerator ShowChainComboEffect()
	{
		mChainComboGetEffect.SetActive(true);
		mChainComboGetLabel.text = mChainItemDictionary[mCurChainComboCount].id.ToString();
		yield return new WaitForSeconds(1f);
		mChainComboGetEffect.SetActive(false);
	}

	public void SwapChainCombo()
	{
        // The next index moves before the tweens, while the effect below still reads the current
        // entry, which SwapComplete has not yet advanced.
        IncreaseNextChainComboCount();
		// No get effect is shown for an entry whose id is a multiple of five.
		if(mChainItemDictionary[mCurChainComboCount].id % 5 != 0)
		{
			StartCoroutine(ShowChainComboEffect());
		}
		
		// The three target scales, 0.01, 1 and 0.7, make slot 1 look like the new front slot.
		// SwapComplete then resets the scales and redraws the content one entry further on.
		iTween.ScaleTo(mChainComboScaleSet[0],
		               iTween.Hash
		               (		"x", 0.01f
			            ,		  "y", 0.01f
				        ,		      "time", mSwapTime
					    ,		       "easetype", iTween.EaseType.linear));
		
		iTween.ScaleTo(mChainComboScaleSet[1],
		               iTween.Hash
		               (		"x", 1f
			            ,		  "y", 1f
				        ,		      "time", mSwapTime
					    ,		       "easetype", iTween.EaseType.linear));
		
		iTween.ScaleTo(mChainComboScaleSet[2],
		               iTween.Hash
		               (		"x", 0.7f
			            ,		  "y", 0.7f
				        ,		      "time", mSwapTime
					    ,		       "easetype", iTween.EaseType.linear));
		
		// Slot 0 slides left by the gap between slots, and slot 1 slides into slot 0's place; only
		// slot 1's tween sets oncomplete, so SwapComplete runs once per swap.
		float dist = mChainComboSetPos[1].x - mChainComboSetPos[0].x;
		iTween.MoveTo(mChainComboPosSet[0],
		              iTween.Hash
		              (		"x", mChainComboSetPos[0].x - dist
			           ,		   "islocal", true
				       ,		   "time", mSwapTime
					   ,		   "easetype", iTween.EaseType.linear));
		
		iTween.MoveTo(mChainComboPosSet[1],
		              iTween.Hash
		              (		"x", mChainComboSetPos[0].x
			           ,		   "islocal", true
				       ,		   "time", mSwapTime
				       ,		   "easetype", iTween.EaseType.linear
				       ,		   "oncomplete", "SwapComplete"
				       ,		   "oncompletetarget", this.gameObject));
		SoundDefine.Play(SoundDefine.SoundId.UI_Chain);			//SE再生
	}
	
	protected virtual void SwapComplete()
	{
		// The log records the id of the entry being left, because the index is advanced only on
		// the next line.
		GlobalService.Instance.GameStateLog.AddGameStateChangeChainCombo(GetChainCoinID());
		IncreaseChainComboCount();
		ResetChainComboScale();
		ResetChainComboPos();
		SetChainCombo();
		// This tests the entry now in front after the increment, so landing on a reward entry
		// grants it instead of spawning a coin.
		if(IsCoin(mChainItemDictionary[mCurChainComboCount]))
		{
			MakeChainCoin();
		}
		else
		{
			int rewardChainCombo = mChainItemDictionary[ mCurChainComboCount ].id;
			int rewardCount = mChainItemDictionary[ mCurChainComboCount ].rewardCount;
			int rewardClearCount = ClearBonusCount;
			RewardType rewardType = GetRewardType(mChainItemDictionary[ mCurChainComboCount ]);

			switch (rewardType)
			{
			case RewardType.ChainComboChip:		// チェインチップ
				NormalStageController.ChildInstance.gamePlay_ChainComboPopup.ComboRewardOn(GPBaseParcialPopup.ParcialContentsType.ChainComboChip,
					rewardChainCombo, rewardCount);
				break;

			case RewardType.ChainComboCoin:	// コメ
				NormalStageController.ChildInstance.gamePlay_ChainComboPopup.ComboRewardOn(GPBaseParcialPopup.ParcialContentsType.ChainComboShower,
					rewardChainCombo, rewardCount);
				break;

			case RewardType.ChainComboClear:	// ボーナス
				NormalStageController.ChildInstance.gamePlay_ChainComboPopup.ComboRewardOn(GPBaseParcialPopup.ParcialContentsType.ChainComboClearBonus,
					rewardChainCombo, rewardCount);
				break;

			default:
				break;
			}
			
			// リザルトに加算する
			GPBaseMain.Instance.ProcessReward( rewardType, rewardCount, rewardClearCount );

			// 報酬の後、次のコンボへ進める
			GameUtility.StartSafeCoroutine( this, AfterItemTerm() );

			// The game is saved before the short-goal request; the fever rewards below arrive only
			// if the response is not an error.
			GameSave.Instance.Save();
			DORTERIOShortGoalReward.Request(GlobalService.Instance.CurrentGameId, rewardChainCombo, (res) =>
			{
				if (res.dozerResult.IsError()) {
					return;
				}
				
				// During a capsule fever event, the prize in the response is spawned as a capsule
				// coin carrying its prize id and item key.
				if ( GlobalService.Instance.SaleBonusMgr.IsCapsuleFeverEvent( GlobalService.Instance.CurrentGameId ) && res.prize != null )
				{	//ガチャイベントのフィーバー機能
					GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(CoinType.O_Coin_Capsule
					                                                             ,res.prize.prizeId
					                                                             ,res.prize.itemKey);
				}
				
				if(GlobalService.Instance.SaleBonusMgr.IsChainComboFeverEvent(GlobalService.Instance.CurrentGameId)){
					if(res.chainComboFeverReward != null){
						//コインシャワーを降らせる
						GPBaseMain.Instance.gamePlay_CoinShower.StartShortGoalRewardShower(res.chainComboFeverReward
						                                                                   ,GlobalService.Instance.SaleBonusMgr.ChainEventInfoList);
					}
					
					if(res.chainComboRewardLetter != null)
					{
						//電報を表示する
						GPBaseMain.Instance.gamePlay_CoinShower.AddJackpotShowerList(res.chainComboRewardLetter);
						GPBaseMain.Instance.gamePlay_CoinShower.PlayJackpotShower();
					}
					
				}
				
				if (GameUtility.IsNotNull(res.sallyGiftDropList)) {
					NormalStageController.ChildInstance.PlaySallyGift(res.sallyGiftDropList);
				}
			});
		}
	}
	
	protected IEnumerator AfterItemTerm()
	{
        yield return new WaitForSeconds(1f);
		// Setting the next index back to the reward entry means IncreaseNextChainComboCount moves
		// it onto the coin that follows.
		nextChainComboCount = mCurChainComboCount;
		SwapChainCombo();
	}
	
	private void ResetChainComboScale()
	{
		// Resting layout: front slot at full size, next slot at 0.7, and the third slot almost
		// invisible at 0.01.
		mChainComboScaleSet[0].transform.localScale = new Vector3(1, 1, 1);
		mChainComboScaleSet[1].transform.localScale = new Vector3(0.7f, 0.7f, 1);
		mChainComboScaleSet[2].transform.localScale = new Vector3(0.01f, 0.01f, 1);
	}
	
	private void ResetChainComboPos()
	{
		mChainComboPosSet[0].transform.localPosition = mChainComboSetPos[0];
		mChainComboPosSet[1].transform.localPosition = mChainComboSetPos[1];
		mChainComboPosSet[2].transform.localPosition = mChainComboSetPos[2];
	}

    private void IncreaseNextChainComboCount()
    {
        // On the last key the index wraps to 0 and then becomes 1; the recursion keeps stepping
        // until it lands on a coin entry.
        if(mChainItemDictionary.Count == nextChainComboCount)
        {
            nextChainComboCount = 0;
        }
        nextChainComboCount++;
		if(IsCoin(mChainItemDictionary[nextChainComboCount]) == false)
        {
            IncreaseNextChainComboCount();
        }
    }
	
	private void IncreaseChainComboCount()
	{
        if(mChainItemDictionary.Count == mCurChainComboCount)
        {
            mCurChainComboCount = 0;
        }
		mCurChainComboCount++;
	}

	public virtual void ResetChainCombo()
	{
		// Saves game state before both indices return to 1 and a fresh chain coin is spawned.
		GPBaseMain.Instance.SaveGameState();
		nextChainComboCount = mCurChainComboCount = 1;
		ResetChainComboPos();
		ResetChainComboScale();
		SetChainCombo();
		MakeChainCoin();
	}

	public void LoadChainCombo( int combo )
	{
		// Values below 1, and values equal to or above the entry count, fall back to 1, so a
		// loaded combo never points at the final key.
		if( combo < 1 || combo >= mChainItemDictionary.Count ){
			combo = 1;
		}
		mCurChainComboCount = combo;
		nextChainComboCount = combo;
		ResetChainComboPos();
		ResetChainComboScale();
		SetChainCombo();
	}
	
	public static void MakeChainCoin()
	{
		// Chain coins already on the plate are removed before a new one is queued with prize id -1
		// and key 0.
		GPBaseMain.Instance.dozerPlate.RemoveCoin(CoinType.O_Coin_Chain);
		GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(CoinType.O_Coin_Chain, -1, 0);
	}
}
