/*
 * Times and shows a rare-item button during play, and runs the chosen rare item's effects when it
 * is used. Update polls a cooldown that begins when loading ends and is pushed four minutes ahead
 * each time the button appears. Showing the button grows it in, runs a per-second countdown, then
 * shrinks and hides it. UseItem opens the center popup and schedules each effect as a pause-aware
 * delayed call, with amounts read from the RareItemInfo table. Wall and push-bar events keep flags
 * and 60-second cooldowns that IsNormalItemTime reports, and these flags also gate the spark
 * blinks after a rare wall or rare long push.
 */
using System.Collections;
using UnityEngine;

public class GPBaseRareItemManager : MonoBehaviour
{
	/// <summary>
	/// Names of the click handlers: RareItemBtnOn writes one of these, via ToString, into the
	/// button's functionName, so renaming a member changes which method the click is sent to.
	/// </summary>
	private enum RareItemEvent
	{
		ClickBtnRare,
		ClickBtnRareShake,
		ClickBtnRareShower,
		ClickBtnRareThreeSet,
		ClickBtnRareLetterShower
	}

	/// <summary>
	/// The int values index the RareItemInfo rows read in UseItemProcess, so reordering members
	/// changes which table amounts each item gets.
	/// </summary>
	public enum RareItemType
	{
		None,
		Shower,
		ThreeSet,
		Shake,
		LetterShower,
		Max
	}

	private delegate void ItemUseDelegate(float itemValue);

	private const string dozerBarEffectPath = "Prefabs/GamePlay/TK_wall_longpush_effect_Collection Data/RareItemThreeSetDozerbar";

	private const string wallEffectPath = "Prefabs/GamePlay/TK_wall_longpush_effect_Collection Data/RareItemThreeSetWall";

	private const int rareItemCoolTimeMiniutes = 4;

	private const float normalItemCoolTimeSeconds = 60f;

	private const int mRareStartLevel = 10;

	[System.NonSerialized]
	public GPBaseRareCenterPopup gamePlay_RareCenterPopup;

	/// <summary>
	/// 1 when the last pull was a long push, else 0; PushStartEvent reads it to decide whether to
	/// start the long-push cooldown, then clears it.
	/// </summary>
	private int longPushCount;

	/// <summary>
	/// Number of one-second countdown ticks the button stays up; Start replaces the default of 4
	/// with a GameInfo value, and WaitOffRareItemBtn truncates it to int.
	/// </summary>
	private float waitButtonTime = 4f;

	private System.DateTime gameStartTime;

	/// <summary>
	/// Moment after which Update shows the button; until LoadingEndEvent sets it, it holds
	/// default(DateTime), which already lies in the past.
	/// </summary>
	private System.DateTime rareItemCoolTime;

	/// <summary>
	/// Wall and long-push cooldowns end 60 seconds after their item finishes; IsNormalItemTime
	/// compares against both.
	/// </summary>
	private System.DateTime wallItemUseCoolTime;

	private System.DateTime longPushItemUseCoolTime;

	private bool isLongPushItemUsing;

	private bool isWallItemUsing;

	/// <summary>
	/// Set only when the rare item fires the wall, so only that wall's arrival blinks the wall
	/// spark; WallEndEvent clears it.
	/// </summary>
	private bool isRareWallUsing;

	/// <summary>
	/// Set by the rare long push and cleared by the next pull, which blinks the dozer bar once.
	/// </summary>
	private bool isRarePushUsing;

	private GameObject rareItemButtonObj;

	private GameObject shakeEffectObj;

	private GameObject dozerBarEffect;

	private GameObject wallEffect;

	private UISprite rareItemQuestionSprite;

	private UILabel rareItemNumLabel;

	private void Awake()
	{
		gamePlay_RareCenterPopup = base.gameObject.AddComponent<GPBaseRareCenterPopup>();
	}

	private void Start()
	{
		SetUILink();
		AddEvent();
		// Replaces the default countdown length with a configured value from the GameInfo table.
		waitButtonTime = DataMap.GetInstance().GetIntData("GameInfo", "Value", 45);
	}

	private void OnDestroy()
	{
		RemoveEvent();
	}

