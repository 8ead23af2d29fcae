/*
 * Fetches the friends that can be invited, together with the daily and total invite counts and
 * their limits. In guest mode a local empty reply is returned instead of a network request.
 */
using DaldaRo;
using System.Collections.Generic;

public class ReqGetFriendList4Inviting : ReqBase
{
}

public class ResGetFriendList4Inviting : ResBase
{
  public List<FriendData> friendList;
  public UserInviteStatusInfo statusInfo;
}

public class UserInviteStatusInfo
{
  public int curDailyInviteCnt;
  public int limitDailyInviteCnt;
  public int curTotalInviteCnt;
  public int limitTotalInviteCnt;

  /// <summary>
  /// Copies all four counters from rhs, which must not be null. Clear sets all four back to zero.
  /// </summary>
  public void DeepCopy(UserInviteStatusInfo rhs)
  {
    this.curDailyInviteCnt = rhs.curDailyInviteCnt;
    this.limitDailyInviteCnt = rhs.limitDailyInviteCnt;
    this.curTotalInviteCnt = rhs.curTotalInviteCnt;
    this.limitTotalInviteCnt = rhs.limitTotalInviteCnt;
  }

  public void Clear()
  {
    this.curDailyInviteCnt = 0;
    this.limitDailyInviteCnt = 0;
    this.curTotalInviteCnt = 0;
    this.limitTotalInviteCnt = 0;
  }
}

public class DORTERIOGetFriendList4Inviting : DORTERIOBase
{
  const string apiUrl = "/getFriendList4Inviting";

  /// <summary>
  /// 招待用の友達一覧取得
  /// </summary>
  public static void Request(HttpCommand<ResGetFriendList4Inviting>.CompleteHandler callback)
  {
    if (AppEnvironment.Instance.IsGuestMode())
    {
      RequestGuestMode(callback);
      return;
    }

    ReqGetFriendList4Inviting req = new ReqGetFriendList4Inviting();

    HttpCommand<ResGetFriendList4Inviting>.MakeCommand(req, apiUrl, callback);
  }

  /// <summary>
  /// Builds the reply without calling MakeCommand: an empty friend list, a null statusInfo and a
  /// DozerResult made from "0". The callback then runs at once, before this method returns.
  /// </summary>
  public static void RequestGuestMode(HttpCommand<ResGetFriendList4Inviting>.CompleteHandler callback)
  {
    var req = new DaldaRo.AsyncHttpCommand<ReqGetFriendList4Inviting, ResGetFriendList4Inviting>()
    {
      req = new ReqGetFriendList4Inviting(),
      res = new ResGetFriendList4Inviting()
      {
        friendList = new List<FriendData>(),
      },
    };

    req.res.dozerResult = new DozerResult("0");

    callback(req.res);
  }
}
