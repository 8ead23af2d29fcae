/*
 * Shows a popup telling the player how a character's game can be unlocked, and runs the unlock
 * purchase and the move into that game. OpenManual is the entry point. It stores the game id, and
 * SetUILink binds child widgets and button targets. SetConditionObject then shows the child panel
 * for one unlock condition and fills in its value from unlock data. Finally, texts and sprite
 * names built from the game id are applied. The buttons call BtnLaterPressed or BtnPlayPressed by
 * name. The static helpers map an unlock condition to a CharacterOpenType and keep a saved set of
 * the types already shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageOpenPopup : MonoBehaviour
{
    private const string mTableName = "ServiceFullPopup";

    private GameObject mCharacterOpenPopupSet;
    /// <summary>
    /// Indexed by the OpenCondition number. A slot stays null when no child with that condition's
    /// name exists.
    /// </summary>
    private GameObject[] mPopupOpenCondition;
    private UISysFontLabel3 mPopupExplainMent;
    private UISysFontLabel3 mWarningMent;
    private UISprite mPopupContentsBG;
    private UISprite mPopupCharacterImg;
    private UISprite mPopupTextImg;
    private UISprite mPopupTitleImg;

    private UIButtonMessage mLaterBtn;
    private UIButtonMessage mPlayBtn;

    /// <summary>
    /// Set by OpenManual. It picks the atlases, sprite names, purchase product and the scene to
    /// load.
    /// </summary>
    private SolreVel.GameID mGameId;

    //함수선언
    public delegate void EventFunction();

    /// <summary>
    /// 오픈 조건.
    /// </summary>
    public enum OpenCondition
    {
        Level = 0, // 유저레벨(휴식포인트)
        Invite = 1, // 초대 수.
        ChainCombo = 2, // 체인 콤보(연결 슬롯)
        Collection = 3, // 컬렉션 달성갯수.
        TotalJackpot = 4, // 100잭팟 금액
        Chip = 5, // 칩
        Ruby = 6, // 루비 구입 총합
        Max = 7
    }

    /// <summary>
    /// GetCharOpenType casts the GameID directly for Cony and Moon, so those results equal ConyOpen
    /// and MoonOpen only if GameID.Cony is 2 and GameID.Moon is 3. The later members number on from
    /// 4 to 8. These values go into the saved already-shown set.
    /// </summary>
    public enum CharacterOpenType
    {
        ConyOpen = 2,
        MoonOpen = 3,
        JamesOpen,
        JessicaOpen,
        JamesChainCombo,
        LeonardOpenUsingLevel,
        LeonardOpenUsingRuby,
    }

    /// <summary>
    /// Keeps the prefab atlas on the popup sprites when the per-game popup atlas is missing;
    /// the other sprites, labels and buttons are still bound.
    /// </summary>
    private void SetUILink()
    {
        // For example, game id Cony loads "Atlas_ConyPopup" from the "Popup" bundle.
        string atlasName = String.Format("Atlas_{0}Popup", mGameId);
        GameObject atlasObj = AssetBundlePatchManager.Instance.Load<GameObject>("Popup", atlasName);
        UIAtlas popupAtlas = atlasObj != null ? atlasObj.GetComponent<UIAtlas>() : null;

        //팝업 배경
        mPopupContentsBG = GameUtility.FindRecursively<UISprite>(transform, "Sprite (contents_bg)", false);

        //캐릭터 이미지
        mPopupCharacterImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (fullPopup_char)", false);

        //문구 이미지
        mPopupTextImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (fullPopup_text)", false);

        //제목 이미지.
        mPopupTitleImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (title_bg)", false);

        //나중에 버튼
        mLaterBtn = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Later)", false);

        //지금 체험해보러 가기 버튼
        mPlayBtn = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Open)", false);

        //경고 문구
        mWarningMent = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label_warningInfo", false);

        //아틀라스 설정
        if (popupAtlas != null)
        {
            // The title sprite is left out because OpenManual gives it the in-game character
            // atlas.
            mPopupContentsBG.atlas = popupAtlas;
            mPopupCharacterImg.atlas = popupAtlas;
            mPopupTextImg.atlas = popupAtlas;
        }

        //오픈 조건 객체 처리
        this.mPopupOpenCondition = new GameObject[(int)OpenCondition.Max];
        GameObject OpenConditionsObj = GameUtility.FindRecursively(this.transform,"openCondition",false);
        string ObjName = string.Empty;
        for (var i = 0; i < (int)OpenCondition.Max; i++)
        {
            ObjName = String.Format("{0}",(OpenCondition)i);
            if (OpenConditionsObj.transform.FindChild(ObjName) != null)
            {
                mPopupOpenCondition[i] = OpenConditionsObj.transform.FindChild(ObjName).gameObject;
            }
        }

        //버튼 이벤트 설정
        mLaterBtn.target = this.gameObject;
        mPlayBtn.target = this.gameObject;
        mLaterBtn.functionName = "BtnLaterPressed";
        mPlayBtn.functionName = "BtnPlayPressed";
    }

    private void SetConditionObject(OpenCondition openCondition)
    {
        #region  팝업 닫기
        // Every panel is hidden first so that only the requested condition shows, even when the
        // popup is reused. The requested slot itself must not be null, because it is used without
        // a check.
        for (int i = 0; i < (int)OpenCondition.Max; i++)
        {
            if (null != mPopupOpenCondition[i])
            {
                mPopupOpenCondition[i].SetActive(false);
            }
        }

        mPopupOpenCondition[(int)openCondition].SetActive(true);

        // The explain label comes from the active condition's panel. OpenManual must therefore
        // call this method before it writes the explain text.
        mPopupExplainMent = (mPopupOpenCondition[(int)openCondition].transform.FindChild("Label_explainMent")).gameObject.GetComponent<UISysFontLabel3>();
        #endregion


        // With no unlock data the method returns here. The panel stays visible with whatever value
        // the prefab holds.
        StageUnlockDataBase.StageUnlockCondition condition = StageUnlockData.Instance.GetOpenConditionGame(openCondition, mGameId);
        if (condition == null)
        {
            return;
        }

        // Each branch handles one pair of condition and game, and each prefab keeps its value
        // label at a different path. Any other pair leaves the value untouched.
        if (openCondition == OpenCondition.Chip && condition.UnlockGameID == SolreVel.GameID.Cony)
        {
            UILabel priceLabel = (mPopupOpenCondition[(int)openCondition].transform.FindChild("Label (Price)")).gameObject.GetComponent<UILabel>();
            priceLabel.text = condition.UnlockValue.ToString();
        }
        else if (openCondition == OpenCondition.TotalJackpot && condition.UnlockGameID == SolreVel.GameID.Jessica)
        {
            // 가격 설정
            UILabel priceLabel = (mPopupOpenCondition[(int)openCondition].transform.FindChild("NormalPrice/Label (Price)")).gameObject.GetComponent<UILabel>();
            priceLabel.text = condition.UnlockValue.ToString();
        }
        else if (openCondition == OpenCondition.ChainCombo && condition.UnlockGameID == SolreVel.GameID.James)
        {
            // 가격 설정
            Transform trans = mPopupOpenCondition[(int)openCondition].transform;
            UILabel priceLabel = trans.FindChild("Label (ComboPrice)").GetComponent<UILabel>();
            priceLabel.text = condition.UnlockValue.ToString();

            bool isSale = GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(SolreVel.GameID.James);

            // Exactly one of these two markers is active, and which one depends on the sale flag.
            trans.FindChild("check15").gameObject.SetActive(isSale);
            trans.FindChild("check30").gameObject.SetActive(!isSale);

            // For Japanese, the combo sprite uses the localized atlas and is given a fixed size
            // and position, and the price label is rescaled.
            if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
            {
                UISprite comboSprite = trans.FindChild("Combo").GetComponent<UISprite>();
                SpriteLocalizationManager.Instance.SetLocalizationAtlas(comboSprite);

                comboSprite.transform.localScale = new Vector3(75, 23, 1);
                comboSprite.transform.localPosition = new Vector3(-15.5f, -51.2f, -10f);

                priceLabel.transform.localScale = new Vector3(30, 30, 1);
            }
        }
        else if (openCondition == OpenCondition.Invite && condition.UnlockGameID == SolreVel.GameID.James)
        {
            UILabel countLabel = GameUtility.FindRecursively<UILabel>(mPopupOpenCondition[(int)openCondition].transform, "Label (Amount)", false);
            countLabel.text = condition.UnlockValue.ToString();
        }
        else if (openCondition == OpenCondition.Ruby && condition.UnlockGameID == SolreVel.GameID.Leonard)
        {
            UILabel priceLabel = GameUtility.FindRecursively<UILabel>(mPopupOpenCondition[(int)openCondition], "NormalPrice/Label (Price)", false);
            priceLabel.text = condition.UnlockValue.ToString();
        }
        else if (openCondition == OpenCondition.Level && condition.UnlockGameID == SolreVel.GameID.Leonard)
        {
            UILabel priceLabel = GameUtility.FindRecursively<UILabel>(mPopupOpenCondition[(int)openCondition], "Label (Level)", false);
            priceLabel.text = condition.UnlockValue.ToString();
        }
        else if (openCondition == OpenCondition.Level && condition.UnlockGameID == SolreVel.GameID.Moon)
        {
            UILabel priceLabel = GameUtility.FindRecursively<UILabel>(mPopupOpenCondition[(int)openCondition], "Label (Level)", false);
            priceLabel.text = condition.UnlockValue.ToString();
        }
    }

    /// <summary>
    /// Returns 0 when no branch matches, for example Jessica with a condition other than
    /// TotalJackpot, or a game not listed here. Zero is not a named member, so all such cases share
    /// one entry in the shown set. As a worked case, James with Invite gives JamesOpen, which is 4.
    /// </summary>
    public static CharacterOpenType GetCharOpenType(StageUnlockDataBase.StageUnlockCondition contentType)
    {
        CharacterOpenType result = 0;

        switch (contentType.UnlockGameID)
        {
            case SolreVel.GameID.Cony:
            case SolreVel.GameID.Moon:
                result = (CharacterOpenType)contentType.UnlockGameID;
                break;
            case SolreVel.GameID.James:
                if (contentType.OpenCondition == OpenCondition.ChainCombo)
                {
                    result = CharacterOpenType.JamesChainCombo;
                }
                else if (contentType.OpenCondition == OpenCondition.Invite)
                {
                    result = CharacterOpenType.JamesOpen;
                }
                break;
            case SolreVel.GameID.Jessica:
                if (contentType.OpenCondition == OpenCondition.TotalJackpot)
                {
                    result = CharacterOpenType.JessicaOpen;
                }
                break;
            case SolreVel.GameID.Leonard:
                if (contentType.OpenCondition == OpenCondition.Level)
                {
                    result = CharacterOpenType.LeonardOpenUsingLevel;
                }
                else if (contentType.OpenCondition == OpenCondition.Ruby)
                {
                    result = CharacterOpenType.LeonardOpenUsingRuby;
                }
                break;
        }

        return result;
    }

    /// <summary>
    /// Only reads the set; nothing is recorded.
    /// </summary>
    public static bool CheckAlreadyOpenPopup(StageUnlockDataBase.StageUnlockCondition contentType)
    {
        CharacterOpenType checkType = GetCharOpenType(contentType);

        return AppEnvironment.Instance.AlreadyShowPopupFlag.CharacterOpenPopup.Contains(checkType);
    }

    /// <summary>
    /// The first call for a type records it, saves it and returns false. Every later call for that
    /// type returns true. Callers therefore get false exactly once per type.
    /// </summary>
    public static bool IsEventOccurred(StageUnlockDataBase.StageUnlockCondition contentType)
    {
        if (CheckAlreadyOpenPopup(contentType))
        {
            return true;
        }

        CharacterOpenType addType = GetCharOpenType(contentType);

        AppEnvironment.Instance.AlreadyShowPopupFlag.CharacterOpenPopup.Add(addType);
        AppEnvironment.Instance.AlreadyShowPopupFlag.Save();

        return false;
    }

    /// <summary>
    /// 팝업을 띄운다.
    /// </summary>
    public void OpenManual(SolreVel.GameID gameId, OpenCondition openCondition)
    {
        this.mGameId = gameId;

        //이미그림 출력 설정.
        SetUILink();

        string gameIdStr = mGameId.ToString();

        SetConditionObject(openCondition);
        string popupMentFormat = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CharOpenPopUp);
        string charName = MessageStr.GetCharNameStr(mGameId);
        // The format receives the character name as argument 0 and the newline as argument 1. The
        // warning format below receives them in the reverse order.
        string fullMent = String.Format(popupMentFormat, charName, "\n");
        mPopupExplainMent.Text = fullMent;
        OCLocalization.SetLocal(ref mPopupExplainMent, 26, 22);

        string warningMent = String.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.OpenButtomMessage), "\n", charName);
        mWarningMent.Text = warningMent;
        OCLocalization.SetLocal(ref mWarningMent, 22, 22);

        mPopupExplainMent.color = GPBasePopupRoot.GetCharacterColor(gameId);

        // Sprite names are the game id added as a suffix, for example "contents_bg_Cony". They
        // must exist in whichever atlas the sprite ended up with.
        mPopupContentsBG.spriteName = "contents_bg_" + gameIdStr;
        mPopupCharacterImg.spriteName = "fullPopup_char_" + gameIdStr;
        mPopupTextImg.spriteName = "fullPopup_text_" + gameIdStr;

        GameObject _atlasObj = AssetBundlePatchManager.Instance.LoadPrefab("Character", string.Format("Atlas_InGame_{0}", gameId));
        mPopupTitleImg.atlas = _atlasObj.GetComponent<UIAtlas>();
        mPopupTitleImg.spriteName = "title_bg_" + gameIdStr;

        // Runs after the sprite names are set, so each sprite is resized to its new image.
        mPopupContentsBG.MakePixelPerfect();
        mPopupCharacterImg.MakePixelPerfect();
        mPopupTextImg.MakePixelPerfect();
        mPopupTitleImg.MakePixelPerfect();

        //사운드 재생
        SoundDefine.Play(SoundDefine.SoundId.UI_OneTime);
    }

    private void BtnLaterPressed()
    {
        // When this call returns true the popup stays open; only a false result closes it here.
        if (StageUnlockData.Instance.OpenNotAlreadyGamePopup())
        {

        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// 지금 체험해보러 갈래요!
    /// </summary>
    private void BtnPlayPressed()
    {
        string productId = DORTERIOPurchaseOpenGameItem.GetStageProductForGameId(mGameId);
        // An insufficient-money error shows a message and closes the popup. Any other error closes
        // it, except "stage already open". That case falls through and is treated like success.
        DORTERIOPurchaseOpenGameItem.Request(productId, (openRes) =>
        {
            if (openRes.dozerResult.IsError())
            {
                if (openRes.dozerResult.IsInsufficientGameMoney())
                {
                    PopUpManager.SetPopUpOn(MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore));
                    Close();
                    return;
                }
                else if (!openRes.dozerResult.IsStageAlreadyOpen())
                {
                    Close();
                    return;
                }
                else
                {
                    //ignore.
                }
            }

            //stageOpen한 게임이라면 보상 기물이 필요함..
            if (openRes.openItem != null)
            {
                // The reward item key is kept in a static field on UserDataManager.
                UserDataManager.obstacleRewardItemKey = openRes.openItem.itemKey;
            }

            // In game mode, points are fetched, the game is saved and coin and chip are synced
            // before the move. Otherwise the server's item list is applied directly.
            if (AppEnvironment.Instance.IsGameMode())
            {
                PointLabelBase.TryForceGetPoint();

                GameSave.Instance.SaveAndGetItemList(delegate(List<ItemData> itemList)
                {
                    GPBaseMain.Instance.SyncCoinAndChip();
                    MoveToOpendGame();
                });
            }
            else
            {
                GlobalService.Instance.Goods.SetItemList(openRes.itemList);
                MoveToOpendGame();
            }
        });
    }

    /// <summary>
    /// Records the game as the last one played and reinitializes the machines. In game mode the
    /// scene changes at once; otherwise the server is asked to start the game first.
    /// </summary>
    void MoveToOpendGame()
    {
        //inbox badge 리셋
        //inbox reset
        GlobalBtnManager.Instance.ResetNum();


        AppEnvironment.Instance.PlayerPref.SetLastPlayedGameId(mGameId);
        MachineManager.Instance.Initialize();
        if (AppEnvironment.Instance.IsGameMode())
        {
            GPBaseMain.Instance.myCoinBox.SyncCoin();

            Debug.Log("Step 1");
            GPBaseMain.Instance.gamePlay_GameCoinManager.SyncChip();
            GPBaseMain.Instance.inventoryController.ResetItem();

            SceneManager.Instance.MoveToGamePlay(mGameId);
            Close();
        }
        else
        {
            RequestGameStart();
        }
    }

    void Close()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.StageOpen, false);
    }

    private void RequestGameStart()
    {
        // Loading is shown before the request and hidden first thing in the callback, whatever the
        // result.
        SceneManager.Instance.SetSallyLoading(true);

        //게임 스타트 요청
        DORTERIOGameStart.Request(mGameId, (res) =>
        {

            SceneManager.Instance.SetSallyLoading(false);
            if (res.dozerResult.IsError())
            {
                return; //팝업 남겨둠.
            }
            // On success the popup closes before the response data is loaded and the scene moves.
            Close();

            UserDataManager.LoadDataWithCMD(res);

            SceneManager.Instance.MoveToGamePlay(mGameId);
        });
    }
}
