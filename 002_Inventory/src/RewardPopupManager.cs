/*
 * Drives a three-box reward pick popup. ClickRewardBoxOn resets the boxes and shows the box view.
 * A Click_Reward_* handler then marks one box and asks the server for the quest reward of
 * missionId. SettingReward stores that reward in the shared rewardItemData, adds it to the
 * player's goods and starts RewardOpenAni to reveal it in the chosen box. selectBox is the shared
 * pick state: NONE while a box can be tapped, otherwise the index of the picked box. ClickOK,
 * ClickRewardOK and ClickRewardBoxOff all end in RewardPopupOff, which hides the views,
 * deactivates the popup and resumes the game.
 */
using UnityEngine;
using System.Collections;

public class RewardPopupManager : MonoBehaviour {
	
	/// <summary>
	/// LEFT, CENTER and RIGHT are cast to int and used as indexes into transPresentBox and in the
	/// Box_ and U_btn_Present_0 child names, so they must stay 0, 1 and 2; NONE (-1) means no box
	/// is picked and must be checked before any such index.
	/// </summary>
	enum eSelectBox : int {
		NONE = -1,
		LEFT = 0,
		CENTER,
		RIGHT,
	}
	
	/// <summary>
	/// Set by the Click_Reward_* handlers; it goes back to NONE when the popup is reopened or the
	/// reward request fails, and while it is not NONE further box taps are ignored.
	/// </summary>
	eSelectBox selectBox = eSelectBox.NONE;
	
	
	GameObject goReward;
	GameObject goRewardBox;
	GameObject goRewardInfo;
	GameObject goRewardLight;
	GameObject goRewardBoxShine;
	GameObject goRewardBg;
	GameObject goNoRewardBg;
	
	/// <summary>
	/// Filled by ClickRewardBoxOn, not by Awake, so the box handlers and RewardOpenAni need
	/// ClickRewardBoxOn to have run first; BoxPosition keeps each box's world position at that
	/// moment so OnRewardAni can restore it.
	/// </summary>
	Transform[ ] transPresentBox;
    Vector3[ ] BoxPosition;
	
    /// <summary>
    /// Format pattern for the button child of each box; index i gives U_btn_Present_00 through
    /// U_btn_Present_02.
    /// </summary>
    string presentStr = "U_btn_Present_0{0}";
	
    int missionId;

	/// <summary>
	/// Reused across rewards: created on the first SettingReward and updated in place after that.
	/// </summary>
	ItemData rewardItemData;
	
	/// <summary>
	/// Child objects are looked up by name, so each named child must exist or the .gameObject
	/// access throws; everything starts hidden except the shine panel, whose two effect children
	/// are hidden instead.
	/// </summary>
	void Awake() {
		goReward = transform.FindChild("Reward").gameObject;
		goRewardBox = transform.FindChild("RewardPresentBox").gameObject;
		goRewardInfo = transform.FindChild("Info").gameObject;
		goRewardInfo.SetActive(false);
		
		goReward.SetActive(false);
		goRewardBox.SetActive(false);
		
		goRewardBg = goRewardBox.transform.FindChild("RewardBg").gameObject;
		goNoRewardBg = goRewardBox.transform.FindChild("NoRewardBg").gameObject;
		
		transPresentBox = new Transform[3];
		BoxPosition = new Vector3[3];
		
		GameObject rewardBoxShinePanel = transform.FindChild("rewardbox shine Panel").gameObject;
		rewardBoxShinePanel.SetActive(true);
		
		goRewardLight = rewardBoxShinePanel.transform.FindChild("TK_rewardboxLight").gameObject;
		goRewardLight.SetActive(false);
		
		goRewardBoxShine = rewardBoxShinePanel.transform.FindChild("E_rewardboxShine").gameObject;
		goRewardBoxShine.SetActive(false);
		
		selectBox = eSelectBox.NONE;
	}

	void OnEnable() {
		
	}	
	
	/// <summary>
	/// 보상 확률 표시
	/// </summary>
	public void ClickRewardInfo() {
		goRewardInfo.SetActive(true);
	}

