/*
 * Plays the popup for a won jackpot letter. OpenManual stores the letter and target board and
 * starts a coroutine that runs a three-state timed sequence. The first state shows the letter
 * sprite and its prize amount for effectTerm seconds. The second hides the popup parts and flies
 * the sprite toward the board's letter for flyTerm seconds. The last state closes the popup
 * through LazyPopupManager. PopupOn finds the sprite and effect objects that FlyToBoard and the
 * pause and resume handlers use later, so it must run first.
 */
using System;
using UnityEngine;
using System.Collections;

public class JackpotLetterGetPopup : MonoBehaviour
{
    private UISprite jackpotLetterSprite;
    private GameObject effectParticleObj;
    private GameObject effectAnimObj;

    private SequenceFSM             fsm;
    private SolreVel.JackpotAlphabetType jackpotLetterId;
    private JackpotLetterBoard      letterBoard;

    private readonly float effectTerm = 2.0f;
    private readonly float flyTerm = 2.0f;

    public void OpenManual(SolreVel.JackpotAlphabetType letterId, JackpotLetterBoard board)
    {
        jackpotLetterId = letterId;
        letterBoard = board;
        // The coroutine is started by its string name.
        StartCoroutine("ShowPopup");
    }
    
    /// <summary>
    /// The sequence is null outside ShowPopup. The effect objects stay null until PopupOn has run,
    /// so before the first state only the sequence check can act.
    /// </summary>
    private void OnPausePopup()
    {
        if (fsm != null)
        {
            fsm.Pause();
        }
        if (null != effectAnimObj)
        {
            effectAnimObj.animation.Stop();
            GameUtility.PauseParticleSystemRecursively(effectParticleObj.transform);
        }
    }
    
    private void OnResumePopup()
    {
        if (fsm != null)
        {
            fsm.Resume();
        }
        if (null != effectAnimObj)
        {
            effectAnimObj.animation.Play();
            GameUtility.PlayParticleSystemRecursively(effectParticleObj.transform);
        }
    }
    
    private IEnumerator ShowPopup()
    {
        // This popup-state flag is cleared again at the start of the second state by PopupOff.
        AppEnvironment.Instance.ShowPopupState(AppEnvironment.PopupType.JackpotEffectPopup, true);

        fsm = new SequenceFSM();

        SequenceFSM.State state01 = fsm.AddTimeState(effectTerm);
        state01.SetEnter(() =>
        {
            PopupOn(GameUtility.ConvertJackpotLetter(jackpotLetterId));
        });

        SequenceFSM.State state02 = fsm.AddTimeState(flyTerm);
        state02.SetEnter(() =>
        {
            PopupOff();
            FlyToBoard(jackpotLetterId);
        });

        // A zero-length final state closes the popup as soon as the flight time ends.
        SequenceFSM.State state03 = fsm.AddTimeState(0);
        state03.SetEnter(() =>
        {
            LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotLetterGetPopup, false);
        });

        fsm.Start();
        // Update is polled once per frame until it returns false. The sequence is then cleared, so
        // later pause or resume calls skip it.
        while (fsm.Update())
        {
            yield return null;
        }
        fsm = null;
    }

    private void PopupOn(string jackpotLetter)
    {
        // The sprite name is the prefix jackpot_ce_ followed by the converted letter string.
        string jackpotLetterMessage = "jackpot_ce_" + jackpotLetter;

        effectAnimObj = GameUtility.FindRecursively(gameObject, "O_BGShine", false);
        effectParticleObj = GameUtility.FindRecursively(gameObject, "O_BGShine/E_slot hit", false);
        jackpotLetterSprite = GameUtility.FindRecursively<UISprite>(gameObject, "Sprite (jackpot_ce)", false);
        GameUtility.SetSpriteProperty(jackpotLetterSprite, jackpotLetterMessage, true);
        
        // The prize is read from the JackpotPrice table by finding the row whose Jackpot column
        // matches the letter in upper case, then reading that row's Price.
        int jackpotPriceId = DontDestroy_Set.GetDataMap().GetRowId("JackpotPrice", "Jackpot", jackpotLetter.ToUpper());
        int jackpotPriceValue = DontDestroy_Set.GetDataMap().GetIntData("JackpotPrice", "Price", jackpotPriceId);

        UILabel winningAmountLabel = GameUtility.FindRecursively<UILabel>(gameObject, "Label (Amount)", false);
        winningAmountLabel.text = jackpotPriceValue.ToString();
        
        SoundDefine.Play(SoundDefine.SoundId.UI_Jewel2);
    }
    
    private void PopupOff()
    {
        AppEnvironment.Instance.ShowPopupState( AppEnvironment.PopupType.JackpotEffectPopup, false );
        GameUtility.FindRecursively( gameObject, "JackpotPlusCoin", false ).SetActive( false );
        GameUtility.FindRecursively( gameObject, "O_BGShine", false ).SetActive( false );
        GameUtility.FindRecursively( gameObject, "Sprite (jackpot_type)", false ).SetActive( false );
    }

    private void FlyToBoard(SolreVel.JackpotAlphabetType letterId)
    {
        GameObject getFlyTexture = GameUtility.InstantiateResources("Prefabs/E_Effects/E_jackpot_get");
        getFlyTexture.transform.parent = jackpotLetterSprite.transform;
        getFlyTexture.transform.localPosition = Vector3.zero;
        getFlyTexture.SetActive(true);

        // To get the target in the sprite's own coordinate space, the board letter is briefly
        // reparented under the sprite's parent and its local position is read. Its original parent
        // and local position are then restored.
        Transform letterTransform = letterBoard.GetLetterTransform(letterId);
        Vector3 target_localPosition = letterTransform.localPosition;
        Transform target_parent = letterTransform.parent;

        letterTransform.parent = jackpotLetterSprite.transform.parent;
        Vector3 final_localPosition = letterTransform.localPosition;
        // The sprite keeps its own depth and moves only in x and y toward the board letter.
        final_localPosition.z = jackpotLetterSprite.transform.localPosition.z;
        letterTransform.parent = target_parent;
        letterTransform.localPosition = target_localPosition;

        // The sprite shrinks to a tenth of its size; a scale of (1,1,1) ends at (0.1,0.1,0.1).
        Vector3 scaleSmall = jackpotLetterSprite.transform.localScale * 0.1f;

        iTween.MoveTo(jackpotLetterSprite.gameObject, iTween.Hash("position", final_localPosition, "isLocal", true, "time", 1, "easetype", iTween.EaseType.linear));
        // The move and the scale both last one second. The completion callback runs on this
        // popup's object and hides the shrunken sprite.
        iTween.ScaleTo(jackpotLetterSprite.gameObject, iTween.Hash("scale", scaleSmall, "time", 1, "easetype", iTween.EaseType.linear, "oncomplete" , "OnCompleteScaleInFlyTo", "oncompletetarget" , gameObject ));
    }

    private void OnCompleteScaleInFlyTo()
    {
        jackpotLetterSprite.enabled = false;
    }
}
