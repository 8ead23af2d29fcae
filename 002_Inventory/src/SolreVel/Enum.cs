/*
 * Groups the game's named constants, from items, coins and rewards to scenes, popups, effects and
 * slot symbols, with explicit numbers wherever gaps or ranges matter.
 */
namespace SolreVel
{
	/// <summary>
	/// Null comes first, so it takes the value 0 and is the default of an unassigned ItemType
	/// field.
	/// </summary>
	public enum ItemType
	{
		Null,
		Wall,
		LongPush,
		Choice,
		BigBasket,
		SlotGaugeFever,
		MagnetBigBasket,
		WallPush,
		MagnetChoice,
		LazerGun,
		CancelSkill
	}

	public enum GimmickType
	{
		Basket,
		PushBar,
		Shaker,
		Wall,
		Magnet2,
		Choice,
		MagnetChoice
	}

	/// <summary>
	/// Null is 0 here as well; the remaining members count upward from 1 in declaration order.
	/// </summary>
	public enum RewardType
	{
		Null,
		SlotMachineChip,
		SlotMachineCoin,
		OhMyCoin,
		SpinCoin,
		SpinChip,
		LevelUp,
		LevelUpNewbie,
		JackpotAlphabet,
		Jackpot,
		ChainComboCoin,
		ChainComboChip,
		ChainComboClear,
		JackpotLost,
		ChanceCoin,
		ChanceChip,
		RareItemCoin,
		RareItemCoin100,
		StageOpenEventCoin
	}

	public enum SceneName
	{
		GameStart,
		GameLogo,
		GameLobby,
		GameNormalStage,
		GameBrownSpecialStage,
		GameSallySpecialStage
	}

	public enum Button
	{
		ItemExplane,
		Back,
		Gatcha,
		HeartShop,
		RubyShop,
		Message,
		Prize
	}

	/// <summary>
	/// Null is -1, so NormalAll gets 0 and the members after it count up from there.
	/// </summary>
	public enum GameID
	{
		Null = -1,
		NormalAll,
		Brown,
		Moon,
		Cony,
		James,
		Jessica,
		Leonard,
		/// <summary>
		/// NormalMax is 7; Edward, declared after it, continues to 8.
		/// </summary>
		NormalMax,
		Edward,
		/// <summary>
		/// The special range restarts at 50, so BrownSpecial is 51; SallySpecial jumps to 57,
		/// making SpecialMax 58.
		/// </summary>
		SpecialAll = 50,
		BrownSpecial,
		SallySpecial = 57,
		SpecialMax,
		All = 100
	}

	public enum EventGameDeco
	{
		Defalut,
		X_Mas,
		SpringSakura,
		Anniversary,
		Valentineday
	}

	public enum PopupName
	{
		Null,
		ItemShop,
		Message,
		Setting,
		InviteFriend,
		Collection,
		CoinRequestList,
		SurpriseSaleChance,
		StoryAlbum,
		JackpotWinFriend,
		JackpotWinner,
		JackpotDisplayRank,
		SelectTheme,
		Chance,
		LastWeekRankingList,
		Pause,
		CoinGetInfo,
		MachineUnlock,
		StampPopup,
		CollectionComplete,
		Tutorial,
		LineStampPromotion,
		RareItem,
		Gotcha,
		GotchaHookingPopup,
		LevelUp,
		StageOpen,
		FirstRefill,
		GotchaCapsuleCollect,
		GotchaDescription,
		GotchaInHookingPopup,
		GateOpenBonusPopup,
		HowToGetCoinPopup,
		NoBillingCouponType1Popup,
		NoBillingCouponType2Popup,
		NoBillingCouponType3Popup,
		GotchaDigitalItemGetPopup,
		GotchaShareHookingPopup,
		DailyMissionPopup,
		DailyMissionRewardPopup,
		DailyMissionNextPopup,
		WeeklyRewardPopup,
		Wakeup1stRewardPopup,
		Wakeup2ndRewardPopup,
		ComebackRewardPopup,
		GotchaExceptionPopup,
		PromotionPopup,
		CollectionCabinet,
		WinSallyEventInfoPopup,
		DailyMissionEventPopup,
		FrameCabinet,
		Anniversary1stPopup,
		Anniversary1stRewardPopup,
		DetectiveSallyPopup,
		StoryAlbumGotoWarningPopup,
		SallyGiftExchangePopup,
		OutOfCoinPopup,
		SlotMachineWinPopup,
		JackpotLetterGetPopup,
		BrownContest,
		BrownSpecialJackpotRecord,
		TimeOut,
		SpecialGacha
	}

