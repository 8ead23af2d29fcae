/*
 * Drives one pooled floating label that shows a gain of coins, chips, tickets, mission rewards or
 * bonus items and flies it to the matching HUD spot. A public Set* method calls Init, which resets
 * the shared fields and enters Appear. Appear_Enter fades the label in while it rises, then hands
 * over to BezierMove_Enter, which shrinks it and curves it onto the target from GetTargetPosition.
 * Finish_Enter then credits the amounts through ApplyPoint, plays a type-specific arrival effect
 * and releases the object back to the effect pool. ForceGetPoint credits the amounts directly when
 * the flight has not yet applied them.
 */
using UnityEngine;
using System.Collections;

public class GetPoint_Label : PointLabelBase {
    public enum BonusType : int {
        None            = 0,
        Reward_Side     = 1,
        Reward_Center   = 2,
        /// <summary>
        /// Has no explicit value, so it is 3; Moon is 4, Cony to Leonard run 5 to 8, and
        /// CharBonusEnd is 9. SetBonusType uses the strict range 3 to 9 to pick out the character
        /// bonuses.
        /// </summary>
        CharBonusStart,
        Moon            = 4,
        Cony,
        James,
        Jessica,
        Leonard,
        CharBonusEnd,
    }

    /// <summary>
    /// The coroutines named Appear_Enter, BezierMove_Enter and Finish_Enter match these states and
    /// are chained in that order through ChangeState.
    /// </summary>
    private enum EffectState : int {
        Idle = 0,
        Appear,
        BezierMove,
        Finish,
    }
    
    [SerializeField] private UILabel label;
    [SerializeField] private UIFont fontType1;
    [SerializeField] private UIFont fontType2;
    private UISprite iconSprite;
    private UISprite missionReward;
    private tk2dSpriteAnimator effectSprite;
    private UISprite bonusSprite;

    private UISprite itemSprite;
    private GameObject mGoArriveEffect;

    //Mission Reward RubyUI
    private GameObject missionRewardRubySet;
    /// <summary>
    /// Collected including inactive children, so the ruby set can still be faded after Init
    /// deactivates it.
    /// </summary>
    private UIWidget[] missionRewardRubyWidgets;

    // 코인 타겟
    private Vector3 mTargetCoin;
    /// <summary>
    /// World positions of the HUD targets, filled once in Start; an optional target whose object is
    /// absent stays at Vector3.zero.
    /// </summary>
    private Vector3 mTargerChip;

    // 목표 위치
    private Vector3 coinBoxPos;
    private Vector3 chipBoxPos;
    private Vector3 ticketIconPos;
    private Vector3 sallyEventIconPos;
    private Vector3 storyAlbumPos;
	private Vector3 sallyGiftExchangePos;

	private SolreVel.CoinType coinType;
    private int coinCount;
    private int chipCount;
    /// <summary>
    /// False only for bonus labels, whose amounts are credited without being added to the GameSave
    /// obtain totals.
    /// </summary>
    private bool isObtain;
    /// <summary>
    /// Set by ApplyPoint so that ForceGetPoint does not credit the same amounts a second time.
    /// </summary>
    private bool appledPoints;
    private Transform cachedTransform;
    private BonusType bonusType;
    
    /// <summary>
    /// Returns false without crediting anything once ApplyPoint has run. Otherwise it adds chips
    /// and coins to the global goods, records them as obtained when isObtain is set, releases the
    /// label and returns whether AddExp raised the level.
    /// </summary>
    protected override bool ForceGetPoint () {
        if (appledPoints) {
            return false;
        }

        if (chipCount > 0) {
            GlobalService.Instance.Goods.AddChipAmount(chipCount);
            if (isObtain) {
                GameSave.Instance.AddObtainChip(chipCount);
            }
        }
        if (coinCount > 0) {
            GlobalService.Instance.Goods.AddCoinAmount(coinCount);
            if (isObtain) {
                GameSave.Instance.AddObtainCoin(coinCount);
            }
        }

        Release();
		bool raiseUpLevel = GPBaseMain.Instance.gamePlay_LevelManager.AddExp(coinType);
        GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(this.gameObject);
        return raiseUpLevel;
    }

