/*
 * Resolves display text from the DataMap tables and fits strings into UI labels. Most getters turn
 * a game id, card or theme number, or enum value into a row id. They then read a column whose name
 * is a prefix plus the player's language name, so one row holds every translation. GetSqLiteText
 * and GetLocalizationText return an empty string for row ids of zero or below before any lookup.
 * Some tables store only a Localization id, which is then resolved through the Localization table.
 * The GetResizeText overloads measure growing prefixes of a string on the label itself, cut it
 * with "..." once a width limit is passed, and write the final text back.
 */
using UnityEngine;
using UnityStarFish;

public static class MessageStr
{
	public static readonly int maxTextLengthSmall = 4;
	public static readonly int maxTextLengthLarge = 7;
	public static readonly int maxTextLengthLarge2 = 10;
	public static readonly int maxTextLengthLarge3 = 12;

	/// <summary>
	/// GetItemComment passes these values as row ids into the ItemPrice table.
	/// </summary>
	public enum ItemComment
	{
		ItemList = 0,
		Wall30 = 1,
		StartReel30 = 2,
		Double30 = 3,
		Basket30 = 4,
	}

	/// <summary>
	/// Each value is a row id in the Localization table; GetLocalizationText casts it to int and
	/// reads the column named after the language.
	/// </summary>
	public enum LocalizationId
	{
		CollectionCompleteTextExtention = 9,
		CollectionTip = 11,
		DailyMissionClear = 68,
		DailyMissionReward = 69,
		DailyMissionBelow = 70,
		WeeklyRewardBodyDesc = 71,
		WeeklyRewardAdditionDesc = 72,
		SocialFriendSleepingDesc = 73,
		SocialFriendWakeupDesc = 74,
		Wakeup1stRewardBodyDesc = 75,
		Wakeup1stRewardAdditionDesc = 76,
		InviteFriendAndLineMessage =77,
		MailTextWakeUp = 78,
		Wakeup2stRewardBodyDesc = 79,
		MailTextComeback = 80,
        ComebackRewardAdditionDesc = 82,
		MailNameWelcome = 83,
		MailTextWelcome = 84,
		InviteDescription = 85,
		Wakeup2stRewardAdditionDesc = 86,
		MailNameInvite = 87,
		MailTextInvite = 88,

        ReceivedCoinChip = 100,
        ReceivedCoinChipEtc = 101,
        DailyMissionNextInfo = 102,
        MailNameDailyMission = 103,
        GachaItemTitle = 104,

		LocalChangeGachaWarningToOther = 111,
		LocalChangeGachaWarningToJp = 112,
		TutorialBeginDescription = 113,
		DailyMissionNextDescription = 114,
		GachaAvalableCount = 115,

