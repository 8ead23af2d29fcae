// The stage scenes and their prefabs: what they hold where the scripts look (see Layout.cs).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Layout
{
	// The coin prefabs' scripts, by coin type: the kind's own, or CoinBase.
	static readonly Dictionary<SolreVel.CoinType, Type> coinScripts = new Dictionary<SolreVel.CoinType, Type>
	{
		{ SolreVel.CoinType.O_Coin_LevelupBig, typeof(CoinLevelupBig) },
		{ SolreVel.CoinType.O_Coin_Capsule, typeof(CoinCapsule) },
		{ SolreVel.CoinType.O_Coin_SpinJewely, typeof(CoinSpinJuwel) },
		{ SolreVel.CoinType.O_Coin_ChipBox, typeof(CoinChipBox) },
		{ SolreVel.CoinType.O_Coin_Magnet, typeof(CoinMagnet) },
		{ SolreVel.CoinType.O_Coin_StoryAlbum, typeof(CoinStoryAlbum) },
		{ SolreVel.CoinType.O_Coin_JackpotJuwel, typeof(CoinJackpotJuwel) },
		{ SolreVel.CoinType.O_Coin_ChipBox100, typeof(CoinChipBox100) },
		{ SolreVel.CoinType.O_Coin_Ticket_20052, typeof(CoinGachaTicket) },
		{ SolreVel.CoinType.O_Coin_Ruby2, typeof(CoinRuby2) },
		{ SolreVel.CoinType.O_Coin_SallyWanted, typeof(CoinSallyWanted) },
		{ SolreVel.CoinType.O_Coin_SallyGiftExchangeItem, typeof(CoinSallyGiftExchangeItem) },
		{ SolreVel.CoinType.O_Coin_JackpotLetter, typeof(CoinJackpotLetter) },
		{ SolreVel.CoinType.O_Coin_Chain, typeof(CoinChain) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Moon, typeof(CoinObstacleMoon) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Cony, typeof(CoinObstacleCony) },
		{ SolreVel.CoinType.O_Coin_Obstacle_James, typeof(CoinObstacleJames) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Jessica, typeof(CoinObstacleJessica) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Leonard, typeof(CoinObstacleLeonard) },
		{ SolreVel.CoinType.O_Coin_BrownSpecialCrown, typeof(BrownSpecialCoinCrown) },
		{ SolreVel.CoinType.O_Coin_LongCoin, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_BigCoin, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_CoinShower25, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_CoinShower50, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_SpeedPush, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_Shake, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_Burst, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_SallySpecial_BossReward, typeof(CoinSallySpecialBossReward) },
		{ SolreVel.CoinType.O_Coin_SallySpecial_BossReward_Ruby, typeof(CoinSallySpecialBossRewardRuby) },
	};

	static SolreVel.CoinCategory CoinCategory(SolreVel.CoinType coinType)
	{
		if (CoinBase.IsMissionReward(coinType))
		{
			return SolreVel.CoinCategory.MissionReward;
		}
		if (CoinBase.IsTicket(coinType))
		{
			return SolreVel.CoinCategory.Ticket;
		}
		if (coinType >= SolreVel.CoinType.O_Coin_Obstacle_Moon && coinType <= SolreVel.CoinType.O_Coin_Obstacle_Leonard)
		{
			return SolreVel.CoinCategory.Obstacle;
		}
		return CoinBase.IsCoin(coinType) || coinType == SolreVel.CoinType.O_Coin_Chip ? SolreVel.CoinCategory.Coin : SolreVel.CoinCategory.Special;
	}

	static void RegisterStagePrefabs()
	{
		// Each coin: its script with its type and category, and the tag that the colliders look for.
		foreach (SolreVel.CoinType coinType in Enum.GetValues(typeof(SolreVel.CoinType)))
		{
			SolreVel.CoinType kind = coinType;
			EngineHost.RegisterPrefab("AssetBundle/Coin/" + kind, prefab =>
			{
				Type script;
				CoinBase coin = (CoinBase)EngineHost.Hold(prefab, coinScripts.TryGetValue(kind, out script) ? script : typeof(CoinBase));
				coin.coinType = kind;
				coin.coinCategory = CoinCategory(kind);
				prefab.tag = "COIN";
			});
		}
		EngineHost.RegisterPrefab("Prefabs/Popup/Popup (Pause)", prefab => EngineHost.Hold<PausePopup>(prefab));
		// The chance boards: the character spreads the cards and each card turns over once, each clip raising on its
		// frame the event that the chance direction waits for.
		foreach (SolreVel.GameID gameId in Enum.GetValues(typeof(SolreVel.GameID)))
		{
			EngineHost.RegisterPrefab("Chance_" + gameId, board =>
			{
				EventClip(board.transform.Find("Animator (Character)"), "one_card_spread");
				for (int i = 1; i <= 3; i++)
				{
					EventClip(board.transform.Find("Card" + i + "/Animated Sprite(Card Rotate)"), "card_turn");
				}
			});
		}
		// Their dialogs are hidden until the popups open them.
		EngineHost.RegisterPrefab("Popup (SurpriseSaleChance)", prefab =>
		{
			EngineHost.Hold<SurpriseRubySaleChancePopup>(prefab);
			prefab.transform.Find("MoveSet/ConfirmPopup").gameObject.SetActive(false);
		});
		EngineHost.RegisterPrefab("Popup (SpecialGacha)", prefab =>
		{
			EngineHost.Hold<SpecialGachaPopup>(prefab);
			prefab.transform.Find("MoveSet/Panel (Gacha)/MoveSet/NotEnoughChip").gameObject.SetActive(false);
		});
		RegisterSpecialStagePrefabs();
	}

	static void EventClip(Transform animated, string clip)
	{
		tk2dSpriteAnimator animator = EngineHost.Hold<tk2dSpriteAnimator>(animated.gameObject);
		((List<tk2dSpriteAnimationClip>)typeof(tk2dSpriteAnimator).GetField("mClips", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(animator))
			.Add(new tk2dSpriteAnimationClip { name = clip, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once, frames = new[] { new tk2dSpriteAnimationFrame { triggerEvent = true } } });
	}

	// The normal stage: the coin inserter's drop area in front of its camera, the slot machine's three reels, the
	// basket's coin checker, the quest tutorial's anchor among the 2D UI beside its boards, and the daily mission's gauge.
	public static void NormalStage()
	{
		GPBaseCoinInsertController inserter = EngineHost.Hold<GPBaseCoinInsertController>(GameObject.Find("CoinInserter"));
		GameObject area = EngineHost.Part(inserter.transform, "DropArea");
		area.transform.position = inserter.GameCamera.transform.position + new Vector3(0f, 0f, 5f);
		EngineHost.Hold<BoxCollider>(area).size = new Vector3(1f, 1f, 1f);
		typeof(GPBaseCoinInsertController).GetField("colliderList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(inserter, new List<Collider> { area.collider });

		SlotMachine<NormalSlotMachine, NormalSlotMachineReel>(GameObject.Find("SlotMachine"));

		EngineHost.Hold<CoinColliderBasketChecker>(GameObject.Find("Basket").transform.Find("BasketChecker").gameObject);
		Transform ui = GameObject.Find("UI Root (2D)").transform;
		GameObject.Find("Anchor (QuestTypeTutorial)").transform.parent = ui;
		EngineHost.Hold<LineMissionController>(ui.Find("Anchor/Panel/U_mainLineMission").gameObject);
	}

	// A stage's slot machine and its three reels, of the stage's own kinds.
	static void SlotMachine<TMachine, TReel>(GameObject slotMachine) where TMachine : BaseSlotMachine where TReel : SlotMachineReel
	{
		SlotMachineReel[] reels = new SlotMachineReel[3];
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i] = EngineHost.Hold<TReel>(slotMachine.transform.Find("Reel" + i).gameObject);
		}
		typeof(BaseSlotMachine).GetField("slotReels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(EngineHost.Hold<TMachine>(slotMachine), reels);
	}
}