    protected override void Awake () {
        base.Awake ();
        // Registers EffectState with the base state machine; this must happen before Init calls
        // ChangeState.
        Initialize<EffectState>();
        cachedTransform = gameObject.transform;
        
        iconSprite = GameUtility.FindRecursively<UISprite>(cachedTransform, "Sprite (Icon)", false);

        missionReward = GameUtility.FindRecursively<UISprite>(cachedTransform, "Sprite (MissionReward)", false);

        bonusSprite = GameUtility.FindRecursively<UISprite>(cachedTransform, "Sprite (Bonus)", false);

        itemSprite = GameUtility.FindRecursively<UISprite>(cachedTransform, "Sprite (Item)", false);

        // Child objects are looked up by name once here; every later method uses these references
        // without checking them for null.
        missionRewardRubySet = GameUtility.FindRecursively(cachedTransform, "GetRuby", false);
        missionRewardRubyWidgets = missionRewardRubySet.GetComponentsInChildren<UIWidget>(true);

        effectSprite = GameUtility.FindRecursively<tk2dSpriteAnimator>(cachedTransform, "Effect (Type1)", false);
        mGoArriveEffect = GameUtility.FindRecursively(cachedTransform, "Effect (Type2)", false);
    }

    void Start () {
        // The chip box, coin box and ticket icon are dereferenced with no null check, so those
        // objects must exist in the scene.
        GameObject chipBox = GameUtility.FindFast("ChipBox", "FastFind");
        chipBoxPos = GameUtility.FindRecursively(chipBox.transform, "TargetPosition", false).transform.position;

        GameObject coinBox = GameUtility.FindFast("CoinBox", "FastFind");
        coinBoxPos = GameUtility.FindRecursively(coinBox.transform, "TargetPosition", false).transform.position;

        GameObject ticketIcon = GameUtility.FindFast("GachaTicketIconPosition", "FastFind");
        ticketIconPos = ticketIcon.transform.position;

        // The story album, Sally event and gift exchange targets are optional; when missing, their
        // cached positions remain zero.
        GameObject storyAlbumButton = GameUtility.FindFast("Button (StoryAlbum)", "FastFind");
        if (null != storyAlbumButton) {
            storyAlbumPos = GameUtility.FindRecursively(storyAlbumButton.transform, "TargetPosition", false).transform.position;
        }

        GameObject detectiveSally = GameUtility.FindFast("DetectiveSally", "FastFind");
        if (null != detectiveSally) {
            sallyEventIconPos = GameUtility.FindRecursively(detectiveSally, "TargetPoint", false).transform.position;
        }

        GameObject sallyGiftExchange = GameUtility.FindFast("SallyGiftExchange2D", "FastFind");
        if (null != sallyGiftExchange) {
            sallyGiftExchangePos = GameUtility.FindRecursively(sallyGiftExchange, "TargetPoint", false).transform.position;
        }
    }

    /// <summary>
    /// Also pauses this object's iTween motion so the tweens halt together with the game pause.
    /// </summary>
    protected override void Pause () {
        base.Pause ();
        iTween.Pause (gameObject);
    }

    protected override void Resume () {
        base.Resume ();
        iTween.Resume (gameObject);
    }