        WinSallyDailyComment = 124,
        WinSallyDetailPopup1 = 125,
        WinSallyDetailPopup2 = 126,
        WinSallyRewardPopup = 127,
        WinSallyRewardMessage1 = 128,
        WinSallyRewardMessage2 = 129,
        WinSallyParcialPopup = 130,
        RubyBuy = 131,
        CoinBuy = 132,
        ItemBuy = 133,
        CoinBuySuccess = 134,
        ItemBuySuccess = 135,
        RubyNeedMore = 136,
        ChipNeedMore = 137,
        StampBuy = 138,
        StampFilled = 139,
        StampSold = 140,
        StampSoldSuccess = 141,
        SendCoinAndLineMessage = 142,
        RequestCoinAndLineMessage = 143,
        InviteFriendAndSendLineMessage = 144,
        RecieveCoin = 145,
        AcceptFriendRequest = 146,
        SentCoin = 147,
        RequestedCoin = 148,
        NetworkNotConnected = 149,
        NetworkPoorCondition = 150,
        NetworkDisconnected = 151,
        NetworkTryAgain = 152,
        GoToCoinShip = 153,
        PressBackButton = 154,
        SeverError = 155,
        NetworkError = 156,
        EtcGuestFirstGuestLogin = 157,
        WarningWrongLogin = 158,
        NickNameExplanation = 159,
        InviteCongratulation = 160,
        GoToTutorial = 161,
        TimeLineShareSuccess = 162,
        SkipNotice = 163,
        AdminRewardFreeCoin = 164,
        AdminRewardFreeChip = 165,
        AdminRewardFreeRuby = 166,
        AdminRewardItem = 167,
        RecieveAdminRewardFreeChip = 168,
        RecieveAdminRewardFreeRuby = 169,
        RecieveAdminRewardFreeCoin = 170,
        RecieveAdminRewardItem = 171,
        ItemBonus = 172,
        OnlyOneRubySaleEvent = 173,
        NoConnetcAndCloseApp = 174,
        StorySkipSuccess = 175,
        StoryGiveUpSuccess = 176,
        StoryExtendSuccess = 177,
        CheckTimeLimit = 178,
        ReceiveStoryStamp = 179,
        CompleteStoryStamp = 180,
        StoryStampException = 181,
        StorySkipCheck = 182,
        StoryGiveUpSubText = 183,
        StampAccountSold = 184,
        LineMessageOn = 185,
        LineMessageOff = 186,
        FriendJackpotMessage1 = 187,
        FriendJackpotMessage2 = 188,
        JessicaUnlockInfo1 = 189,
        JessicaUnlockInfo2 = 190,
        BlockUser = 191,
        CostumeLock2 = 192,
        GetCoinInfo1 = 193,
        GetCoinInfo2 = 194,
        GetCoinInfo3 = 195,
        GetCoinInfo4 = 196,
        CollectionToUnlockMessage = 197,
        NewCollectionSetMessage = 198,
        LineCharacterMissionRewardGetMessageExplain = 199,
        LineCharacterMissionRewardCongratulationExplain = 200,
        DailyTotalCoinMessage = 201,
        CostumeLock1 = 202,
        LineCharacterMissionUpdateExplain = 203,
        LineStampCheck = 205,
        GotchaPrizeDescription = 206,
        GotchaPartGet = 207,
        GotchaPrizeGet = 208,
        GotchaChipHookingMent = 209,
        GotchaTicketHookingMent = 210,
        GotchaDailyCountEndMent = 211,
        GotchaOverPlayAlarm = 211,
        GotchaNotEnoughChipAlarm = 212,
        GotchaNotEnoughTicketAlarm = 213,
        GotchaCantUseAlarm = 214,
        GotchaExpireAlarm = 215,
        GotchaAbusingAlarm = 216,
        GotchaInHookingMent = 231,
        GotchaInHookingUnder = 232,
        NetworkProcessFailError = 234,
        MoonStageBonus = 239,
        CollectionLocked = 240,
        MoonStageUnlock = 241,
        ConyStageUnlock = 242,
        JessicaStageUnlock = 243,
        JamesStageUnlock = 244,
        NotEnougthDiskSpace = 245,
        CouponName = 246,
        CouponExpire = 247,
        CouponLeftTime = 248,
        GotchaTicketB = 249,
        MessageAcceptAllStep1 = 250,
        MessageAcceptAllStep2 = 251,
        InviteDisableRewardText = 252,
        AdminRewardNewUser = 253,
        AdminRewardDormant = 254,
        AdminRewardText = 255,
        DormantAccountCareType2 = 256,
        DormantAccountCareType2SendMessage = 257,
        NoConnectForLongTime = 258,
        GachaCanGetMessageBox = 259,
        GachaSpotMessageName = 262,
        GachaDigitalMessageName = 263,
        GachaDigitalMessageText = 264,
        GachaDirectGoText = 265,
        GachaGetRewardExplain = 266,
        Level = 267,
        Notice1 = 268,
        Notice2 = 269,
        UnlockText = 270,
        LockText = 271,
        OpenPossibility = 272,
        Limit100Message = 273,
        NoMessage = 274,
        FriendInviteAndReward1 = 275,
        FriendInviteAndReward2 = 276,
        OpenButtomMessage = 277,
        CharOpenPopUp = 278,
        CapsuleOpen = 279,
        SETTING = 280,
        SOUND = 281,
        GAME = 282,
        ETC = 283,
        BGMText = 284,
        SOUNDFXText = 285,
        ReceiveLineMessageText = 286,
        HighQualityModeText = 287,
        NoticeText = 288,
        HelpText = 289,
        HowToPlayText = 290,
        ContactUsText = 291,
        VersionText = 292,
        InviteInfoText = 293,
        InvitedFriend = 294,
        NoInviteFriend = 295,
        InviteRewardText = 296,
        LevelUpReward = 297,
        OpenStageCheckText = 298,
        LineJackpotDesc = 299,
        BonusText = 300,
        JackpotText = 301,
        RecordTopReward = 302,
        RecordTotalText = 303,
        RecordThisWeekText = 304,
        FriendJackpotGetTitle = 305,
        FriendJackpotGetText = 306,
        NoRequestMessage = 307,
        TimeLineText = 308,
        TimeLineSubText = 309,
        EmptyOpenGameText = 310,
        LoadingMessage_Image = 311,
        LoadingMessage_UserData = 312,
        LoadingMessage_FriendData = 313,
        LineJackpotExplain = 314,
        StoryUnlockThisAlbum = 315,
        StoryChallengeText = 316,
        StoryLockExplainText = 317,
        StoryExpireText = 318,
        StoryAllStateCapsuleDropText = 319,
        StoryRubySkipText = 320,
        StoryGiveUpText = 321,
        StoryExtendText = 322,
        StoryExtendChallenge = 323,
        StoryExtendCheckText = 324,
        StoryRewardExplain = 325,
        StoryRewardCheck = 326,
        StoryStageDropRate = 327,
        Story_D_H = 328,
        StoryCollectExplainBottom = 329,
        StoryStage = 330,
        Story_H_M = 331,
        SellStampExplain = 332,
        MaxLevel = 333,
        JackpotDisplayRankNoOne = 334,
        JackpotDisplayRankNoMore = 335,
        Costume = 336,
        ThemeDescription = 337,
        ThemeComingSoon = 338,
        OwnerTheme = 339,
        RankingTImeHoursMinuts = 340,
        CollectionSetName = 341,
        CollectionMachineExplain = 342,
        CostomeNotYet = 343,
        GameLevel = 344,

