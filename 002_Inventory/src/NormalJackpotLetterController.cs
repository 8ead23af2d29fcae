/*
 * Keeps the 11 letter labels and their background sprites in step with JackpotManager's letter
 * map. Awake finds the labels, loads three fonts and resets every slot to the base font. It then
 * copies the map, turning each string key into a letter value with int.Parse. UpdateAllLetter
 * rebuilds that copy and colours each held letter by its holder: the player's own member number
 * gets the user font with its background shown, and anyone else gets the friend font. The font
 * also serves as state, because FillAllEmptyLetterToFriendColor finds empty slots by checking for
 * the base font.
 */
using UnityEngine;
using System.Collections.Generic;
using SolreVel;

public class NormalJackpotLetterController : MonoBehaviour {

	/// <summary>
	/// Only the string's length is used: it sets mMaxLetterCount to 11, the number of labels and
	/// backgrounds looked up.
	/// </summary>
	private const string mJackpotSpell = "LINEJACKPOT";
	private GameObject mJackpotLetterSet;
    private GameObject mJackpotLetterBgSet;
	private UILabel[] mJackpotLetter;
    private UISprite[] mJackpotLetterBg;

    private GameObject mJackpotLetters;
    private GameObject stealEffectObject;

    private UIFont mJackpotFontBase;
	private UIFont mJackpotFontFriend;
	private UIFont mJackpotFontUser;

	private int mMaxLetterCount;

    /// <summary>
    /// Maps each held letter to the member number of its holder. A key that int.Parse cannot read
    /// throws, and two keys that parse to the same value make Add throw.
    /// </summary>
    private Dictionary<JackpotAlphabetType, long> currJackpotLetterDic;

    /// <summary>
    /// Higher depth draws on top, so user letters sit above friend letters, which sit above base
    /// letters.
    /// </summary>
    private enum JackpotDepth : int {
        Base = 2,
        Friend = 3,
        User = 4,
    }

    #region init
    private void Awake() {
        currJackpotLetterDic = new Dictionary<JackpotAlphabetType, long>();

        mMaxLetterCount = mJackpotSpell.Length;
        mJackpotLetterSet = GameUtility.FindFast("label_jackpotLetterSet", FindOptions.FastFind);
        mJackpotLetterBgSet = GameUtility.FindFast("label_jackpotLetterEffectSet", FindOptions.FastFind);

        stealEffectObject = GameUtility.FindRecursively(mJackpotLetterSet.transform, "StealEffect");
        stealEffectObject.SetActive(false);

		// ResetAllLetter needs both the label arrays and the base font, so it must come after
		// these two calls.
		SetJackpotLetters();
        LoadJackpotUIFont();

        ResetAllLetter();

        // Only the copy is filled here; the labels keep the base look until UpdateAllLetter runs.
        if (JackpotManager.Instance.jackpotLetterDic != null) {
            foreach (var pair in JackpotManager.Instance.jackpotLetterDic.letterMap) {
                JackpotAlphabetType type = (JackpotAlphabetType) (int.Parse(pair.Key));
                currJackpotLetterDic.Add(type, pair.Value);
            }
        }
	}