    IEnumerator Appear_Enter () {
        // Waits until the end of the frame before any tweening, so the setup the public setter
        // performs after Init is already in place.
        yield return new WaitForEndOfFrame ();

        float destY = -200F;
        // Ticket, Sally wanted, story album and gift items start lower, at y -600, and rise to
        // -450; every other type rises from Init's -400 to -200.
        if (coinType == SolreVel.CoinType.O_Coin_Ticket_20052 || coinType == SolreVel.CoinType.O_Coin_SallyWanted
            || coinType == SolreVel.CoinType.O_Coin_StoryAlbum || coinType == SolreVel.CoinType.O_Coin_SallyGiftExchangeItem) {
            cachedTransform.SetLocalPosY(-600F);
            destY = -450F;
        }
        iTween.MoveTo (gameObject, iTween.Hash (
            "y", destY,
            "isLocal", true,
            "time", 1F,
            "easetype", "Linear"
        ));
        iTween.ValueTo (gameObject, iTween.Hash (
            "from", 0F,
            "to", 1F,
            "time", 0.6F,
            "easetype", "Linear",
            "onupdate", "SetAlpha"
        ));

        // The fade-in lasts 0.6 s, but the 1 s rise is still running when this wait ends.
        yield return StartCoroutine (WaitForSecondGamePause (0.6F));
        
        iTween.ValueTo (gameObject, iTween.Hash (
            "from", 1F,
            "to", 0F,
            "time", 0.4F,
            "easetype", "Linear",
            "onupdate", "SetLabelAlpha"
        ));
        
        // Only 0.3 s of the 0.4 s label fade is waited for, so the fade overlaps the start of the
        // flight; Finish_Enter stops whatever is still tweening.
        yield return StartCoroutine (WaitForSecondGamePause (0.3F));
        
        ChangeState (EffectState.BezierMove);
    }

    IEnumerator BezierMove_Enter () {
        // 0.66 matches the shrink applied below, so the sprite offset inside the label is scaled
        // to the size the label has when it lands.
        Vector3 targetPosition = GetTargetPosition (0.66F);
        Vector3 smallScale = cachedTransform.localScale * 0.66F;

        float yDist = targetPosition.y - cachedTransform.position.y;

        // Dims the flying icon or item to 0.8 alpha while it travels.
        iTween.ValueTo (gameObject, iTween.Hash (
            "from", 1F,
            "to", 0.8F,
            "time", 0.6F,
            "easetype", "Linear",
            "onupdate", "SetIconAlpha"
        ));
        iTween.ScaleTo (gameObject, iTween.Hash (
            "scale", smallScale,
            "time", 0.5F
        ));

        TweenBezier bezier = TweenBezier.Begin (gameObject, 0.6F, targetPosition);
        // The first control point sits above the start by 30% of the vertical distance; with a
        // start at y 0 and a target at y 500 it lies at y 150.
        bezier.control1 = cachedTransform.position + new Vector3 (0F, yDist * 0.3F, 0F);
        bezier.control2 = targetPosition;

        yield return StartCoroutine (WaitForSecondGamePause (0.6F));

        // Snaps to the exact target in case the Bezier tween has not quite landed when the wait
        // ends.
        cachedTransform.position = targetPosition;

        ChangeState (EffectState.Finish);
    }

