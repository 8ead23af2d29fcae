// What the scenes and prefabs hold where the scripts look: their objects (name, parent, active at start), the
// scripts on them, tags and the inspector values that the scripts read; no art.
// GameHost registers it with the engine stand-in beside the scene table.
using System;
using UnityEngine;

public static partial class Layout
{
	public static void RegisterPrefabs()
	{
		EngineHost.RegisterPrefab("LDAudioController", prefab => EngineHost.Hold<AudioController>(prefab));
		EngineHost.RegisterPrefab("Prefabs/Popup/Panel (Setting)", prefab =>
		{
			EngineHost.Hold<SettingMain>(prefab);
			EngineHost.Hold<LanguageSelectPopup>(prefab.transform.Find("LanguagePopup").gameObject);
		});
		EngineHost.RegisterPrefab("Prefabs/Popup/Popup (Message)", prefab =>
		{
			EngineHost.Hold<MessagePopup>(prefab);
			// The panel that confirms a message's reward, hidden until it opens: its text and buttons move in its MoveSet,
			// which its transition hides when it closes.
			GameObject confirm = prefab.transform.Find("Panel (ConfirmPopup)").gameObject;
			EngineHost.Hold<MessageConfirmPopup>(confirm);
			EngineHost.Hold<PopupTransition>(confirm).Transition = PopupTransition.TransitionType.FrontBack;
			foreach (string part in new[] { "Label (Desc)", "Button (Ok)", "Button (Share)" })
				confirm.transform.Find("MoveSet/" + part);
			confirm.SetActive(false);
		});
		EngineHost.RegisterPrefab("Prefabs/Page (NormalLoadingTip)", prefab => EngineHost.Hold<NormalLoadingTipController>(prefab));
		EngineHost.RegisterPrefab("Prefabs/Page (BrownSpecialLoadingTip)", prefab => EngineHost.Hold<BrownSpecialLoadingTipController>(prefab));
		EngineHost.RegisterPrefab("Prefabs/Page (SallySpecialLoadingTip)", prefab => EngineHost.Hold<BaseLoadingTipController>(prefab));
		EngineHost.RegisterPrefab("Prefabs/Popup/Panel (GotchaHookingPopup)", prefab => EngineHost.Hold<GotchaHookingPopup>(prefab));
		EngineHost.RegisterPrefab("Popup (Collection)", prefab =>
		{
			EngineHost.Hold<CollectionMainController>(prefab);
			EngineHost.Hold<CollectionRewardController>(prefab);
			EngineHost.Hold<CollectionStampCardController>(prefab);
			EngineHost.Hold<CollectionStampButtonValue>(prefab.transform.Find("stickerPrefab").gameObject);
		});
		EngineHost.RegisterPrefab("Prefabs/Popup/Panel (Gotcha)", Gotcha);
		EngineHost.RegisterPrefab("Popup (ItemShop)", ItemShop);
		EngineHost.RegisterPrefab("Popup (NoBillingCouponType1)", prefab => EngineHost.Hold<NoBillingCouponType01Popup>(prefab));
		EngineHost.RegisterPrefab("Popup (NoBillingCouponType2)", prefab => EngineHost.Hold<NoBillingCouponType02Popup>(prefab));
		EngineHost.RegisterPrefab("Popup (NoBillingCouponType3)", prefab => EngineHost.Hold<NoBillingCouponType03Popup>(prefab));
		EngineHost.RegisterPrefab("Prefabs/Popup/Popup (Invite)", prefab =>
		{
			EngineHost.Hold<InviteFriendMain>(prefab);
			EngineHost.Hold<InviteFriendList>(prefab);
			EngineHost.Hold<InviteFriendRewardList>(prefab);
		});
		EngineHost.RegisterPrefab("Prefabs/Popup/Panel (CoinRequest)", prefab => EngineHost.Hold<CoinRequest_ListPanel>(prefab).GoNoMsg = prefab.transform.Find("Panel (NoMsg)").gameObject);
		EngineHost.RegisterPrefab("Popup (WeeklyReward)", prefab => EngineHost.Hold<WeeklyRewardPopup>(prefab));
		EngineHost.RegisterPrefab("Popup (Wakeup2ndReward)", prefab => EngineHost.Hold<Wakeup2ndRewardPopup>(prefab));
		EngineHost.RegisterPrefab("NormalStageGate_Board", prefab => EngineHost.Hold<NormalStageGate>(prefab));
		EngineHost.RegisterPrefab("SpecialStageGate_Board", prefab => EngineHost.Hold<SpecialStageGate>(prefab));
		RegisterStagePrefabs();
	}