		LineCharacterMessage1 = 345,
		LineCharacterMessage2 = 346,
		LineCharacterMessage3 = 347,
		LineCharacterMessage4 = 348,
		LineCharacterMessage5 = 349,
		LineCharacterMessage6 = 350,
		LineCharacterMessage7 = 351,
		LineCharacterMessage8 = 352,
		LineCharacterMessage9 = 353,
		LineCharacterMessage10 = 354,

		TutorialEtcMessage = 355,
		DefaultUserMessage = 356,
		LineStampPopup = 357,
		LinePromotionType = 358,
		LineStmpPromotionStartMessage = 359,

		JackpotLetterDropMoreFrequently = 360,
		EveryJackpotLetterHasChanceToDrop = 361,
		RewardForCompletingSets = 362,
		CollectionCompletionRewardTitle = 363,
		CollectionRewardEarned = 364,

		Language = 365,
		LanguageCountry = 366,
		DailyMissionTitle = 367,
		DailyMissionContents = 368,
		DailyMissionGoal = 369,


		GachaRemainRewardInfo = 370,
		GachaDigitalExtraInfo = 371,
		EventDuration = 372,
        InviteFriendAndLineMessageExtend = 399,
		LimitOverDailyInvitingCount = 400,
        LimitOverTotalInvitingCount = 401,

        DailyMissionEventDuration = 405,
        BelowRewardMent = 406,


        DailyMissionEventReward = 413,
        DailyMissionEventRewardContents = 414,

        Anniversary1stMent = 416,

        CollectionRewardTitle1 = 601,
        CollectionRewardTitle2 = 602,
        CompletedBottlecapShopEvent_Repeat = 603,
        CompletedBottlecapShopEvent_NonRepeat = 604,
        DailyMissionEventDesc1 = 605,
        UpcomingBrownContestTitle = 606,
        KingOfJackpotAcceptedContent = 607,
        KingOfJackpotCoinAcceptedContent = 608,
        KingOfJackpotCautionContent = 609,
        KingOfJackpotCautionNextDateContent = 610,
        KingOfJackpotAgreeContent = 611,
        MULTI_ATTACK = 612,
        MessageReceiveReward = 613,
        SallyGiftEtc = 614,
        SallyGiftLastChoice = 615,
	}

	public enum NetworkErrorType
	{
		NotConnected = 0,
		PoorCondition = 1,
		Disconnected = 2,
		TryAgain = 3,
	}

