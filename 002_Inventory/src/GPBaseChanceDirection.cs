/*
 * Runs the chance-card minigame: a server draw fixes a reward (a stamp, a jackpot letter, or a
 * coin or chip item), the player taps one of three shuffled cards to reveal it, may pay rubies for
 * one more draw, and then the rewards fly off and are granted. StartChoice requests the first
 * draw, LoadLazy builds and resets the popup, and StartGamble starts a chain of coroutines and
 * tk2d animation-event callbacks (spread, shake, select, reveal). chanceCardResultList holds every
 * draw in order and howManyChoice indexes the next one to reveal. After the second reveal, or a
 * Stop press, StartLastChoiceCoroutine applies each result and FinishGamble closes the popup and
 * resumes play. Card taps pass through OnSelectCard, which is gated by selectedCardIndex and by
 * the collider toggling in SetActiveCardButton.
 */
#define QA_API

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GPBaseChanceDirection : MonoBehaviour
{
	#region Nested Type
	// Has To Sync With Animation
	enum AnimationName
	{
		character_in,
		one_card_spread,
		card_in,
		card_turn,
	}
	#endregion

	/// <summary>
	/// One server draw, plus the scene object that showed it; rewardObject stays null until
	/// UserSelected_EnterState reveals this draw, and the final coroutine skips entries where it is
	/// still null.
	/// </summary>
	public class ChanceCardResult
	{
		public ChanceCardType type;
		public ChanceItem item;
		public UserStamp stamp;
		public JackpotLetter letter;
		public GameObject rewardObject;
	}

	/// <summary>
	/// Count of draws revealed so far; it is also the index into chanceCardResultList of the next
	/// draw to reveal, so 0 reveals the first draw and 1 the one-more draw.
	/// </summary>
	private int howManyChoice;

	private const int LengthOfCard = 3;
	/// <summary>
	/// Normal one-more price; during a sale it is also written to the original-price label beside
	/// the sale price.
	/// </summary>
	private const int OneMoreTimeRubyPrice = 3;
	private const int OneMoreFreeTimeRubyPrice = 0;
	private const int InvalidIndex = -1;
	/// <summary>
	/// Item id that selects the Coin visuals and ChanceCoin reward; every other item id is treated
	/// as a chip.
	/// </summary>
	private const int GoldItemId = 10003;
	
	/// <summary>
	/// InvalidIndex (-1) means taps are accepted; any other value makes OnSelectCard ignore further
	/// taps until OnClickOneMore or Reset sets it back.
	/// </summary>
	private int					selectedCardIndex;

	// Link
	GameObject					chancePanel;

	[SerializeField]
	private SolreVel.GameID characterType;
	/// <summary>
	/// Only read at payout time, where a value of -1 skips granting every reward while still
	/// playing the fly-out animation.
	/// </summary>
	private long				chanceKey;
	private GameObject			chanceBoard;
	private UISprite			titleSprite;
	private UISprite			titleBgSprite;		
	private UISprite 			chooseSprite;
	private GameObject			rewardEffectObject;
	private GameObject			mixEffectObject;
	/// <summary>
	/// Chooses the "Event Buttons" group and enables the Japanese caption handling in
	/// UpSecondButton.
	/// </summary>
	private bool				isSaleEvent;
	/// <summary>
	/// Read only for the price labels in LoadLazy; OnClickOneMore works out the charge again
	/// itself.
	/// </summary>
	private int					rubyPrice;

	private List<ChanceCardResult> chanceCardResultList = new List<ChanceCardResult>();

	/// <summary>
	/// Parallel to cardRotates: index i in both arrays belongs to the child named Card{i+1} of the
	/// board.
	/// </summary>
	private GameObject[]		choiceCards;
	private tk2dSpriteAnimator[]	cardRotates;

	private GameObject 			buttonGroup;
#region LifeCycle
	
	void Awake()
	{
		// Replaces any serialized value, so the asset names built in LoadLazy and GetRewardObject
		// follow the game that is currently running.
		characterType = GlobalService.Instance.CurrentGameId;
	}


	/// <summary>
	/// Needs chancePanel to be set first. Both effects start hidden and are turned on only for the
	/// reveal and for the shuffle.
	/// </summary>
	void SetUILink()
	{
		titleSprite 			= GameUtility.FindRecursively<UISprite>(chancePanel.transform, "Sprite (Title)");
		titleBgSprite 			= GameUtility.FindRecursively<UISprite>(chancePanel.transform, "Sprite (TitleBg)");
		chooseSprite			= GameUtility.FindRecursively<UISprite>(chancePanel.transform, "Sprite (Choose)");
		rewardEffectObject		= GameUtility.FindRecursively(chancePanel.transform, "RewardEffect");
		rewardEffectObject.SetActive(false);
		mixEffectObject			= GameUtility.FindRecursively(chancePanel.transform, "Effect_Mix_00");
		mixEffectObject.SetActive(false);
	}

	void LoadLazy()
	{
		// The popup is opened on every call, but the board prefab below is instantiated only while
		// chanceBoard is still null, so later runs reuse the same board.
		chancePanel = LazyPopupManager.Instance.Open(SolreVel.PopupName.Chance);
		SetUILink();

		if (null == chanceBoard)
		{
			string name = string.Format("Chance_{0}", characterType);
			GameObject prefab = AssetBundlePatchManager.Instance.Load<GameObject>("Chance", name);
			chanceBoard = Instantiate(prefab) as GameObject;
			chanceBoard.transform.parent = GameUtility.FindRecursively(chancePanel.transform, "MoveSet").transform;
			chanceBoard.transform.localPosition = Vector3.zero;
			chanceBoard.transform.localScale = Vector3.one;
			chanceBoard.name = "Board";
		}

		// Pricing precedence: a sale wins over free time, which wins over the normal price. For
		// example, a sale price of 2 shows "%2" beside an original of 3, while free time shows 0
		// on the normal buttons.
		isSaleEvent = GlobalService.Instance.SaleBonusMgr.IsChanceSale(GlobalService.Instance.CurrentGameId);
		if (isSaleEvent)
		{
			buttonGroup = GameUtility.FindRecursively(chancePanel.transform, "Event Buttons");
			rubyPrice = GlobalService.Instance.SaleBonusMgr.GetChanceSalePrice();
			UILabel label = GameUtility.FindRecursively<UILabel>(buttonGroup.transform, "Label (Price)");
			label.text = "%" + rubyPrice;
			label = GameUtility.FindRecursively<UILabel>(buttonGroup.transform, "Label (OriginalPrice)");
			label.text = "" + OneMoreTimeRubyPrice;
		}
		else if (GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_CHANCE_ONE_MORE))
		{
			buttonGroup = GameUtility.FindRecursively(chancePanel.transform, "Normal Buttons");
			rubyPrice = OneMoreFreeTimeRubyPrice;
			UILabel label = GameUtility.FindRecursively<UILabel>(buttonGroup.transform, "Label (Price)");
			label.text = "" + rubyPrice;
		}
		else
		{
			buttonGroup = GameUtility.FindRecursively(chancePanel.transform, "Normal Buttons");
			rubyPrice = OneMoreTimeRubyPrice;
			UILabel label = GameUtility.FindRecursively<UILabel>(buttonGroup.transform, "Label (Price)");
			label.text = "" + rubyPrice;
		}
		
		// Setup sprites
		UIAtlas sharedAltas	= AssetBundlePatchManager.Instance.Load<UIAtlas>("Character", string.Format("Atlas_InGame_{0}", characterType));
		GameUtility.SetSpriteProperty(titleBgSprite, string.Format("title_bg_{0}", characterType), true, sharedAltas);
		GameUtility.SetSpriteProperty(titleSprite, string.Format("chance_title_{0}", characterType), true, sharedAltas);

		// Card
		choiceCards = new GameObject[LengthOfCard];
		cardRotates	= new tk2dSpriteAnimator[LengthOfCard];
		for(int i = 0; i < LengthOfCard; i++)
		{
			choiceCards[i] = GameUtility.FindRecursively(chanceBoard.transform, string.Format("Card{0}", i + 1));
			UIButtonMessage	buttonMsg = GameUtility.FindRecursively<UIButtonMessage>(choiceCards[i].transform, "Button (Card)");
			// Each card's tap is routed by name to OnSelectCard on this object, which passes the
			// button's GameObject so the card can be found from its parent's name.
			buttonMsg.target = gameObject;
			buttonMsg.functionName = "OnSelectCard";

			cardRotates[i] = GameUtility.FindRecursively<tk2dSpriteAnimator>(choiceCards[i].transform, "Animated Sprite(Card Rotate)");
			// The card_turn clip played on selection must fire an animation event; that event is
			// what starts the reveal through OnEventForCardRotate.
			cardRotates[i].AnimationEventTriggered = OnEventForCardRotate;
			cardRotates[i].gameObject.SetActive(false);
			choiceCards[i].SetActive(false);
		}

		// The panel is hidden here, but Reset immediately turns it back on while hiding its parts,
		// so the popup ends up open with an empty board.
		chancePanel.SetActive(false);
		chanceBoard.SetActive(false);

		Reset();
	}