	/// <summary>
	/// Runs only in game mode, at player level 10 or above and while unpaused; once the cooldown
	/// has passed, OnButtonTime moves it four minutes ahead, so this fires once per cycle rather
	/// than every frame.
	/// </summary>
	private void Update()
	{
		if (!AppEnvironment.Instance.IsGameMode() || GlobalService.Instance.Player.Level < 10 || GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
		{
			return;
		}
		System.DateTime nowTime = AppEnvironment.Instance.GetNowTime();
		if ((rareItemCoolTime - nowTime).TotalSeconds < 0.0)
		{
			OnButtonTime();
		}
	}

	public void OnButtonTime()
	{
		if (!IsExeptionState())
		{
			RarePopupDataReset();
			RareItemBtnOn();
		}
	}

	private void SetUILink()
	{
		// All links are found by object name under GamePlayScene, so renaming those scene objects
		// breaks them.
		GameObject gameObject = GameObject.Find("GamePlayScene");
		shakeEffectObj = GameUtility.FindRecursively(gameObject.transform, "Effect_LightningFx_00", false);
		rareItemButtonObj = GameUtility.FindRecursively(gameObject.transform, "U_mainRareItem", false).gameObject;
		rareItemQuestionSprite = GameUtility.FindRecursively(rareItemButtonObj.transform, "Sprite (RareQuestion)", false).GetComponent<UISprite>();
		rareItemNumLabel = GameUtility.FindRecursively(rareItemButtonObj.transform, "Label (RareItem)", false).GetComponent<UILabel>();
		dozerBarEffect = GameUtility.FindRecursively(gameObject.transform, "RareItemThreeSetDozerbar", false);
		wallEffect = GameUtility.FindRecursively(gameObject.transform, "RareItemThreeSetWall", false);
	}

	/// <summary>
	/// Each subscription here has a matching removal in RemoveEvent; keep the two lists in step.
	/// </summary>
	private void AddEvent()
	{
		GPBaseMain.Instance.AddLoadingEventFunctoion(LoadingEndEvent);
		GPBaseMain.Instance.gamePlay_PushBar.AddEventPush(PushStartEvent);
		GPBaseMain.Instance.gamePlay_PushBar.AddEventPull(PullUseStartEvent);
		GPBaseMain.Instance.gamePlay_Wall.AddEventItemUseStart(WallStartEvent);
		GPBaseMain.Instance.gamePlay_Wall.AddEventItemUseEnd(WallEndEvent);
		GPBaseMain.Instance.gamePlay_Wall.AddEventWallArrive(WallArriveEvent);
	}

	private void RemoveEvent()
	{
		GPBaseMain.Instance.RemoveLoadingEventFunctoion(LoadingEndEvent);
		GPBaseMain.Instance.gamePlay_PushBar.RemoveEventPush(PushStartEvent);
		GPBaseMain.Instance.gamePlay_PushBar.RemoveEventPull(PullUseStartEvent);
		GPBaseMain.Instance.gamePlay_Wall.RemoveEventItemUseStart(WallStartEvent);
		GPBaseMain.Instance.gamePlay_Wall.RemoveEventItemUseEnd(WallEndEvent);
		GPBaseMain.Instance.gamePlay_Wall.RemoveEventWallArrive(WallArriveEvent);
	}

	private void LoadingEndEvent()
	{
		gameStartTime = AppEnvironment.Instance.GetNowTime();
		// The first appearance is delayed by a configured number of seconds from the moment
		// loading ends.
		float intData = DataMap.GetInstance().GetIntData("GameInfo", "Value", 47);
		rareItemCoolTime = gameStartTime.AddSeconds(intData);
	}

	private void WallStartEvent()
	{
		isWallItemUsing = true;
	}

	private void WallEndEvent()
	{
		isWallItemUsing = false;
		isRareWallUsing = false;
		// Starts the 60-second wall cooldown and ends any rare-wall state.
		wallItemUseCoolTime = AppEnvironment.Instance.GetNowTime().AddSeconds(normalItemCoolTimeSeconds);
	}

	private void WallArriveEvent()
	{
		if (isRareWallUsing)
		{
			StartCoroutine("WallSparkBlink");
		}
	}

	/// <summary>
	/// One blink: the wall effect is on for 1 second, then off for 1 second.
	/// </summary>
	private IEnumerator WallSparkBlink()
	{
		float blinkTime = 1f;
		int blinkCount = 1;
		for (int i = 0; i < blinkCount; i++)
		{
			wallEffect.SetActive(true);
			yield return new WaitForSeconds(blinkTime);
			wallEffect.SetActive(false);
			yield return new WaitForSeconds(blinkTime);
		}
	}

	/// <summary>
	/// Because of &lt;=, the loop runs for i = 0, 1, 2, giving three 0.1-second on/off blinks, 0.6
	/// seconds in all.
	/// </summary>
	private IEnumerator DozerBarSparkBlink()
	{
		float blinkTime = 0.1f;
		int blinkCount = 2;
		for (int i = 0; i <= blinkCount; i++)
		{
			dozerBarEffect.SetActive(true);
			yield return new WaitForSeconds(blinkTime);
			dozerBarEffect.SetActive(false);
			yield return new WaitForSeconds(blinkTime);
		}
	}

	/// <summary>
	/// A pull marks the long-push item as in use if the push bar reports a long push; if the rare
	/// long push armed its flag, this pull also blinks the dozer bar and disarms the flag.
	/// </summary>
	private void PullUseStartEvent()
	{
		longPushCount = (GPBaseMain.Instance.gamePlay_PushBar.IsLongPush ? 1 : 0);
		if (longPushCount >= 1)
		{
			isLongPushItemUsing = true;
		}
		if (isRarePushUsing)
		{
			StartCoroutine("DozerBarSparkBlink");
			isRarePushUsing = false;
		}
	}

	/// <summary>
	/// The push after a pull ends long-push use; if that pull was a long push, the 60-second
	/// cooldown starts now, so pull events must arrive before the matching push.
	/// </summary>
	private void PushStartEvent()
	{
		isLongPushItemUsing = false;
		if (longPushCount >= 1)
		{
			longPushItemUseCoolTime = AppEnvironment.Instance.GetNowTime().AddSeconds(normalItemCoolTimeSeconds);
		}
		longPushCount = 0;
	}

	/// <summary>
	/// True while a wall or long push is in use, or until 60 seconds after either one ended; for
	/// example, a wall ending at 10:00:00 keeps this true until 10:01:00.
	/// </summary>
	public bool IsNormalItemTime()
	{
		if (isWallItemUsing)
		{
			return true;
		}
		if (isLongPushItemUsing)
		{
			return true;
		}
		System.DateTime nowTime = AppEnvironment.Instance.GetNowTime();
		if ((wallItemUseCoolTime - nowTime).TotalSeconds > 0.0)
		{
			return true;
		}
		if ((longPushItemUseCoolTime - nowTime).TotalSeconds > 0.0)
		{
			return true;
		}
		return false;
	}

	private bool IsExeptionState()
	{
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stops any tween or countdown first, so nothing keeps running on the hidden button.
	/// </summary>
	public void RareItemBtnOff()
	{
		if (!(rareItemButtonObj == null))
		{
			ResetRareItemBtnObj();
			rareItemButtonObj.SetActive(false);
		}
	}

	/// <summary>
	/// The type only changes which click handler the button messages; the button is then shown with
	/// its question sprite and grown in from 1% scale over one second, and the tween's completion
	/// starts the countdown.
	/// </summary>
	public void RareItemBtnOn(RareItemType rareItemType = RareItemType.None)
	{
		if (!AppEnvironment.Instance.IsGameMode() || rareItemButtonObj == null)
		{
			return;
		}
		Transform transform = rareItemButtonObj.transform.FindChild("Button (RareItem)");
		UIButtonMessage component;
		if (transform != null)
		{
			component = transform.gameObject.GetComponent<UIButtonMessage>();
		}
		else
		{
			OcDebug.LogWarning("Not Find RareItemButton Object");
			return;
		}
		switch (rareItemType)
		{
		case RareItemType.Shake:
			component.functionName = RareItemEvent.ClickBtnRareShake.ToString();
			break;
		case RareItemType.Shower:
			component.functionName = RareItemEvent.ClickBtnRareShower.ToString();
			break;
		case RareItemType.LetterShower:
			component.functionName = RareItemEvent.ClickBtnRareLetterShower.ToString();
			break;
		case RareItemType.ThreeSet:
			component.functionName = RareItemEvent.ClickBtnRareThreeSet.ToString();
			break;
		case RareItemType.None:
			component.functionName = RareItemEvent.ClickBtnRare.ToString();
			break;
		default:
			OcDebug.LogWarning("rareItemType Error");
			return;
		}
		// The reset restores scale 1 before ScaleFrom runs, and ScaleFrom uses that current scale
		// as its end size.
		SetRareitemBtn(true, false, 0);
		ResetRareItemBtnObj();
		iTween.ScaleFrom(rareItemButtonObj, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 1f, "delay", 0.1f, "looptype", iTween.LoopType.none, "oncomplete", "WaitOffRareItemBtnProcess", "oncompletetarget", base.gameObject));
	}

	/// <summary>
	/// StopCoroutine with a string only stops coroutines that were started by name, which is how
	/// both of these are started.
	/// </summary>
	private void ResetRareItemBtnObj()
	{
		rareItemButtonObj.transform.localScale = new Vector3(1f, 1f, 1f);
		StopCoroutine("ButtonEffectProcess");
		StopCoroutine("WaitOffRareItemBtn");
		iTween.Stop(rareItemButtonObj);
	}

	private void WaitOffRareItemBtnProcess()
	{
		ResetRareItemBtnObj();
		StartCoroutine("WaitOffRareItemBtn");
	}

	/// <summary>
	/// Each tick waits out any pause, punches the scale and shows the remaining count through
	/// ButtonEffect; with 5, the label reads 5, 4, 3, 2, 1 over about five seconds before the
	/// shrink.
	/// </summary>
	private IEnumerator WaitOffRareItemBtn()
	{
		iTween.Stop(rareItemButtonObj);
		int waitTime = (int)waitButtonTime;
		while (waitTime > 0)
		{
			yield return StartCoroutine(AppEnvironment.Instance.WaitForPause());
			iTween.PunchScale(rareItemButtonObj, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "delay", 0f, "onstart", "ButtonEffect", "onstartparams", waitTime, "onstarttarget", base.gameObject));
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_RareItem, 1f);
			yield return new WaitForSeconds(1f);
			waitTime--;
		}
		ButtonEffectEnd();
	}

	/// <summary>
	/// Shrinks to 10% over 1.5 seconds; the completion calls the one-argument SetRareitemBtn with
	/// false, which hides the button.
	/// </summary>
	private void ButtonEffectEnd()
	{
		if (!(rareItemButtonObj == null))
		{
			ResetRareItemBtnObj();
			iTween.ScaleTo(rareItemButtonObj, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", 1.5f, "delay", 0.1f, "looptype", iTween.LoopType.none, "oncomplete", "SetRareitemBtn", "oncompletetarget", base.gameObject, "oncompleteparams", false));
		}
	}

	private void ButtonEffect(int time)
	{
		StartCoroutine("ButtonEffectProcess", time);
	}

	/// <summary>
	/// Shows the count number for half a second, then switches back to the question sprite.
	/// </summary>
	private IEnumerator ButtonEffectProcess(int time)
	{
		SetRareitemBtn(true, true, time);
		yield return new WaitForSeconds(0.5f);
		SetRareitemBtn(true, false, time);
	}

	/// <summary>
	/// Besides setting visibility, each call refreshes the RareEventSet child to match whether a
	/// rare-item sale is running for the current game.
	/// </summary>
	private void SetRareitemBtn(bool on)
	{
		rareItemButtonObj.SetActive(on);
		if (GlobalService.Instance.SaleBonusMgr.IsRareItemSale(GlobalService.Instance.CurrentGameId))
		{
			GameUtility.FindRecursively(rareItemButtonObj, "RareEventSet", false).SetActive(true);
		}
		else
		{
			GameUtility.FindRecursively(rareItemButtonObj, "RareEventSet", false).SetActive(false);
		}
	}

	/// <summary>
	/// numLabelOn chooses the number label over the question sprite, and the two are always set
	/// opposite to each other.
	/// </summary>
	private void SetRareitemBtn(bool on, bool numLabelOn, int num)
	{
		if (!(rareItemButtonObj == null))
		{
			SetRareitemBtn(on);
			if (rareItemQuestionSprite != null)
			{
				rareItemQuestionSprite.gameObject.SetActive(!numLabelOn);
			}
			if (rareItemNumLabel != null)
			{
				rareItemNumLabel.gameObject.SetActive(numLabelOn);
				rareItemNumLabel.text = num.ToString();
			}
		}
	}

	/// <summary>
	/// Each of these restarts the four-minute cooldown before showing the button for one fixed
	/// type.
	/// </summary>
	private void OpenCoinShowerItem()
	{
		RarePopupDataReset();
		RareItemBtnOn(RareItemType.Shower);
	}

	private void OpenThreeSetItem()
	{
		RarePopupDataReset();
		RareItemBtnOn(RareItemType.ThreeSet);
	}

	private void OpenShakeItem()
	{
		RarePopupDataReset();
		RareItemBtnOn(RareItemType.Shake);
	}

	private void RarePopupDataReset()
	{
		rareItemCoolTime = AppEnvironment.Instance.GetNowTime().AddMinutes(rareItemCoolTimeMiniutes);
	}

	public void UseItem(RareItemType rareItemType)
	{
		gamePlay_RareCenterPopup.SetPopupType(rareItemType);
		gamePlay_RareCenterPopup.PopupOn();
		UseItemProcess(rareItemType);
	}

	/// <summary>
	/// Each column is read at the row given by the enum's int value; Longpush is stored in
	/// hundredths, so 150 becomes 1.5.
	/// </summary>
	private void UseItemProcess(RareItemType rareItemType)
	{
		int rareItemType2 = (int)rareItemType;
		int intData = DataMap.GetInstance().GetIntData("RareItemInfo", "CoinShower", rareItemType2);
		int intData2 = DataMap.GetInstance().GetIntData("RareItemInfo", "Wall", rareItemType2);
		float num = (float)DataMap.GetInstance().GetIntData("RareItemInfo", "Longpush", rareItemType2) * 0.01f;
		int intData3 = DataMap.GetInstance().GetIntData("RareItemInfo", "Shake", rareItemType2);
		switch (rareItemType)
		{
		case RareItemType.Shake:
			// Offsets from the popup's EffectTerm: the lightning effect starts at +1.0 s and lasts
			// 1.7 s, the shake comes at +1.3 s and the coins at +2.3 s.
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm + 1f, ShakeEffect, 1.7f));
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm + 1.3f, Shake, intData3));
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm + 2.3f, CoinShower, intData));
			break;
		case RareItemType.ThreeSet:
			// The slot update runs at once, the wall and long push after EffectTerm, and the coin
			// reward eight seconds after that.
			StartCoroutine(ItemUse(0f, ItemSlotProcess, intData));
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm + 8f, CoinShower, intData));
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm, Wall, intData2));
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm, LongPush, num));
			break;
		case RareItemType.Shower:
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm, CoinShower100, intData));
			break;
		case RareItemType.LetterShower:
			StartCoroutine(ItemUse(gamePlay_RareCenterPopup.EffectTerm, LetterShower, intData));
			break;
		default:
			OcDebug.LogWarning("Invalid rareItemType: " + rareItemType.ToString());
			break;
		}
	}

	private void ItemSlotProcess(float itemValue)
	{
		GPBaseMain.Instance.inventoryController.SetRareItemReady();
	}

	private void ShakeEffect(float itemValue)
	{
		StartCoroutine("ShakeEffectCoroutine", itemValue);
	}

	private IEnumerator ShakeEffectCoroutine(float effectTime)
	{
		shakeEffectObj.SetActive(true);
		GameUtility.PlayParticleSystemRecursively(shakeEffectObj.transform);
		SoundDefine.Play(SoundDefine.SoundId.UI_Thunder_Shake, 1f);
		yield return new WaitForSeconds(effectTime);
		GameUtility.StopParticleSystemRecursively(shakeEffectObj.transform);
		shakeEffectObj.SetActive(false);
	}

	private void Shake(float itemValue)
	{
		NormalStageController.ChildInstance.gamePlay_Shaker.Shake(itemValue);
	}

	private void CoinShower(float itemValue)
	{
		GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.RareItemCoin, (int)itemValue, 0);
	}

	private void CoinShower100(float itemValue)
	{
		GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.RareItemCoin100, (int)itemValue, 0);
	}

	/// <summary>
	/// The amount is not used.
	/// </summary>
	private void LetterShower(float amount)
	{
		GPBaseMain.Instance.gamePlay_CoinShower.PlayJackpotShower();
	}

	/// <summary>
	/// The flag is set first, so this wall's arrival event blinks the rare wall spark.
	/// </summary>
	private void Wall(float itemValue)
	{
		isRareWallUsing = true;
		GPBaseMain.Instance.inventoryController.UseItem(SolreVel.ItemType.Wall);
		GPBaseMain.Instance.gamePlay_Wall.Play((int)itemValue);
	}

	private void LongPush(float itemValue)
	{
		isRarePushUsing = true;
		GPBaseMain.Instance.inventoryController.UseItem(SolreVel.ItemType.LongPush);
		GPBaseMain.Instance.gamePlay_PushBar.SetRareLongPush(itemValue);
	}

	/// <summary>
	/// Counts only unpaused time, because deltaTime is added only on frames where the game is not
	/// paused; since the test is &lt;=, even a zero wait yields at least one frame before the call.
	/// </summary>
	private IEnumerator ItemUse(float waitTime, ItemUseDelegate itemUseDelegate, float itemValue = 0f)
	{
		float elaspedTime = 0f;
		while (elaspedTime <= waitTime)
		{
			if (!GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			{
				elaspedTime += Time.deltaTime;
			}
			yield return null;
		}
		if (itemUseDelegate != null)
		{
			itemUseDelegate(itemValue);
		}
	}
}