	/// <summary>
	/// Implicit values continue from Moon1, giving Cony1 10021 up to Brown1 10024, while Leonard1
	/// is set to 10031.
	/// </summary>
	public enum OpenItem
	{
		Moon1 = 10020,
		Cony1,
		JAMES1,
		JESSICA1,
		Brown1,
		Leonard1 = 10031
	}

	public enum JamesOpenedWay
	{
		None,
		Invite50,
		ChainCombo30
	}

	/// <summary>
	/// Most members carry explicit numbers, and declaration order does not match numeric order. An
	/// implicit member takes its predecessor's value plus one.
	/// </summary>
	public enum EItemNum
	{
		empty = -1,
		coinPack,
		feverWall,
		timeAdd,
		scoreAdd,
		coinShower,
		feverCoin,
		heart,
		/// <summary>
		/// Values 7 and 8 are skipped, so coinChargeBooster is 10 and spinRate is 11.
		/// </summary>
		lottery = 9,
		coinChargeBooster,
		spinRate,
		freeGotcha = 1000,
		/// <summary>
		/// PaidRuby, GameMoney and Coin follow as 10001 to 10003.
		/// </summary>
		FreeRuby = 10000,
		PaidRuby,
		GameMoney,
		Coin,
		PaidCoin = 10025,
		/// <summary>
		/// Wall30 is 10005 and LongPush1 is 10006, while Wall15 is declared later with 10004.
		/// </summary>
		Wall30 = 10005,
		LongPush1,
		Wall15 = 10004,
		StartReel30Sec = 10008,
		Double30Sec = 10012,
		/// <summary>
		/// Magnet, Choice and Basket follow Long as 10016 to 10018.
		/// </summary>
		Long = 10015,
		Magnet,
		Choice,
		Basket,
		GachaTicket = 10028,
		/// <summary>
		/// MagnetBigBasket through CancelSkill continue from here as 13002 to 13006.
		/// </summary>
		SlotGaugeFever = 13001,
		MagnetBigBasket,
		WallPush,
		MagnetChoice,
		LazerGun,
		CancelSkill,
		/// <summary>
		/// Gotcha2Run is 20052. The explicit 20056 and 20053 that follow put these members out of
		/// numeric order.
		/// </summary>
		Gotcha1FreeRun = 20051,
		Gotcha2Run,
		Gotcha2FreeRun = 20056,
		Gotcha3FreeRun = 20053,
		Capsule = 30000,
		Shake = 30014,
		Selly = 40000,
		AnniversaryCake = 50019,
		DetectiveSallyXmas,
		/// <summary>
		/// Slot follows as 1000000.
		/// </summary>
		Tutorial4Package = 999999,
		Slot
	}

	public enum EffectParent
	{
		Parent3D,
		Parent2D
	}