    IEnumerator Finish_Enter () {
        // Stops the leftover rise and fade tweens from Appear so they cannot move or fade the
        // label after it has landed.
        iTween.Stop (gameObject);
        
        ApplyPoint();

        //수금 스프라이트
        if (CheckOnItemSprite()) {
            effectSprite.transform.position = itemSprite.transform.position;
            effectSprite.transform.AddLocalPos (0F, itemSprite.transform.localScale.y * 0.015F, -10F);
            effectSprite.transform.localScale = new Vector3 (1200F, 1200F, 1F);
            effectSprite.gameObject.SetActive (true);
            effectSprite.Play ();
            
            float scale = 0.8F;
            if (!itemSprite.spriteName.Equals(SolreVel.SlotType.SlotBox.ToString())) {
                scale = 0.7F;
            }
            itemSprite.transform.localScale = itemSprite.transform.localScale * scale;
            iTween.PunchScale (itemSprite.gameObject, iTween.Hash (
                "x", 45F * scale,
                "y", 45F * scale,
                "time", 0.8F,
                "delay", 0.5F,
                "looptype", iTween.LoopType.pingPong
            ));
        }
        else {
            //루비는 예외
            if (coinType == SolreVel.CoinType.O_Coin_Ruby2) {
            }
            else if (CoinBase.IsTicket (coinType)) {
                // Ruby2 falls into an empty branch and gets no arrival effect; tickets play the
                // particle arrival effect and the gacha icon effect.
                StartArriveEffect();
                StartCoroutine (NormalStageController.ChildInstance.GotchaIconEffect());
            }
            else if (coinType == SolreVel.CoinType.O_Coin_SallyWanted) {
                effectSprite.transform.localPosition = itemSprite.transform.localPosition;
                effectSprite.transform.AddLocalPos (0F, 0F, -10F);
                effectSprite.transform.localScale = new Vector3 (600F, 600F, 1F);
                effectSprite.gameObject.SetActive (true);
                effectSprite.Play();
                NormalStageController.ChildInstance.PlaySallyWantedIconEffect();
            }
            else if (coinType == SolreVel.CoinType.O_Coin_StoryAlbum) {
                effectSprite.transform.localPosition = itemSprite.transform.localPosition;
                effectSprite.transform.AddLocalPos (0F, 0F, -10F);
                effectSprite.transform.localScale = new Vector3 (600F, 600F, 1F);
                effectSprite.gameObject.SetActive (true);
                effectSprite.Play();
            }
            else if (coinType == SolreVel.CoinType.O_Coin_SallyGiftExchangeItem) {
                effectSprite.transform.localPosition = itemSprite.transform.localPosition;
                effectSprite.transform.AddLocalPos (0F, 0F, -10F);
                effectSprite.transform.localScale = new Vector3 (600F, 600F, 1F);
                effectSprite.gameObject.SetActive (true);
                effectSprite.Play ();
                NormalStageController.ChildInstance.PlaySallyGiftEffect ();
            }
            else if (CheckOnMissionItemSprite ()) {
                StartArriveEffect ();
            }
            else {
                effectSprite.transform.localPosition = iconSprite.transform.localPosition;
                effectSprite.transform.AddLocalPos (0F, 0F, -10F);
				// Both branches set the same 600 scale.
				if ( coinType == SolreVel.CoinType.O_Coin_ChipBox100 || coinType == SolreVel.CoinType.O_Coin_GoldBar100) {
					effectSprite.transform.localScale = new Vector3 (600F, 600F, 1F);
				} else {
					effectSprite.transform.localScale = new Vector3 (600F, 600F, 1F);
				}
                effectSprite.gameObject.SetActive (true);
                effectSprite.Play();
            }
        }

        // Gives the arrival effect 0.6 s to play before the label is pooled.
        yield return StartCoroutine (WaitForSecondGamePause (0.6F));
        
        Release ();
    }

    /// <summary>
    /// Hides the arrival particles and returns this object to the coin queue's effect pool. Mission
    /// rewards also resync the coin and chip display.
    /// </summary>
    private void Release() {
        if (null != mGoArriveEffect) {
            mGoArriveEffect.SetActive(false);
        }

        if (null != GPBaseMain.Instance) {
            GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(this.gameObject);
        }
        Debug.Log(" !!! Check coin Type = " + coinType);
        if (CoinBase.IsMissionReward (coinType)) {
            Debug.Log("IsMissionReward ");
            GPBaseMain.Instance.SyncCoinAndChip();
        }
    }

    private void StartArriveEffect() {
        if (null != mGoArriveEffect) {
            mGoArriveEffect.SetActive(true);
            GameUtility.PlayParticleSystemRecursively(mGoArriveEffect.transform);
        }
    }

    /// <summary>
    /// Does nothing when no GPBaseMain exists, and appledPoints stays false. Otherwise it credits
    /// chips and coins to the in-game managers, shows their event labels, records the amounts as
    /// obtained when isObtain is set, and adds experience for the coin type.
    /// </summary>
    private void ApplyPoint () {
        if (null == GPBaseMain.Instance) {
            return;
        }

        if (chipCount > 0) {
            Debug.Log("Stetp 1 ,,, Is Obtain = " + isObtain + " ,,, ChipCount = " + chipCount );

            if (isObtain) {
                GameSave.Instance.AddObtainChip (chipCount);
            }

            GPBaseMain.Instance.gamePlay_GameCoinManager.AddChipOnlyObtain(chipCount);
            GPBaseMain.Instance.gamePlay_GameCoinManager.ShowEventLabel();
        }
        if (coinCount > 0) {
            Debug.Log("Stetp 1 ,,, Is Obtain = " + isObtain + " ,,, CoinCount = " + coinCount);
            if (isObtain) {
                GameSave.Instance.AddObtainCoin (coinCount);
            }
            
            GPBaseMain.Instance.myCoinBox.AddCoinOnlyObtain(coinCount);
            GPBaseMain.Instance.myCoinBox.ShowEventLabel();
        }

		GPBaseMain.Instance.gamePlay_LevelManager.AddExp(coinType);
        appledPoints = true;
    }