	/// <summary>
	/// GetUrlLinkText passes these values as row ids into the UrlLink table and reads its Url_
	/// column for the current language.
	/// </summary>
	public enum UrlLinkText
	{
		Notice = 1,
		Help = 2,
		ContactUs = 3,
		SpecialReward = 4,
		StickerReward = 5,
		JackpotManual = 6,
	}

	public enum ParcialPopupTextType
	{
		RewardBonus_Coin = 101,
		RewardBonus_SpinChip = 102,
		RewardBonus_ClearBoard = 103,
	}

    /// <summary>
    /// The column name is the prefix plus the language enum's name, so prefix "Text_" with Jp reads
    /// column "Text_Jp". Ids of zero or below return an empty string without touching the table,
    /// which also covers row searches that gave -1.
    /// </summary>
    public static string GetSqLiteText(string st1, string st2, int id)
    {
        if (id <= 0) {
            return string.Empty;
        }

        string l = AppEnvironment.Instance.PlayerPref.Language.ToString();
        return DataMap.GetInstance().GetStrData(st1, st2 + l, id);
    }
    /// <summary>
    /// Same as the overload above, but the caller supplies the language suffix, so text can be read
    /// in a language other than the player's.
    /// </summary>
    public static string GetSqLiteText(string st1, string st2, int id, string localStr)
    {
        if (id <= 0) {
            return string.Empty;
        }
        return DataMap.GetInstance().GetStrData(st1, st2 + localStr, id);
    }

	/// <summary>
	/// Finds the first UnlockMessage row matching both the game id and the type number. It then
	/// fills {0} with the character name and {1} with the stage unlock value for that game.
	/// </summary>
	public static string GetUnlockMessageText(SolreVel.GameID gameId, int typeNum)
	{
		string st1 = "UnlockMessage";
        SolreVel.GameID tempGameId;
        int tempType;
		int rowId = 0;

		int rangeMax = DataMap.GetInstance().GetDataLength(st1);
		// Rows are numbered from 1 through the data length inclusive. rowId stays 0 when no row
		// matches, and the check below uses 0 as the not-found marker.
		for (int i = 1; i <= rangeMax; ++i) {
			tempGameId = (SolreVel.GameID)DataMap.GetInstance().GetIntData(st1, "GameID", i);
            tempType = DataMap.GetInstance().GetIntData(st1, "TypeNum", i);
			if (tempGameId == gameId && tempType == typeNum) {
				rowId = i;
				break;
			}
		}

		if (rowId == 0) {
			return string.Empty;
		}

		string charName = GetCharNameStr(gameId);
        string str = GetSqLiteText(st1, "Text_", rowId);
		// UnlockValue is read for the game id alone, so every type number of one game formats with
		// the same value.
		int rowWithGameId = StageUnlockData.Instance.GetUnlockStageUnlockConditionForGameId(gameId).UnlockValue;
		str = string.Format(str, charName, rowWithGameId);

        return str;
	}

	public static string GetUrlLinkText(UrlLinkText urlLinkId)
	{
        return GetSqLiteText("UrlLink", "Url_", (int)urlLinkId);
	}

	public static string GetStoryInfoTextTitle(int rowId)
	{
        return GetSqLiteText("StoryInfoText", "Title_", rowId);
	}

	public static string GetStoryInfoTextCompleteTitle(int rowId)
	{
        return GetSqLiteText("StoryInfoText", "CompleteTitle_", rowId);
	}

	public static string GetStoryInfoTextExplain(int rowId)
	{
        return GetSqLiteText("StoryInfoText", "Text_", rowId);
	}

	public static string GetParcialPopupText(int id)
	{
        // The ServiceParcialPopup row stores a Localization id in CommentID, so the text is
        // resolved in a second lookup in the player's language.
        int locale = DataMap.GetInstance().GetIntData("ServiceParcialPopup", "CommentID", id);

		return GetLocalizationText(locale);
	}

	public static string GetItemComment(ItemComment itemComment)
	{
		// An empty prefix makes the column name the bare language name, such as "Eng".
		return GetSqLiteText("ItemPrice", string.Empty, (int)itemComment);
	}

