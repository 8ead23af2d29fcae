/*
 * Draws an IMGUI debug menu of buttons for firing Sally Special stage features by hand. It draws
 * nothing unless AppEnvironment.IsShowCheatButton() is true. mDemoButtonState picks the submenu
 * OnGUI draws: Normal shows only Show, GameMenu links to each submenu, and each submenu's Back
 * returns to GameMenu. Start attaches the DozerBot and the two choice toggle components, and the
 * Action submenu later drives those toggles. Every button goes through AutoButton, which stacks
 * buttons upward from the lower right using a running index.
 */
using UnityEngine;
using System;

public class SallySpecialCheatController : MonoBehaviour {
	/// <summary>
	/// Tracks which dozer bar variant is active, from 0 to 4; Change Dozer turns it into the prefab
	/// suffix S1 to S5.
	/// </summary>
	int indexOfDozerbar = 0;
	CheatToggleChoice choice;
	CheatToggleTidyUpChoice tidyUpChoice;
	/// <summary>
	/// The next StageOpenPopup.OpenCondition value that the ChracterOpen test sends, cycling from 0
	/// through 4.
	/// </summary>
	int characterOpenCondition = 0;

	protected enum DemoButtonState {
		Normal,
		GameMenu,
		Coin,
		Action,
		Shower,
		Shoot,
		BuffDebuff,
		RareItem,
		TimeLine,
		Popup,
	}

	/// <summary>
	/// As an enum field this starts at Normal, so at first only the Show button appears.
	/// </summary>
	protected DemoButtonState mDemoButtonState;

	void Start(){
		this.gameObject.AddComponent<DozerBot>();
		// Both toggles are kept in fields so the Action submenu can flip one and switch the other
		// off.
		choice = this.gameObject.AddComponent<CheatToggleChoice>();
		tidyUpChoice = this.gameObject.AddComponent<CheatToggleTidyUpChoice>();
	}