    /// <summary>
    /// Picks the HUD target for coinType, then shifts it by the negated and scaled offset of
    /// whichever sprite is visible, so that sprite rather than the label's pivot lands on the
    /// target.
    /// </summary>
    Vector3 GetTargetPosition (float targetScale = 1F) {
        Vector3 targetPosition = Vector3.zero;
        Vector3 offsetXY = Vector3.zero;

        // Item-sprite types that are also mission rewards skip this branch and are routed by the
        // mission reward branch.
        if (CheckOnItemSprite() && !CoinBase.IsMissionReward(coinType)) {
            targetPosition = chipBoxPos;
            if (itemSprite.gameObject.activeSelf) {
                offsetXY = GameUtility.GetRelativePositionToParent(itemSprite.transform);
            } else if (bonusSprite.gameObject.activeSelf) {
                offsetXY = GameUtility.GetRelativePositionToParent(bonusSprite.transform);
            }
        }
        else if (CoinBase.IsMissionReward(coinType)) {
            // A mission reward type not listed below keeps Vector3.zero as its target.
            if (coinType == SolreVel.CoinType.O_Coin_Item_BigBasket) {
                targetPosition = GPBaseMain.Instance.inventoryController.GetSlotPosition(SolreVel.ItemType.BigBasket);
            }
            else if (coinType == SolreVel.CoinType.O_Coin_Item_Choice) {
                targetPosition = GPBaseMain.Instance.inventoryController.GetSlotPosition(SolreVel.ItemType.Choice);
            }
            else if (coinType == SolreVel.CoinType.O_Coin_Item_LongPush) {
                targetPosition = GPBaseMain.Instance.inventoryController.GetSlotPosition(SolreVel.ItemType.LongPush);
            }
            else if (coinType == SolreVel.CoinType.O_Coin_Item_Wall) {
                targetPosition = GPBaseMain.Instance.inventoryController.GetSlotPosition(SolreVel.ItemType.Wall);
            }
            else if (coinType == SolreVel.CoinType.O_Coin_Ruby2) {
                targetPosition = GameUtility.FindFast("CommonCenterPosition", "FastFind").transform.position;
            }
            else if (coinType == SolreVel.CoinType.O_Coin_GoldBar100) {
                targetPosition = coinBoxPos;
            }
            else if (coinType == SolreVel.CoinType.O_Coin_ChipBox100) {
                targetPosition = chipBoxPos;
            }

            if (missionRewardRubySet.activeSelf)
            {
                offsetXY = GameUtility.GetRelativePositionToParent(missionRewardRubySet.transform);
            }
            else
            {
                offsetXY = GameUtility.GetRelativePositionToParent(missionReward.transform);
            }
        }
        else if (coinType == SolreVel.CoinType.O_Coin_Chip || coinType == SolreVel.CoinType.O_Coin_Chain) {
            targetPosition = chipBoxPos;
            offsetXY = GameUtility.GetRelativePositionToParent(iconSprite.transform);
        }
        else if (coinType == SolreVel.CoinType.O_Coin_Ticket_20052) {
            targetPosition = ticketIconPos;
            offsetXY = GameUtility.GetRelativePositionToParent (itemSprite.transform);
        }
        else if (coinType == SolreVel.CoinType.O_Coin_SallyWanted) {
            targetPosition = sallyEventIconPos;
            offsetXY = GameUtility.GetRelativePositionToParent (itemSprite.transform);
        }
        else if (coinType == SolreVel.CoinType.O_Coin_StoryAlbum) {
            targetPosition = storyAlbumPos;
            offsetXY = GameUtility.GetRelativePositionToParent (itemSprite.transform);
        }
        else if (coinType == SolreVel.CoinType.O_Coin_SallyGiftExchangeItem) {
            targetPosition = sallyGiftExchangePos;
            offsetXY = GameUtility.GetRelativePositionToParent (itemSprite.transform);
        }
        else {
            targetPosition = coinBoxPos;
            offsetXY = GameUtility.GetRelativePositionToParent(iconSprite.transform);
        }

        // For example, a sprite offset of (20, 30) with targetScale 0.66 shifts the target by
        // (-13.2, -19.8).
        offsetXY = -offsetXY * targetScale;
        targetPosition = targetPosition.OffsetXY (offsetXY.x, offsetXY.y);

        return targetPosition;
    }

