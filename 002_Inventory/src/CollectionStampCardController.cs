/*
 * Drives one stamp-card page of a collection panel built with NGUI. Awake finds the panel's boards
 * and creates a pool of hidden sticker objects, one for each of CollectionInfo.MaxStampCount.
 * OpenStamp stores the chosen card, then OnLocalization rebuilds the header, reward board, page
 * number and arrow sprites, and shows either the animated sticker grid or the lock message. For
 * card index 1 the reward board adds a second reward with a cooldown: a coroutine counts down
 * until the machine reports the reward can be taken, then enables the button, and clicking it
 * sends a server request whose callback updates goods and cooldown data and plays a fly-to-HUD
 * animation. Every refresh reads _selectedStampCard, so OpenStamp must run before any of them, and
 * coroutines are started by name so StopCoroutine followed by StartCoroutine keeps a single copy
 * running.
 */
using System;
using UnityEngine;
using System.Collections;

public class CollectionStampCardController : MonoBehaviour
{
    /// <summary>
    /// Key stored in AlreadyShowPopupFlag.Etc once the second-reward bubble tip has been dismissed;
    /// while it is absent SetRewardBoardOnly2nd shows the tip for a completed second card.
    /// </summary>
    private const string collection2ndBubbleTipKey = "Collection2ndBubbleTip";
                
    [SerializeField] private GameObject stickerPrefab;

    private GameObject stampPanel;
    private GameObject stampBoard;
    private GameObject commonBoard;
    private GameObject rewardBoard;
    private GameObject backBoard;
    /// <summary>
    /// Pool filled once in Awake and reused for every card; entries past the selected card's
    /// StampMaxCount stay hidden, so StampMaxCount must not exceed CollectionInfo.MaxStampCount or
    /// the refresh loops index past the array.
    /// </summary>
    private GameObject[] _stickers;
    private GameObject leftButton;
    private GameObject rightButton;

    private CollectionStampCard _selectedStampCard;

    private string CollectionNameStrFormat;

    /// <summary>
    /// Size of one grid cell in the 3-column sticker layout; RefreshStampCard(int, bool) multiplies
    /// it by column and row.
    /// </summary>
    private Vector2 stickerSize = new Vector2(170f, 170f);
    /// <summary>
    /// Offset added to every sticker position so the grid sits below the board's header area.
    /// </summary>
    private Vector3 stampBoardCenter = new Vector3(0f, -135f, 0f);

    /// <summary>
    /// Asset names passed with "Popup04" to LoadPrefab; the loaded prefab's UIAtlas supplies the
    /// reward thumbnail sprite, in colour or disabled form.
    /// </summary>
    private readonly string rewardEnablePath  = "Atlas_Collection_Reward";
    private readonly string rewardDisablePath = "Atlas_Collection_Reward_Disable";


    private void Awake()
    {
        // Read once here; SetHead fills {0} with the card id and {1} with the collection name for
        // each page.
        CollectionNameStrFormat = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CollectionSetName);

        // Every later lookup searches below this panel, so Awake throws if no active object with
        // this name exists when it runs.
        stampPanel  = GameObject.Find("Panel (StampCard)");
        stampBoard  = GameUtility.FindRecursively(stampPanel.transform, "StampBoard", false);
        commonBoard = GameUtility.FindRecursively(stampPanel.transform, "CommonBoard", false);
        backBoard   = GameUtility.FindRecursively(stampPanel.transform, "BackBoard", false);
        rewardBoard = GameUtility.FindRecursively(stampPanel.transform, "RewardBoard", false);
        _stickers   = new GameObject[CollectionInfo.MaxStampCount];
        for (int i = 0; i < _stickers.Length; i++)
        {
            // Stickers are children of stampBoard, so hiding stampBoard in the locked state hides
            // the whole grid at once.
            _stickers[i] = NGUITools.AddChild(stampBoard, stickerPrefab);
            NGUITools.SetActive(_stickers[i], false);
        }