#endregion

#region Chance System
	/// <summary>
	/// Pauses play while the request runs and resumes it when the reply arrives; on success
	/// LoadLazy runs before the result is stored, because Reset inside LoadLazy clears
	/// chanceCardResultList.
	/// </summary>
	public void StartChoice(long key)
	{
		chanceKey = key;

		GPBaseGamePause.TryGamePause();

		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOChanceCard.Request(key, (int)GlobalService.Instance.CurrentGameId, res => {

			SceneManager.Instance.SetSallyLoading(false);

			GPBaseGamePause.TryGameResume();
			if (res.dozerResult.IsError())
			{
					// On a failed draw the popup is closed from the error popup's callback, and
					// nothing is built or stored.
					PopUpManager.ShowNetworkErrorPopup(delegate() {
					LazyPopupManager.Instance.Close(SolreVel.PopupName.Chance);
					return;
				}, ServerStatus.Domain.NetworkError);
				return;
			}
			
			LoadLazy();

			ChanceCardResult chanceCard = new ChanceCardResult {
				type = res.type, 
				item = res.item,
				stamp = res.stamp,
				letter = res.letter
			};
			chanceCardResultList.Add(chanceCard);
			AddGameStateLog(chanceCard);

			// Reaching this line means chanceCardResultList holds exactly this run's first draw,
			// which StartGamble reads at index 0.
			StartGamble();

		});
	}

	/// <summary>
	/// Returns the board to its pre-game state: no draws, no selection, card colliders off, the
	/// reward previews hidden, and each card's own renderer re-enabled after OnSelectCard hid it.
	/// </summary>
	private void Reset()
	{
		chanceCardResultList.Clear();
		// Initialize
		chancePanel.SetActive(true);
		titleSprite.gameObject.SetActive(false);
		titleBgSprite.gameObject.SetActive(false);
		chooseSprite.gameObject.SetActive(false);
		GameObject backgroundEffect = GameUtility.FindRecursively(chancePanel.transform, "O_BGShine");
		backgroundEffect.SetActive(false);
		
		
		// Colliders stay off until CardShake_EnterState turns them on, so taps made during the
		// intro animations are ignored.
		SetActiveCardButton(false);
		GameUtility.FindRecursively(chancePanel.transform, "OpenRewards").SetActive(false);
		
		selectedCardIndex = InvalidIndex;
		howManyChoice = 0;
		
		chanceBoard.SetActive(false);
		for(int i = 0; i < choiceCards.Length; i++)
		{
			GameObject cardObject = choiceCards[i];
			cardRotates[i].Stop();
			GameUtility.SetActiveChilds(cardObject.transform, false);
			cardObject.SetActive(false);
			
			if( null != cardObject.renderer )
			{
				cardObject.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Places one preview of each reward kind at Pos01, Pos02 and Pos03 (the {0:00} format turns i
	/// = 0 into "01"). It then starts the intro, which hides these previews again during the
	/// shuffle.
	/// </summary>
	private void StartGamble()
	{
		// BGM Change (Act 6)
		SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Gamble);

		for(int i = 0; i < choiceCards.Length; i++)
		{
			// The three reward slots are filled by casting the loop index to ChanceCardType, which
			// relies on the enum's first three values being the card types. Every slot uses the
			// first server result, so a slot whose type differs from that result has no data and
			// keeps its default look.
			GameObject prefab = GetRewardObject((ChanceCardType)i, chanceCardResultList[0]);
			GameObject firstPos = GameUtility.FindRecursively(chancePanel, string.Format("RewardPositions/Pos{0:00}", i + 1));
			prefab.transform.position = firstPos.transform.position;
			prefab.SetActive(true);
		}
		StartCoroutine(CardSpreadState_EnterState());
	}

	/// <summary>
	/// Intro timeline: the character enters, after 0.5s the reward previews show, after 1s more the
	/// title and shine appear, and after 0.5s more the spread clip starts.
	/// </summary>
	IEnumerator CardSpreadState_EnterState()
	{
		// BoardStart
		chanceBoard.SetActive(true);

		tk2dSpriteAnimator brownAnimatedSprite = chanceBoard.transform.FindChild("Animator (Character)").GetComponent<tk2dSpriteAnimator>();
		brownAnimatedSprite.Play(AnimationName.character_in.ToString());
		yield return new WaitForSeconds(0.5f); // Sample Animation

		GameObject coverCard = GameUtility.FindRecursively(chancePanel.transform, "OpenRewards");
		coverCard.SetActive(true);
		yield return new WaitForSeconds(1.0f); // Sample Animation

		// Start activating & moving
		GameObject backgroundEffect = GameUtility.FindRecursively(chancePanel.transform, "O_BGShine");
		backgroundEffect.SetActive(true);
		titleSprite.gameObject.SetActive(true);
		titleBgSprite.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.5f); // Sample Animation
		// The handler is assigned before Play so that the spread clip's event is not missed; that
		// event moves on to dealing the cards.
		brownAnimatedSprite.AnimationEventTriggered = OnEvent_CardSpreadState_ExitState;
		brownAnimatedSprite.Play(AnimationName.one_card_spread.ToString());
	}

	/// <summary>
	/// Deals all three cards, using a card's legacy Animation when it has one and its tk2d card_in
	/// clip otherwise, then starts the shuffle.
	/// </summary>
	void OnEvent_CardSpreadState_ExitState(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
	{
		for(int i = 0; i < LengthOfCard; ++i)
		{
			int capturedIndex = i;
			choiceCards[capturedIndex].SetActive(true);
			if( null != choiceCards[capturedIndex].animation )
			{
				choiceCards[capturedIndex].animation.Play();
			}
			else
			{
				cardRotates[capturedIndex].gameObject.SetActive(true);
				cardRotates[capturedIndex].Play(AnimationName.card_in.ToString());
			}
		}
		SoundDefine.Play(SoundDefine.SoundId.UI_Chance_Choice);
		StartCoroutine(CardShake_EnterState());
	}
	
	/// <summary>
	/// Timeline: after 0.2s the previews hide, after 0.3s more the pick buttons appear, the outer
	/// cards slide to x = 0 over 0.3s, and the mix effect plays for 1s. The cards then slide back
	/// over 0.1s, and taps are enabled once at least one draw exists.
	/// </summary>
	IEnumerator CardShake_EnterState()
	{
		// Wait Animation
		yield return new WaitForSeconds(0.2f);
		HideRewardSprites();
		yield return new WaitForSeconds(0.3f);
		
		for(int i = 0; i < LengthOfCard; ++i)
		{
			GameObject cardObject = choiceCards[i];
			GameObject pickButton = GameUtility.FindRecursively(cardObject.transform, "Button (Card)");
			pickButton.SetActive(true);
		}
		
		// The world x of the two outer cards is saved so that they can return after the shuffle;
		// card 1 is never moved.
		float 		cardPos01X		= choiceCards[0].transform.position.x;	// Store original positions
		float 		cardPos02X		= choiceCards[2].transform.position.x;
		float 		inTime			= 0.3f;
		float 		outTime			= 0.1f;
		
		iTween.MoveTo( choiceCards[0], iTween.Hash("x", 0, "time", inTime) );
		iTween.MoveTo( choiceCards[2], iTween.Hash("x", 0, "time", inTime) );
		
		mixEffectObject.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(mixEffectObject.transform);
		yield return new WaitForSeconds(1.0f);
		GameUtility.StopParticleSystemRecursively(mixEffectObject.transform);
		mixEffectObject.SetActive(false);
		
		iTween.MoveTo( choiceCards[0], iTween.Hash("x", cardPos01X, "time", outTime) );
		iTween.MoveTo( choiceCards[2], iTween.Hash("x", cardPos02X, "time", outTime) );

		yield return new WaitForSeconds(outTime);
		chooseSprite.gameObject.SetActive(true);
		SoundDefine.Play(SoundDefine.SoundId.UI_Chance_Choice);
		// Request api is completing
		while (chanceCardResultList.Count == 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// Taps become live only here, after the polling loop above has found a stored draw.
		SetActiveCardButton(true);
	}
	
	/// <summary>
	/// Runs for any event fired by a card's rotate animator, which is how the end of card_turn
	/// hands over to the reveal.
	/// </summary>
	void OnEventForCardRotate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
	{
		StartCoroutine(UserSelected_EnterState());
	}
	
	IEnumerator UserSelected_EnterState()
	{
		// The draw that is revealed depends only on howManyChoice, not on which card was tapped;
		// selectedCardIndex decides only where the reward appears.
		ChanceCardResult chanceCard = chanceCardResultList[howManyChoice];
		
		// GetRewardObject returns one of the shared children of OpenRewards, so two draws of the
		// same kind end up referencing the same object.
		GameObject rewardObject = GetRewardObject(chanceCard.type, chanceCard);
		rewardObject.SetActive(true);
		chanceCard.rewardObject = rewardObject;
		
		Vector3 rewardPos = choiceCards[selectedCardIndex].transform.position;
		// The reward is set 0.1 lower in z than the card so that it sits apart from the card's
		// depth.
		rewardPos.z -= 0.1f;
		rewardObject.transform.position = rewardPos;
		
		rewardEffectObject.transform.position = rewardObject.transform.position;
		rewardEffectObject.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(rewardEffectObject.transform);
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Chance_Result);

		// A per-game vertical nudge in local units: -17 for Cony and +10 for every other game.
		rewardObject.transform.AddLocalPos(0f, characterType == SolreVel.GameID.Cony ? -17 : 10, 0f);

		choiceCards[selectedCardIndex].SetActive(false);
		
		yield return new WaitForSeconds(1f);
		
		GameUtility.StopParticleSystemRecursively(rewardEffectObject.transform);
		
		// After the first reveal the Stop and One More buttons are offered; the second reveal goes
		// straight to the payout.
		if (++howManyChoice < 2)
		{
			UpSecondButton();
		}
		else
		{
			OnClickStop();
		}
	}

	/// <summary>
	/// Wires the Stop and One More buttons on every call, shows the free icon during free time, and
	/// slides the group up into view.
	/// </summary>
	private void UpSecondButton()
	{
		buttonGroup.SetActive(true);

		UIButtonMessage stopMessage = GameUtility.FindRecursively<UIButtonMessage>(buttonGroup.transform, "Button (Stop)");
		stopMessage.target = gameObject;
		stopMessage.functionName = "OnClickStop";
		stopMessage.enabled = true;

		UIButtonMessage oneMoreMessage = GameUtility.FindRecursively<UIButtonMessage>(buttonGroup.transform, "Button (OneMore)");
		oneMoreMessage.target = gameObject;
		oneMoreMessage.functionName = "OnClickOneMore";
		oneMoreMessage.enabled = true;

		if (GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_CHANCE_ONE_MORE))
		{
			GameUtility.FindRecursively(buttonGroup.transform, "Sprite (FreeIcon)").SetActive(true);
		}

		// The group is placed at its resting y of -340, and MoveFrom then animates it in from y =
		// -750 over 0.5s.
		Vector3 pos = buttonGroup.transform.localPosition;
		pos.y = -340f;
		buttonGroup.transform.localPosition = pos;

		iTween.MoveFrom(buttonGroup, iTween.Hash(
			"y", -750, 
			"islocal", true, 
			"time", .5f, 
			"easetype", iTween.EaseType.easeInOutBack
		));

		//if japan event banner, change image & zoom in
		if (isSaleEvent && AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
		{
			UISprite btnImageSprite = GameUtility.FindRecursively<UISprite>(buttonGroup.transform, "Sprite (Caption)");
			//font
			SpriteLocalizationManager.Instance.SetLocalizationAtlas(btnImageSprite);
			btnImageSprite.MakePixelPerfect();
			if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
			{
				btnImageSprite.transform.localScale *= 0.62f;
			}
		}
	}

	/// <summary>
	/// Colliders are disabled before the slide so that neither button can be pressed while the
	/// group leaves; the group is hidden once the tween completes.
	/// </summary>
	private void DownSecondButton()
	{
		var colliders = buttonGroup.GetComponentsInChildren<Collider>();
		foreach (var collider in colliders)
		{
			collider.enabled = false;
		}

		iTween.MoveTo(buttonGroup, iTween.Hash(
			"y", -750,
			"islocal", true,
			"time", .5f,
			"easetype", iTween.EaseType.easeInOutBack,
			"oncomplete", "DownSecondButtonEnd",
			"oncompletetarget", gameObject
		));
	}

	private void DownSecondButtonEnd()
	{
		buttonGroup.SetActive(false);
	}

	private void OnClickOneMore()
	{
		// The price is recomputed here in the same order as LoadLazy: a sale price, else the
		// free-time price of zero, else OneMoreTimeRubyPrice.
		int curruby = GlobalService.Instance.SaleBonusMgr.IsChanceSale(GlobalService.Instance.CurrentGameId) ?
						GlobalService.Instance.SaleBonusMgr.GetChanceSalePrice() :
						(GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_CHANCE_ONE_MORE) ? OneMoreFreeTimeRubyPrice : OneMoreTimeRubyPrice);

		// This local check avoids a request the player cannot afford; the server's own
		// insufficient-ruby reply below is handled with the same popup.
		if (GlobalService.Instance.Goods.GetAllRuby() < curruby)
		{
			string message = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyNeedMore);
			GameObject popUp = PopUpManager.SetPopUpOn(message);
			popUp.GetComponent<PopUp_Text_OK>().SetBtnSpriteGoMode();
			popUp.GetComponent<PopUp_Text_OK>().SetEventFunctoion(() => {
				SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
				GlobalBtnManager.Instance.MoveToRubyShop();
			});
			return;
		}
				
		SceneManager.Instance.SetSallyLoading(true);
		// The one-more request sends the type of the most recent draw.
		ChanceCardResult prevSelectedCard = chanceCardResultList[chanceCardResultList.Count - 1];
		DORTERIOChanceCardOneMore.Request(prevSelectedCard.type, (int)GlobalService.Instance.CurrentGameId, res => {

			SceneManager.Instance.SetSallyLoading(false);

			if (res.dozerResult.IsInsufficientRuby())
			{
				string message = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyNeedMore);
				GameObject popUp = PopUpManager.SetPopUpOn(message);
				popUp.GetComponent<PopUp_Text_OK>().SetBtnSpriteGoMode();
				popUp.GetComponent<PopUp_Text_OK>().SetEventFunctoion(() => {
					SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
					GlobalBtnManager.Instance.MoveToRubyShop();
				});
			}
			else if (res.dozerResult.IsError())
			{
				// A failed request moves on to the payout of the draws already revealed, through
				// OnClickStop.
				PopUpManager.ShowNetworkErrorPopup(OnClickStop, ServerStatus.Domain.NetworkProcessFailError);
			}
			else
			{
				ChanceCardResult chanceCard = new ChanceCardResult {
					type = res.type, 
					item = res.item,
					stamp = res.stamp,
					letter = res.letter
				};
				chanceCardResultList.Add(chanceCard);
				AddGameStateLog(chanceCard, curruby);

				// On success the new draw is logged with the price and the rubies are deducted
				// locally. Selection is reopened, and the cards pulse in a loop until the next tap
				// stops them.
				selectedCardIndex = InvalidIndex;
				GlobalService.Instance.Goods.SubtractRuby(curruby);

				SetActiveCardButton(true);
				SetCardPunchScale();
				DownSecondButton();
			}
		});
	}

	/// <summary>
	/// Each card loops a 2-second punch of 0.2 in x and y; only StopCardPunchScale, called from
	/// OnSelectCard, ends these tweens.
	/// </summary>
	private void SetCardPunchScale()
	{
		for (int i = 0; i < LengthOfCard; i++)
		{
			iTween.PunchScale(choiceCards[i], iTween.Hash(
				"x", .2f,
				"y", .2f,
				"time", 2f,
				"looptype", iTween.LoopType.loop
			));
		}
	}

	private void StopCardPunchScale()
	{
		for (int i = 0; i < LengthOfCard; i++)
		{
			iTween.Stop(choiceCards[i]);
		}
	}

	private void OnClickStop()
	{
		DownSecondButton();
		StartCoroutine( StartLastChoiceCoroutine() );
	}

	/// <summary>
	/// Payout sequence: hide the board UI, close the popup and pause, then fly every revealed
	/// reward out over 0.6s. Each reward is then granted and hidden, a post-get effect is spawned
	/// at its position, and FinishGamble runs.
	/// </summary>
	private IEnumerator StartLastChoiceCoroutine()
	{
		GameObject backgroundEffect = GameUtility.FindRecursively(chancePanel.transform, "O_BGShine");		
		backgroundEffect.SetActive(false);
		rewardEffectObject.SetActive(false);
		titleSprite.gameObject.SetActive(false);
		titleBgSprite.gameObject.SetActive(false);
		chooseSprite.gameObject.SetActive(false);
		for (int i = 0; i < choiceCards.Length; i++)
		{
			choiceCards[i].SetActive(false);
		}
		// Play is paused here and resumed only by FinishGamble, unless a collection-complete popup
		// opens.
		LazyPopupManager.Instance.Close(SolreVel.PopupName.Chance, true);
		GPBaseGamePause.TryGamePause();

		yield return new WaitForSeconds(.3f);

		float eventTime = 0.6f;

		foreach (ChanceCardResult chanceCardResult in chanceCardResultList)
		{
			GameObject rewardObject = chanceCardResult.rewardObject;
			if (null == rewardObject)
			{
				OcDebug.LogWarning("rewardObject is null");
				continue;
			}

			GameObject movingEffect = GameUtility.FindRecursively(rewardObject.transform, "Effect");

			Vector3 targetPosition;
			// Stamps fly toward the Collection button, whose offset from the panel is computed
			// from both local positions in panel depth. Every other reward flies to (0, 300) above
			// the panel.
			if (chanceCardResult.type == ChanceCardType.STAMP)
			{
				GameObject collectionBtn = GameUtility.FindFast("Button (Collection)", "FastFind");
				targetPosition = collectionBtn.transform.localPosition - chancePanel.transform.localPosition;
				targetPosition.z = chancePanel.transform.localPosition.z;
			}
			else
			{
				targetPosition = new Vector3(0, 300, chancePanel.transform.localPosition.z);
			}

			// The motion path and a shrink to half scale both take eventTime, so they end together
			// before the wait below.
			TweenBezier bezier = TweenBezier.Begin(rewardObject, eventTime, targetPosition, true);
			bezier.control1 = rewardObject.transform.localPosition;
			bezier.control2 = targetPosition;

			Vector3 smallScale = rewardObject.transform.localScale;
			smallScale *= .5f;
			iTween.ScaleTo(rewardObject, iTween.Hash(
				"scale", smallScale,
				"time", eventTime
			));

			movingEffect.SetActive(true);

			SoundDefine.Play(SoundDefine.SoundId.UI_Coll_Get);
		}

		yield return new WaitForSeconds(eventTime);
		
		foreach (ChanceCardResult chanceCardResult in chanceCardResultList)
		{
			GameObject rewardObject = chanceCardResult.rewardObject;
			
			if (null == rewardObject)
			{
				OcDebug.LogWarning("rewardObject is null");
				continue;
			}

			// Stops the scale tween on this reward before the reward is granted and hidden.
			iTween.Stop(rewardObject);

			if (chanceKey != -1)
			{
				switch (chanceCardResult.type)
				{
					case ChanceCardType.STAMP:
						int prizeId = chanceCardResult.stamp.stampId;
						
						NormalButtonMessageHandler stageBtnMsgHandler = GPBaseMain.Instance.gamePlay_GamePopUp as NormalButtonMessageHandler;
						stageBtnMsgHandler.PlayAnimationGetCollectionStamp(prizeId);

						// Collection New
						GlobalService.Instance.Collection.AddPrize(prizeId);
						break;

					case ChanceCardType.JACKPOT:
						// Jackpot letters are granted by spawning a special jackpot coin that
						// carries the letter, and the drop is logged with the source "Chance".
						CoinJackpotLetter jackpotCoin = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_JackpotLetter, -1).GetComponent<CoinJackpotLetter>();
						jackpotCoin.SetLetter(chanceCardResult.letter.itemKey, chanceCardResult.letter.letterId, -1);
						GlobalService.Instance.GameStateLog.AddGameStateDropJackpotLetter((SolreVel.JackpotAlphabetType)chanceCardResult.letter.letterId, "Chance");
						break;
					
					case ChanceCardType.ITEM:
						// Items use the same GoldItemId split as GetRewardObject: coin rewards for
						// gold and chip rewards for everything else, each with the item's amount.
						if (chanceCardResult.item.itemId == GoldItemId)
						{
							GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.ChanceCoin, chanceCardResult.item.amount, 0);
						}
						else
						{
							GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.ChanceChip, chanceCardResult.item.amount, 0);
						}
						break;
				}

			}

			rewardObject.SetActive(false);
		}

		foreach (ChanceCardResult chanceCardResult in chanceCardResultList)
		{
			GameObject rewardObject = chanceCardResult.rewardObject;

			if (null == rewardObject)
			{
				OcDebug.LogWarning("rewardObject is null");
				continue;
			}

			GameObject movingEffect = GameUtility.FindRecursively(rewardObject.transform, "Effect");
			movingEffect.SetActive(false);

			// The post-get effect is placed where the reward's moving effect ended, drawn at 1.5
			// times scale in x and y.
			GameObject postEffect = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_PostGet, SolreVel.EffectParent.Parent2D);
			postEffect.GetComponent<EffectRecycleController>().Play(movingEffect.transform.position, 1f, 0, false, 0.25f, 0.25f);
			postEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		}

		FinishGamble();
	}

	/// <summary>
	/// Coin and chip totals are synced after the rewards are applied. Play stays paused if
	/// isCollectionComplete opened its popup.
	/// </summary>
	private void FinishGamble()
	{
		LazyPopupManager.Instance.Finish(SolreVel.PopupName.Chance);
		GPBaseMain.Instance.SyncCoinAndChip();

		if (false == isCollectionComplete())
		{
			GPBaseGamePause.TryGameResume();
		}
	}

	/// <summary>
	/// Looks at the first stamp draw only and returns at once: true if it completes a collection
	/// for the first time (the popup is opened here), otherwise false. Later stamp draws are not
	/// checked.
	/// </summary>
	private bool isCollectionComplete()
	{
		foreach (ChanceCardResult chanceCardResult in chanceCardResultList)
		{
			if (chanceCardResult.type == ChanceCardType.STAMP)
			{
				int prize = chanceCardResult.stamp.stampId;
				SolreVel.GameID gameId = CollectionInfo.ConvertPrizeIdToGameId(prize);
				int cardIndex = CollectionInfo.ConvertPrizeIdToCardIndex(prize);
				// Show Popup
				if (GlobalService.Instance.Collection.IsFirstCompleteCollection(gameId, cardIndex))
				{
					CollectionCompletePopup popup = LazyPopupManager.Instance.Open<CollectionCompletePopup>(SolreVel.PopupName.CollectionComplete);
					popup.OpenManual(GlobalService.Instance.CurrentGameId, cardIndex);		
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	}
#endregion
	
	#region UI Handler
	/// <summary>
	/// Taps are enabled or disabled through each card button's collider, while the button objects
	/// themselves stay active.
	/// </summary>
	void SetActiveCardButton(bool isActive)
	{
		for( int i = 0; i < LengthOfCard; ++i )
		{
			GameUtility.FindRecursively(choiceCards[i].transform, "Button (Card)").collider.enabled = isActive;
		}	
	}
	
	/// <summary>
	/// Returns the shared reward child under OpenRewards for the given kind, and fills it in from
	/// the draw when the draw carries data. With null data the object is returned unchanged, and a
	/// type outside the three cases returns null.
	/// </summary>
	GameObject GetRewardObject(ChanceCardType type, ChanceCardResult result)
	{	
		GameObject reward = null;
		GameObject rewardGroup = GameUtility.FindRecursively(chancePanel.transform, "OpenRewards");
		switch (type)
		{
			case ChanceCardType.STAMP:
				if (null == result.stamp)
				{
					reward = GameUtility.FindRecursively(rewardGroup.transform, "Stamp");
					break;
				}
				int stampId = CollectionInfo.ConvertPrizeIdToStampId(result.stamp.stampId);
				int cardId = CollectionInfo.ConvertPrizeIdToCardId(result.stamp.stampId);
				reward = GameUtility.FindRecursively(rewardGroup.transform, "Stamp");
				UISprite stampSprite = GameUtility.FindRecursively<UISprite>(reward.transform, "Sprite (Stamp)");
				// For example, a card id of 3 loads "Atlas_Collection_{game}_th03" and a stamp id
				// of 7 selects the sprite "collection_item07"; both ids are derived from the one
				// prize id.
				string achievementAtlasName = string.Format("Atlas_Collection_{0}_th{1:00}", characterType, cardId);
				GameObject achievementBundle = AssetBundlePatchManager.Instance.Load<GameObject>("Collection", achievementAtlasName);
				stampSprite.atlas = achievementBundle.GetComponent<UIAtlas>();
				stampSprite.spriteName = string.Format("collection_item{0:00}", stampId);
				stampSprite.MakePixelPerfect();
				stampSprite.transform.SetLocalScaleXY(1.25f);
				break;

			case ChanceCardType.JACKPOT:
				reward = GameUtility.FindRecursively(rewardGroup.transform, "Jackpot");
				if (null == result.letter)
				{
					break;
				}
				UISprite jackpotSprite = GameUtility.FindRecursively<UISprite>(reward.transform, "Sprite (Jackpot)");
				jackpotSprite.spriteName = string.Format("jackpot_ce_{0}", GameUtility.ConvertJackpotLetter((SolreVel.JackpotAlphabetType)result.letter.letterId));
				jackpotSprite.MakePixelPerfect();
				break;

			case ChanceCardType.ITEM:
				if (null == result.item)
				{
					reward = GameUtility.FindRecursively(rewardGroup.transform, "Coin");
					break;
				}
				if (result.item.itemId == GoldItemId)
				{
					reward = GameUtility.FindRecursively(rewardGroup.transform, "Coin");
				}
				else
				{
					reward = GameUtility.FindRecursively(rewardGroup.transform, "Chip");
				}
				
				UILabel label = GameUtility.FindRecursively<UILabel>(reward.transform, "Label (Amount)");
				// The amount label reads, for example, "x500" for an amount of 500, on both the
				// Coin and the Chip objects.
				label.text = string.Format("x{0}", result.item.amount);
				break;
		}
		return reward;	
	}
	
	/// <summary>
	/// Only the first tap per selection round counts; it disables all card colliders, stops the
	/// pulse, hides the card face and plays card_turn, whose event starts the reveal.
	/// </summary>
	void OnSelectCard(GameObject go)
	{
		if (selectedCardIndex != InvalidIndex)
		{
			return;
		}
		
		// Falls back to card 0 if the parent's name matches no Card{n}.
		int selectedIndex = 0;
		for (int i = 0; i < LengthOfCard; i++)
		{
			if (go.transform.parent.name.Equals(string.Format("Card{0}", i + 1)))
			{
				selectedIndex = i;
				break;
			}
		}

		SetActiveCardButton(false);
		
		StopCardPunchScale();

		selectedCardIndex = selectedIndex;
		if( null != choiceCards[selectedCardIndex].renderer )
		{
			choiceCards[selectedCardIndex].renderer.enabled = false;
		}
		
		cardRotates[selectedCardIndex].gameObject.SetActive(true);
		cardRotates[selectedCardIndex].Play(AnimationName.card_turn.ToString());
	}

	/// <summary>
	/// Hides the four reward previews that StartGamble showed, just before the cards are dealt over
	/// them.
	/// </summary>
	void HideRewardSprites()
	{
		GameObject openRewards = GameUtility.FindRecursively(chancePanel.transform, "OpenRewards");

		GameUtility.FindRecursively(openRewards.transform, "Stamp").SetActive(false);
		GameUtility.FindRecursively(openRewards.transform, "Jackpot").SetActive(false);
		GameUtility.FindRecursively(openRewards.transform, "Coin").SetActive(false);
		GameUtility.FindRecursively(openRewards.transform, "Chip").SetActive(false);
	}
#endregion

	/// <summary>
	/// Logs the kind of draw with its stamp id, letter id or item amount; the first, free draw is
	/// logged with the default price of 0, and a one-more draw with the rubies charged.
	/// </summary>
	private void AddGameStateLog(ChanceCardResult result, int rubyPrice = 0)
	{
		switch (result.type)
		{
			case ChanceCardType.STAMP:
				GlobalService.Instance.GameStateLog.AddChance("Stamp", result.stamp.stampId, rubyPrice);
				break;
			case ChanceCardType.JACKPOT:
				GlobalService.Instance.GameStateLog.AddChance("Letter", result.letter.letterId, rubyPrice);
				break;
			case ChanceCardType.ITEM:
				if (result.item.itemId == GoldItemId)
				{
					GlobalService.Instance.GameStateLog.AddChance("Coin", result.item.amount, rubyPrice);
				}
				else
				{
					GlobalService.Instance.GameStateLog.AddChance("Chip", result.item.amount, rubyPrice);
				}
				break;
		}
	}
}
