// The special stage scenes and their prefabs: what they hold where the scripts look (see Layout.cs).
using System;
using UnityEngine;

public static partial class Layout
{
	static void RegisterSpecialStagePrefabs()
	{
		// The Sally stage's monsters (asset bundle "Monster"): each level's monster and boss, and Sally's own.
		for (int level = 1; level <= SallySpecialStageService.maxStage; level++)
		{
			EngineHost.RegisterPrefab(string.Format("Monster{0:00}", level), prefab => EngineHost.Hold<SallySpecialMonster>(prefab));
			EngineHost.RegisterPrefab(string.Format("BossMonster{0:00}", level), prefab => EngineHost.Hold<SallySpecialBossMonster>(prefab));
		}
		EngineHost.RegisterPrefab("MonsterSally", prefab => EngineHost.Hold<SallySpecialSallyMonster>(prefab));
		EngineHost.RegisterPrefab("Popup (BrownSpecial_Contest)", prefab => EngineHost.Hold<BrownContestPopup>(prefab));
		EngineHost.RegisterPrefab("Popup (SallyGiftExchange)", SallyGiftExchange);
		EngineHost.RegisterPrefab("Popup (StoryAlbum)", prefab =>
		{
			EngineHost.Hold<StoryAlbumPageModel>(prefab);
			EngineHost.Hold<StoryAlbumPageController>(prefab);
		});
	}

	// The Brown special stage: the slot machine with its gauge of the stage's own kind and its three reels, and the
	// slot hole, whose trigger takes the coins that fall in.
	public static void BrownSpecialStage()
	{
		GameObject slotMachine = GameObject.Find("BrownSpeicalSlotMachine");
		EngineHost.Hold<BrownSpecialSlotMachineGauge>(slotMachine.transform.Find("Gauge").gameObject);
		SlotMachine<BrownSpecialSlotMachine, BrownSpecialSlotMachineReel>(slotMachine);
		EngineHost.Hold<CoinColliderBasketChecker>(GameObject.Find("SlotHole"));
	}

	// The Sally special stage: the rail with its belt speed, the ends its monsters turn at and leave by, and the point
	// where its regen brings them in; the tutorial's start button.
	public static void SallySpecialStage()
	{
		GameObject railSystem = GameObject.Find("RailSystem");
		SallySpecialRailController rail = EngineHost.Hold<SallySpecialRailController>(railSystem);
		rail.railSpeed = 20f;
		rail.leftEndPosition = -1f;
		rail.rightEndPosition = 1f;
		rail.leaveTheStagePosition = -3f;
		EngineHost.Hold<SallySpecialMonsterRegen>(railSystem).regenPosition = new Vector3(0.5f, 0f, 0f);
		EngineHost.Hold<UIButtonMessage>(GameObject.Find("Anchor (Tutorial)").transform.Find("Panel (Begin)/Button (Start)").gameObject);
	}

	// The Sally gift exchange: each box's button knows its place on the board; the dialogs over the board are hidden
	// until they open, and open and close with their transition.
	static void SallyGiftExchange(GameObject prefab)
	{
		Transform rewards = prefab.transform.Find("MoveSet/Rewards");
		for (int box = 1; box <= 6; box++)
		{
			EngineHost.Hold<UserObject>(rewards.Find(string.Format("Item{0:00}/Button", box)).gameObject).IntegerValue = box - 1;
		}
		Transform exception = prefab.transform.Find("MoveSet/ExceptionPopup");
		foreach (string dialog in new[] { "Popup (NotEnough)", "Popup (Reward)", "Popup (SSReward)" })
		{
			GameObject shown = exception.Find(dialog).gameObject;
			EngineHost.Hold<PopupTransition>(shown);
			shown.SetActive(false);
		}
	}
}