	/// <summary>
	/// Numbering starts at 1, so no member has the value 0. O_Coin_1 to O_Coin_10 equal their
	/// suffix, and O_Coin_LevelupBig continues at 11.
	/// </summary>
	public enum CoinType
	{
		Null = -1,
		O_Coin_1 = 1,
		O_Coin_2,
		O_Coin_3,
		O_Coin_4,
		O_Coin_5,
		O_Coin_6,
		O_Coin_7,
		O_Coin_8,
		O_Coin_9,
		O_Coin_10,
		O_Coin_LevelupBig,
		O_Coin_Capsule,
		O_Coin_SpinJewely,
		O_Coin_ChipBox,
		O_Coin_Magnet,
		O_Coin_StoryAlbum,
		/// <summary>
		/// 17 is skipped. This restarts at 18, and the members after it run on to
		/// O_Coin_SallyGiftExchangeItem at 31.
		/// </summary>
		O_Coin_Chip = 18,
		O_Coin_JackpotJuwel,
		O_Coin_ChipBox100,
		O_Coin_Ticket_20052,
		O_Coin_GoldBar100,
		O_Coin_Item_BigBasket,
		O_Coin_Item_Choice,
		O_Coin_Item_LongPush,
		O_Coin_Item_Wall,
		O_Coin_Ruby2,
		O_Coin_Ruby1,
		O_Coin_Cake,
		O_Coin_SallyWanted,
		O_Coin_SallyGiftExchangeItem,
		/// <summary>
		/// From here on, groups start at fixed bases: 100, 200, 301 for the obstacle coins (Moon
		/// 301 to Leonard 305), 401, 501 and 510.
		/// </summary>
		O_Coin_JackpotLetter = 100,
		O_Coin_Chain = 200,
		O_Coin_Obstacle_Moon = 301,
		O_Coin_Obstacle_Cony,
		O_Coin_Obstacle_James,
		O_Coin_Obstacle_Jessica,
		O_Coin_Obstacle_Leonard,
		O_Coin_BrownSpecialCrown = 401,
		O_Coin_SafetyCombo = 501,
		O_Coin_MachineGun,
		O_Coin_ThunderShake,
		/// <summary>
		/// LongCoin is 510, so O_Coin_SallySpecial_BossReward_BigCoin ends at 519.
		/// </summary>
		O_Coin_LongCoin = 510,
		O_Coin_BigCoin,
		O_Coin_CoinShower25,
		O_Coin_CoinShower50,
		O_Coin_SpeedPush,
		O_Coin_Shake,
		O_Coin_Burst,
		O_Coin_SallySpecial_BossReward,
		O_Coin_SallySpecial_BossReward_Ruby,
		O_Coin_SallySpecial_BossReward_BigCoin
	}

	public enum CoinState
	{
		Normal,
		/// <summary>
		/// Big is 16 and Long follows as 17.
		/// </summary>
		Big = 16,
		Long
	}

	public enum CoinCategory
	{
		Coin,
		Special,
		Obstacle,
		Ticket,
		MissionReward
	}

	public enum CoinRewardType
	{
		Null,
		DailyMissionReward,
		ChainComboEventReward,
		SallySpecialBossReward
	}

	public enum SpecialCoinFunction
	{
		Null = -1,
		/// <summary>
		/// Slow starts at 1, so Choice is 7.
		/// </summary>
		Slow = 1,
		Fast,
		Change,
		Magenet,
		Shake,
		Wall,
		Choice
	}

	public enum CoinDropSide
	{
		Null,
		SideOut,
		/// <summary>
		/// CenterIn is 5, so Bottom is 6.
		/// </summary>
		CenterIn = 5,
		Bottom
	}

	public enum RowNameInLevelInfoTable
	{
		BuffMonsterRegenRate = 1,
		SallyMonsterRegenRate = 9,
		/// <summary>
		/// MonsterHp and BossHp follow as 15 and 16.
		/// </summary>
		KillCount = 14,
		MonsterHp,
		BossHp
	}

	public enum SallySpecialMonsterType
	{
		Null,
		MonsterSally,
		Monster01,
		Monster02,
		Monster03,
		Monster04,
		Monster05,
		Monster06,
		Monster07,
		Monster08,
		BossMonster01,
		BossMonster02,
		BossMonster03,
		BossMonster04,
		BossMonster05,
		BossMonster06,
		BossMonster07,
		BossMonster08
	}