    /// <summary>
    /// Used for the fade-in, and by Init at 0 to hide everything; it touches every part, including
    /// the ruby set, mission reward and bonus sprite, but those only while they are active.
    /// </summary>
    void SetAlpha (float val)
    {
        label.alpha = val;

        iconSprite.alpha = val;
        itemSprite.alpha = val;
        if (missionRewardRubySet.activeSelf)
        {
            foreach (UIWidget ui in missionRewardRubyWidgets)
            {
                ui.alpha = val;
            }
        }
        if(missionReward.gameObject.activeSelf)
        {
            missionReward.alpha = val;
        }
        if (bonusSprite.gameObject.activeSelf) {
            bonusSprite.alpha = val;
        }
        if (itemSprite.gameObject.activeSelf) {
            itemSprite.alpha = val;
        }
    }
    
    /// <summary>
    /// Fades the label and its decorations out before the flight. The coin or chip icon is faded
    /// here only for item-sprite types; for other types the icon stays visible and is the part that
    /// flies.
    /// </summary>
    void SetLabelAlpha (float val) {
        label.alpha = val;
        
        if (CheckOnItemSprite()) {
            iconSprite.alpha = val;
        }
        if (bonusSprite.gameObject.activeSelf) {
            bonusSprite.alpha = val;
        }
        if (missionRewardRubySet.activeSelf)
        {
            foreach (UIWidget ui in missionRewardRubyWidgets)
            {
                ui.alpha = val;
            }
        }
    }
    
    /// <summary>
    /// Applies the 0.8 in-flight dimming to the part that flies: always the item sprite, plus the
    /// icon when the type has no item sprite.
    /// </summary>
    void SetIconAlpha (float val) {
        if (!CheckOnItemSprite()) {
            iconSprite.alpha = val;
        }
        itemSprite.alpha = val;
    }
    
    /// <summary>
    /// Called first by every public setter to reset amounts, sprites and bonus state left over from
    /// the pooled object's last use, then requests Appear.
    /// </summary>
    void Init (SolreVel.CoinType type, int point, bool obtain, Vector3 coinPosition) {
        appledPoints = false;
        chipCount = coinCount = 0;
        coinType = type;
        label.text = string.Format("+{0}", point);
        // A gain of exactly 1 uses the second font; any other amount uses the first.
        label.font = (point == 1) ? fontType2 : fontType1;
        label.alpha = 0F;
        label.enabled = false;
        iconSprite.alpha = 0F;
        iconSprite.enabled = false;
        isObtain = obtain;
        missionReward.enabled = false;
        missionRewardRubySet.gameObject.SetActive(false);

        bonusSprite.gameObject.SetActive(false);
        itemSprite.gameObject.SetActive(false);
        bonusType = BonusType.None;

        // Shifts the item sprite right by 11 per extra digit of point: 5 gives 0 and x -21, 45
        // gives 1 and x -10, 450 gives 2 and x 1.
        int posOffset = (int)(Mathf.Log10(point));
        itemSprite.transform.localPosition = new Vector3(-21.0f + posOffset * 11, 24.6f + itemSprite.transform.localScale.y * 0.5f, -10.0f);

        // Restores the full 1.5 scale, because BezierMove shrank it to 66% on the last use.
        cachedTransform.localScale = new Vector3 (1.5F, 1.5F, 1.5F);
        float xScale = 780F;
        float xPos = coinPosition.x * xScale;
        // coinPosition.x 0.2 gives 156; 0.5 gives 390, which is clamped to 250.
        xPos = Mathf.Clamp(xPos, -250, 250);
        cachedTransform.localPosition = new Vector3 (xPos, -400F, 0F);
        
        SetAlpha (0F);
        
        ChangeState (EffectState.Appear);
    }
    