	public static string GetStampStory(int prizeId)
	{
        // Stamp_ID is mapped to a row first. The text columns have no underscore, so Jp reads
        // "StoryJp". A row search that returns -1 or 0 ends as an empty string in GetSqLiteText.
        int rowId = DataMap.GetInstance().GetRowId("StampPrice", "Stamp_ID", prizeId);
        return GetSqLiteText("StampPrice", "Story", rowId);
	}
	
	public static string GetStampTitle(int prizeId)
	{
        int rowId = DataMap.GetInstance().GetRowId("StampPrice", "Stamp_ID", prizeId);
        return GetSqLiteText("StampPrice", "Title", rowId);
	}

	/// <summary>
	/// None and anything at or past Max return empty, so only real rare item types reach
	/// the table.
	/// </summary>
	public static string GetRareItemText(GPBaseRareItemManager.RareItemType type)
	{
		if (type == GPBaseRareItemManager.RareItemType.None || type >= GPBaseRareItemManager.RareItemType.Max) {
			return string.Empty;
		}

        return GetSqLiteText("RareItemText", "Text_", (int)type);
	}

	public static string GetStageRewardComment(SolreVel.GameID gameId, int cardIndex=0)
	{
        // With a game id under 10, the group key puts the card index in the tens and the game id
        // in the units: game id 3 with card index 2 gives 23.
        int gameGroup = cardIndex * 10 + (int)gameId;

		int rowId = DataMap.GetInstance().GetRowId("Collection_Reward", "Collection_Group", gameGroup);
		// The row holds a Localization id rather than text, so the comment comes out in the
		// player's language.
		int locale = DataMap.GetInstance().GetIntData("Collection_Reward", "RewardCommentId", rowId);

		return MessageStr.GetLocalizationText(locale);
	}

	public static string GetCollectionCompleteComment(SolreVel.GameID gameId, int cardIndex=0)
	{
        // Uses the same group key as GetStageRewardComment, but reads the CompleteCommentId column
        // of that row.
        int gameGroup = cardIndex * 10 + (int)gameId;

		int rowId = DataMap.GetInstance().GetRowId("Collection_Reward", "Collection_Group", gameGroup);
		int locale = DataMap.GetInstance().GetIntData("Collection_Reward", "CompleteCommentId", rowId);
		
		return MessageStr.GetLocalizationText(locale);
	}

	public static int GetCollectionRewardRowId(SolreVel.GameID gameId, int cardIndex=0)
	{
        // Returns the row that the two comment getters above read from.
        int gameGroup = cardIndex * 10 + (int)gameId;

		return DataMap.GetInstance().GetRowId("Collection_Reward", "Collection_Group", gameGroup);
	}

    /// <summary>
    /// State 얻어오기
    /// </summary>
    public static string GetStageStateComment(int i)
    {
        // Reads the State_ column of row i in StateUnlock; an i of 0 or below gives an empty
        // string.
        return GetSqLiteText("StateUnlock", "State_", i);
    }

    public static string GetStageUnlockComment(int i)
    {
        if (i <= 0) {
            return string.Empty;
        }

        string str = "{0}{1}";
        // Level fills {0} and Chip fills {1} of the row's Unlock_ text for the current language.
        int lv = DataMap.GetInstance().GetIntData("StateUnlock", "Level", i);
        int chip = DataMap.GetInstance().GetIntData("StateUnlock", "Chip", i);
        str = GetSqLiteText("StateUnlock", "Unlock_", i);
        return string.Format(str, lv, chip);
    }

	public static string GetCollectionStr(SolreVel.GameID gameId, int cardId=1)
	{
		// The row key is the game id's enum name followed by the card id padded to two digits, so
		// card 3 appends "03".
		int rowId = DataMap.GetInstance().GetRowId("CollectText", "Name", string.Format("{0}{1:00}", gameId.ToString(), cardId));
        return GetSqLiteText("CollectText", "Title", rowId);
	}
	
	public static string GetCharNameStr(SolreVel.GameID gameId, int cardId=1)
	{
		int rowId = DataMap.GetInstance().GetRowId("CollectText", "Name", string.Format("{0}{1:00}", gameId.ToString(), cardId));
        return GetSqLiteText("CollectText", "CharName", rowId);
	}