	/// <summary>
	/// 보상 창 띄우기
	/// </summary>
	public void ClickRewardBoxOn() {
		
		string presentStr = "U_btn_Present_0{0}";
		
        Transform transform1 = transform.FindChild("RewardPresentBox");
		
        // Each Box_i needs a U_btn_Present_0i child with a U_box sprite, plus a reward child;
        // resetting the sprite to the unopened look, hiding reward and showing the button undoes a
        // previous reveal so the popup can be opened again.
        for (int i = 0 ; i < 3 ; ++i) {
            transPresentBox[i] = transform1.FindChild(string.Format("Box_{0}" , i));
            // Positions are captured here, after any earlier move, as the restore points used by
            // OnRewardAni.
            BoxPosition[i] = transPresentBox[i].position;

            transPresentBox[i].FindChild(string.Format(presentStr , i)).FindChild("U_box").GetComponent<UISlicedSprite>().spriteName = "mission_popup_box_01";
			transPresentBox[i].FindChild("reward").gameObject.SetActive(false);
			transPresentBox[i].FindChild(string.Format(presentStr , i)).gameObject.SetActive(true);
        }
		
		goRewardLight.SetActive(false);
		// Clearing the pick before the boxes are shown lets the next tap through the
		// Click_Reward_* guards.
		selectBox = eSelectBox.NONE;
		
		OnRewardBox(true);
	}
	
	/// <summary>
	/// 보상 창 끄기
	/// </summary>
	public void ClickRewardBoxOff() {
		if(SingletonMonoBehaviour<AudioController>.Instance != null) {
			
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		}
		
		RewardPopupOff();
	}

    // 팝업 끄기
    void RewardPopupOff()
    {
        // Deactivating this GameObject also stops a RewardOpenAni still running on it, so closing
        // early leaves the reveal unfinished; the game resumes only after the popup is hidden.
        BlockButtonController.UnBlock();
		
		goRewardBox.SetActive(false);
		goReward.SetActive(false);
		
		gameObject.SetActive(false);
		
		GPBaseGamePause.TryGameResume();
    }
	
	/// <summary>
	/// true shows the box view with NoRewardBg and hides the reward view and RewardBg; false swaps
	/// all four. RewardOpenAni later turns RewardBg on and NoRewardBg off without switching the
	/// views.
	/// </summary>
	public void OnRewardBox(bool bValue) {
		
		goRewardBox.SetActive(bValue);
		goReward.SetActive(!bValue);

		goRewardBg.SetActive(!bValue);
		goNoRewardBg.SetActive(bValue);
	}
	
	// 티끌모아 태산 보상 팝업 scene 열기
    System.Collections.IEnumerator RewardOpenAni(bool bValue)
    {

        // Reveal sequence: 0.5 s, then the light animation, then another 0.5 s before the shine is
        // hidden and the background is switched, about 1 s in all.
        yield return new WaitForSeconds(0.5f);

        goRewardLight.SetActive(true);
        goRewardLight.GetComponent<tk2dAnimatedSprite>().Play();

        yield return new WaitForSeconds(0.5f);

        goRewardBoxShine.SetActive(false);

        goRewardBg.SetActive(true);
        goNoRewardBg.SetActive(false);

        // The item display is filled only when a box was picked and a reward was stored; otherwise
        // only the background changes.
        if(selectBox != eSelectBox.NONE && !GameUtility.IsNull(rewardItemData)) {
			
			transPresentBox[(int)selectBox].FindChild("reward").gameObject.SetActive(true);

			UISprite itemSprite = transPresentBox[(int)selectBox].FindChild("reward").FindChild("itemInven").GetComponent<UISprite>();
			UILabel itemAmountLabel = transPresentBox[(int)selectBox].FindChild("reward").FindChild("Label_explain").GetComponent<UILabel>();

			// MakePixelPerfect resets the sprite to its native size and the scale is then
			// multiplied by 1.3 on x and y, e.g. 100x60 becomes 130x78; scaling first would be
			// undone, so the order matters.
			itemSprite.spriteName = GetFileName(rewardItemData.itemId);
			itemSprite.MakePixelPerfect();
			itemSprite.transform.localScale = new Vector3(itemSprite.transform.localScale.x * 1.3f,
				                                              itemSprite.transform.localScale.y * 1.3f,
				                                              itemSprite.transform.localScale.z);
			// Shown as "x " followed by the amount, e.g. "x 300".
			itemAmountLabel.text = "x " + rewardItemData.GetAmount();
			
			// Hiding the picked box's button leaves only the reward contents visible in that slot.
			transPresentBox[(int)selectBox].FindChild(string.Format(presentStr, (int)selectBox)).gameObject.SetActive(false);

			GameObject itemBackLight = transPresentBox[(int)selectBox].FindChild("reward").FindChild("itemBack").gameObject;
			// Spins the itemBack light around z in an endless loop; nothing in this class stops
			// it.
			iTween.RotateBy(itemBackLight, iTween.Hash("z", 180.0f, "speed", 10, "looptype", iTween.LoopType.loop));
		}
    }
	