        leftButton   = commonBoard.transform.FindChild("Button (Left)").gameObject;
        rightButton  = commonBoard.transform.FindChild("Button (Right)").gameObject;
    }

    public void OpenStamp(CollectionStampCard stampCard)
    {
        // A null card is ignored and the previously shown page stays as it was.
        if (stampCard == null) { return; }
        _selectedStampCard = stampCard;

        OnLocalization();
    }

    /// <summary>
    /// A card counts as unlocked only when the machine's game gate can open and the machine's
    /// current card index has reached this card; with current index 1, cards 0 and 1 are unlocked
    /// and card 2 is not.
    /// </summary>
    private bool IsUnlocked()
    {
        bool isOpenableGameGate = MachineManager.Instance.IsOpenableGameGate(_selectedStampCard.MachineId);
        if (isOpenableGameGate)
        {
            // The collection dictionary is read only when the gate check passes.
            isOpenableGameGate = (GlobalService.Instance.Collection.MachineDic[_selectedStampCard.MachineId].GetCurrentCardIndex() >= _selectedStampCard.CardIndex);
        }

        return isOpenableGameGate;
    }

    /// <summary>
    /// Fills the header: the name and shadow labels show only for a positive cardId, and the header
    /// sprite name comes from the lower-cased game id, so GameID.Moon gives "collection_moon_tit".
    /// It then hides the reward thumbnail and labels, which RefreshRewardBoard shows again, so it
    /// must run before that method.
    /// </summary>
    public void SetHead( SolreVel.GameID gameId, int cardId )
    {
        UISysFontLabel3 label = commonBoard.transform.FindChild( "Label (Name)" ).GetComponent<UISysFontLabel3>();
        UISysFontLabel3 shadowLabel   = commonBoard.transform.FindChild( "Label (Name)Shadow" ).GetComponent<UISysFontLabel3>();

        if( cardId > 0 )
        {
            String machineName = MessageStr.GetCollectionStr( gameId, cardId );
            label.Text =  string.Format( CollectionNameStrFormat, cardId, machineName );
            // The shadow label copies the main text so both always read the same.
            shadowLabel.Text =  label.Text;
            label.gameObject.SetActive( true );
            shadowLabel.gameObject.SetActive( true );

        }
        else
        {
            label.gameObject.SetActive( false );
            shadowLabel.gameObject.SetActive( false );
        }

        UISprite headSprite = GameUtility.FindRecursively( commonBoard.transform, "Sprite (Head)", false ).GetComponent< UISprite >();
        headSprite.spriteName = string.Format( "collection_{0}_tit", gameId.ToString().ToLower() );
        headSprite.MakePixelPerfect();

        {
            var rewardThumbnail = GameUtility.FindRecursively(rewardBoard.transform, "RewardThumbnail", false);
            rewardThumbnail.SetActive(false);

            var titleLabel = GameUtility.FindRecursively<UISysFontLabel3>(rewardBoard.transform, "Label (RewardTitle)", false); 
            titleLabel.gameObject.SetActive(false);
            var descLabel = GameUtility.FindRecursively<UISysFontLabel3>(rewardBoard.transform, "Label (RewardDesc)", false); 
            descLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the whole page for _selectedStampCard in a fixed order: header, then reward board,
    /// then page number and arrows, then either the animated sticker grid or the lock message with
    /// its unlock condition.
    /// </summary>
    private void OnLocalization()
    {
		bool unlock = IsUnlocked();

        rewardBoard.SetActive(true);
        SetHead(
            _selectedStampCard.MachineId,
            _selectedStampCard.CardID);
        RefreshRewardBoard();
        
        UISysFontLabel3 pageLabel = GameUtility.FindRecursively( backBoard.transform, "Label (PageNo)", false ).GetComponent< UISysFontLabel3 >();
        pageLabel.gameObject.SetActive( false );
        // Page numbers are 1-based: CardIndex 0 on a machine with 3 cards shows "1 / 3".
        pageLabel.Text = string.Format( "{0} / {1}", _selectedStampCard.CardIndex + 1,  CollectionInfo.GetCardCount(_selectedStampCard.MachineId));
        pageLabel.gameObject.SetActive( true );
        
        UISprite leftButtonSprite  = leftButton.transform.FindChild("Background").GetComponent<UISprite>();
        UISprite rightButtonSprite = rightButton.transform.FindChild("Background").GetComponent<UISprite>();

        // The first and last cards only swap in dimmed arrow sprites; whether the buttons still
        // respond is not changed here.
        leftButtonSprite.spriteName = _selectedStampCard.IsFirst ? "bt_arrow_left_dimed" : "bt_arrow_left";
        leftButtonSprite.MakePixelPerfect();

        rightButtonSprite.spriteName = _selectedStampCard.IsLast ? "bt_arrow_right_dimed" : "bt_arrow_right";
        rightButtonSprite.MakePixelPerfect();

        GameObject unlockMessage = GameUtility.FindRecursively( stampPanel.transform, "Lock", false );
        
		if (unlock)
		{
			unlockMessage.SetActive( false );
			stampBoard.SetActive( true );
            // Stopping first means reopening a page during the reveal restarts the animation
            // instead of running two at once.
            StopCoroutine("RefreshDelayStampCard");
		    StartCoroutine("RefreshDelayStampCard");
		}
		else
		{
			unlockMessage.SetActive( true );
			stampBoard.SetActive( false );
            StopCoroutine("RefreshDelayStampCard");
            // The locked path lays stickers out without grade icons while stampBoard is hidden;
            // this call also runs RefreshRewardBoard again.
            RefreshStampCard(false);

            UISysFontLabel3 toUnlockLabel = GameUtility.FindRecursively<UISysFontLabel3>(unlockMessage.transform, "Label (UnlockCondition)", false);
            // The unlock condition text comes from GetToUnlockText and is empty for card indexes
            // other than 0 and 1.
            toUnlockLabel.Text =  GetToUnlockText( _selectedStampCard.MachineId , _selectedStampCard.CardIndex );
		}

	}

    private void RefreshRewardBoard()
    {
        // Chooses tint and atlas: a locked card is always shown with the disabled atlas and faded
        // colours, while an unlocked card uses the colour atlas only once it is complete.
        bool unlock = IsUnlocked();
        
        //報酬文言
        UISysFontLabel3 titleLabel = GameUtility.FindRecursively<UISysFontLabel3>(rewardBoard.transform, "Label (RewardTitle)", false); 
        titleLabel.gameObject.SetActive(true);
        // Title1 is shown for a completed card and Title2 otherwise.
        titleLabel.Text = MessageStr.GetLocalizationText(_selectedStampCard.IsComplete ? MessageStr.LocalizationId.CollectionRewardTitle1 : MessageStr.LocalizationId.CollectionRewardTitle2);
        
        UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(rewardBoard.transform, "Label (RewardDesc)", false); 
        descLabel.gameObject.SetActive(true);
        // This format is used only by the case 0 branch below; the card index 1 branch fetches its
        // own format in SetRewardBoardOnly2nd.
        var messageFormat = MessageStr.GetStageRewardComment(_selectedStampCard.MachineId, _selectedStampCard.CardIndex);
        // The description stays hidden while its text, width and font are set and is shown again
        // at the end of the method.
        descLabel.gameObject.SetActive(false);
        
        //画像
        UISprite bgSprite = GameUtility.FindRecursively<UISprite>(rewardBoard, "Sprite (Background)", false);
        GameObject popupPrefab = null;
        if (!unlock)
        {
            bgSprite.color = new Color32(242, 201, 160, 127);
            titleLabel.color = descLabel.color =  new Color32(242, 201, 160, 255);
            popupPrefab = AssetBundlePatchManager.Instance.LoadPrefab("Popup04", rewardDisablePath);
        }
        else
        {
            bgSprite.color = Color.white;
            titleLabel.color = new Color32(237, 199, 30, 255);
            descLabel.color = Color.white;
            popupPrefab = AssetBundlePatchManager.Instance.LoadPrefab("Popup04", _selectedStampCard.IsComplete ? rewardEnablePath : rewardDisablePath);
        }
        
        GameObject thumbnail = GameUtility.FindRecursively(rewardBoard.transform, "RewardThumbnail", false);
        thumbnail.SetActive(true);
        UISprite sprite = GameUtility.FindRecursively(thumbnail.transform, "Sprite (Reward)", false).GetComponent<UISprite>();
        sprite.atlas = popupPrefab.GetComponent<UIAtlas>();
        // The thumbnail sprite name joins the numeric machine id with the card ID padded to two
        // digits, so machine 3 and card 2 give "Reward_3_th02".
        sprite.spriteName = string.Format("Reward_{0}_th{1:00}", (int)_selectedStampCard.MachineId, (int)_selectedStampCard.CardID);
        sprite.MakePixelPerfect();
       
        sprite.gameObject.SetActive(true);
           
        var effect = GameUtility.FindRecursively(thumbnail.transform, "Sprite (Backlight)", false);
        // The backlight shows only for a completed card.
        effect.SetActive(_selectedStampCard.IsComplete);

        GameObject rewardAddition = GameUtility.FindRecursively(rewardBoard.transform, "RewardAddition", false);

        // Only card indexes 0 and 1 are handled; for any other index the thumbnail position,
        // description text and RewardAddition keep whatever the previous page left.
        switch (_selectedStampCard.CardIndex)
        {
            case 0:
                thumbnail.transform.localPosition = new Vector3(197, -3.8f, -20f);
                // The rate comes from the Collection_Reward row keyed by the machine id and fills
                // {0}, while {1} gets a line break inside the message.
                int rate = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward", (int)_selectedStampCard.MachineId);

                descLabel.Text = string.Format(messageFormat, rate, "\n");
                descLabel.MaxWidthPixels = 350;

                // The first card has no second reward, so the additional reward area is hidden.
                rewardAddition.SetActive(false);

                break;
            case 1:
                thumbnail.transform.localPosition = new Vector3(105f, -3.8f, -20f);
                // The second card gets the extra timed reward area, button and bubble tip.
                SetRewardBoardOnly2nd(descLabel);

                break;
        }
        
        // Japanese text uses size 18 and other languages use 20, and the label's scale is set to
        // the same value as its font size.
        if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
        {
            descLabel.FontSize = 18;
            descLabel.transform.localScale = new Vector3(18, 18, 1f);
        }
        else
        {
            descLabel.FontSize = 20;
            descLabel.transform.localScale = new Vector3(20, 20, 1f);
        }
        descLabel.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Hides every pooled sticker, lays out the first StampMaxCount of them without animation, then
    /// refreshes the reward board so the two stay in step.
    /// </summary>
    public void RefreshStampCard(bool isGradeActive)
    {
        for (int i = 0; i < _stickers.Length; i++)
        {
            NGUITools.SetActive(_stickers[i], false);
        }

        for (int i = 0; i < _selectedStampCard.StampMaxCount; i++)
        {
            RefreshStampCard(i, isGradeActive);
        }
        
        RefreshRewardBoard();
    }

    /// <summary>
    /// Reveals the stickers one at a time with grade icons and a punch-scale effect, waiting 0.1 s
    /// between them, so 9 stamps take about 0.9 s; the reward board was already refreshed by
    /// OnLocalization.
    /// </summary>
    private IEnumerator RefreshDelayStampCard() {
        for (int iStamp = 0; iStamp < _stickers.Length; iStamp++)
        {
            NGUITools.SetActive(_stickers[iStamp], false);
        }
        for (int iStamp = 0; iStamp < _selectedStampCard.StampMaxCount; iStamp++)
        {
            RefreshStampCard(iStamp, true);
            iTween.PunchScale(_stickers[iStamp], iTween.Hash("x", 0.5f,  "y", 0.5f, "time", 0.5f));
            yield return new WaitForSeconds(0.1f);
        }
    }
    

    /// <summary>
    /// Places sticker iStamp at column iStamp % 3 and row iStamp / 3. For iStamp 4 this gives (170,
    /// -170, -10) + (-170, 170, 1) + (0, -135, 0) = (0, -135, -9), and index 0 gives (-170, 35,
    /// -9).
    /// </summary>
    private void RefreshStampCard( int iStamp, bool isGradeActive )
    {
        Vector3 left_top = new Vector3( -1f * stickerSize.x, 1f * stickerSize.y, 1 );
        SetStamp(_stickers[iStamp].gameObject, iStamp, isGradeActive);
        _stickers[iStamp].transform.localPosition = new Vector3(stickerSize.x * ( iStamp % 3 ),
                                                                               -stickerSize.y * ( iStamp / 3 ),
                                                                               -10f) + left_top + stampBoardCenter;
        
        var saleMarker = GameUtility.FindRecursively(_stickers[iStamp].transform, "BalloonSale", false);
        // The sale balloon is hidden first because the sticker objects are reused across cards.
        saleMarker.SetActive(false);
        
        // Stamp ids are the index plus one, so the first sticker is stamp 1.
        var stampId = iStamp + 1;
        
        //セール中スタンプ
        if (!_selectedStampCard.IsStamped(stampId) && GlobalService.Instance.SaleBonusMgr.IsStampSaleEvent(_selectedStampCard.MachineId))
        {
            // The balloon appears only on a stamp not yet collected, while the machine has a stamp
            // sale event and that stamp's prize is on sale.
            saleMarker.SetActive(GlobalService.Instance.SaleBonusMgr.IsStampSale(_selectedStampCard.ConvertStampIdToPrizeId(stampId)));
        }
    }
    
    /// <summary>
    /// Sets up one sticker: image from the card's atlas, a grade icon looked up through the stamp's
    /// prize id in the CapsuleRate table, and the extra-count badge for collected stamps;
    /// uncollected stamps switch to the card's disabled atlas.
    /// </summary>
    private void SetStamp(GameObject stickerObject, int iStamp, bool isGradeActive)
    {
        var stampId = CollectionStampCard.ConvertStampIndexToId(iStamp);
        
        stickerObject.SetActive( true );
        UISprite sprite = stickerObject.transform.FindChild("Sprite (Image)").GetComponent<UISprite>();
        sprite.gameObject.SetActive(true);
        
        sprite.atlas = _selectedStampCard.Atlas;
        sprite.spriteName = _selectedStampCard.GetStampSpriteName(stampId);
        sprite.MakePixelPerfect();
        
        sprite.transform.SetLocalScaleXY(0.875f);
        
        var crateRateRow = _selectedStampCard.ConvertStampIdToPrizeId(stampId);
        var crateRateId = DataMap.GetInstance().GetRowId("CapsuleRate", "Special_Stamp_ID", crateRateRow);
        // The prize id selects a CapsuleRate row through its Special_Stamp_ID column, and that
        // row's Grade string forms the icon name "StampGrade_{grade}".
        var grade       = DataMap.GetInstance().GetStrData("CapsuleRate", "Grade", crateRateId);
        UISprite gradeSprite  = GameUtility.FindRecursively(stickerObject.transform, "Sprite (Grade)", false).GetComponent<UISprite>();
        if (isGradeActive)
        {
            gradeSprite.spriteName =  string.Format("StampGrade_{0}", grade);
            gradeSprite.MakePixelPerfect();
            gradeSprite.gameObject.SetActive(true);
        }
        else
        {
            gradeSprite.gameObject.SetActive(false);
        }
        
        var extraBg    = stickerObject.transform.FindChild("Sprite (ExtraCount)").GetComponent<UISprite>();
        var extraCount = stickerObject.transform.FindChild("Label (ExtraCount)").GetComponent<UILabel>();
        // The badge is hidden by default because the sticker objects are reused across cards and
        // stamps.
        extraBg.gameObject.SetActive(false);
        extraCount.gameObject.SetActive(false);
        var btn = stickerObject.GetComponent<CollectionStampButtonValue>();
        // The button component gets the card and stamp id so a click on the sticker can refer back
        // to them.
        btn.StampCard = _selectedStampCard;
        btn.StampId = stampId;
        
        //獲得済み演出(ロック）
        if (_selectedStampCard.IsStamped(stampId))
        {
            //獲得済み演出(大入り)
            if (_selectedStampCard.IsStampExtra(stampId))
            {
                extraBg.gameObject.SetActive(true);
                extraCount.gameObject.SetActive(true);
                extraBg.MakePixelPerfect();
                // The label's scale is reset to 20 before the 1.1 factor is applied, so repeated
                // refreshes do not keep enlarging it.
                extraCount.transform.localScale = new Vector3(20,20,1);
                extraBg.transform.localScale *= 1.1f;
                extraCount.transform.localScale *= 1.1f;

                extraCount.text = _selectedStampCard.GetStampExtraCount(stampId).ToString();
            }
        }
        else
        {
            sprite.atlas = _selectedStampCard.DisableAtlas;
            
            // These colours are set on the disabled atlas's material, which every sprite drawing
            // from that atlas shares.
            sprite.atlas.spriteMaterial.SetColor("_Color", new Color(0f,0f,0f,62f/255));
            sprite.atlas.spriteMaterial.SetColor("_CellColor", new Color(122f/255, 76/255f, 33/255f, 1f));
        }
    }

    /// <summary>
    /// For set index 0 this builds the machine's own unlock condition and wraps it in the
    /// CollectionLocked message, and for index 1 it formats CollectionToUnlockMessage with the
    /// index; any other index returns an empty string, and a game not listed below leaves the inner
    /// condition empty.
    /// </summary>
    private string GetToUnlockText(SolreVel.GameID gameId, int setIndex)
    {
        String ret = String.Empty;
        if (0 == setIndex)
        {
            String tmpMachineArrivedCoinText = String.Empty;
            switch (gameId)
            {
                case SolreVel.GameID.Moon:
                {
                    String merArrived = MessageStr.GetLocalizationText(MessageStr.LocalizationId.MoonStageUnlock);
					// The Moon unlock value is the Level column of the StateUnlock row keyed by
					// the game id.
					int openValue = DataMap.GetInstance().GetIntData("StateUnlock", "Level", (int)gameId);
                    tmpMachineArrivedCoinText = String.Format(merArrived, openValue);
                } break;
                case SolreVel.GameID.Cony:
                {
                    String merArrived = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ConyStageUnlock);
					// Cony's unlock value comes from StageUnlockData for the Chip condition.
					int openValue = StageUnlockData.Instance.GetUnlockValue( SolreVel.GameID.Cony , StageOpenPopup.OpenCondition.Chip);
                    tmpMachineArrivedCoinText = String.Format(merArrived, openValue );
                } break;
                case SolreVel.GameID.James:
                {
                    String merArrived = MessageStr.GetLocalizationText(MessageStr.LocalizationId.JamesStageUnlock);
                    int openValue = DataMap.GetInstance().GetIntData("StateUnlock", "ChainCombo", (int)gameId);

                    //チェイン数セール
                    if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(gameId))
                    {
                        // While a machine-open sale runs, the sale amount replaces the table's
                        // chain-combo value.
                        openValue = GlobalService.Instance.SaleBonusMgr.GetMachineOpenSaleAmount(gameId);
                    }

                    // The James message takes a fixed first argument and the chain count second.
                    tmpMachineArrivedCoinText = String.Format(merArrived, 30, openValue);
                } break;
                case SolreVel.GameID.Jessica:
                {
                    String merArrived = MessageStr.GetLocalizationText(MessageStr.LocalizationId.JessicaStageUnlock);
                    // Jessica's unlock value comes from StageUnlockData for the TotalJackpot
                    // condition.
                    int openValue = StageUnlockData.Instance.GetUnlockValue( gameId, StageOpenPopup.OpenCondition.TotalJackpot);
                    tmpMachineArrivedCoinText = String.Format(merArrived,  openValue);
                } break;
                default:
                    break;
            }
            ret = String.Format (MessageStr.GetLocalizationText (MessageStr.LocalizationId.CollectionLocked), tmpMachineArrivedCoinText);
        }
        else if (1 == setIndex)
        {
            ret = String.Format (MessageStr.GetLocalizationText (MessageStr.LocalizationId.CollectionToUnlockMessage), setIndex);
        }
        return ret;
    }

    private void OnClick2ndReward()
    {
        // Hides the bubble tip, records that it was seen if the reward applies, then sends the
        // claim request.
        GameObject bubbleTipObj = GameUtility.FindRecursively(rewardBoard.transform, "BubbleTip", false);
        bubbleTipObj.SetActive(false);
        TryClose2ndRewardBubbleTip();

        //報酬請求コールバックへ
        RequestCoolTimeRewardByStage();
    }

    /// <summary>
    /// 二回目報酬の吹き出し表示を解除対象であれば解除する
    /// </summary>
    public void TryClose2ndRewardBubbleTip()
    {
        //解除する条件は２回目報酬で報酬が受け取れていること
        if(null == _selectedStampCard)
        { return; }

        // The seen flag is written only for a completed second card and only once, and Save
        // persists it so the tip stays hidden on later pages.
        if(1 == _selectedStampCard.CardIndex && _selectedStampCard.IsComplete
           && !AppEnvironment.Instance.AlreadyShowPopupFlag.Etc.Contains(collection2ndBubbleTipKey))
        {
            AppEnvironment.Instance.AlreadyShowPopupFlag.Etc.Add(collection2ndBubbleTipKey);
            AppEnvironment.Instance.AlreadyShowPopupFlag.Save();
        }
    }

    /// <summary>
    /// ２枚目のみの報酬ボードの設定
    /// </summary>
    private void SetRewardBoardOnly2nd(UISysFontLabel3 rewardLabel)
    {
        //報酬ボード
        var messageFormat = MessageStr.GetStageRewardComment(_selectedStampCard.MachineId, _selectedStampCard.CardIndex);
        // Builds the second-card reward area: text from the reward table, a goods icon, and a
        // button that stays off unless the card is complete and the cooldown has passed.
        GameObject rewardAddition = GameUtility.FindRecursively(rewardBoard.transform, "RewardAddition", false);

        //得られる報酬を取得する
        int rowId = MessageStr.GetCollectionRewardRowId(_selectedStampCard.MachineId, _selectedStampCard.CardIndex);
        // Time, item and value come from three columns of the Collection_Reward row picked for
        // this machine and card index.
        int requireTime = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward2_Time", rowId);
        int itemId = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward2_Item", rowId);
        int rewardValue = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward2_Value", rowId);
        String goodsStr = MessageStr.GetGoodsName((SolreVel.EItemNum)itemId);

        //メッセージ
        String rewardText = String.Format(messageFormat, MessageStr.GetCharNameStr(_selectedStampCard.MachineId, 1),
                                          requireTime, goodsStr, rewardValue);
        // The message fills {0} with a character name, {1} with the required time, {2} with the
        // goods name and {3} with the amount.
        rewardLabel.Text = rewardText;          
        rewardLabel.MaxWidthPixels = 300;

        rewardAddition.SetActive(true);
        GameObject bubbleTipObj = GameUtility.FindRecursively(rewardBoard.transform, "BubbleTip", false);
        bubbleTipObj.SetActive(false);
        UIButtonMessage button = GameUtility.FindRecursively<UIButtonMessage>(rewardBoard.transform, "Button (Reward)", false);
        // The button starts disabled and the goods icon and cooldown label start hidden;
        // SetRewardableOnly2nd or the cooldown coroutine turns them back on.
        button.enabled = false;

        //報酬が受け取れるまでの時間
        UILabel cooltimeLabel = GameUtility.FindRecursively<UILabel>(rewardAddition.transform, "Label (Cooltime)", false);
        cooltimeLabel.gameObject.SetActive(false);

        bool enableReward = false;
        //報酬ボタン
        GameObject goodsObj = GameUtility.FindRecursively(rewardAddition.transform, "Button (Reward)/Goods", false);
        goodsObj.SetActive(false);

        //吹き出し
        var tipDescLabel = GameUtility.FindRecursively<UISysFontLabel3>(rewardAddition.transform, "BubbleTip/Label (Desc)", false);
        tipDescLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CollectionTip);

        String goodsSpriteName = String.Format("collection_reward_{0}", MessageStr.GetGoodsName((SolreVel.EItemNum)itemId, true));

        UISprite goodsSprite = GameUtility.FindRecursively<UISprite>(goodsObj.transform, "Sprite (Goods)", false);
        GameUtility.SetSpriteProperty(goodsSprite, goodsSpriteName);

        UILabel countLabel = GameUtility.FindRecursively<UILabel>(goodsObj.transform, "Label (Amount)", false);
        countLabel.gameObject.SetActive(false);

        GameObject rewardButton = GameUtility.FindRecursively(rewardBoard.transform, "RewardAddition/Button (Reward)", false);
        GameObject rewardDim = GameUtility.FindRecursively(rewardBoard.transform, "RewardAddition/Sprite (RewardDim)", false);
        // Only a completed card shows the reward button; its state follows IsGet2ndReward, and the
        // bubble tip shows until the seen key has been stored.
        if(_selectedStampCard.IsComplete)
        {
            rewardButton.SetActive(true);
            rewardDim.SetActive(false);
            enableReward = GlobalService.Instance.Collection.MachineDic[_selectedStampCard.MachineId].IsGet2ndReward();
            SetRewardableOnly2nd(enableReward);

            bubbleTipObj.SetActive(!AppEnvironment.Instance.AlreadyShowPopupFlag.Etc.Contains(collection2ndBubbleTipKey));
        }
        else
        {
            rewardButton.SetActive(false);
            rewardDim.SetActive(true);
        }
    }

    /// <summary>
    /// ２報酬目を受け取り可能かどうかを反映させる
    /// </summary>
    /// <param name="enable">true:受け取り可能状態</param>
    private void SetRewardableOnly2nd(bool enable)
    {
        //ボタン
        GameObject rewardButton = GameUtility.FindRecursively(rewardBoard.transform, "Button (Reward)", false);
        // Switching the collider blocks clicks on the button while the reward is cooling down.
        rewardButton.gameObject.collider.enabled = enable;

        if(enable)
        {
            //可能
            GameObject goodsObj = GameUtility.FindRecursively(rewardBoard.transform, "RewardAddition/Button (Reward)/Goods", false);
            goodsObj.SetActive(true);

            UIButtonMessage button = GameUtility.FindRecursively<UIButtonMessage>(rewardBoard.transform, "Button (Reward)", false);
            button.enabled = true;

            //ボタン全体
            SetPunchScaleForRewardButton(true);
        }
        else
        {
            // When the reward is not ready the countdown coroutine runs, and it calls this method
            // again with true once the cooldown ends.
            StopCoroutine("Set2ndRewardCooltimeCoroutine");
            StartCoroutine("Set2ndRewardCooltimeCoroutine");
        }
    }

    /// <summary>
    /// 報酬請求するときのリクエスト
    /// </summary>
    private void RequestCoolTimeRewardByStage()
    {
        //この時点ではまだ報酬を受け取れていないのでロックする
        SceneManager.Instance.SetSallyLoading(true, false);

        // The loading lock set just before stays on until this callback runs. On error only the
        // network popup appears and no local data changes; on success the item list and cooldown
        // list are replaced before the animation starts.
        DORTERIOCoolTimeRewardByStage.Request(_selectedStampCard.MachineId, _selectedStampCard.CardID,
                                         delegate (ResCoolTimeRewardByStage res)
        {
            SceneManager.Instance.SetSallyLoading(false, false);

            if (res.dozerResult.IsError())
            {
                PopUpManager.ShowNetworkErrorPopup();
                
                return;
            }

            //成功し、かつ差分情報に入っていれば後続
            GlobalService.Instance.Goods.SetItemList(res.itemList);
            GlobalService.Instance.Collection.SetRewardCoolTimeList(res.setInfoList);

            // This coroutine is started from an IEnumerator, not by name, so StopCoroutine with a
            // string does not stop it.
            StartCoroutine(RewardFlyAnimationCoroutine(res.rewardItem));
        });
        return;
    }

    /// <summary>
    /// 報酬をGETしたときのアニメーション
    /// </summary>
    private IEnumerator RewardFlyAnimationCoroutine(ItemData rewardItem)
    {
        //報酬ボタンのピンピン演出を外す
        SetPunchScaleForRewardButton(false);

        //見た目操作
        GameObject rewardAdditionObj = GameUtility.FindRecursively(rewardBoard.transform, "RewardAddition", false);
        GameObject goodsObj = GameUtility.FindRecursively(rewardAdditionObj.transform, "Button (Reward)/Goods", false);
        String goodsSpriteName = String.Format("collection_reward_{0}", MessageStr.GetGoodsName((SolreVel.EItemNum)rewardItem.itemId, true));
        UISprite goodsSprite = GameUtility.FindRecursively<UISprite>(goodsObj.transform, "Sprite (Goods)", false);
        GameUtility.SetSpriteProperty(goodsSprite, goodsSpriteName);

        UILabel amountLabel = GameUtility.FindRecursively<UILabel>(goodsObj.transform, "Label (Amount)", false);
        // The amount shown is the one the server returned, not the table value shown before the
        // claim.
        amountLabel.text = rewardItem.amount.ToString();
        amountLabel.gameObject.SetActive(true);

        //オリジナルポジ
        Vector3 orginalPosition = goodsObj.transform.position;

        //飛んでいく対象の取得
        GameObject globalBtn = GameUtility.FindFast("Panel (GlobalBtn)", "FastFind");
        // GameMoney flies to the chip icon and Coin to the coin icon; any other item id leaves the
        // target name empty.
        String targetName = String.Empty;
        switch((SolreVel.EItemNum)rewardItem.itemId)
        {
            case SolreVel.EItemNum.GameMoney:
                targetName = "U_ico_Chip";
                break;
            case SolreVel.EItemNum.Coin:
                targetName = "U_ico_Coin";
                break;
        }
        GameObject targetObj = GameUtility.FindRecursively(globalBtn.transform, targetName, false);

        // Input stays locked for the whole animation and is released near the end of the
        // coroutine.
        SceneManager.Instance.SetSallyLoading(true, true);

        //演出
        Vector3 destPosition = targetObj.transform.position + new Vector3(0f, 0.0f, -0.1f); //Zはなんか手前

        // Timeline: 1 s pause, a 1 s bezier flight with a trail effect, the get sound, then 0.2 s
        // before the trail is destroyed, so about 2.2 s in all.
        yield return new WaitForSeconds(1f);

        var bezier = TweenBezier.Begin(goodsObj, 1f, destPosition);
        bezier.control1 = goodsObj.transform.position;
        bezier.control2 = destPosition;

        GameObject tailEffectObj = GameUtility.InstantiateResources("Prefabs/E_Effects/E_collectionReward_get");
        tailEffectObj.transform.parent = goodsObj.transform;
        tailEffectObj.transform.localPosition = Vector3.zero;
        tailEffectObj.SetActive( true );

        yield return new WaitForSeconds(1f);

        SoundDefine.Play(SoundDefine.SoundId.UI_Coll_Get, 1.0f);

        iTween.Stop(goodsObj);
        // The trail is detached from the goods before the goods are hidden and moved back.
        tailEffectObj.transform.parent = null;

        yield return new WaitForSeconds(0.2f);

        tailEffectObj.SetActive( false );
        Destroy(tailEffectObj);
        
        //元に戻す
        goodsObj.SetActive(false);
        // Restoring the position lets the next claim start from the button again.
        goodsObj.transform.position = orginalPosition;

        SceneManager.Instance.SetSallyLoading(false, false);

        //応募ボタンを使えなくする
        SetRewardableOnly2nd(false);

        //前面UIの更新
        if (AppEnvironment.Instance.IsGameMode()) {
            // The HUD resync runs only in game mode, while GlobalBtnManager counts reset in every
            // mode.
            GPBaseMain.Instance.SyncCoinAndChip ();
        }
        GlobalBtnManager.Instance.ResetNum ();
    }

    /// <summary>
    /// 報酬ボタンをピンピンさせるかどうか
    /// </summary>
    private void SetPunchScaleForRewardButton(bool enable)
    {
        GameObject rewardButton = GameUtility.FindRecursively(rewardBoard.transform, "Button (Reward)", false);

        if(enable)
        {
            // The button pulses in an endless loop until SetPunchScaleForRewardButton(false) stops
            // its iTween.
            iTween.PunchScale(rewardButton, iTween.Hash("x", 0.2f, "y", 0.2f, "islocal", true, "time", 0.8f, "looptype", iTween.LoopType.loop));
        }
        else
        {
            iTween.Stop(rewardButton);
        }
    }

    /// <summary>
    /// ギミック付き（クールタイム経過で2枚目報酬の報酬受け取りを可能にさせる）
    /// </summary>
    private IEnumerator Set2ndRewardCooltimeCoroutine()
    {
        // Updates the countdown once per second until the machine reports the reward can be taken;
        // if it already can, the label is hidden at once and the button enabled.
        UILabel cooltimeLabel = GameUtility.FindRecursively<UILabel>(rewardBoard.transform, "RewardAddition/Label (Cooltime)", false);
        cooltimeLabel.gameObject.SetActive(true);

        CollectionMachine collMachine = GlobalService.Instance.Collection.MachineDic[_selectedStampCard.MachineId];
        while(!collMachine.IsGet2ndReward())
        {
            TimeSpan rewardSpan = collMachine.GetRemainRewardTime();
            // A remaining time of 1 h 5 min 9 s shows as "1:05:09"; Hours is the hour part of the
            // TimeSpan, so whole days do not appear.
            cooltimeLabel.text = String.Format("{0:0}:{1:00}:{2:00}", rewardSpan.Hours, rewardSpan.Minutes, rewardSpan.Seconds);
            yield return new WaitForSeconds(1.0f);
        }

        cooltimeLabel.gameObject.SetActive(false);
        SetRewardableOnly2nd(true);
    }
}
