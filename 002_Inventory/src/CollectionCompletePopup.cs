/*
 * Shows the completion popup for a character's stamp card and then flies its reward to the stage
 * UI. OpenManual marks the card rewarded, fills sprites and the explanation text by game and card
 * index, and starts OpenStateCoroutine, which reveals the OK and share buttons after a shine. Both
 * buttons lead to OnCloseStampComp, which reads the card index stored by OpenManual. In game mode
 * it starts one of two fly-away coroutines; otherwise it just closes the popup. Only card indices
 * 0 and 1 get reward content here.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 수집품 완성 팝업 코드
/// </summary>
public class CollectionCompletePopup : MonoBehaviour
{
	/// <summary>
	/// Flight time in seconds that both fly-away coroutines pass to AddBezier and then wait out
	/// before playing the arrival sound.
	/// </summary>
	private const float eventTime = 0.6f;
	private UIButtonMessage okBtnMsg;
	private UIButtonMessage shareBtnMsg;
	private SolreVel.GameID selectedGameId;
	private int selectCardIndex;

	/// <summary>
	/// 수집 스탬프 클릭 시 팝업
	/// </summary>
	public void OpenManual(SolreVel.GameID gameId, int cardIndex = 0)
	{
		// 캐릭터 수집품 보상 시
		
		this.selectedGameId = gameId;
		// Stored for OnCloseStampComp, which runs later from a button message and picks the
		// closing coroutine from this index.
		this.selectCardIndex = cardIndex;

		this.okBtnMsg = GameUtility.FindRecursively<UIButtonMessage>(this.transform, "Button (Ok)");
		this.shareBtnMsg = GameUtility.FindRecursively<UIButtonMessage>(this.transform, "Button (Share)");


		// 이건 어차피 두번 못받으니까 보험성으로 확실하게 시작 부분에서 결과 기록해 줌.
		CollectionMachine collectionMachine = GlobalService.Instance.Collection.MachineDic[gameId];
		// Set before any UI work so the reward cannot be granted twice. After this,
		// CollectionMachine.IsFirstCompleteCollection reports false for this card. GetStampCard
		// returns null for an index outside the machine's cards.
		collectionMachine.GetStampCard(cardIndex).IsRewarded = true;

		// 완성 멘트는 캐릭터 종류마다 다른 로컬라이즈 파트의 완성 공통 멘트 + 보상 멘트
		string rawStr = MessageStr.GetCollectionCompleteComment(this.selectedGameId, cardIndex);

		// The enum name is concatenated into the name; for example, Brown gives
		// "Atlas_BrownPopup".
		string contentBgAtlasName = "Atlas_" + this.selectedGameId + "Popup";

		GameObject contentBgAtlasObj = AssetBundlePatchManager.Instance.Load<GameObject>("Popup", contentBgAtlasName);
		// This atlas supplies the title and title background sprites below. The popup atlas
		// supplies the stamp item and content background.
		GameObject textAtlasObj = AssetBundlePatchManager.Instance.LoadPrefab("Character", "Atlas_InGame_" + this.selectedGameId);

		GameObject completeIconSetObj = GameUtility.FindRecursively(this.transform, "CompleteIconSet");


		GameUtility.SetSpriteProperty(
			completeIconSetObj.transform, "Sprite (StampItem)",
			"board_character_" + this.selectedGameId,
			true, contentBgAtlasObj.GetComponent<UIAtlas>());


		GameUtility.SetSpriteProperty(
			completeIconSetObj.transform, "Sprite (StateText)",
			"board_character_text_complete",
			true, null);

		GameUtility.SetSpriteProperty(
			this.transform, "Sprite (contents_bg)",
			"contents_bg_" + this.selectedGameId,
			true, contentBgAtlasObj.GetComponent<UIAtlas>());

		GameUtility.SetSpriteProperty(
			this.transform, "Sprite (title)",
			"collection_title_" + this.selectedGameId,
			true, textAtlasObj.GetComponent<UIAtlas>());


		GameUtility.SetSpriteProperty(
			this.transform, "Sprite (title_bg)",
			"title_bg_" + this.selectedGameId,
			true, textAtlasObj.GetComponent<UIAtlas>());


		// The tag sprite uses the one-based card number, so card 0 shows
		// "collection_tag_text_set1".
		GameUtility.SetSpriteProperty(
			this.transform, "Sprite (collection_tag_text_set1)",
			"collection_tag_text_set" + (cardIndex + 1),
			true, null);



		// The OK button stays hidden until OpenStateCoroutine finishes the shine, so it cannot be
		// pressed mid-animation.
		GameUtility.SetButtonMessageProperty(this.okBtnMsg, this.gameObject, "OnCloseStampComp");
		this.okBtnMsg.gameObject.SetActive(false);
		this.okBtnMsg.transform.localPosition = new Vector3(-118.0f, -360.0f, 0.0f);

		// The share button is hidden for the same reason. Its handler passes OnCloseStampComp as
		// the share callback.
		GameUtility.SetButtonMessageProperty(this.shareBtnMsg, this.gameObject, "OnClickTimeLineShare");
		this.shareBtnMsg.gameObject.SetActive(false);

		UISysFontLabel3 retLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (ExplainMent)");

		switch (cardIndex)
		{
			case 0:

				GameObject reward1stObj = GameUtility.FindRecursively(this.transform, "RewardBy1st");
				reward1stObj.SetActive(true);

				// {1:00} pads the card number to two digits; for example, Brown card 0 gives
				// "Reward_Brown_th01".
				GameUtility.SetSpriteProperty(
					reward1stObj.transform, "Sprite (Reward)",
					string.Format("Reward_{0}_th{1:00}", this.selectedGameId, cardIndex + 1),
					true, null);

				string nextCollectionStr = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CollectionCompleteTextExtention);

				// 다음 수집품 안내 문구 붙이기
				int nextCardIndex = cardIndex + 2;
				// The extension text is formatted first with the game id and next card number,
				// then appended. Its placeholders are consumed here, and the rest of the text is
				// formatted on the next step.
				rawStr = rawStr + string.Format(nextCollectionStr, this.selectedGameId, nextCardIndex);

				// The base reward row is looked up by the numeric game id.
				int baseReward = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward", (int)this.selectedGameId);
				// In the combined text, {0} takes the base reward and {1} takes a line break.
				retLabel.Text = string.Format(rawStr, baseReward, "\n");
				break;

			case 1:
				// The time, item and value below all come from this one reward row.
				int rowId = MessageStr.GetCollectionRewardRowId(this.selectedGameId, cardIndex);
				int date = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward2_Time", rowId);
				int goodsId = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward2_Item", rowId);
				int goodsVal = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward2_Value", rowId);

				// The goods name is used both in the text and to build the goods sprite name.
				string goodsName = MessageStr.GetGoodsName((SolreVel.EItemNum)goodsId, true);

				GameObject reward2ndObj = GameUtility.FindRecursively(this.transform, "RewardBy2nd");
				reward2ndObj.SetActive(true);

				GameUtility.SetSpriteProperty(
					reward2ndObj.transform, "Sprite (Reward)",
					string.Format("Reward_{0}_th{1:00}", this.selectedGameId, cardIndex + 1),
					true, null);

				GameUtility.SetSpriteProperty(
					reward2ndObj.transform, "Sprite (Goods)",
					string.Format("Reward_Goods_{0}", goodsName),
					true, null);

				// Placeholders in this text: {0} is the character name, {1} is the time value from
				// the table, {2} is the goods name, and {3} is the amount.
				retLabel.Text = string.Format(rawStr,
					MessageStr.GetCharNameStr(this.selectedGameId, 1),
					date,
					goodsName,
					goodsVal);
				break;
		}


		// The font size is also used as the label's x and y scale, so the two always match. For
		// example, a size of 20 gives scale (20, 20, 1).
		retLabel.FontSize = GetFontSize(this.selectedGameId, cardIndex);
		retLabel.transform.localScale = new Vector3(retLabel.FontSize, retLabel.FontSize, 1.0f);
		retLabel.color = GPBasePopupRoot.GetCharacterColor(this.selectedGameId);

		StartCoroutine(OpenStateCoroutine());
	}

	/// <summary>
	/// Sizes: card 0 gives 18 for James, Moon and Jessica and 23 for any other game, card 1 gives
	/// 21, and any other index gives 20. Two is added when the Language preference is 0, so Moon
	/// card 0 then gives 20.
	/// </summary>
	private int GetFontSize(SolreVel.GameID gameId, int cardIndex)
	{
		int fontSize = 20;
		switch (cardIndex)
		{
			case 0:
				if (gameId == SolreVel.GameID.James ||
					gameId == SolreVel.GameID.Moon ||
					gameId == SolreVel.GameID.Jessica)
				{
					fontSize = 18;
				}
				else
				{
					fontSize = 23;
				}

				break;

			case 1:
				fontSize = 21;
				break;
		}

		if (AppEnvironment.Instance.PlayerPref.Language == 0)
		{
			fontSize += 2;
		}

		return fontSize;
	}

	/// <summary>
	/// Uses the button references cached by OpenManual, so it must start after they are found
	/// there.
	/// </summary>
	private IEnumerator OpenStateCoroutine()
	{
		GameObject completeIconSetObj = GameUtility.FindRecursively(this.transform, "CompleteIconSet");
		GameObject shineObj = GameUtility.FindRecursively(completeIconSetObj.transform, "O_ItemShine");
		shineObj.SetActive(true);


		// After 1.5 seconds the shine is hidden and both buttons are shown together.
		yield return new WaitForSeconds(1.5f);
		shineObj.SetActive(false);
		this.okBtnMsg.gameObject.SetActive(true);
		this.shareBtnMsg.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs for card 0 in game mode. The sequence is a 0.6 s flight, 0.5 s, the arrival effect, 0.2
	/// s, then the reward is applied and the next stamp and set animation start.
	/// </summary>
	private IEnumerator CloseAndFlyStateCollection1stCoroutine()
	{
		// 레너드는 보상이 날아갈 곳이 없으니까
		// 바로 팝업 닫아버리기
		if (this.selectedGameId == SolreVel.GameID.Leonard)
		{
			// Leonard skips the flight, the reward call, the next stamp process and the next-set
			// animation.
			LazyPopupManager.Instance.Close(SolreVel.PopupName.CollectionComplete, false);
			yield break;
		}


		LazyPopupManager.Instance.Close(SolreVel.PopupName.CollectionComplete, true);

		GameObject flyObj = GameUtility.FindRecursively(this.transform, "RewardBy1st");
		// Moves RewardBy1st directly under the popup's own object before it flies.
		flyObj.transform.parent = this.gameObject.transform;
		flyObj.SetActive(true);

		// The same name locates both the flight destination and its "/Effect" child; for example,
		// "BrownCollectionRewardPosition".
		string movingTargetName = this.selectedGameId + "CollectionRewardPosition";
		GameObject tailEffectObj = AddTailEffect(flyObj.transform);
		AddBezier(flyObj, GetTargetPosition(movingTargetName), eventTime);

		yield return new WaitForSeconds(eventTime);

		SoundDefine.Play(SoundDefine.SoundId.UI_Coll_Get, 1.0f);

		iTween.Stop(this.gameObject);
		// Detaching the tail stops it from following the reward object, so it stays in place until
		// it is destroyed 0.7 s later.
		tailEffectObj.transform.parent = null;
		yield return new WaitForSeconds(0.5f);

		// 도착 이펙트 재생
		GameUtility.PlayParticleSystemRecursively(GetTargetEffect(movingTargetName).transform);

		yield return new WaitForSeconds(0.2f);
		tailEffectObj.SetActive(false);
		Destroy(tailEffectObj);

		// Finish runs before the game-specific reward is applied. Games not listed in the switch
		// get no reward call here.
		LazyPopupManager.Instance.Finish(SolreVel.PopupName.CollectionComplete);

		switch (this.selectedGameId)
		{
			// 캐릭터 수집품
			// 디파짓 올리기
			case SolreVel.GameID.Brown:
				GPBaseMain.Instance.myCoinBox.ApplyBrownCollectionReward();
				break;

			case SolreVel.GameID.Moon:
				GPBaseMain.Instance.myCoinBox.ApplyMoonCollectionReward();
				break;

			case SolreVel.GameID.Cony:
				NormalSlotMachine slotMachine = GPBaseMain.Instance.gamePlay_SlotControl as NormalSlotMachine;
				slotMachine.ApplyConyCollectionReward();
				break;

			case SolreVel.GameID.James:
				GPBaseMain.Instance.inventoryController.ApplyJamesCollectionReward();
				break;

			case SolreVel.GameID.Jessica:
				NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotDisplay.ApplyJessicaCollectionReward();
				break;
		}

		// 다음 스탬프 처리 진행
		NormalStageController.ChildInstance.gamePlay_CapsuleCollect.TryNextStampProcess();

		// 다음 수집품 세트 열기 애니메이션
		NormalButtonMessageHandler stageBtnMsgHandler = GPBaseMain.Instance.gamePlay_GamePopUp
			as NormalButtonMessageHandler;

		stageBtnMsgHandler.PlayAnimationOpenNextCollectionSet();
	}

	/// <summary>
	/// Runs for card 1 in game mode. The reward and goods sprites fly separately, to
	/// CostumePosition and CollectionPosition, each with its own tail effect.
	/// </summary>
	private IEnumerator CloseAndFlyStateCollection2ndCoroutine()
	{
		LazyPopupManager.Instance.Close(SolreVel.PopupName.CollectionComplete, true);

		string rewardTargetName = "CostumePosition";
		string goodsTargetName = "CollectionPosition";

		GameObject flyObj = GameUtility.FindRecursively(this.transform, "RewardBy2nd");
		flyObj.SetActive(true);

		// 2개의 스프라이트로 이루어져 있으므로
		flyObj.transform.parent = this.gameObject.transform;

		GameObject rewardObj = GameUtility.FindRecursively(flyObj.transform, "Sprite (Reward)");
		GameObject goodsObj = GameUtility.FindRecursively(flyObj.transform, "Sprite (Goods)");


		GameObject rewardTailEffectObj = AddTailEffect(rewardObj.transform);
		GameObject goodsTailEffectObj = AddTailEffect(goodsObj.transform);

		AddBezier(rewardObj, GetTargetPosition(rewardTargetName), eventTime);
		AddBezier(goodsObj, GetTargetPosition(goodsTargetName), eventTime);

		yield return new WaitForSeconds(eventTime);
		SoundDefine.Play(SoundDefine.SoundId.UI_Coll_Get, 1.0f);

		// 날아가는 애니메이션 중지하고 꼬리 이펙트도 중지함
		iTween.Stop(this.gameObject);
		rewardTailEffectObj.transform.parent = null;
		goodsTailEffectObj.transform.parent = null;

		yield return new WaitForSeconds(0.2f);
		rewardTailEffectObj.SetActive(false);
		goodsTailEffectObj.SetActive(false);

		Destroy(rewardTailEffectObj);
		Destroy(goodsTailEffectObj);

		NormalButtonMessageHandler stageBtnMsgHandler = GPBaseMain.Instance.gamePlay_GamePopUp
			as NormalButtonMessageHandler;

		// The next-set and costume animations start 0.5 s before Finish, and the collection button
		// click comes last.
		stageBtnMsgHandler.PlayAnimationOpenNextCollectionSet();
		// 수집품 팝업 우측 하단의 의상 아이콘으로 날아가는 모션 추가
		stageBtnMsgHandler.PlayAnimationGetCostume();

		// 적당히 지났으면
		yield return new WaitForSeconds(0.5f);

		LazyPopupManager.Instance.Finish(SolreVel.PopupName.CollectionComplete);

		// 클릭 액션 발생시킴.
		stageBtnMsgHandler.ClickBtnCollection();
	}

	/// <summary>
	/// The first control point is the target's world position at the time of the call, and the
	/// second is the destination.
	/// </summary>
	private void AddBezier(GameObject target, Vector3 dest, float time)
	{
		TweenBezier tweenBezier = TweenBezier.Begin(target, time, dest);
		tweenBezier.control1 = target.transform.position;
		tweenBezier.control2 = dest;
	}

	/// <summary>
	/// The caller owns the returned effect. Both coroutines detach it, deactivate it and destroy it
	/// after the flight.
	/// </summary>
	private GameObject AddTailEffect(Transform parent)
	{
		GameObject tailEffectObj = GameUtility.InstantiateResources("Prefabs/E_Effects/E_sticker_get");
		tailEffectObj.transform.parent = parent;
		tailEffectObj.transform.localPosition = Vector3.zero;
		tailEffectObj.SetActive(true);

		return tailEffectObj;
	}

	/// <summary>
	/// MovingTargets 윗 계층 카테고리에 따라 넣어줌
	/// EX) CollectionPosition, CostumePosition, ItemPosition,
	/// </summary>
	private Vector3 GetTargetPosition(string name)
	{
		// Returns a world position, so the tween destination does not depend on the flying
		// object's parent.
		GameObject movingTargets = GameUtility.FindFast("MovingTargets", "FastFind");
		GameObject position = GameUtility.FindRecursively(movingTargets, name);

		return position.transform.position;
	}

	/// <summary>
	/// MovingTargets 윗 계층 카테고리에 따라 넣어줌
	/// EX) CollectionPosition, CostumePosition, ItemPosition,
	/// </summary>
	private GameObject GetTargetEffect(string name)
	{
		GameObject movingTargets = GameUtility.FindFast("MovingTargets", "FastFind");
		GameObject position = GameUtility.FindRecursively(movingTargets, name + "/Effect");
		// The effect object is activated before it is returned so that
		// PlayParticleSystemRecursively can play it.
		position.SetActive(true);

		return position;
	}

	private void OnClickTimeLineShare()
	{
		string characterName = MessageStr.GetCharNameStr(this.selectedGameId, 1);
		string rawStr = OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.Collection);

		// The character name fills {0} of the localized share text.
		string timelineMessage = string.Format(rawStr, characterName);

		OCSendTimeLineShare.ShareTimeLine(
			timelineMessage,
			OCSendTimeLineShare.TimeLineType.Collection, this.OnCloseStampComp, string.Empty);
	}

	/// <summary>
	/// 확인 버튼 메시지 콜백
	/// </summary>
	private void OnCloseStampComp()
	{
		// Outside game mode, the popup closes with no flight and no reward call.
		if (AppEnvironment.Instance.IsGameMode())
		{
			// For an index other than 0 or 1, no coroutine starts and the popup stays open.
			switch (this.selectCardIndex)
			{
				case 0:
					StartCoroutine(CloseAndFlyStateCollection1stCoroutine());
					break;

				case 1:
					StartCoroutine(CloseAndFlyStateCollection2ndCoroutine());
					break;
			}
		}
		else
		{
			LazyPopupManager.Instance.Close(SolreVel.PopupName.CollectionComplete, false);
		}
	}
}
