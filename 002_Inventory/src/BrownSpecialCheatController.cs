/*
 * Draws a cheat menu for the special stage using IMGUI, and shows it only when
 * AppEnvironment.IsShowCheatButton() returns true. mDemoButtonState works as a small page switch.
 * Normal shows a single Show button. GameMenu lists the submenus and a few direct actions. Each
 * submenu offers Back plus cheats that call into GPBaseMain, BrownSpecialStageController,
 * OCSendTimeLineShare or the helper components added in Start. Every OnGUI pass rebuilds the
 * visible buttons through AutoButton, which stacks them upward from 70% of screen height using one
 * running index per pass.
 */
using UnityEngine;

/// <summary>
/// SLG 브라운 특별스테이지의 치트 메뉴를 추가합니다.
/// </summary>
public class BrownSpecialCheatController : MonoBehaviour
{
    /// <summary>
    /// Menu pages held in mDemoButtonState; the value picks which button chain OnGUI draws, and
    /// Normal, the field's default value, shows the collapsed menu.
    /// </summary>
    protected enum DemoButtonState
    {
        Normal,
        GameMenu,
        Coin,
        Action,
        Physic,
        SlotMachine,
        Shower,
        RareItem,
        TimeLine,
    }
    /// <summary>
    /// Dozer bar variant last picked by Change Dozer, kept in 0..4; it starts at 0, so the first
    /// press selects S2.
    /// </summary>
    private int indexOfDozerbar;

    protected DemoButtonState mDemoButtonState;
    /// <summary>
    /// The two choice cheats are created in Start; the Action page toggles one and forces the other
    /// off.
    /// </summary>
    private CheatToggleChoice choice;
    private CheatToggleTidyUpChoice tidyUpChoice;
    private int characterOpenCondition;

    /// <summary>
    /// Attaches the bot and both choice-cheat components to this GameObject; choice and
    /// tidyUpChoice must be set here before any Action page button dereferences them.
    /// </summary>
    void Start()
    {
        gameObject.AddComponent<DozerBot>();
        choice = gameObject.AddComponent<CheatToggleChoice>();
        tidyUpChoice = gameObject.AddComponent<CheatToggleTidyUpChoice>();
    }