	// The lobby scene: the lobby's root object over its scripts' object and its 2D UI, where GameLobby_Main (a root
	// script of the scene table) sits too.
	public static void GameLobby()
	{
		Transform lobby = GameObject.Find("GameLobby").transform;
		GameObject.Find("GameLobby_Main").transform.parent = lobby;
		Transform scripts = lobby.Find("Scripts");
		EngineHost.Hold<GameLobbyButton>(scripts.Find("GameLobby_Button").gameObject);
		EngineHost.Hold<GameLobbyButtonMessageHandler>(scripts.Find("LobbyButtonMessageHandler").gameObject);
		EngineHost.Hold<GameLobbyJackpotStatus>(scripts.Find("GameLobbyJackpotStatus").gameObject);
		EngineHost.Hold<GameLobbyRankingMain>(scripts.Find("RankingScripts/GameLobbyRankingMain").gameObject);

		// The ranking rows, made from the ranking panel's hidden item: the player's own row has a chat field.
		RankingInfo ranking = EngineHost.Hold<RankingInfo>(scripts.Find("GameLobbyRankingInfo").gameObject);
		Transform row = EngineHost.Hold<OCSpeedDraggablePanel>(ranking.m_GRankingPanel).ItemPrefab.transform;
		row.gameObject.SetActive(false);
		EngineHost.Hold<UserInfoDetail>(row.gameObject);
		EngineHost.Hold<GameLobby_ChatSend>(row.Find("SimplyChat").gameObject);
		EngineHost.Hold<UIInput>(row.Find("SimplyChat/Input").gameObject).label = EngineHost.Hold<UILabel>(row.Find("SimplyChat/Input/Label").gameObject);

		Transform ui = lobby.Find("UI Root (2D)");
		Transform selector = ui.Find("Anchor (Main)/Panel (GameGateSelector)");
		EngineHost.Hold<UIDraggablePanel>(selector.Find("U_GamePanel").gameObject);
		EngineHost.Hold<GameGateSelectController>(selector.gameObject);
		// The record views are hidden until a row's record is asked for.
		ui.Find("Panel_Record_popup/UserRecord").gameObject.SetActive(false);
		ui.Find("Panel_Record_popup/LineCharRecord").gameObject.SetActive(false);
	}

	// The gacha screen: the screen, its exception alarms, the lever button and the machine list items with their drag panel.
	static void Gotcha(GameObject prefab)
	{
		EngineHost.Hold<GotchaPopup>(prefab);
		EngineHost.Hold<GotchaExceptionPopup>(prefab);
		EngineHost.Hold<PopupTransition>(prefab).Transition = PopupTransition.TransitionType.UpDown;
		Transform machine = prefab.transform.Find("Popup (Machine)");
		EngineHost.Hold<GotchaButtonInfo>(machine.Find("Button (Gotcha)").gameObject);
		EngineHost.Hold<UIButtonMessageOptional>(machine.Find("Button (Gotcha)/Button (Gotcha)").gameObject).functionName = "OnClickPullTheLever";
		UIDraggablePanel machinePanel = EngineHost.Hold<UIDraggablePanel>(machine.gameObject);
		foreach (string item in new[] { "ListItem (GotchaMachine)", "ListItem (ComeingSoon)" })
		{
			GameObject template = machine.Find(item).gameObject;
			EngineHost.Hold<UIDragPanelContents>(template).draggablePanel = machinePanel;
			EngineHost.Hold<DragPanelContentsAlpha>(template);
			EngineHost.Hold<GotchaMachine>(template);
		}
	}

	// The item shop: the tab controller, the coin shop and the ruby shop, each with its row, whose buy button is aimed at the row,
	// and the item list, which makes its rows itself in its drag panel.
	static void ItemShop(GameObject prefab)
	{
		typeof(ItemShop_Button).GetField("onlyJapanObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(EngineHost.Hold<ItemShop_Button>(prefab), prefab.transform.Find("OnlyJapan").gameObject);
		GameObject coinRow = prefab.transform.Find("Panel (CoinShop)/ListItem").gameObject;
		EngineHost.Hold<UIButtonMessage>(coinRow.transform.Find("U_btn_buy").gameObject).target = coinRow;
		EngineHost.Hold<UIGrid>(EngineHost.Part(prefab.transform.Find("Panel (CoinShop)"), "Grid"));
		EngineHost.Hold<CoinShopManager>(prefab).goListItem = coinRow;
		GameObject rubyRow = prefab.transform.Find("Panel (RubyShop)/ListItem").gameObject;
		EngineHost.Hold<RubyBuyManager>(rubyRow);
		EngineHost.Hold<UIButtonMessage>(rubyRow.transform.Find("U_btn_buy").gameObject).target = rubyRow;
		EngineHost.Hold<RubyShop_Manager>(prefab).goListItem = rubyRow;
		// The rows' sale and bonus badges show only when the shop's events turn them on.
		foreach (GameObject row in new[] { coinRow, rubyRow })
			foreach (string badge in new[] { "BalloonSale", "BalloonBonus" })
				row.transform.Find(badge).gameObject.SetActive(false);
		EngineHost.Hold<UIDraggablePanel>(prefab.transform.Find("Panel (ItemShop)").gameObject);
		EngineHost.Hold<ItemListManager>(prefab);
	}
}
