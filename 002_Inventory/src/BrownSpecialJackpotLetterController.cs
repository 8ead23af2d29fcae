/*
 * Lights the collected jackpot letters on a letter board by switching the "Sprite (Get)" and
 * "Sprite (Glow)" children of child objects named "Letter_<suffix>". The suffix is the text after
 * the last underscore of the enum name. Awake registers the eight board letters and clears them
 * all. UpdateLetter then syncs the board with the stage service's collected list, and SetGetLetter
 * lights a single letter. GetLetterTransform finds the same child object, so an animation can
 * target the letter that will light.
 */
using System.Collections.Generic;
using SolreVel;
using UnityEngine;

public class BrownSpecialJackpotLetterController : MonoBehaviour
{
    /// <summary>
    /// The letters this board shows. ResetLetter and UpdateLetter touch only these, and each one
    /// needs a matching "Letter_&lt;suffix&gt;" child.
    /// </summary>
    private List<JackpotAlphabetType> letterUseList;

    private void Awake()
    {
        this.letterUseList = new List<JackpotAlphabetType>();

        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_J);
        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_A);
        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_C);
        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_K);
        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_P);
        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_O);
        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_T);
        this.letterUseList.Add(JackpotAlphabetType.Coin_JackpotLetter_Crown);

        this.ResetLetter();
    }

    private void SetLetterState(JackpotAlphabetType type, bool isGetter)
    {
        // Maps the enum name to the child name, e.g. Coin_JackpotLetter_Crown gives "Crown" and so
        // "Letter_Crown".
        var obt = type.ToString();
        var find = obt.LastIndexOf('_');
        obt = obt.Substring(find + 1);

        GameObject letter = GameUtility.FindRecursively(this.gameObject, string.Format("Letter_{0}", obt), false);
        GameUtility.FindRecursively(letter, "Sprite (Get)", false).SetActive(isGetter);
        GameUtility.FindRecursively(letter, "Sprite (Glow)", false).SetActive(isGetter);
    }

    public void SetGetLetter(JackpotAlphabetType type)
    {
        this.SetLetterState(type, true);
    }

    public void UpdateLetter()
    {
        foreach (var type in this.letterUseList)
        {
            // The service stores letters as ints, so the enum is cast to compare. Letters missing
            // from it are switched off rather than left as they were.
            var exist = BrownSpecialStageService.Instance.letterList.Contains((int)type);
            this.SetLetterState(type, exist);
        }
    }

    public void ResetLetter()
    {
        foreach (var type in this.letterUseList)
        {
            this.SetLetterState(type, false);
        }
    }

    public Transform GetLetterTransform(JackpotAlphabetType letterType)
    {
        // Uses the same name derivation as SetLetterState, so the transform returned belongs to
        // the letter object that lights.
        var objt = letterType.ToString();
        var find = objt.LastIndexOf('_');
        objt = objt.Substring(find + 1);

        GameObject letter = GameUtility.FindRecursively(this.gameObject, string.Format("Letter_{0}", objt), false);

        return letter.transform;
    }
}