    void OnGUI()
    {
        // Nothing is drawn and no cheat can fire unless the environment allows cheat buttons.
        if (AppEnvironment.IsShowCheatButton() == false)
            return;

        // Slot counter passed by ref to every AutoButton call so each button takes the next
        // position up; it restarts at 0 on every OnGUI pass.
        int autoIndex = 0;
        if (mDemoButtonState == DemoButtonState.Normal)
        {
            if(AutoButton(ref autoIndex, "Show"))
            {
                mDemoButtonState = DemoButtonState.GameMenu;
            }
        }
        else if (mDemoButtonState == DemoButtonState.GameMenu)
        {
            // In this else-if chain, once a button reports a click the rest of the page is neither
            // drawn nor checked in that pass, so at most one action runs per GUI event.
            if (AutoButton(ref autoIndex, "Hide"))
            {
                mDemoButtonState = DemoButtonState.Normal;
            }
            else if (AutoButton(ref autoIndex, "Coin"))
            {
                mDemoButtonState = DemoButtonState.Coin;
            }
            else if (AutoButton(ref autoIndex, "Action"))
            {
                mDemoButtonState = DemoButtonState.Action;
            }
            else if (AutoButton(ref autoIndex, "Shower"))
            {
                mDemoButtonState = DemoButtonState.Shower;
            }
            else if (AutoButton(ref autoIndex, "SlotMachine"))
            {
                mDemoButtonState = DemoButtonState.SlotMachine;
            }
            else if (AutoButton(ref autoIndex, "Bot"))
            {
                // Bot toggles the DozerBot added in Start through its static Instance, and the
                // menu stays on the GameMenu page.
                DozerBot.Instance.Toggle();
            }
            else if (AutoButton(ref autoIndex, "RareItem"))
            {
                mDemoButtonState = DemoButtonState.RareItem;
            }
            else if (AutoButton(ref autoIndex, "Pause Game"))
            {
                GPBaseMain.Instance.OpenPausePopup();
            }
            else if (AutoButton(ref autoIndex, "Resume Game"))
            {
                GPBaseGamePause.TryGameResume();
            }
        }
        else if (mDemoButtonState == DemoButtonState.Coin)
        {
            if (AutoButton(ref autoIndex, "Back"))
            {
                mDemoButtonState = DemoButtonState.GameMenu;
            }
            else if (AutoButton(ref autoIndex, "LevelupBig"))
            {
                // Spawns one special LevelupBig coin through the coin queue each time the button
                // is pressed.
                GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_LevelupBig, -1);
            }
        }
        else if (mDemoButtonState == DemoButtonState.SlotMachine)
        {
            if (AutoButton(ref autoIndex, "Back"))
            {
                mDemoButtonState = DemoButtonState.GameMenu;
            }
            else if (AutoButton(ref autoIndex, "Disable Debug"))
            {
                // The other buttons on this page call the same method with true and a forced
                // result type; this one passes false to leave debug mode.
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(false, SlotMachineResultType.LOSE);
            }
            else if (AutoButton(ref autoIndex, "AddSlotPoint"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.AddSlotPoint();
            }
            else if (AutoButton(ref autoIndex, "Change"))
            {
                // Change, Crown and the Letter buttons differ only in the SlotMachineResultType
                // passed with debug mode on.
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_CHANGE);
            }
            else if (AutoButton(ref autoIndex, "Crown"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_BROWN);
            }
            else if (AutoButton(ref autoIndex, "Letter-T"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_T);
            }
            else if (AutoButton(ref autoIndex, "Letter-O"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_O);
            }
            else if (AutoButton(ref autoIndex, "Letter-P"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_P);
            }
            else if (AutoButton(ref autoIndex, "Letter-K"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_K);
            }
            else if (AutoButton(ref autoIndex, "Letter-C"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_C);
            }
            else if (AutoButton(ref autoIndex, "Letter-A"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_A);
            }
            else if (AutoButton(ref autoIndex, "Letter-J"))
            {
                GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SP_SLOT_LETTER_J);
            }
        }
        else if(mDemoButtonState == DemoButtonState.Shower)
        {
            // This page uses plain if statements, unlike the others, so Back and both shower
            // buttons are all drawn and checked in the same pass.
            if(AutoButton(ref autoIndex, "Back"))
            {
                mDemoButtonState = DemoButtonState.GameMenu;
            }
            if (AutoButton(ref autoIndex, "CoinOnBar"))
            {
                // Each shower button starts both the bar and the plate variant with the same count
                // of 50.
                GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnBar(50);
                GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnPlate(50);
            }
            if (AutoButton(ref autoIndex, "ChipOnBar"))
            {
                GPBaseMain.Instance.gamePlay_CoinShower.StartChipShowerOnBar(50);
                GPBaseMain.Instance.gamePlay_CoinShower.StartChipShowerOnPlate(50);
            }
        }
        else if (mDemoButtonState == DemoButtonState.Action)
        {
            if (AutoButton(ref autoIndex, "Back"))
            {
                mDemoButtonState = DemoButtonState.GameMenu;
            }
            else if (AutoButton(ref autoIndex, "Toggle Choice"))
            {
                // Toggles the plain choice cheat and forces the tidy-up choice off; the next
                // button does the reverse with the roles swapped.
                choice.Toggle();
                tidyUpChoice.SetChoice(false);
            }
            else if (AutoButton(ref autoIndex, "TidyUp Choice"))
            {
                tidyUpChoice.Toggle();
                choice.SetChoice(false);
            }
            else if (AutoButton(ref autoIndex, "JackpotWinEffectOn"))
            {
                BrownSpecialStageController.Instance.jackpotLetterBoard.WinEffectOn();
            }
            else if (AutoButton(ref autoIndex, "JackpotWinEffectOff"))
            {
                BrownSpecialStageController.Instance.jackpotLetterBoard.WinEffectOff();
            }
            else if(AutoButton(ref autoIndex, "Change Dozer"))
            {
                // Cycles 0,1,2,3,4 and back to 0, then builds a 1-based name. From 0 a press gives
                // 1 and "O_dozer_bar (S2)"; from 4 it wraps to 0 and gives "O_dozer_bar (S1)". The
                // stage controller receives only the name string.
                indexOfDozerbar++;
                indexOfDozerbar = indexOfDozerbar % 5;
                string changeName = string.Format("O_dozer_bar (S{0})", indexOfDozerbar+1);
                BrownSpecialStageController.Instance.ChangeDozerbar(changeName);
            }
            else if(AutoButton(ref autoIndex, string.Format("SpDn:{0:0.00}", GPBaseMain.Instance.gamePlay_PushBar.moveSpeed)))
            {
                GPBaseMain.Instance.gamePlay_PushBar.moveSpeed -= 0.01f;
            }
            else if (AutoButton(ref autoIndex, string.Format("SpUp:{0:0.00}", GPBaseMain.Instance.gamePlay_PushBar.moveSpeed)))
            {
                GPBaseMain.Instance.gamePlay_PushBar.moveSpeed += 0.01f;
            }
            else if (AutoButton(ref autoIndex, "MagnetChoice"))
            {
                // Starts the stage's magnet choice directly from the Action page.
                BrownSpecialStageController.Instance.magnetChoice.BeginChoice();
            }
        }
        else if(mDemoButtonState == DemoButtonState.RareItem)
        {
            if (AutoButton(ref autoIndex, "Back"))
            {
                mDemoButtonState = DemoButtonState.GameMenu;
            }
            else if (AutoButton(ref autoIndex, "Show Button"))
            {
                // Show Button passes RareItemType.Null; the other buttons pass a specific rare
                // item type to the same ShowButton call.
                BrownSpecialStageController.Instance.rareItemController.ShowButton(BrownSpecialRareItemController.RareItemType.Null);
            }
            else if (AutoButton(ref autoIndex, "Slot100"))
            {
                BrownSpecialStageController.Instance.rareItemController.ShowButton(BrownSpecialRareItemController.RareItemType.Slot100);
            }
            else if (AutoButton(ref autoIndex, "ThunderShake"))
            {
                BrownSpecialStageController.Instance.rareItemController.ShowButton(BrownSpecialRareItemController.RareItemType.ThunderShake);
            }
            else if (AutoButton(ref autoIndex, "JackpotShower"))
            {
                BrownSpecialStageController.Instance.rareItemController.ShowButton(BrownSpecialRareItemController.RareItemType.JackpotShower);
            }
        }
        else if(mDemoButtonState == DemoButtonState.TimeLine)
        {
            if(AutoButton(ref autoIndex, "Back"))
            {
                mDemoButtonState = DemoButtonState.GameMenu;
            }
            else if (AutoButton(ref autoIndex, "Solo Jackpot"))
            {
                OCSendTimeLineShare.ShareTimeLine(OCSendTimeLineShare.TimeLineType.BrownSoloJackpot, null);
            }
            else if (AutoButton(ref autoIndex, "Contest Gold"))
            {
                OCSendTimeLineShare.ShareTimeLine(OCSendTimeLineShare.TimeLineType.BrownContestGold, null);
            }
            else if (AutoButton(ref autoIndex, "Contest Silver"))
            {
                OCSendTimeLineShare.ShareTimeLine(OCSendTimeLineShare.TimeLineType.BrownContestSilver, null);
            }
            else if (AutoButton(ref autoIndex, "COntest Bronze"))
            {
                OCSendTimeLineShare.ShareTimeLine(OCSendTimeLineShare.TimeLineType.BrownContestBronze, null);
            }
        }
    }

    /// <summary>
    /// Draws a black full-width label row counted down from the top, with posY = 2*(index+1) +
    /// 25*index. Index 0 sits at y 2 and index 1 at y 29. It advances index the same way AutoButton
    /// does.
    /// </summary>
    private void AutoLabel(ref int index, string text)
    {
        float marginX = 10f;
        float marginY = 2f;

        float width     = Screen.width - (marginX * 2f);
        float height    = 25f;
        float posX      = marginX;
        float posY      = marginY * (index + 1) + (index * height);

        GUI.contentColor = Color.black;
        GUI.Label(new Rect(posX, posY, width, height), text);
        index++;
    }

    /// <summary>
    /// Draws one 100x50 button at x = Screen.width - 210 and returns true when it is clicked in the
    /// current GUI event. Rows stack upward from 70% of the screen height: with Screen.height 1000
    /// the first button sits at y 700, the second at 650 and the third at 600.
    /// </summary>
    private bool AutoButton(ref int index, string text)
    {
        float marginY = Screen.height - (Screen.height * 0.3f);
        float height = 50f;
        float width = 100f;
        float buttonSpace = 50f;

        // contentColor is global GUI state, so it is reset to white on every call in case a label
        // left it black.
        GUI.contentColor = Color.white;
        // The post-increment uses the current index for this button's row and then advances it for
        // the next caller.
        return GUI.Button(new Rect(Screen.width - 210, marginY - (height * index++), width, buttonSpace), text);
    }
}
