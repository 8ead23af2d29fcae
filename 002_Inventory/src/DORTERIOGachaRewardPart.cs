/*
 * Fetches a gacha machine's prizes and their collected parts, and fills each prize entry with
 * display data from the GachaTextItem table. The reply can be sorted by reward ID. SetExtraInfo
 * must be called on each entry with the machine ID before its item key, name, image, part count or
 * digital flag are read.
 */
using DaldaRo;
using System.Collections.Generic;

public class ReqGachaRewardPart : ReqBase
{
  public int machineId;
}
 
public class ResGachaRewardPart : ResBase
{
  public List<GachaRewardpartStatus> gachaRewardPartStatus;
  public List<GachaMachineRewardPartStatus> gachaMachineRewardPartStatus;

  public void SortPartStatusListByRewardID()
  {
    if (gachaRewardPartStatus != null)
    {
      // Sorts in ascending order by the reward enum's integer value, so values 3, 1, 2 end as 1,
      // 2, 3. A null list is left untouched.
      gachaRewardPartStatus.Sort((item1, item2) =>
      {
        if ((int)item1.rewardId > (int)item2.rewardId)
        {
          return 1;
        }
        else if (item1.rewardId == item2.rewardId)
        {
          return 0;
        }
        return -1;
      });
    }
  }
}

public class GachaMachineRewardPartStatus
{
  public int machineId;
  public List<GachaRewardpartStatus> gachaRewardPartStatus;
}

public class GachaRewardpartStatus
{
  public GachaRewardId rewardId;
  public long gachaRewardHistoryId;
  public List<int> rewardPartList;

  public int dataIndex;
  public string itemKey;
  public int prizeTextID;
  public string imageName;
  public bool isDigitalItem;
  public int partsCount;
  public string itemName;
  // rewardIndex : for calc itemKey
  public int rewardIndex;

  public void SetExtraInfo(int machineId)
  {
    // int.Parse throws a FormatException if the text left after GameUtility.RemoveSubString strips
    // "ITEM" from the enum name is not a number.
    rewardIndex = int.Parse((GameUtility.RemoveSubString(rewardId.ToString(), "ITEM")));

    // The reward index is padded to two digits. Machine 12 with index 3 gives the key "1203", and
    // with index 11 gives "1211".
    itemKey = string.Format("{0}{1:00}", machineId, rewardIndex);
    dataIndex = DataMap.GetInstance().GetIDByCondition("GachaTextItem", "ItemKey", itemKey);

    imageName = DataMap.GetInstance().GetStrData("GachaTextItem", "ImageName", dataIndex);
    // The item name is read from the column named after the player's current language setting.
    itemName = DataMap.GetInstance().GetStrData("GachaTextItem", AppEnvironment.Instance.PlayerPref.Language.ToString(), dataIndex);
    partsCount = DataMap.GetInstance().GetIntData("GachaTextItem", "PartsCount", dataIndex);

    if (imageName == "Image21")
    {
      isDigitalItem = true;
    }
    else
    {
      isDigitalItem = false;
    }
  }
}

public class DORTERIOGachaGetRewardPartList : DORTERIOBase
{
  const string apiUrl = "/api/gacha/getRewardPartList";
  
  /// <summary>
  /// ガチャ景品一覧 + パーツ情報取得
  /// </summary>
  /// <param name="machineId"></param>
  /// <param name="callback"></param>
  public static void Request(int machineId, HttpCommand<ResGachaRewardPart>.CompleteHandler callback)
  {
    var req = new ReqGachaRewardPart()
    {
      machineId = machineId,
    };

    HttpCommand<ResGachaRewardPart>.MakeCommand
      (
       req,
       apiUrl,
       callback
      );
  }
}
