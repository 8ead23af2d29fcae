/*
 * Controls the pause popup. Opening it takes the "Pause" pause lock and pauses all audio. Continue
 * closes it, releases that lock and unpauses audio. Main closes it, stops all sounds, saves the
 * game and moves to the lobby.
 */
using UnityEngine;

public class PausePopup : MonoBehaviour
{
    const string pauseLockName = "Pause";

    SceneManager sceneManager;

    void Awake()
    {
        // The SceneManager object is looked up by name once in Awake and reused by
        // OnMainButtonClick.
        sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();

        UIButtonMessage continueBtn = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Continue)");
        continueBtn.target = gameObject;
        continueBtn.functionName = "OnContinueButtonClick";

        UIButtonMessage mainBtn = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Main)");
        mainBtn.target = gameObject;
        mainBtn.functionName = "OnMainButtonClick";
    }

    void OnOpenPopupMessage()
    {
        GPBaseGamePause.LockPause(pauseLockName);
        AudioController.PauseAll(0f);
    }

    void OnContinueButtonClick()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.Pause);

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        GPBaseGamePause.UnlockPause(pauseLockName);
        AudioController.UnpauseAll(0f);
    }

    void OnMainButtonClick()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.Pause);

        SoundDefine.AllStop();
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        // Saving happens before the scene change is requested.
        GameSave.Instance.Save();
        sceneManager.MoveToGameLobby();
    }
}
