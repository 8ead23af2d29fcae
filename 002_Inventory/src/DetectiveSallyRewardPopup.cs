/*
 * Base reward popup. Start runs SetUILink and then SetUIInfo, both virtual so subclasses can
 * extend them, and this order matters because SetUIInfo uses the references that SetUILink caches.
 * Reward slots are sized by RewardSet's child count and looked up as Reward_0 onward, each with a
 * sprite and a count label.
 */
using UnityEngine;

public class DetectiveSallyRewardPopup : MonoBehaviour
{
    protected UIButtonMessage mBtnMessageOk = null;
    protected UISysFontLabel3 mDuration = null;
    protected UISysFontLabel3 mBelowDescription = null;

    protected GameObject mRewardSet = null;
    protected UISprite[] mRewardSprites = null;
    protected UILabel[] mRewardCounts = null;

    protected SolreVel.PopupName popupName;

    protected virtual void Start()
    {
        SetUILink();
        SetUIInfo();
    }

    protected virtual void SetUILink()
    {
        mBtnMessageOk = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (Ok)");
        mDuration = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Duration)");
        mBelowDescription = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (BelowDescription)");
        mRewardSet = GameUtility.FindRecursively(gameObject, "RewardSet");

        // Three children under RewardSet give arrays of length 3, filled from Reward_0, Reward_1
        // and Reward_2.
        int rewardCount = mRewardSet.transform.childCount;

        mRewardSprites = new UISprite[rewardCount];
        mRewardCounts = new UILabel[rewardCount];
        string strRewardBoxName = string.Empty;

        for (int i = 0; i < rewardCount; ++i)
        {
            strRewardBoxName = string.Format("Reward_{0}", i);
            mRewardSprites[i] = GameUtility.FindRecursively<UISprite>(mRewardSet, strRewardBoxName + "/Sprite (Reward)");
            mRewardCounts[i] = GameUtility.FindRecursively<UILabel>(mRewardSet, strRewardBoxName + "/Label (Count)");
        }
    }

    protected virtual void SetUIInfo()
    {
        // Ok closes the popup named by popupName and does nothing while it is Null; this class
        // never assigns popupName itself.
        mBtnMessageOk.onAction = () => {
			
            if(popupName != SolreVel.PopupName.Null)
            {
                LazyPopupManager.Instance.Close(popupName);
			}
        };

        mBelowDescription.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.BelowRewardMent);
    }
}
