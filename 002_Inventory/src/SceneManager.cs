/*
 * Drives scene changes through one component, registered as Instance in Awake. A move request
 * picks the target scene. LoadMyScene then stops all sounds and switches the app to loading mode.
 * For the three stage scenes it also shows a loading tip and passes through the Blank scene. It
 * then frees unused assets, loads the target asynchronously and finally unblocks buttons. The tip
 * panel is looked up once under a persistent holder. A separate loading panel is created on demand
 * and destroyed when it is turned off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Holds whichever component ran Awake last; a later instance replaces an earlier one.
    /// </summary>
    private static SceneManager instance;
    private LoadingTipManager tipManager;
    /// <summary>
    /// Created only by SetSallyLoading(true) and reset to null when destroyed, so null means no
    /// panel exists.
    /// </summary>
    private GameObject sallyLoadingObj;

    public static SceneManager Instance
    {
        get { return instance; }
    }
    // Awake
    private void Awake()
    {
        instance = this;

        InitLoading();
    }

    private void InitLoading()
    {
        // If the holder is not found, tipManager stays null and both ShowLoadingTip and
        // HideLoadingTip do nothing.
        var fastFind = GameUtility.FindFast("DontDestroy_Set", "FastFind");
        if (fastFind != null)
        {
            tipManager = GameUtility.FindRecursively<LoadingTipManager>(fastFind.transform, "TipLoading", false);
            tipManager.gameObject.SetActive(false);
        }
    }

    public void ShowLoadingTip(LoadingTipManager.LoadingType loadingType)
    {
        if (tipManager != null) tipManager.Show(loadingType);
    }

    public void HideLoadingTip()
    {
        if (tipManager != null) tipManager.Hide();
    }
    /// <summary>
    /// With isActive true, the panel is built under the popup anchor if it is missing and then
    /// shown; isHide true hides only its U_loading child. With isActive false, the panel is
    /// destroyed, so the next call builds a fresh one.
    /// </summary>
    public void SetSallyLoading(bool isActive, bool isHide = false)
    {
        if (isActive)
        {
            if (null == sallyLoadingObj)
            {
                sallyLoadingObj = GameUtility.InstantiateResources("Prefabs/Panel (Loading)");
                GameObject parentObj = PopUpManager.GetPopupAnchor();

                GameUtility.AddChild(parentObj, sallyLoadingObj);
            }

            sallyLoadingObj.SetActive(true);
            GameObject loadingObj = GameUtility.FindRecursively(sallyLoadingObj.transform, "U_loading");
            loadingObj.SetActive(!isHide);
        }
        else
        {
            if (null != sallyLoadingObj)
            {
                sallyLoadingObj.SetActive(false);
                Destroy(sallyLoadingObj);
                sallyLoadingObj = null;
            }
        }
    }

    // ゲームロビーへ移動
    public void MoveToGameLobby()
    {
        StartCoroutine(LoadMyScene(SolreVel.SceneName.GameLobby));
    }

    // ゲームロゴへ移動
    public void MoveToGameLogo()
    {
        StartCoroutine(LoadMyScene(SolreVel.SceneName.GameLogo));
    }

    // ゲーム画面へ移動
    public void MoveToGamePlay(SolreVel.GameID gameId)
    {
        // Coins are paused and CurrentGameId is set for any id. An id that is not a normal stage,
        // BrownSpecial or SallySpecial starts no load.
        IncreaseCoinManager.Instance.Pause();

        GlobalService.Instance.CurrentGameId = gameId;
        if (GameUtility.IsNormalStageGameId(gameId))
        {
            StartCoroutine(LoadMyScene(SolreVel.SceneName.GameNormalStage));
        }
        else if (gameId == SolreVel.GameID.BrownSpecial)
        {
            StartCoroutine(LoadMyScene(SolreVel.SceneName.GameBrownSpecialStage));
        }
        else if (gameId == SolreVel.GameID.SallySpecial)
        {
            StartCoroutine(LoadMyScene(SolreVel.SceneName.GameSallySpecialStage));
        }
    }

    // シーン読み込み
    private IEnumerator LoadMyScene(SolreVel.SceneName sceneName)
    {
        // 使用している音声をすべてストップ
        SoundDefine.AllStop();

        AppEnvironment.Instance.SetGameMode(AppEnvironment.GameMode.Loading);

        // シーン移動前のローディング
        if (sceneName == SolreVel.SceneName.GameNormalStage)
        {
            SetSallyLoading(false);
            ShowLoadingTip(LoadingTipManager.LoadingType.NormalStage);
            AsyncOperation blankAsync = Application.LoadLevelAsync("Blank");
            yield return blankAsync;
        }
        else if (sceneName == SolreVel.SceneName.GameBrownSpecialStage)
        {
            SetSallyLoading(false);
            ShowLoadingTip(LoadingTipManager.LoadingType.BrownSpecialStage);
            AsyncOperation blankAsync = Application.LoadLevelAsync("Blank");
            yield return blankAsync;
        }
        else if (sceneName == SolreVel.SceneName.GameSallySpecialStage)
        {
            SetSallyLoading(false);
            ShowLoadingTip(LoadingTipManager.LoadingType.SallySpecialStage);
            AsyncOperation blankAsync = Application.LoadLevelAsync("Blank");
            yield return blankAsync;
        }

        Resources.UnloadUnusedAssets();

        GC.Collect();

        // シーンの非同期読み込みを開始
        AsyncOperation sceneAsync = Application.LoadLevelAsync(sceneName.ToString());

        // シーンの読み込みが終わるまで待機
        yield return sceneAsync;

        // ブロック解除
        BlockButtonController.UnBlock();
    }
}
