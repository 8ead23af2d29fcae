/*
 * Fetches the friend list, rate-limited through a shared timestamp. It also builds a
 * FriendDataBase entry for the player from local game state.
 */
using DaldaRo;
using System.Collections.Generic;
using System;

public class ResGetFriendList : ResBase
{
  public List<FriendDataBase> friendList;
}

public class DORTERIOGetFriendList : DORTERIOBase
{
  const string apiUrl = "/v2/getFriendList";

  private const float sendIntervalTime = 5.0f;
  private static DateTime lastSendTimeForGetFriend;
  
  /// <summary>
  /// Request does not check this itself. It returns true once more than 5 seconds have passed since
  /// the last Request, and it is also true before any Request because of the default DateTime
  /// value.
  /// </summary>
  public static bool IsSendable()
  {
    return (DateTime.Now - lastSendTimeForGetFriend).TotalSeconds > sendIntervalTime;
  }

  /// <summary>
  /// 友達一覧取得
  /// </summary>
  public static void Request(HttpCommand<ResGetFriendList>.CompleteHandler callback)
  {
    lastSendTimeForGetFriend = DateTime.Now;
    HttpCommand<ResGetFriendList>.MakeCommand(new ReqBase(), apiUrl, callback);
  }

  /// <summary>
  /// Rank is fixed at 1. The nested initializer sets gameId and themeId to 1 on the stageInfo
  /// object that FriendDataBase already holds. dailyMissionCoin keeps its default unless a
  /// character daily mission exists.
  /// </summary>
  public static FriendDataBase GetPlayerDummy()
  {
    FriendDataBase dummy = new FriendDataBase()
    {
      rank = 1,
      name = GlobalService.Instance.Player.userName,
      imageUrl = GlobalService.Instance.Player.imageUrl,
      maxCombo = GlobalService.Instance.Player.MaxCombo,
      stampCount = GlobalService.Instance.Collection.GetUserTotalStampCount(),
      winJackpotCount = JackpotManager.Instance.WinJackpotCount,
      memberNo = GlobalService.Instance.Player.MemberNo,
      stageInfo = 
      {
        gameId = 1, 
        themeId = 1, 
      },
      frameItemId = GlobalService.Instance.ThumbnailFrame.SelectedFrameId,
    };

        if (LineMissionManager.Instance.CharacterDailyMission != null)
        {
            dummy.dailyMissionCoin = LineMissionManager.Instance.CharacterDailyMission.point;
        }

        return dummy;
  }
}