    private void SetJackpotLetters() {
        mJackpotLetter = new UILabel[mMaxLetterCount];
        mJackpotLetterBg = new UISprite[mMaxLetterCount];
        for (int i = 0; i < mMaxLetterCount; i++) {
            // Labels and backgrounds are paired by the suffix 0 to 10; if a child is missing,
            // FindChild returns null and .gameObject throws.
            mJackpotLetter[i] = mJackpotLetterSet.transform.FindChild(string.Format("label_jackpotSpell_{0}", i)).gameObject.GetComponent<UILabel>();
            mJackpotLetterBg[i] = mJackpotLetterBgSet.transform.FindChild(string.Format("sprite_jackpotSpell_{0}", i)).gameObject.GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Each font prefab is loaded from the AssetBundle/JackpotFont path, and only its UIFont
    /// component is kept.
    /// </summary>
    private void LoadJackpotUIFont() {
        string dataPath = "AssetBundle/JackpotFont/";
        GameObject loadPrefab = GameUtility.LoadResources(dataPath + "F_main_jackpot_base");
        mJackpotFontBase = loadPrefab.GetComponent<UIFont>();
        loadPrefab = GameUtility.LoadResources(dataPath + "F_main_jackpot_friend");
        mJackpotFontFriend = loadPrefab.GetComponent<UIFont>();
        loadPrefab = GameUtility.LoadResources(dataPath + "F_main_jackpot_user");
        mJackpotFontUser = loadPrefab.GetComponent<UIFont>();
    }
    #endregion

    #region changer
    /// <summary>
    /// A letter value outside 100 to 110 gives an index outside the arrays.
    /// </summary>
    public void SetUserGetLetter(JackpotAlphabetType type) {
        int index = NormalJackpotLetterBoard.ConvertAlphabetToIndex(type);
        mJackpotLetter[index].font = mJackpotFontUser;
        mJackpotLetter[index].gameObject.SetActive(true);
        mJackpotLetter[index].depth = (int)JackpotDepth.User;
        mJackpotLetterBg[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// A friend letter differs from a user letter only in its font, its lower depth and a hidden
    /// background.
    /// </summary>
    private void SetFriendGetLetter(JackpotAlphabetType type) {
        int index = NormalJackpotLetterBoard.ConvertAlphabetToIndex(type);
        mJackpotLetter[index].font = mJackpotFontFriend;
        mJackpotLetter[index].gameObject.SetActive(true);
        mJackpotLetter[index].depth = (int)JackpotDepth.Friend;
        mJackpotLetterBg[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Only slots still in the base font change to the friend look; slots already held keep their
    /// font.
    /// </summary>
    public void FillAllEmptyLetterToFriendColor() {
        for (int i = 0; i < mJackpotLetter.Length; i++) {
            if (mJackpotLetter[i].font == mJackpotFontBase) {
                mJackpotLetter[i].font = mJackpotFontFriend;
                mJackpotLetter[i].gameObject.SetActive(true);
                mJackpotLetter[i].depth = (int)JackpotDepth.Friend;
                mJackpotLetterBg[i].gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region public changer

    public void UpdateAllLetter () {
        currJackpotLetterDic.Clear();
        if (JackpotManager.Instance.jackpotLetterDic != null) {
            foreach (var pair in JackpotManager.Instance.jackpotLetterDic.letterMap) {
                currJackpotLetterDic.Add((JackpotAlphabetType)(int.Parse(pair.Key)), pair.Value);
            }
        }

        // An empty map leaves the labels as they are; they are not reset to the base font.
        if (currJackpotLetterDic.Count == 0) {
            return;
        }

        foreach (var pair in currJackpotLetterDic) {
            // A letter whose holder equals the player's MemberNo is the player's own. Letters
            // missing from the map are not reset here.
            if (GlobalService.Instance.Player.MemberNo == pair.Value) {
                SetUserGetLetter(pair.Key);
            }
            else {
                SetFriendGetLetter(pair.Key);
            }
        }
	}

	/// <summary>
	/// All 11 labels stay visible and go back to the base font at depth 2, with their backgrounds
	/// hidden.
	/// </summary>
	private void ResetAllLetter() {
		for(int index = 0; index < mMaxLetterCount; index++) {
			mJackpotLetter[index].font = mJackpotFontBase;
			mJackpotLetter[index].gameObject.SetActive(true);
			mJackpotLetter[index].depth = (int)JackpotDepth.Base;
			mJackpotLetterBg[index].gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Only the local copy is emptied. JackpotManager's map is unchanged, so the next
    /// UpdateAllLetter can bring the letters back.
    /// </summary>
    public void ClearLetter() {
        currJackpotLetterDic.Clear();
        ResetAllLetter();
    }

    #endregion

    // Utility
    public Transform GetLetterTransform(SolreVel.JackpotAlphabetType letterType) {
        // Uses the same index rule as the setters and returns the label's transform.
        int index = NormalJackpotLetterBoard.ConvertAlphabetToIndex(letterType);
        return mJackpotLetter[index].transform;
    }
}
