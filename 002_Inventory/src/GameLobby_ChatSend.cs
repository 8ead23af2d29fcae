/*
 * Sends the chat input text to the server as the player's profile message. On success, it writes
 * the text into the player's own entry in the friend list and refreshes the lobby ranking info.
 */
using UnityEngine;

public class GameLobby_ChatSend : MonoBehaviour
{
	
	void Start ()
	{
        UIInput input = gameObject.GetComponentInChildren< UIInput >();
        // Replaces any submit handler already set on the child input.
        input.onSubmit = new UIInput.OnSubmit( OnSubmit );
	}

    public void OnSubmit( string inputString )
    {
        OcDebug.LogDebug("OnSubmit = " + inputString);

        DORTERIOSetProfileMessage.Request(inputString, delegate(ResSetProfileMessage res)
        {
            if(res.dozerResult.IsError()) return;

            foreach(var friend in UserDataManager.MyFriendList)
            {
                if (friend.memberNo.Equals(GlobalService.Instance.Player.MemberNo))
                {
                    friend.msg = inputString;
                    GameObject.Find("GameLobbyRankingInfo").GetComponent<RankingInfo>().ResetUserInfo();
                    break;
                }
            }

        });
    }
}
