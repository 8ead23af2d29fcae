/*
 * Builds and runs the horizontal gate carousel in the game lobby. Awake creates the boards under
 * "U_GamePanel/Grid": special coming-soon first, then the usable gates, then normal coming-soon
 * last. It wires each board's press, release and click messages and records the panel offset that
 * centers each child. While enabled, UpdateSelectCheck polls every 0.1 seconds. When the panel
 * rests on a recorded offset, it refreshes the detail panel and lobby buttons, animates the
 * centered gate and shows a selection light. ScrollGameGate jumps the panel to a game id, for
 * Start, OnEnable and the shortcut buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameGateSelectController : MonoBehaviour
{
    /// <summary>
    /// Game ids at or above 51 get the special board prefab.
    /// </summary>
    const int SpecialStageGameIdStart = 51;
    /// <summary>
    /// Ids above 7 count as special for the selection light.
    /// </summary>
    const int SpecialGateGameIdBorder = 7;

    /// <summary>
    /// Blocks input while a shortcut animation plays.
    /// </summary>
    [SerializeField]
    GameObject noTouchBox;
    GameObject normalGateSelectedEffect;
    GameObject specialGateSelectedEffect;

    UICenterOnChild uiCenterOnChildScript;
    Transform tfGrid;
    SpringPanel springPanel;

    enum EFadeLightState
    {
        None,
        FadeIn,
        FadeOut
    }
    /// <summary>
    /// Remembers the last light transition so that fades are not repeated on every poll.
    /// </summary>
    EFadeLightState eFadeLightState;
    /// <summary>
    /// The panel x offset that centers each grid child, held as whole numbers.
    /// </summary>
    float[] charGamePositionX;
    GameObject gameGateDetailInfo;
    GameObject mGoGameLobbyBtnBehaviour;
    GameObject mGoGameLobbyBtn;

    void Awake()
    {
        gameGateDetailInfo = GameUtility.FindRecursively(gameObject, "GameGateDetailInfo");
        mGoGameLobbyBtnBehaviour = GameUtility.FindFast("LobbyButtonMessageHandler", "FastFind");
        mGoGameLobbyBtn = GameUtility.FindFast("GameLobby_Button", "FastFind");
        normalGateSelectedEffect = GameUtility.FindRecursively(gameObject, "Effect (NormalGateSelected)/BG_Shine");
        specialGateSelectedEffect = GameUtility.FindRecursively(gameObject, "Effect (SpecialGateSelected)");
        normalGateSelectedEffect.SetActive(false);
        specialGateSelectedEffect.SetActive(false);

        tfGrid = GameUtility.FindRecursively<Transform>(gameObject, "U_GamePanel/Grid");
        uiCenterOnChildScript = tfGrid.GetComponent<UICenterOnChild>();

        // Machine data is initialized first because the gates are built from its usable ids.
        MachineManager.Instance.Initialize();
        CreateStageGates();

        // This must run after CreateStageGates so the array matches the child count. cellWidth is
        // truncated before multiplying, so a width of 300.5 with three children gives 0, -300 and
        // -600.
        charGamePositionX = new float[tfGrid.childCount];
        for (int i = 0; i < charGamePositionX.Length; i++)
        {
            charGamePositionX[i] = -(int)tfGrid.GetComponent<UIGrid>().cellWidth * i;
        }

        // Defaults to Brown so that later scrolls have a target.
        if (GlobalService.Instance.CurrentGameId == SolreVel.GameID.Null)
        {
            GlobalService.Instance.CurrentGameId = SolreVel.GameID.Brown;
        }

        noTouchBox.SetActive(false);
    }

    void Start()
    {
        GameObject go = GameObject.Find(SolreVel.SceneName.GameLobby.ToString());
        // The Start and End markers are moved from this holder onto the first and last boards so
        // they scroll with them. If the holder is missing, Start returns without scrolling.
        var endImageRoot = GameUtility.FindRecursively(go.transform, "UI Root (2D)/Anchor (Main)/Panel (GameGateSelector)/U_common_back_selectText");
        if (endImageRoot == null)
        {
            return;
        }
        Transform trans = endImageRoot.transform;
        Transform starTrans = trans.FindChild("Start");
        starTrans.parent = tfGrid.GetChild(0);
        starTrans.localPosition = new Vector3(-255f, 80f, -10f);
        Transform endTrans = trans.FindChild("End");
        endTrans.parent = tfGrid.GetChild(tfGrid.childCount - 1);
        endTrans.localPosition = new Vector3(195f, 80f, -10f);
        // Each marker is turned off and on again so it is re-enabled under its new parent.
        starTrans.gameObject.SetActive(false);
        starTrans.gameObject.SetActive(true);
        endTrans.gameObject.SetActive(false);
        endTrans.gameObject.SetActive(true);

        ScrollGameGate(GlobalService.Instance.CurrentGameId);
    }

    void CreateStageGates()
    {
        int cntGate = 0;
        GameObject comingSoonPrefab = AssetBundlePatchManager.Instance.LoadPrefab("GameGate", "GameGate_Sticker_ComingSoon");
        GameObject normalPrefab = AssetBundlePatchManager.Instance.LoadPrefab("GameGate", "NormalStageGate_Board");
        GameObject specialPrefab = AssetBundlePatchManager.Instance.LoadPrefab("GameGate", "SpecialStageGate_Board");

        GameObject board = NGUITools.AddChild(tfGrid.gameObject, comingSoonPrefab);
        // Names begin with a two-digit counter so the sorted grid keeps creation order:
        // "00.Special ComingSoon", then "01." and the first usable id, and so on, with the normal
        // coming-soon board last.
        board.name = string.Format("{0:00}.Special ComingSoon", cntGate++);
        board.SetActive(true);

        ComingSoonGate special = board.GetComponent<ComingSoonGate>();
        special.SpecialStage = true;
        AddStageGateButtons(board, true);

        SolreVel.GameID[] usableGameIDs = MachineManager.Instance.GetUsableStageGameIDs();
        GameObject boardObject = null;
        foreach (SolreVel.GameID gameId in usableGameIDs)
        {
            boardObject = NGUITools.AddChild(tfGrid.gameObject, (int)gameId < SpecialStageGameIdStart ? normalPrefab : specialPrefab);
            boardObject.name = string.Format("{0:00}.{1}", cntGate++, gameId);

            BaseStageGate stageGate = boardObject.GetComponent<BaseStageGate>();
            stageGate.Make(gameId);

            AddStageGateButtons(boardObject, false);
        }

        GameObject comingBoard = NGUITools.AddChild(tfGrid.gameObject, comingSoonPrefab);
        comingBoard.name = string.Format("{0:00}.Normal ComingSoon", cntGate++);
        comingBoard.SetActive(true);

        ComingSoonGate coming = comingBoard.GetComponent<ComingSoonGate>();
        coming.SpecialStage = false;
        AddStageGateButtons(comingBoard, true);

        // Sorting, immediate repositioning and recentering settle the layout before Awake computes
        // the offsets.
        tfGrid.gameObject.GetComponent<UIGrid>().sorted = true;
        tfGrid.gameObject.GetComponent<UIGrid>().repositionNow = true;
        tfGrid.gameObject.GetComponent<UICenterOnChild>().Recenter();
    }

    /// <summary>
    /// Press and release are wired on every board. Only real gates also get the two click targets:
    /// one opens the unlock popup here, and the other sends OnClickStageGate to the lobby message
    /// handler.
    /// </summary>
    void AddStageGateButtons(GameObject boardObject, bool isComing)
    {
        // 反動演出
        UIButtonMessage uiMessagePress = boardObject.AddComponent<UIButtonMessage>();
        uiMessagePress.target = gameObject;
        uiMessagePress.functionName = "OnPressGameGate";
        uiMessagePress.trigger = UIButtonMessage.Trigger.OnPress;

        UIButtonMessage uiMessageRelease = boardObject.AddComponent<UIButtonMessage>();
        uiMessageRelease.target = gameObject;
        uiMessageRelease.functionName = "OnReleaseGameGate";
        uiMessageRelease.trigger = UIButtonMessage.Trigger.OnRelease;

        if (!isComing)
        {
            // コレクションボード
            UIButtonMessage uiMessage = boardObject.AddComponent<UIButtonMessage>();
            uiMessage.target = gameObject;
            uiMessage.functionName = "OnOpenCollectionPopUp";
            uiMessage.trigger = UIButtonMessage.Trigger.OnClick;

            // ステージへ移動
            UIButtonMessage uiMessageClick = boardObject.AddComponent<UIButtonMessage>();
            uiMessageClick.target = mGoGameLobbyBtnBehaviour;
            uiMessageClick.functionName = "OnClickStageGate";
            uiMessageClick.trigger = UIButtonMessage.Trigger.OnClick;
        }
    }

    void OnPressGameGate()
    {
        // Pressing a board hides the collection cards and lobby buttons, and releasing it shows
        // them again.
        gameGateDetailInfo.GetComponent<GameGateDetailInfoController>().SetVisibleModeOff();
        mGoGameLobbyBtn.GetComponent<GameLobbyButton>().SetInvisibleButtons();
    }

    void OnReleaseGameGate()
    {
        gameGateDetailInfo.GetComponent<GameGateDetailInfoController>().SetVisibleModeOn();
        mGoGameLobbyBtn.GetComponent<GameLobbyButton>().SetVisibleButtons();
    }

    void OnEnable()
    {
        // Scrolls to the current game before polling starts. OnDisable stops the polling and turns
        // the light off so it isn't left on.
        ScrollGameGate(GlobalService.Instance.CurrentGameId);
        InvokeRepeating("UpdateSelectCheck", 0.1f, 0.1f);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateSelectCheck");
        FadeOutLight();
    }

    private void ScrollGameGate(SolreVel.GameID gameId)
    {
        //---報酬ポップアップ破棄後ギミックお知らせポップアップが出ない不具合の対応---
        GameObject gamePanel = GameObject.Find("U_GamePanel");

        // Returns without scrolling when the panel is not found.
        if (null == gamePanel)
        {
            return;
        }

        UIGrid grid = gamePanel.transform.FindChild("Grid").GetComponent<UIGrid>();
        UIDraggablePanel panel = gamePanel.GetComponent<UIDraggablePanel>();
        float distanceX = 0f;
        // Takes the first child whose gate Type matches. If none matches, distanceX stays 0 and
        // the first child ends up centered.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            var stageGate = grid.transform.GetChild(i).GetComponent<BaseStageGate>();
            if (stageGate.Type == gameId)
            {
                distanceX = grid.transform.GetChild(i).localPosition.x;
                break;
            }
        }
        var posX = grid.transform.parent.transform.localPosition.x;
        // The first move cancels the panel's current offset, and the second moves by minus the
        // target's x. For example, with the panel at -600 and the gate at 300, the panel moves
        // +600 to 0 and then -300, ending on that gate's offset.
        panel.MoveRelative(new Vector3(-posX, 0, 0));
        panel.MoveRelative(new Vector3(-distanceX, 0, 0));
        grid.GetComponent<UICenterOnChild>().Recenter();
        mGoGameLobbyBtn.GetComponent<GameLobbyButton>().SetVisibleButtons();
        gameGateDetailInfo.GetComponent<GameGateDetailInfoController>().SetVisibleModeOn();
        // The light stays off until a later poll finds the panel settled.
        FadeOutLight();
    }

    void UpdateSelectCheck()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }

        // The poll acts only while the grid's parent has a SpringPanel. The reference is cleared
        // at the end, so each poll looks it up again.
        springPanel = tfGrid.parent.GetComponent<SpringPanel>();
        if (springPanel == null)
        {
            return;
        }

        bool isPositionState = false;
        // The panel counts as settled when its truncated x equals one of the stored offsets.
        foreach (int xPos in charGamePositionX)
        {
            if (xPos == (int)tfGrid.parent.localPosition.x)
            {
                isPositionState = true;
            }
        }
        if (isPositionState)
        {
            // Runs on every poll that finds the panel settled, not only when the centered gate
            // changes.
            ChangedGameGate();
        }

        // When the panel is past the first or last offset, it is recentered back into range.
        if ((int)tfGrid.parent.localPosition.x > charGamePositionX[0]
            || (int)tfGrid.parent.localPosition.x < charGamePositionX[charGamePositionX.Length - 1])
        {
            uiCenterOnChildScript.Recenter();
        }

        if (isPositionState)
        {
            // Locked gates are skipped and keep their animation state. Among the others, only the
            // one whose name matches the centered object animates and lights up with the effect of
            // its kind.
            for (int i = 0; i < tfGrid.childCount; i++)
            {
                var stageGate = tfGrid.GetChild(i).GetComponent<BaseStageGate>();
                if (MachineManager.Instance.IsLockedGameGate(stageGate.Type))
                {
                    continue;
                }
                bool animeState = false;
                if (stageGate.name.Equals(uiCenterOnChildScript.centeredObject.name))
                {
                    FadeInLight(IsSpecialGate(stageGate));
                    animeState = true;
                }
                stageGate.SetAnimation(animeState);
            }
        }
        else
        {
            FadeOutLight();
        }

        springPanel = null;
    }

    void ChangedGameGate()
    {
        // ゲート選択位置が変わったときに左下のコレクション情報を変更
        GameObject selectGatePanel = GameObject.Find("Panel (GameGateSelector)");
        if (selectGatePanel != null)
        {
            GameGateDetailInfoController detailInfo = GameUtility.FindRecursively<GameGateDetailInfoController>(selectGatePanel, "GameGateDetailInfo");
            detailInfo.ResetCollection();
        }

        GameObject gameObject = GameUtility.FindFast("GameLobby_Button", "FastFind");
        if (null != gameObject)
        {
            gameObject.GetComponent<GameLobbyButton>().ChangedGameGate();
        }
    }

    /// <summary>
    /// Turns both effects off once per fade-out; further calls do nothing until a fade-in happens.
    /// </summary>
    void FadeOutLight()
    {
        if (eFadeLightState != EFadeLightState.FadeOut)
        {
            eFadeLightState = EFadeLightState.FadeOut;

            if (normalGateSelectedEffect != null)
            {
                normalGateSelectedEffect.SetActive(false);
            }

            if (specialGateSelectedEffect != null)
            {
                specialGateSelectedEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the special or normal effect once per fade-in. The normal effect also scales toward 2
    /// through iTween at speed 5.
    /// </summary>
    void FadeInLight(bool special)
    {
        if (eFadeLightState != EFadeLightState.FadeIn)
        {
            eFadeLightState = EFadeLightState.FadeIn;
			if (special)
            {
                specialGateSelectedEffect.SetActive(true);
            }
            else
            {
                normalGateSelectedEffect.SetActive(true);
                iTween.ScaleTo(normalGateSelectedEffect, iTween.Hash("scale", new Vector3(2, 2, 2), "speed", 5.0f));
            }
        }
    }

    /// <summary>
    /// Acts only on a tap of the centered board. Unlocked gates and Null-typed coming-soon boards
    /// return early, so only locked gates open the unlock popup.
    /// </summary>
    public void OnOpenCollectionPopUp(GameObject go)
    {
        UICenterOnChild select = GameObject.Find("U_GamePanel/Grid").GetComponent<UICenterOnChild>();
        if (null == select.centeredObject || !select.centeredObject.name.Equals(go.name))
        {
            return;
        }

        var gate = go.GetComponent<BaseStageGate>();
        if (MachineManager.Instance.IsUnlockGameGate(gate.Type))
        {
            return;
        }

        if (gate.Type == SolreVel.GameID.Null)
        {
            return;
        }

        OpenUnlockPopup(gate.Type);
    }

    private void OpenUnlockPopup(SolreVel.GameID gameId)
    {
        MachineUnlockPopup popup = LazyPopupManager.Instance.Open<MachineUnlockPopup>(SolreVel.PopupName.MachineUnlock);
        popup.OpenManual(gameId);
    }

    private void OnClickGotoNormalStage(GameObject button)
    {
        // Jumps to the normal game id stored in the player prefs.
        StartCoroutine(ShortcutButtonAnimation(button, AppEnvironment.Instance.PlayerPref.LastNormalGameId));
    }

    private void OnClickGotoSpecialStage(GameObject button)
    {
        // Jumps to the special game id stored in the player prefs.
        StartCoroutine(ShortcutButtonAnimation(button, AppEnvironment.Instance.PlayerPref.LastSpecialGameId));
    }

    /// <summary>
    /// Disables the button, then shows its effect and the touch blocker for 0.5 seconds before
    /// scrolling to the game id.
    /// </summary>
    private IEnumerator ShortcutButtonAnimation(GameObject button, SolreVel.GameID gameId)
    {
        button.GetComponent<UIImageButton>().isEnabled = false;

        GameObject effect = GameUtility.FindRecursively(button, "Effect");
        effect.SetActive(true);
        noTouchBox.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        noTouchBox.SetActive(false);
        effect.SetActive(false);
        ScrollGameGate(gameId);
        FadeOutLight();
    }

    /// <summary>
    /// Null-typed coming-soon gates use their SpecialStage flag. Any other gate is special when its
    /// id is above 7, so 7 is normal and 8 is special.
    /// </summary>
    public static bool IsSpecialGate(BaseStageGate gate)
    {
        if (gate.Type == SolreVel.GameID.Null)
        {
            ComingSoonGate comingSoonGate = gate as ComingSoonGate;
            if (comingSoonGate)
            {
                return comingSoonGate.SpecialStage;
            }
        }
        return (int)gate.Type > SpecialGateGameIdBorder;
    }
}
