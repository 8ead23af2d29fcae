/*
 * Request and reply bodies for the friends ranking call, where past is copied from the flag passed
 * to DORTERIOGetFriendsRanking.Request.
 */
using System.Collections.Generic;
using DaldaRo;

public class ReqGetFriendsRanking : ReqBase
{
  public bool past;
}

public class ResGetFriendsRanking : ResBase
{
  public List<FriendDataBase> friendList;
}