	/// <summary>
	/// Maps an item id to a sprite name: two ids have fixed names and four are read from the data
	/// map's ItemFunction/Item entries; any other id leaves fileName as string.Empty.
	/// </summary>
	string GetFileName(int itemId) {
		
		string fileName = string.Empty;
		
		switch ((SolreVel.EItemNum) itemId) {
			
			case SolreVel.EItemNum.GameMoney:
				
				fileName = "GoldBean";
				break;
				
			case SolreVel.EItemNum.Coin:
				
				fileName = "medal_300";
				break;
				
			case SolreVel.EItemNum.Wall15:

				fileName = DontDestroy_Set.GetDataMap().GetStrData("ItemFunction", "Item", 1);
				break;
				
			case SolreVel.EItemNum.Double30Sec:

				fileName = DontDestroy_Set.GetDataMap().GetStrData("ItemFunction", "Item", 3);
				break;
				
			case SolreVel.EItemNum.StartReel30Sec:

				fileName = DontDestroy_Set.GetDataMap().GetStrData("ItemFunction", "Item", 2);
				break;
				
			case SolreVel.EItemNum.Basket:

				fileName = DontDestroy_Set.GetDataMap().GetStrData("ItemFunction", "Item", 4);
				break;
				
		}
		
		return fileName;
	}
	
	/// <summary>
	/// Runs the reveal as a coroutine so the waits in RewardOpenAni do not block the caller.
	/// </summary>
	public void OnReward(bool bValue) {
		StartCoroutine(RewardOpenAni(bValue));
    }


    /// <summary>
    /// 보상받기 버튼 클릭시 바로 해당 창 닫기
    /// </summary>
	public void ClickRewardOpen() {
		
		if(SingletonMonoBehaviour<AudioController>.Instance != null) {
			
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		}
		
		// On an error or an empty reward no reward is added and the box stays highlighted; the pick
		// is released so a box can be tapped again.
		DORTERIOGetQuestReward.Request(missionId, (ResGetQuestReward res) => {
			
			if(res.dozerResult.IsError()) {
				selectBox = eSelectBox.NONE;
				return ;
			}
			
			if(GameUtility.IsNull(res.questReward)) {
				selectBox = eSelectBox.NONE;
				return ;
			}
			
			// Only a successful, non-null reward gets here, and selectBox stays set, so further
			// taps stay blocked until the popup is reopened.
			SettingReward(res.questReward);
		});
	}
	
	public void SettingReward(QuestReward questReward) {
		
		if(rewardItemData == null) {
			
			rewardItemData = new ItemData(questReward.itemId, questReward.amount);
		}
		else {
			
			rewardItemData.itemId = questReward.itemId;
			rewardItemData.SetAmount(questReward.amount);
		}
		
		// The reward is added to goods before the animation starts, so closing the popup early
		// still keeps it.
		GlobalService.Instance.Goods.AddItem(rewardItemData);
		
		OnReward(true);
	}

