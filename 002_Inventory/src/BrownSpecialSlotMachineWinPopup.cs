/*
 * Shows one of three children, the crown, the letter change or a letter sprite, chosen by slot
 * type. The sprite name is built from the symbol's enum name. The popup closes itself once
 * EffectTerm seconds of unpaused time have passed.
 */
using System.Collections;
using UnityEngine;

public class BrownSpecialSlotMachineWinPopup : MonoBehaviour
{
    public void OpenManual(SolreVel.SlotType slotType)
    {
        GameObject crown = GameUtility.FindRecursively(gameObject, "Crown");
        GameObject letter = GameUtility.FindRecursively(gameObject, "Letter");
        GameObject letterChange = GameUtility.FindRecursively(gameObject, "LetterChange");

        crown.SetActive(false);
        letter.SetActive(false);
        letterChange.SetActive(false);

        if (slotType == SolreVel.SlotType.Symbol_Crown) {
            crown.SetActive(true);
        }
        else if (slotType == SolreVel.SlotType.Symbol_Letter_Change) {
            letterChange.SetActive(true);
        }
        else {
            UISprite sprite = GameUtility.FindRecursively< UISprite >(letter, "Sprite (Center)");
            GameUtility.SetSpriteProperty(sprite, ConvertJackpotLetter(slotType));
            letter.SetActive(true);
        }

        StartCoroutine("ShowPopup");
    }

    private string ConvertJackpotLetter(SolreVel.SlotType letterId)
    {
        // Takes the text after the last underscore, so Symbol_Letter_J becomes "jackpot_ce_j".
        int lastIndex = letterId.ToString().LastIndexOf('_');
        string letter = letterId.ToString().Substring(lastIndex + 1).Trim().ToLower();

        return string.Format("jackpot_ce_{0}", letter);
    }

    private IEnumerator ShowPopup()
    {
        float effectTimer = 0f;
        while (effectTimer < GPBaseMain.Instance.gamePlay_SlotControl.EffectTerm) {
            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == false) {
                // Time is counted only while unpaused, so a pause lengthens the popup.
                effectTimer += 0.1f;
            }
            yield return new WaitForSeconds(0.1f);
        }
        LazyPopupManager.Instance.Close(SolreVel.PopupName.SlotMachineWinPopup);
    }
}
