/*
 * Keeps the latest detective event response and a local count of wanted items obtained.
 * SetResponse replaces the info and resets the count to the server's curItemAmount.
 * IncreaseTempObtainWantedItem adds one locally between responses, and GetAmountText formats the
 * count against the goal, such as "4 / 10".
 */
using UnityEngine;

/// <summary>
/// Detective sally service.
/// </summary>
public class DetectiveSallyService
{
    ResEventDetectiveSally detectiveSallyInfo;
    int obtainWantedItemAmount;

    public ResEventDetectiveSally DetectiveSallyInfo
    {
        get {
            return detectiveSallyInfo;
        }
    }
    
    ////////////////////////////////////////////////////////////////////
    // RequestDetectiveSallyGetItem
    ////////////////////////////////////////////////////////////////////
    public void RequestDetectiveSallyGetItem(int itemId, long itemKey)
    {
        // On error the network error popup is shown, and the stored info and count stay unchanged.
        DORTERIODetectiveSallyGetItem.Request(itemId, itemKey, (res) =>
        {
            if (res.dozerResult.IsError())
            {
                PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                return;
            }

            SetResponse(res);
        });
    }

    public void SetResponse(ResEventDetectiveSally res)
    {
        detectiveSallyInfo = res;
        SyncObtainWantedItemAmount();
    }
    
    public bool IsXmasDetectiveSallyEvent()
    {
        // Before any response arrives this returns false, just as GetHistoryId returns 0;
        // GetAmountText reads the info without such a check.
        if (detectiveSallyInfo == null) {
            return false;
        }
        return (detectiveSallyInfo.eventInfo.itemId == (int)SolreVel.EItemNum.DetectiveSallyXmas);
    }
    
    public int GetObtainAmount()
    {
        return obtainWantedItemAmount;
    }
    
    
    /// <summary>
    /// This count is temporary: the next SetResponse overwrites it with the server count.
    /// </summary>
    public void IncreaseTempObtainWantedItem()
    {
        obtainWantedItemAmount += 1;
    }
    
    public string GetAmountText()
    {
        return string.Format("{0} / {1}", obtainWantedItemAmount, DetectiveSallyInfo.goalItemAmount);
    }
    
    void SyncObtainWantedItemAmount()
    {
        obtainWantedItemAmount = detectiveSallyInfo.curItemAmount;
    }

    public long GetHistoryId()
    {
        if (detectiveSallyInfo != null) {
            return detectiveSallyInfo.userRewardInfo.historyId;
        } else {
            return 0L;
        }
    }
}