    /// <summary>
    /// Shows the coin icon and label and sets the amount that ApplyPoint or ForceGetPoint will
    /// credit as coins.
    /// </summary>
    void SetAdditionCoinType (int point) {
        iconSprite.SetSpriteProperty("under_coin");
        iconSprite.enabled = true;
        coinCount = point;
        label.enabled = true;
    }
    
    /// <summary>
    /// Chip counterpart of SetAdditionCoinType; sets the amount credited as chips.
    /// </summary>
    void SetAdditionChipType (int point) {
        iconSprite.SetSpriteProperty("under_chip");
        iconSprite.enabled = true;
        chipCount = point;
        label.enabled = true;
    }
    
    public void SetCoinType (Vector3 coinPosition, SolreVel.CoinType type, int point) {
        Init (type, point, true, coinPosition);
        SetAdditionCoinType (point);
    }
    
    public void SetChipType (Vector3 coinPosition, SolreVel.CoinType type, int point) {
        Init (type, point, true, coinPosition);
        SetAdditionChipType (point);
    }
    
    public void SetMissionReward (Vector3 coinPosition, SolreVel.CoinType type, int additionPoint, int perAmount = 0) {
        Init (type, additionPoint, true, coinPosition);
        if (coinType == SolreVel.CoinType.O_Coin_Ruby2)
        {
            missionRewardRubySet.SetActive(true);
            // The ruby set shows perAmount, not additionPoint.
            GameUtility.FindRecursively<UILabel>(missionRewardRubySet, "label (amount)", false).text = string.Format("+{0}", perAmount);
        }
        else
        {
            missionReward.enabled = true;
            
            // The sprite name comes from the MedalList data row keyed by the numeric coin type,
            // and the arrival effect is moved under that sprite.
            var missionRewardName = DontDestroy_Set.GetDataMap().GetStrData("MedalList", "PointLabelName", (int)coinType);//ex. O_Coin_Item_BigBasket
            missionReward.SetSpriteProperty(missionRewardName, true);
            mGoArriveEffect.transform.localPosition = missionReward.transform.localPosition;
        }
        SetAlpha (0F);

        if (CoinBase.IsChip (type)) {
            SetAdditionChipType (additionPoint);
        }
        else if (CoinBase.IsCoin (type)) {
            SetAdditionCoinType (additionPoint);
        }
    }
    
    public void SetBonusType (Vector3 coinPosition, BonusType type, SolreVel.CoinType additionCoinType, int additionPoint) {
        // isObtain is false, so bonus amounts do not count toward the GameSave obtain totals.
        Init (additionCoinType, additionPoint, false, coinPosition);

        if (CoinBase.IsChip (additionCoinType)) {
            SetAdditionChipType (additionPoint);
        }
        else if (CoinBase.IsCoin (additionCoinType)) {
            SetAdditionCoinType (additionPoint);
        }

        bonusType = type;
        bonusSprite.gameObject.SetActive(true);
        bonusSprite.alpha = 0F;
        // The sprite name is built from the enum name, for example "Bonus_Moon".
        bonusSprite.SetSpriteProperty("Bonus_" + bonusType, true);
        
        // Cony (5) lies strictly between 3 and 9 and so gets the SlotEvent + "_Cony" item sprite,
        // which also hides the bonus sprite; Reward_Side (1) keeps the bonus sprite.
        if ((int)bonusType > (int)BonusType.CharBonusStart && (int)bonusType < (int)BonusType.CharBonusEnd) {
            SetItemSpriteOn(SolreVel.SlotType.SlotEvent + "_" + bonusType, true);
        }
    }
    