	public static string GetCharNameEngStr(SolreVel.GameID gameId, int cardId=1)
	{
		int rowId = DataMap.GetInstance().GetRowId("CollectText", "Name", string.Format("{0}{1:00}", gameId.ToString(), cardId));
		// Reads the CharNameEng column directly, so the result is the same for every language and
		// does not go through GetSqLiteText's non-positive id check.
		return DataMap.GetInstance().GetStrData("CollectText", "CharNameEng", rowId);
	}
	
	public static string GetTipStr(int randNum)
	{
        return GetSqLiteText("TipText", "Text_", randNum);
	}

	public static string GetTutorialTipStr(int randNum)
	{
        return GetSqLiteText("TutorialTipText", "Text_", randNum);
	}

    public static string GetSlotItemText(int textId)
    {
        // Non-positive ids return the text "0", unlike the other getters, which return an empty
        // string.
        if(textId <= 0) {
            return "0";
        }
        return GetSqLiteText("SlotItemText", string.Empty, textId);
    }

    /// <summary>
    /// 튜토리얼 스크립트
    /// </summary>
    public static string GetTutorialText(int textId)
    {
        // The empty prefix makes the column the bare language name.
        return GetSqLiteText("TutorialText", string.Empty, textId);
    }

    /// <summary>
    /// 테마 관련 정보
    /// </summary>
    public static string GetThemeTitle(SolreVel.GameID gameId, int themeId)
    {
        // string.Format renders the enum by name, so the key has the same layout as the collection
        // lookups: the name plus a two-digit theme id.
        int rowId = DataMap.GetInstance().GetRowId("ThemeInfo", "Name", string.Format("{0}{1:00}", gameId, themeId));
        return GetSqLiteText("ThemeInfo", "Title", rowId);
    }
    
    /// <summary>
    /// 테마 관련 정보
    /// </summary>
    public static string GetThemeGetRole(SolreVel.GameID gameId, int themeId)
    {
        int rowId = DataMap.GetInstance().GetRowId("ThemeInfo", "Name", string.Format("{0}{1:00}", gameId, themeId));
        return GetSqLiteText("ThemeInfo", "Get", rowId);
    }

	/// <summary>
	/// Measures the first i characters by writing them into whichever label is set and reading its
	/// relativeSize.x; the label is left holding that prefix. Returns 0 without touching anything
	/// unless exactly one label is given.
	/// </summary>
	static float GetRelativeSizeX(UISysFontLabel2 uiSysFontLabel, UILabel uiLabel, int i, string temp)
	{
		float retVal = 0;

        if (IsOneSideNull(uiSysFontLabel, uiLabel) == false)
            return retVal;

        if (uiSysFontLabel == null) {
            uiLabel.text = temp.Substring(0, i);
            retVal = uiLabel.relativeSize.x;
        } else {
            uiSysFontLabel.Text = temp.Substring(0, i);
            retVal = uiSysFontLabel.relativeSize.x;
        }

		return retVal;
	}

	/// <summary>
	/// Grows a prefix one character at a time until its measured width passes textLength, then
	/// keeps that prefix and appends "...". With a limit of 100 and prefix widths 0, 40, 80 and
	/// 120, the loop stops at i = 3 and the text becomes the first three characters plus "...". A
	/// null string is treated as empty, and SetText writes the final string to the label.
	/// </summary>
	static void GetResizeText(UISysFontLabel2 uiSysFontLabel, UILabel uiLabel, string text, int textLength)
	{
        if (IsOneSideNull(uiSysFontLabel, uiLabel) == false)
            return;

        string temp = text;
		if (text == null)
			temp = string.Empty;

		float relativeSizeX = 0;
		for (int i = 0; i < temp.Length; ++i)
		{
			relativeSizeX = GetRelativeSizeX(uiSysFontLabel, uiLabel, i, temp);
            if (relativeSizeX > textLength)
			{
				temp = temp.Substring(0, i) + "...";
				break;
			}
		}
        SetText(uiSysFontLabel, uiLabel, temp);
    }

    /// <summary>
    /// True only when exactly one of the two labels is non-null. Every caller returns early on
    /// false, so passing both labels or neither does nothing.
    /// </summary>
    static bool IsOneSideNull(UISysFontLabel2 uiSysFontLabel, UILabel uiLabel)
    {
        if (uiSysFontLabel == null && uiLabel == null)
            return false;

        if (uiSysFontLabel != null && uiLabel != null)
            return false;

        return true;
    }

