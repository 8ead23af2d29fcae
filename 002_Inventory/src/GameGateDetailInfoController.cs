/*
 * Drives the gate detail panel. It switches between a normal-stage and a special-stage info
 * controller and crossfades matching backgrounds for the gate selected on the lobby button.
 * ResetCollection reads the selected game id from "GameLobby_Button", passes it to both
 * controllers, and shows one of them, or neither when visible mode is off. The jackpot display is
 * hidden while the special background shows and is restored on disable.
 */
using UnityEngine;

public class GameGateDetailInfoController : MonoBehaviour
{
    private const int SpecialStageGameIdStart = 51;
    private const int NormalDetailGameIdEnd = 7;

    private NormalStageGateDetailInfoController normalDetailCtrl;
    private SpecialStageGateDetailInfoController specialDetailCtrl;

    private GameObject normalBgObject;
    private GameObject specialBgObject;

    private SolreVel.GameID selectGameId = SolreVel.GameID.Null;

    /// <summary>
    /// Read from the normal controller; it is set to -1 whenever the cards are hidden or no game is
    /// selected.
    /// </summary>
    public int CurrentCollectionCardIndex { get { return normalDetailCtrl.CurrentCollectionCardIndex; } }

    //true : コレクションカードを表示, false : コレクションカードを非表示（台を押し込んだ時とかに出す用のオプション）
    private bool visibleMode = true;

    private GameObject jackpotAmountObject;

    void Awake()
    {
        normalDetailCtrl = GameUtility.FindRecursively<NormalStageGateDetailInfoController>(gameObject, "NormalStageInfo");
        specialDetailCtrl = GameUtility.FindRecursively<SpecialStageGateDetailInfoController>(gameObject, "SpecialStageInfo");

        normalBgObject = GameUtility.FindRecursively(gameObject, "Normal Background");
        specialBgObject = GameUtility.FindRecursively(gameObject, "Special Background");

        // Both backgrounds stay active from here on, and their visibility is handled through
        // widget alpha.
        normalBgObject.SetActive(true);
        specialBgObject.SetActive(true);

        // The jackpot display lives outside this object and is found through the fast lookup.
        var jackpotBoard = GameUtility.FindFast("U_ico_Jackpot", "FastFind");
        jackpotAmountObject = GameUtility.FindRecursively(jackpotBoard, "jackpot");
    }

    //演出中にシーンを行き来するとデータが無いのに、ジャックポットパネルが動いて、シーンに戻ってきた時にギミックがおち、コレクションデータ無しで、終了していくので・・
    void OnDisable()
    {
        // Restores the display even when a special background had hidden it.
        if (jackpotAmountObject != null)
        {
            jackpotAmountObject.SetActive(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The initial backgrounds follow the current game id without a tween. Below 51, normal is
        // shown at full alpha and special is hidden; otherwise the reverse.
        bool normal = (int)GlobalService.Instance.CurrentGameId < SpecialStageGameIdStart;
        GameUtility.SetWidgetAlpha(normalBgObject.GetComponentsInChildren<UIWidget>(), normal ? 1f : 0f);
        GameUtility.SetWidgetAlpha(specialBgObject.GetComponentsInChildren<UIWidget>(), normal ? 0f : 1f);

        this.visibleMode = true;
    }

    //true : コレクションカードを表示
    public void SetVisibleModeOn()
    {
        this.visibleMode = true;
        ResetCollection();
    }

    //false : コレクションカードを非表示（台を押し込んだ時とかに出す用のオプション）
    public void SetVisibleModeOff()
    {
        this.visibleMode = false;
        ResetCollection();
    }

    public void ResetCollection()
    {
        // Both controllers receive the selected id before any branch runs, even when they are
        // about to be hidden.
        GameLobbyButton script = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
        selectGameId = script.GetSelectGameId();
        normalDetailCtrl.selectGameId = selectGameId;
        specialDetailCtrl.selectGameId = selectGameId;

        //コレクションカードを非表示
        if (visibleMode == false)
        {
            normalDetailCtrl.CurrentCollectionCardIndex = -1;
            normalDetailCtrl.gameObject.SetActive(false);
            specialDetailCtrl.gameObject.SetActive(false);
            return;
        }

        // A Null id means a coming-soon gate or nothing is selected. The normal panel is reset and
        // shown. The background follows the coming-soon gate's SpecialStage flag and is left
        // unchanged otherwise.
        if (selectGameId == SolreVel.GameID.Null)
        {
            normalDetailCtrl.CurrentCollectionCardIndex = -1;
            specialDetailCtrl.gameObject.SetActive(false);
            normalDetailCtrl.gameObject.SetActive(true);
            normalDetailCtrl.Reset();
            GameObject selectedGateObject = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>().GetSelectedGame();
            if (selectedGateObject != null)
            {
                ComingSoonGate comingSoonGate = selectedGateObject.GetComponent<ComingSoonGate>();
                if (comingSoonGate != null)
                {
                    ChangeBackground(comingSoonGate.SpecialStage);
                }
            }
            return;
        }

        // Ids below 7 use the normal panel. For example, id 3 is normal, while id 7 or above takes
        // the special branch.
        if ((int)selectGameId < NormalDetailGameIdEnd)
        {
            //通常
            ChangeBackground(false);
            normalDetailCtrl.gameObject.SetActive(true);
            normalDetailCtrl.Reset();
            specialDetailCtrl.gameObject.SetActive(false);
        }
        else
        {
            //Special
            ChangeBackground(true);
            specialDetailCtrl.gameObject.SetActive(true);
            specialDetailCtrl.Reset();
            normalDetailCtrl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Crossfades the two backgrounds with a 0.15 tween value and hides the jackpot display while
    /// the special one is shown.
    /// </summary>
    private void ChangeBackground(bool special)
    {
        if (special)
        {
            jackpotAmountObject.SetActive(false);
            GameUtility.SetSpriteTweenAlphaRecursively(specialBgObject, true, 0.15f);
            GameUtility.SetSpriteTweenAlphaRecursively(normalBgObject, false, 0.15f);
        }
        else
        {
            jackpotAmountObject.SetActive(true);
            GameUtility.SetSpriteTweenAlphaRecursively(specialBgObject, false, 0.15f);
            GameUtility.SetSpriteTweenAlphaRecursively(normalBgObject, true, 0.15f);
        }
    }
}