    public void SetGachaTickerType (Vector3 coinPosition, SolreVel.CoinType type, int point) {
        // Outside the Japanese language this ticket type returns before Init, so nothing is set up
        // and no animation is started.
        if (AppEnvironment.Instance.PlayerPref.Language != OCLocalization.Language.Jp) {
            if (type == SolreVel.CoinType.O_Coin_Ticket_20052) return;
        }
        Init (type, point, true, coinPosition);
        // The ticket amount is stored in coinCount, so ApplyPoint credits it through the coin
        // path; no label or coin icon is shown.
        coinCount = point;
        SetItemSpriteOn("Icon_GachaTicket", false);
        itemSprite.transform.SetLocalScaleXY (0.85F);
        mGoArriveEffect.transform.localPosition = itemSprite.transform.localPosition;
    }

    public void SetStoryAlbumType (Vector3 coinPosition, int point) {
        Init(SolreVel.CoinType.O_Coin_StoryAlbum, point, true, coinPosition);
        SetItemSpriteOn (SolreVel.SlotType.SlotStoryAlbum.ToString(), true);
        itemSprite.transform.SetLocalScaleXY (0.75F);
    }

    public void SetSallyWantedType (Vector3 coinPosition, int point) {
        Init (SolreVel.CoinType.O_Coin_SallyWanted, point, true, coinPosition);
        bool isXmas = GlobalService.Instance.DetectiveSally.IsXmasDetectiveSallyEvent ();
        // Picks the "_Xmas" or "_Default" variant of the Sally slot sprite.
        SetItemSpriteOn (string.Format("{0}_{1}", SolreVel.SlotType.SlotDetectiveSally, isXmas ? "Xmas" : "Default"), true);
        itemSprite.transform.SetLocalScaleXY (0.75F);
    }

    /// <summary>
    /// Credits chips while showing the slot-box item, so the label flies to the chip box and
    /// Finish_Enter uses the 0.8 punch factor.
    /// </summary>
    public void SetChipBoxType(Vector3 coinPosition, int point) {
        Init(SolreVel.CoinType.O_Coin_ChipBox, point, true, coinPosition);
        SetAdditionChipType(point);
        SetItemSpriteOn(SolreVel.SlotType.SlotBox.ToString(), true);
    }

    public void SetSallyGift(Vector3 coinPosition, int point) {
        Init(SolreVel.CoinType.O_Coin_SallyGiftExchangeItem, point, true, coinPosition);
		SetItemSpriteOn (string.Format ("Icon_SallyGift_{0}", GlobalService.Instance.SallyGiftExchange.GetDropItemType ()), true);
    }

    /// <summary>
    /// The item and bonus sprites are exclusive: turning the item on always hides the bonus sprite.
    /// </summary>
    void SetItemSpriteOn (string spriteName, bool makePixelPerfect = true) {
        itemSprite.gameObject.SetActive (true);
        itemSprite.alpha = 0F;
        bonusSprite.gameObject.SetActive (false);
        itemSprite.SetSpriteProperty (spriteName, makePixelPerfect);
    }

    /// <summary>
    /// True for box, gold bar and obstacle-character coin types and for any label set up through
    /// SetBonusType; this drives targeting, fading and the arrival effect.
    /// </summary>
    bool CheckOnItemSprite () {
        if (coinType == SolreVel.CoinType.O_Coin_ChipBox ||
            coinType == SolreVel.CoinType.O_Coin_GoldBar100 ||
            coinType == SolreVel.CoinType.O_Coin_ChipBox100 ||
            coinType == SolreVel.CoinType.O_Coin_Obstacle_Cony ||
            coinType == SolreVel.CoinType.O_Coin_Obstacle_James ||
            coinType == SolreVel.CoinType.O_Coin_Obstacle_Jessica ||
            coinType == SolreVel.CoinType.O_Coin_Obstacle_Moon ||
            bonusType != BonusType.None) {
            return true;
        }
        return false;
    }

    bool CheckOnMissionItemSprite()
    {
        if (coinType == SolreVel.CoinType.O_Coin_Item_Wall ||
            coinType == SolreVel.CoinType.O_Coin_Item_LongPush ||
            coinType == SolreVel.CoinType.O_Coin_Item_Choice ||
            coinType == SolreVel.CoinType.O_Coin_Item_BigBasket)
        {
            return true;
        }
        return false;
    }
}