    /// <summary>
    /// Writes to whichever label is present, because the two label types expose their text through
    /// members named text and Text.
    /// </summary>
    public static void SetText(UISysFontLabel2 uiSysFontLabel, UILabel uiLabel, string str)
    {
        if (IsOneSideNull(uiSysFontLabel, uiLabel) == false)
            return;

        if (uiSysFontLabel == null) {
            uiLabel.text = str;
        } else {
            uiSysFontLabel.Text = str;
        }
    }

	public static void GetResizeText(UISysFontLabel2 uiSysFontLabel, string text, int textLength)
    {
        // Passes null for the other label type so IsOneSideNull accepts the call.
        GetResizeText(uiSysFontLabel, null, text, textLength);
    }

	public static void GetResizeText(UILabel uiLabel, string text, int textLength)
    {
        GetResizeText(null, uiLabel, text, textLength);
    }

    /// <summary>
    /// UISysFontLabel3 사용
    /// </summary>
    public static void GetResizeText(UISysFontLabel3 uiSysFontLabel, string text, int textLength)
    {
        // Uses the same truncation loop as the two-label version, but writes straight to the
        // single UISysFontLabel3.
        string temp = text;
        if (text == null)
            temp = string.Empty;

        float relativeSizeX = 0;
        for (int i = 0; i < temp.Length; ++i)
        {
            relativeSizeX = GetRelativeSizeX(uiSysFontLabel, i, temp);
            if (relativeSizeX > textLength)
            {
                temp = temp.Substring(0, i) + "...";
                break;
            }
        }
        uiSysFontLabel.Text = temp;
    }

    static float GetRelativeSizeX(UISysFontLabel3 uiSysFontLabel, int i, string temp)
    {
        float retVal = 0;        
        // Leaves the label holding the measured prefix; the caller then overwrites it with the
        // final text.
        uiSysFontLabel.Text = temp.Substring(0, i);
        retVal = uiSysFontLabel.relativeSize.x;
        return retVal;
    }

    public static string GetLocalizationText(LocalizationId id)
    {
        // Uses the player's stored language, because forceEn is passed as false.
        return GetLocalizationText((int)id, false);
    }

    public static string GetLocalizationText(int id, bool forceEn = false)
    {
        // When forceEn is set, English is used in place of the stored preference.
        OCLocalization.Language userLang = forceEn ? OCLocalization.Language.Eng : AppEnvironment.Instance.PlayerPref.Language;
        return GetLocalizationText(id, userLang);
    }

    public static string GetLocalizationText(LocalizationId id, OCLocalization.Language lang)
    {
        return GetLocalizationText((int)id, lang);
    }

    public static string GetLocalizationText(int id, OCLocalization.Language lang)
    {
        if (id <= 0) {
            return string.Empty;
        }
 
        // The language enum's name is the column, so Jp reads the "Jp" column of the id's row.
        return DataMap.GetInstance().GetStrData("Localization", lang.ToString(), id);
    }

    public static string GetGoodsName(SolreVel.EItemNum itemId, bool forceEn = false)
    {
        int localeId = 0;
        // Currencies map to fixed Localization row ids, and both ruby kinds share one. Any other
        // item leaves localeId at 0.
        switch (itemId) {
            case SolreVel.EItemNum.FreeRuby:
            case SolreVel.EItemNum.PaidRuby: {
                localeId = 17;
                break;
            }
            case SolreVel.EItemNum.GameMoney: {
                localeId = 18;
                break;
            }
            case SolreVel.EItemNum.Coin: {
                localeId = 19;
                break;
            }
            case SolreVel.EItemNum.Gotcha2Run: {
                localeId = 105;
                break;
            }
        }

        // For other items, the ItemPrice row whose PaidItemId matches supplies TitleLocalizeId. -1
        // is treated as no row, which leaves localeId at 0, and GetLocalizationText turns 0 into
        // an empty string.
        if (localeId == 0) {
            int rowId = DataMap.GetInstance().GetRowId("ItemPrice", "PaidItemId", (int)itemId);
            if (rowId != -1) {
                localeId = DataMap.GetInstance().GetIntData("ItemPrice", "TitleLocalizeId", rowId);
            }
        }

        return GetLocalizationText(localeId, forceEn);
    }
}