	private void OnGUI(){
		if(!AppEnvironment.IsShowCheatButton()){ return; }

		// Reset on every OnGUI call, so each submenu's first button takes the bottom slot and
		// later buttons stack above it.
		int buttonIndex = 0;

		switch(mDemoButtonState){
		case DemoButtonState.Normal :
			if(AutoButton(ref buttonIndex, "Show")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}	
			break;
		case DemoButtonState.GameMenu :
			// Each AutoButton call both draws and tests its button. In an else-if chain, the
			// buttons after a pressed one are therefore not drawn in that frame. The order here is
			// also the bottom-to-top order on screen.
			if(AutoButton(ref buttonIndex, "Hide")){
				mDemoButtonState = DemoButtonState.Normal;
			}else if(AutoButton(ref buttonIndex, "Coin")){
				mDemoButtonState = DemoButtonState.Coin;
			}else if(AutoButton(ref buttonIndex, "Action")){
				mDemoButtonState = DemoButtonState.Action;
			}else if(AutoButton(ref buttonIndex, "Shower")){
				mDemoButtonState = DemoButtonState.Shower;
			}else if(AutoButton(ref buttonIndex, "Shoot")){
				mDemoButtonState = DemoButtonState.Shoot;
			}else if(AutoButton(ref buttonIndex, "Buff/Debuff")){
				mDemoButtonState = DemoButtonState.BuffDebuff;
			}else if(AutoButton(ref buttonIndex, "RareItem")){
				mDemoButtonState = DemoButtonState.RareItem;
			}else if(AutoButton(ref buttonIndex, "Bot")){
				DozerBot.Instance.Toggle();
			}
			else if(AutoButton(ref buttonIndex, "Pause Game")){
				GPBaseMain.Instance.OpenPausePopup();
			}
			else if(AutoButton(ref buttonIndex, "Resume Game")){
				GPBaseGamePause.TryGameResume();
			}
			else if(AutoButton(ref buttonIndex, "Popup")){
				mDemoButtonState = DemoButtonState.Popup;
			}
			break;
		case DemoButtonState.Coin :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}else if(AutoButton(ref buttonIndex, "LevelupBig")){
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_LevelupBig, -1, 0);
			}else if(AutoButton(ref buttonIndex, "BossBigCoin")){
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SallySpecial_BossReward_BigCoin, -1, 0);
			}

			break;
		case DemoButtonState.Shower :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}

			// These are separate ifs rather than else-if, so Back and both shower buttons are
			// always drawn. Each shower button starts the same count, 50, on the bar and on the
			// plate.
			if(AutoButton(ref buttonIndex, "CoinOnBar")){
				GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnBar(50);
				GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnPlate(50);
			}

			if(AutoButton(ref buttonIndex, "ChipOnBar")){
				GPBaseMain.Instance.gamePlay_CoinShower.StartChipShowerOnBar(50);
				GPBaseMain.Instance.gamePlay_CoinShower.StartChipShowerOnPlate(50);
			}
			break;
		case DemoButtonState.Action :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}else if(AutoButton(ref buttonIndex, "Toggle Choice")){
				// The two choice toggles are kept exclusive: toggling one forces the other off
				// with SetChoice(false).
				choice.Toggle();
				tidyUpChoice.SetChoice(false);
			}else if(AutoButton(ref buttonIndex, "TidyUp Choice")){
				tidyUpChoice.Toggle();
				choice.SetChoice(false);
			}else if(AutoButton(ref buttonIndex, "Change Dozer")){
				// The inner += increments first, then % 5 wraps the value. From 0 a press gives 1
				// and "O_dozer_bar (S2)"; from 4 it gives 5 % 5 = 0 and "O_dozer_bar (S1)".
				// Presses therefore cycle S2, S3, S4, S5, S1.
				indexOfDozerbar = (indexOfDozerbar += 1) % 5;
				string newPrefab = string.Format("O_dozer_bar (S{0})", indexOfDozerbar + 1);
				SallySpecialStageController.Instance.ChangeDozerbar(newPrefab);
			}

			// A standalone if, so Level Up is drawn after the chain and fires independently of the
			// chain's buttons.
			if(AutoButton(ref buttonIndex, "Level Up")){
				GPBaseMain.Instance.gamePlay_LevelManager.SetLevelUpProcess();
			}
			break;
		case DemoButtonState.Shoot :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}else if(AutoButton(ref buttonIndex, "Auto")){
				// Auto and FixShoot each flip a boolean on the turret controller, so a second
				// press restores the previous setting.
				SallySpecialStageController.Instance.turretController.isAutoShoot = !SallySpecialStageController.Instance.turretController.isAutoShoot;
			}else if(AutoButton(ref buttonIndex, "FixShoot")){
				SallySpecialStageController.Instance.turretController.isFixShoot = !SallySpecialStageController.Instance.turretController.isFixShoot;
			}else if(AutoButton(ref buttonIndex, "Type1")){
				SallySpecialStageController.Instance.turretController.currentShootType = CoinTurretController.ShootType.ShootType1;
			}else if(AutoButton(ref buttonIndex, "Type2")){
				SallySpecialStageController.Instance.turretController.currentShootType = CoinTurretController.ShootType.ShootType2;
			}else if(AutoButton(ref buttonIndex, "Sp Dn")){
				// Each press changes turretYRotSpeed by 0.1; for example, three Sp Dn presses from
				// 1.0 leave about 0.7.
				SallySpecialStageController.Instance.turretController.turretYRotSpeed -= 0.1f;
			}else if(AutoButton(ref buttonIndex, "Sp Up")){
				SallySpecialStageController.Instance.turretController.turretYRotSpeed += 0.1f;
			}
			break;
		case DemoButtonState.BuffDebuff :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}else if(AutoButton(ref buttonIndex, "BigCoin")){
				// The buttons up to Burst activate buffs keyed by coin type through ActiveBuff;
				// the last four call ActiveDebuff with a DebuffType instead.
				SallySpecialStageController.Instance.buffController.ActiveBuff(SolreVel.CoinType.O_Coin_BigCoin);
			}else if(AutoButton(ref buttonIndex, "LongCoin")){
				SallySpecialStageController.Instance.buffController.ActiveBuff(SolreVel.CoinType.O_Coin_LongCoin);
			}else if(AutoButton(ref buttonIndex, "Shower25")){
				SallySpecialStageController.Instance.buffController.ActiveBuff(SolreVel.CoinType.O_Coin_CoinShower25);
			}else if(AutoButton(ref buttonIndex, "Shower50")){
				SallySpecialStageController.Instance.buffController.ActiveBuff(SolreVel.CoinType.O_Coin_CoinShower50);
			}else if(AutoButton(ref buttonIndex, "SpeedPush")){
				SallySpecialStageController.Instance.buffController.ActiveBuff(SolreVel.CoinType.O_Coin_SpeedPush);
			}else if(AutoButton(ref buttonIndex, "Shake")){
				SallySpecialStageController.Instance.buffController.ActiveBuff(SolreVel.CoinType.O_Coin_Shake);
			}else if(AutoButton(ref buttonIndex, "Burst")){
				SallySpecialStageController.Instance.buffController.ActiveBuff(SolreVel.CoinType.O_Coin_Burst);
			}else if(AutoButton(ref buttonIndex, "Guard")){
				SallySpecialStageController.Instance.buffController.ActiveDebuff(SallySpecialBuffController.DebuffType.Guard);
			}else if(AutoButton(ref buttonIndex, "Rail x2")){
				SallySpecialStageController.Instance.buffController.ActiveDebuff(SallySpecialBuffController.DebuffType.RailX2);
			}else if(AutoButton(ref buttonIndex, "Heal")){
				SallySpecialStageController.Instance.buffController.ActiveDebuff(SallySpecialBuffController.DebuffType.Healing);
			}else if(AutoButton(ref buttonIndex, "MonsterJump")){
				SallySpecialStageController.Instance.buffController.ActiveDebuff(SallySpecialBuffController.DebuffType.Jump);
			}
			break;
		case DemoButtonState.RareItem :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}else if(AutoButton(ref buttonIndex, "Show Button")){
				// Show and Hide only control the rare item button; the other four call UseItem
				// directly with each RareItemType.
				SallySpecialStageController.Instance.rareItemController.ShowButton();
			}else if(AutoButton(ref buttonIndex, "Hide Button")){
				SallySpecialStageController.Instance.rareItemController.HideButton();
			}else if(AutoButton(ref buttonIndex, "PowerUp")){
				SallySpecialStageController.Instance.rareItemController.UseItem(SallySpecialRareItemController.RareItemType.PowerUp);
			}else if(AutoButton(ref buttonIndex, "Freezing")){
				SallySpecialStageController.Instance.rareItemController.UseItem(SallySpecialRareItemController.RareItemType.Freezing);
			}else if(AutoButton(ref buttonIndex, "WallPower")){
				SallySpecialStageController.Instance.rareItemController.UseItem(SallySpecialRareItemController.RareItemType.WallPower);
			}else if(AutoButton(ref buttonIndex, "ThunderShake")){
				SallySpecialStageController.Instance.rareItemController.UseItem(SallySpecialRareItemController.RareItemType.ThunderShake);
			}
			break;
		case DemoButtonState.TimeLine :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}
			break;
		case DemoButtonState.Popup :
			if(AutoButton(ref buttonIndex, "Back")){
				mDemoButtonState = DemoButtonState.GameMenu;
			}

			if(AutoButton(ref buttonIndex, "ChracterOpen")){
				// Builds a condition for the current game with UnlockValue 0 and the cycling
				// OpenCondition, then opens the character open popup with a null second argument.
				var condition = new StageUnlockDataBase.StageUnlockCondition();
				condition.UnlockGameID = GlobalService.Instance.CurrentGameId;
				condition.OpenCondition = (StageOpenPopup.OpenCondition)characterOpenCondition;
				condition.UnlockValue   = 0;
				StageUnlockData.Instance.SetCharacterOpenPopupOn(condition, null);

				// Wraps after 4, so successive presses send conditions 0, 1, 2, 3, 4, 0 and so on,
				// each cast from the counter to the enum.
				characterOpenCondition++;
				if (characterOpenCondition > 4){
					characterOpenCondition = 0;
				}
			}

			if(AutoButton(ref buttonIndex, "Level Up")){
				GPBaseMain.Instance.gamePlay_LevelManager.SetLevelUpProcess();
			}
			if(AutoButton(ref buttonIndex, "Oh MyCoin")){
				GPBaseMain.Instance.gamePlay_FullPopup.OpenFirstRefillPopup(0, 0, 0);
			}
			if(AutoButton(ref buttonIndex, "Save Polling")){
				GameSave.Instance.Save(null);
			}
			break;
		}
	}

	/// <summary>
	/// Lays labels top-down at full width less a 10-pixel margin on each side. Row y is 2*(index+1)
	/// + 25*index, so index 2 sits at 6 + 50 = 56. Like AutoButton, it advances index after each
	/// label.
	/// </summary>
	void AutoLabel(ref int index, string text){
		float MARGIN = 10;
		float HEIGHT_MARGIN = 2.0f;
		float width = UnityEngine.Screen.width - (MARGIN * 2);
		float height = 25;
		float x = MARGIN;
		float y = HEIGHT_MARGIN * (index+1) + (index * height);
		GUI.contentColor = Color.black ;

		GUI.Label(new Rect(x, y, width, height), text);
		index++;
	}

	bool AutoButton(ref int index, string text){
		// Buttons are 100 by 50 and sit 210 pixels from the right edge. The bottom slot is at 70%
		// of screen height, and each later index moves 50 pixels up. On a 1000-pixel-high screen,
		// index 0 is at y 700, index 1 at 650 and index 14 at 0.
		float MIN_SPACE = Screen.height - (Screen.height*0.3f) ;
		float OFFSET_Y = 50 ;
		float width = 100;
		float height = 50;

		GUI.contentColor = Color.white ;
		// index++ is post-increment: this button takes the current slot and the next call gets the
		// one above. contentColor is shared GUI state that AutoLabel sets to black, so it is set
		// to white before every button.
		return GUI.Button(new Rect(UnityEngine.Screen.width-210, MIN_SPACE - OFFSET_Y*(index++), width, height), text);
	}

}