	public enum EffectType
	{
		Null,
		E_Coin_Get,
		E_Coin_GetSide,
		E_FeverCoin_Get,
		E_FeverCoin_GetSide,
		E_Coin_Drop,
		E_Coin_Change,
		E_Coin_Fever,
		E_Coin_Ghost,
		E_Coin_GetPoint,
		E_Capsule_Drop,
		E_Jewel_Drop,
		E_Capsule_GetStar,
		E_Basket_Drop,
		E_ChangeBigLong,
		E_Jackpot_Drop,
		E_Obstacle_Flower,
		E_Obstacle_Explosion,
		E_Obstacle_RingHole,
		E_PostGet,
		E_CoinGet_Tutorial,
		E_GetLabel_Tutorial,
		E_Basket_02,
		E_Fly_Goods,
		E_SallyGift_Drop,
		E_SallyGift_Fly,
		E_ItemCoin,
		E_Monster_Guard01_circle,
		E_Monster_Guard02_circle,
		E_Monster_Guard_hit,
		E_Monster_Healing01,
		E_Monster_Healing02,
		E_Monster_Hit,
		E_Monster_Hit_Lazer,
		E_Monster_Death,
		E_Monster_Jump,
		E_Monster_SkillCancel,
		E_Monster_PowerUp,
		E_PointLabel_SallySpecial_BossReward,
		E_PointLabel_Ruby,
		/// <summary>
		/// Max is 40, one above the last effect, E_PointLabel_Ruby at 39.
		/// </summary>
		Max
	}

	public enum JackpotAlphabetType
	{
		Coin_JackpotLetter_Null = -1,
		/// <summary>
		/// The letters start at 100, the same number as CoinType.O_Coin_JackpotLetter, and run to
		/// Crown at 111.
		/// </summary>
		Coin_JackpotLetter_L = 100,
		Coin_JackpotLetter_I,
		Coin_JackpotLetter_N,
		Coin_JackpotLetter_E,
		Coin_JackpotLetter_J,
		Coin_JackpotLetter_A,
		Coin_JackpotLetter_C,
		Coin_JackpotLetter_K,
		Coin_JackpotLetter_P,
		Coin_JackpotLetter_O,
		Coin_JackpotLetter_T,
		Coin_JackpotLetter_Crown
	}

	public enum QuestTypeTutorialRewardId
	{
		NONE = -1,
		/// <summary>
		/// Q_101 is 1, so Q_114 is 14.
		/// </summary>
		Q_101 = 1,
		Q_102,
		Q_103,
		Q_104,
		Q_105,
		Q_106,
		Q_107,
		Q_108,
		Q_109,
		Q_110,
		Q_111,
		Q_112,
		Q_113,
		Q_114
	}

	public enum SlotType
	{
		Null = -1,
		SlotBox = 1,
		SlotCapsule,
		SlotJuwel,
		SlotMagnet,
		SlotChance,
		SlotBig,
		SlotLong,
		Slot15,
		Slot25,
		Slot7,
		SlotShake,
		SlotEvent,
		SlotStoryAlbum,
		SlotJackpotJuwel,
		SlotChipChange,
		SlotDetectiveSally,
		SlotEnd,
		/// <summary>
		/// Symbol_Letter_J follows SlotEnd (17) as 18, so Symbol_End is 27.
		/// </summary>
		Symbol_Letter_J,
		Symbol_Letter_A,
		Symbol_Letter_C,
		Symbol_Letter_K,
		Symbol_Letter_P,
		Symbol_Letter_O,
		Symbol_Letter_T,
		Symbol_Letter_Change,
		Symbol_Crown,
		Symbol_End,
		SlotLosing,
		/// <summary>
		/// Max is 29, one above SlotLosing at 28.
		/// </summary>
		Max
	}

	internal enum SpinOrder
	{
		First,
		Second,
		/// <summary>
		/// Max is 2, equal to the number of members declared before it.
		/// </summary>
		Max
	}

	public enum HorizentalAlign
	{
		Left,
		Center,
		Right
	}
}
