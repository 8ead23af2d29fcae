/*
 * Fills a jackpot ranking popup with up to three players ranked by how many jackpot letters each
 * holds. Start first links the scene objects and shows the stage and character art for the current
 * base game, then wires the close and info buttons. It then reads the letter map from
 * JackpotManager into a letter-to-owner dictionary and a list of distinct owners. Each of the
 * three slots takes the highest remaining owner from FindFirstRanker, and SetRankerInfo lights
 * only that owner's letters. With no owners at all, every slot shows the "no one" text instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPBaseJackpotDisplayRankPopup : MonoBehaviour
{
    /// <summary>
    /// Values below Max match child object names, and Max sizes the array of letter info objects.
    /// </summary>
    private enum LetterInfoType
    {
        Normal,
        FeverEvent,
        Max,
    }

    private const int mInfoType = 3;

    private GameObject[] mLetterInfos;
    private GameObject[] mStageInfos;
    private UISysFontLabel3 mSysLabel3Explain;
    private UISprite mUISpriteCharacter;

    private LetterInfoType mLetterInfoType;

    /// <summary>
    /// rankerList holds owners already placed, so they are skipped for lower slots, and userList
    /// holds each letter owner once, in first-seen order.
    /// </summary>
    private List<long> rankerList = new List<long>();
    private List<long> userList = new List<long>();

    /// <summary>
    /// Maps each jackpot letter to the member number that holds it, and is the source for both
    /// counting and display.
    /// </summary>
    private Dictionary<SolreVel.JackpotAlphabetType, long> currJackpotLetterDic = new Dictionary<SolreVel.JackpotAlphabetType, long>();

    /// <summary>
    /// Slot objects in rank order, found as "RankItem01" to "RankItem03".
    /// </summary>
    private List<GameObject> rankItemList = new List<GameObject>();

	// Use this for initialization
	void Start()
    {
        SetUILink();
        SetUIInfo();
        SetButtonMessage();

        for (int i = 0; i < 3; i++)
        {
            GameObject rankItem = GameUtility.FindRecursively(transform, string.Format("RankItem{0:00}", i + 1), false);
            rankItem.SetActive(false);
            rankItemList.Add(rankItem);
        }

        UILabel pickPeopleLabel = GameUtility.FindRecursively<UILabel>(transform, "Label (Score)", false);
        pickPeopleLabel.text = JackpotManager.Instance.jackpotScore.ToString();

        if (JackpotManager.Instance.jackpotLetterDic != null)
        {
            foreach (var item in JackpotManager.Instance.jackpotLetterDic.letterMap)
            {
                // Keys are integer strings parsed into the alphabet enum.
                var type = (SolreVel.JackpotAlphabetType)int.Parse(item.Key);
                currJackpotLetterDic.Add(type, item.Value); 
                if (userList.Contains(item.Value))
                {
                    continue;
                }
                userList.Add(item.Value);
            }
        }

        if (userList.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                SetNoneRankerInfo(i);
            }
        }
        else
        {
            // Example: letters A and B held by 100 and C held by 200 give slots 100 (two letters),
            // 200 (one letter), then -1 in the third slot.
            for (int i = 0; i < 3; i++)
            {
                long firstRanker = FindFirstRanker(userList, rankerList);
                // A -1 result is not stored but still passed on, so SetRankerInfo shows the "no
                // more" text for that slot.
                if (firstRanker != -1)
                {
                    rankerList.Add(firstRanker);
                }

                SetRankerInfo(i, firstRanker);
            }
        }
	}

    private void SetButtonMessage()
    {
        UIButtonMessage closeButton = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Close)", false);
        closeButton.target = gameObject;
        closeButton.onAction = () => 
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1f);
            LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotDisplayRank, false);
        };

        UIButtonMessage infoButton = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Info)", false);
        infoButton.target = gameObject;
        infoButton.onAction = () => 
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);

            WebLinkManager.WebHspViewLaunch(MessageStr.GetUrlLinkText(MessageStr.UrlLinkText.JackpotManual));
        };
    }

    private void SetUILink()
    {
        mLetterInfos = new GameObject[(int)LetterInfoType.Max];

        // Finds one child per enum value before Max, named Normal and FeverEvent.
        for (int i = 0; i < (int)LetterInfoType.Max; i++)
        {
            mLetterInfos[i] = GameUtility.FindRecursively(gameObject, ((LetterInfoType)i).ToString(), false);
        }

        mSysLabel3Explain = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (DropLetterExplain)", false);
        mUISpriteCharacter = GameUtility.FindRecursively<UISprite>(gameObject, "Sprite (appear_character)", false);

        mStageInfos = new GameObject[3];

        for (int i = 0; i < 3; i++)
        {
            // The three stage sets Set0 to Set2 exist only under the Normal letter info object.
            mStageInfos[i] = GameUtility.FindRecursively(mLetterInfos[(int)LetterInfoType.Normal], string.Format("Set{0}", i), false);
        }
    }

    private void SetUIInfo()
    {
        // mLetterInfoType is not assigned in this class, so its default Normal is the object
        // shown.
        mLetterInfos[(int)mLetterInfoType].SetActive(true);

        // Two game ids share each stage index, and any other id turns on no stage image.
        switch (GlobalService.Instance.BaseGameId)
        {
            case SolreVel.GameID.Brown:
            case SolreVel.GameID.Jessica:
                StageImageOn(0);
                break;
            case SolreVel.GameID.Moon:
            case SolreVel.GameID.Leonard:
                StageImageOn(1);
                break;
            case SolreVel.GameID.Cony:
            case SolreVel.GameID.James:
                StageImageOn(2);
                break;
            default:
                break;
        }

        mSysLabel3Explain.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.EveryJackpotLetterHasChanceToDrop);
        // For example, a base game of Brown gives the sprite name "appear_character_BROWN".
        mUISpriteCharacter.spriteName = string.Format("appear_character_{0}", GlobalService.Instance.BaseGameId.ToString().ToUpper());
    }

    private void StageImageOn(int index)
    {
        GameObject stageSprite = GameUtility.FindRecursively(mStageInfos[index], "Sprite (appear_image_on)", false);
        stageSprite.SetActive(true);
    }

    private void SetNoneRankerInfo(int order)
    {
        GameObject rankItem = rankItemList[order];
        rankItem.SetActive(true);

        UITexture userTexture = GameUtility.FindRecursively<UITexture>(rankItem.transform, "Texture (UserThumbnail)", false);
        // An empty id is passed because this slot has no member.
        userTexture.material = ImageURLManager.Instance.GetUserMaterial(string.Empty);

        GameObject sprLetterBase = GameUtility.FindRecursively(rankItem.transform, "Letters", false);
        sprLetterBase.SetActive(false);

        UISysFontLabel3 noneRanker = GameUtility.FindRecursively<UISysFontLabel3>(rankItem.transform, "Label (Desc)", false);
        noneRanker.gameObject.SetActive(true);
        noneRanker.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.JackpotDisplayRankNoOne);
    }

    private void SetRankerInfo(int order, long memberNo)
    {
        GameObject rankItem = rankItemList[order];
        rankItem.SetActive(true);

        UITexture userTexture = GameUtility.FindRecursively<UITexture>(rankItem.transform, "Texture (UserThumbnail)", false);
        userTexture.material = ImageURLManager.Instance.GetUserMaterial(memberNo.ToString());

        List<GameObject> blanks = new List<GameObject>();
        GameObject sprLetterBase = GameUtility.FindRecursively(rankItem.transform, "Letters", false);
        sprLetterBase.SetActive(true);

        var letters = sprLetterBase.GetComponentsInChildren<UISprite>();

        // Every letter starts blank, so only letters owned by this member are drawn below.
        foreach (var letterSprite in letters)
        {
            JackpotDisplayEvent.ChanceLetterColor(letterSprite, JackpotDisplayEvent.LetterColor.Blank);
            blanks.Add(letterSprite.gameObject);
        }

        foreach (var pair in currJackpotLetterDic)
        {
            if (pair.Value != memberNo)
            {
                continue;
            }

            // The index is zero-based, so index 0 maps to the child "Sprite (Letter01)".
            var index = NormalJackpotLetterBoard.ConvertAlphabetToIndex(pair.Key);
            UISprite letterSprite = GameUtility.FindRecursively<UISprite>(sprLetterBase.transform, string.Format("Sprite (Letter{0:00})", index + 1), false);
            letterSprite.spriteName = NormalJackpotDisplay.GetLetterSpriteName(memberNo, pair.Key, bReverse: false);
            letterSprite.gameObject.SetActive(true);
            letterSprite.MakePixelPerfect();
        }

        UISysFontLabel3 noticeLabel = GameUtility.FindRecursively<UISysFontLabel3>(rankItem.transform, "Label (Desc)", false);

        // A real member hides the notice text, while -1 matches no letter owner and ends with
        // letters hidden and the "no more" text shown.
        if (memberNo != -1)
        {
            noticeLabel.gameObject.SetActive(false);

            return;
        }

        sprLetterBase.SetActive(false);
        noticeLabel.gameObject.SetActive(true);
        noticeLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.JackpotDisplayRankNoMore);
    }

    /// <summary>
    /// Picks the user not in ignores who owns the most letters in currJackpotLetterDic. Because a
    /// user replaces the current pick only on a strictly higher count, a tie keeps the earlier user
    /// in list order. The result is -1 when the jackpot map is null or every user is ignored.
    /// </summary>
    private long FindFirstRanker(List<long> users, List<long> ignores)
    {
        if (JackpotManager.Instance.jackpotLetterDic == null)
        {
            return -1;
        }

        long firstRanker = -1;
        int cnt = 0;

        foreach (var user in users)
        {
            if (ignores.Contains(user))
            {
                continue;
            }

            int letterCount = 0;

            foreach (var pair in currJackpotLetterDic)
            {
                if (pair.Value != user)
                {
                    continue;
                }

                letterCount++;
            }

            // cnt starts at zero, so a user needs at least one letter to be chosen.
            if (cnt < letterCount)
            {
                cnt = letterCount;
                firstRanker = user;
            }
        }

        return firstRanker;
    }
}