    /// <summary>
    /// Waits time, switches the box now at the center slot's x (BoxPosition[1].x) to the opened
    /// sprite, waits 2 * time, puts every box back at its captured position and starts the reveal;
    /// with time 0.5 the waits are 0.5 s and then 1 s.
    /// </summary>
    System.Collections.IEnumerator OnRewardAni(float time)
    {
        yield return new WaitForSeconds(time);

        string presentStr = "U_btn_Present_0{0}";

        for (int i = 0; i < 3; ++i) {

            // Only the first box whose x exactly equals the stored center x is changed.
            if (transPresentBox[i].position.x == BoxPosition[1].x) {
                transPresentBox[i].FindChild(string.Format(presentStr, i)).FindChild("U_box").GetComponent<UISlicedSprite>().spriteName = "mission_popup_box_02";
                break;
            }
        }

        yield return new WaitForSeconds(time * 2.0f);

        for (int i = 0; i < 3; ++i) {
            transPresentBox[i].position = BoxPosition[i];
        }

        OnReward(true);
    }
	
	public void Click_Reward_Left() {
        // The first tap wins: later taps on any box return here until selectBox is NONE again.
        if (selectBox != eSelectBox.NONE) {
            return;
        }

        transPresentBox[0].FindChild(string.Format(presentStr, 0)).FindChild("U_box").GetComponent<UISlicedSprite>().spriteName = "mission_popup_box_02";

        goRewardBoxShine.SetActive(true);
		// Only x follows the picked box; the shine keeps its own y and z.
		goRewardBoxShine.transform.position = new Vector3(transPresentBox[0].position.x, 
			                                              goRewardBoxShine.transform.position.y,
			                                              goRewardBoxShine.transform.position.z);
		
        selectBox = eSelectBox.LEFT;
        // selectBox is set before the request so the reply path and RewardOpenAni know which box
        // to fill.
        ClickRewardOpen();
    }

    /// <summary>
    /// Same steps as Click_Reward_Left, for index 1.
    /// </summary>
    public void Click_Reward_Center()
	{
        if (selectBox != eSelectBox.NONE) {
            return;
        }
        transPresentBox[1].FindChild(string.Format(presentStr, 1)).FindChild("U_box").GetComponent<UISlicedSprite>().spriteName = "mission_popup_box_02";

        goRewardBoxShine.SetActive(true);
		goRewardBoxShine.transform.position = new Vector3(transPresentBox[1].position.x, 
			                                              goRewardBoxShine.transform.position.y,
			                                              goRewardBoxShine.transform.position.z);
		
        selectBox = eSelectBox.CENTER;
        ClickRewardOpen();
    }

    /// <summary>
    /// Same steps as Click_Reward_Left, for index 2.
    /// </summary>
    public void Click_Reward_Right()
	{
        if (selectBox != eSelectBox.NONE) {
            return;
        }
        transPresentBox[2].FindChild(string.Format(presentStr, 2)).FindChild("U_box").GetComponent<UISlicedSprite>().spriteName = "mission_popup_box_02";
		
        goRewardBoxShine.SetActive(true);
		goRewardBoxShine.transform.position = new Vector3(transPresentBox[2].position.x, 
			                                              goRewardBoxShine.transform.position.y,
			                                              goRewardBoxShine.transform.position.z);
		
        selectBox = eSelectBox.RIGHT;
        ClickRewardOpen();
    }

	/// <summary>
	/// 티끌 모아 태산 팝업 OK 버튼 클릭
	/// </summary>
    public void ClickOK()
    {
		if(SingletonMonoBehaviour<AudioController>.Instance != null) {
			
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		}
		
		RewardPopupOff();
    }

    /// <summary>
    /// Closes the popup through ClickOK, then resets the GlobalBtnManager count and, in game mode
    /// only, syncs coins and chips through GPBaseMain.
    /// </summary>
    public void ClickRewardOK()
    {
        ClickOK();
		
		GlobalBtnManager.Instance.ResetNum();

        if (AppEnvironment.Instance.IsGameMode() == true) {

            GPBaseMain.Instance.SyncCoinAndChip();
        }
    }
}
